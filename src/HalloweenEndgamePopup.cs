using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End of a Halloween round. When it is shown, the round reached is recorded (best and last
/// wave), and the items collected in the run are listed and moved into the inventory. Claim goes
/// back to the menu through OnClaimClick.
/// </summary>
public class HalloweenEndgamePopup : MonoBehaviour
{
    [SerializeField] private Text _txtRound;
    [SerializeField] private Text _txtBestRound;
    [SerializeField] private Transform _itemList;
    [SerializeField] private PackBonusItem _item;
    [SerializeField] private ButtonAnimation _btnClaim;

    public UnityEngine.Events.UnityAction OnClaimClick;

    private void Awake()
    {
        // Read at click time, so OnClaimClick may be assigned at any moment before the tap.
        _btnClaim.onClick.AddListener(() => { OnClaimClick(); });
    }

    private void OnEnable()
    {
        var controller = Singleton<HalloweenModeController>.Instance;
        var playerInfo = MonoService<GameData>.Instance.PlayerInfo;

        playerInfo.FinishHalloween(controller.waves);
        _txtRound.text = string.Format("ROUND {0}", controller.waves);
        _txtBestRound.text = string.Format("ROUND {0}", playerInfo.halloweenBestWave);

        ShowItems(controller.halloweenItems);
        MoveItemsToInventory(controller.halloweenItems);
    }

    /// <summary>
    /// One row per item type collected, the template first, then clones under the list.
    /// </summary>
    private void ShowItems(List<int> items)
    {
        HalloweenData halloweenData = MonoService<GameData>.Instance.HalloweenData;
        bool hasRow = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] <= 0) continue;

            PackBonusItem row = hasRow ? Instantiate(_item, _itemList) : _item;
            hasRow = true;
            row.SetItem(halloweenData.itemInfor[i].Icon, items[i]);
        }

        _item.gameObject.SetActive(hasRow);
    }

    /// <summary>
    /// The counts are cleared once moved, so showing the popup again adds nothing twice.
    /// </summary>
    private void MoveItemsToInventory(List<int> items)
    {
        Inventory inventory = MonoService<GameData>.Instance.Inventory;
        for (int i = 0; i < items.Count; i++)
        {
            inventory.HalloweenItems[i] += items[i];
            items[i] = 0;
        }
        inventory.SaveData();
    }
}
