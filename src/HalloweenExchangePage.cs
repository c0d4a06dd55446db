using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Halloween exchange: one HalloweenReward row per HalloweenData.rewardInfor entry, and the count
/// of each item type the player holds. Rows read the claim sprites and colours from here.
/// </summary>
public class HalloweenExchangePage : PageBase
{
    private const float EarnedIconMoveTime = 0.6f;

    public Sprite imgCanClaim;
    public Sprite imgCantClaim;
    public Color canClaim = Color.white;
    public Color canNotClaim = Color.red;

    [SerializeField] private ScrollRect _rewardScroll;
    [SerializeField] private HalloweenReward _reward;
    [SerializeField] private Transform _itemList;
    [SerializeField] private Text _txtItemNumber;
    [SerializeField] private Transform _earnedTarget;

    private List<Text> _txtItemNumbers = new List<Text>();

    public int rewardNum
    {
        get { return MonoService<GameData>.Instance.HalloweenData.rewardInfor.Count; }
    }

    public override void Awake()
    {
        base.Awake();
        CreateRewards();
        CreateItemNumbers();
    }

    /// <summary>
    /// The template is row 0; each clone gets its id before its Start reads the reward.
    /// </summary>
    private void CreateRewards()
    {
        _reward.id = 0;
        _reward.gameObject.SetActive(rewardNum > 0);
        for (int i = 1; i < rewardNum; i++)
        {
            HalloweenReward row = Instantiate(_reward, _rewardScroll.content);
            row.id = i;
        }
    }

    private void CreateItemNumbers()
    {
        int itemTypes = MonoService<GameData>.Instance.HalloweenData.itemInfor.Count;
        for (int i = 0; i < itemTypes; i++)
        {
            _txtItemNumbers.Add(i == 0 ? _txtItemNumber : Instantiate(_txtItemNumber, _itemList));
        }
        _txtItemNumber.gameObject.SetActive(itemTypes > 0);
    }

    public override void ShowPage()
    {
        base.ShowPage();
        for (int i = 0; i < _txtItemNumbers.Count; i++)
        {
            UsePumpkin(i);
        }
    }

    /// <summary>
    /// Opens the exchange scrolled to the reward that gives the Halloween ship.
    /// </summary>
    public void MoveToShip()
    {
        ShowPage();
        var rewards = MonoService<GameData>.Instance.HalloweenData.rewardInfor;
        int shipRow = rewards.FindIndex(reward => reward.type == HalloweenRewardType.Plane);
        if (shipRow >= 0 && rewards.Count > 1)
        {
            // Rows run top to bottom in data order; 1 is the top of the scroll view.
            _rewardScroll.verticalNormalizedPosition = 1f - (float)shipRow / (rewards.Count - 1);
        }
    }

    /// <summary>
    /// Shows the inventory's current count of this item type.
    /// </summary>
    public void UsePumpkin(int type)
    {
        _txtItemNumbers[type].text = string.Format("x{0}", MonoService<GameData>.Instance.Inventory.HalloweenItems[type]);
    }

    /// <summary>
    /// A copy of the reward icon flies to the earned target, then is removed.
    /// </summary>
    public IEnumerator MoveEarnedIcon(Image icon)
    {
        Image earned = Instantiate(icon, transform);
        earned.transform.position = icon.transform.position;
        earned.transform.DOMove(_earnedTarget.position, EarnedIconMoveTime);
        earned.transform.DOScale(0.5f, EarnedIconMoveTime);
        yield return new WaitForSeconds(EarnedIconMoveTime);
        Destroy(earned.gameObject);
    }
}
