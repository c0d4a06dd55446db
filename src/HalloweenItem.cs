/*
 * Halloween pickup (item id 3). Its rarity (type, 0 common to 4 legendary) is drawn from
 * HalloweenData's rates for the current round; ItemCheckRegion counts it into
 * HalloweenModeController.halloweenItems[type].
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class HalloweenItem : ItemBase
{
    private const int MaxType = 4;

    [HideInInspector] public int type;

    public override void SetItem(int id)
    {
        base.SetItem(id);
        var halloweenData = MonoService<GameData>.Instance.HalloweenData;
        // GetItem returns 5 when the draw passes every weight; that counts as the rarest item.
        type = Mathf.Min(halloweenData.GetItem(Singleton<HalloweenModeController>.Instance.waves), MaxType);
        if (type < halloweenData.itemInfor.Count)
        {
            _inRotate.sprite = halloweenData.itemInfor[type].Icon;
        }
    }

    /// <summary>
    /// Falls nearly straight down instead of drifting, so a burst of items stays under the boss.
    /// </summary>
    public void DropDirect()
    {
        _direct = new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), -1f).normalized;
    }
}
