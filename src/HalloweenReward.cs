/*
 * Shows one slot on the Halloween exchange page, chosen by _id in HalloweenData.rewardInfor. The
 * slot shows the reward, its Halloween item cost and whether it can be claimed now. Claim spends
 * the items, grants the reward by its type, saves, and raises the static UpdateData event so every
 * live slot refreshes its claimable look. Start subscribes to that event and OnDestroy
 * unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HalloweenReward : MonoBehaviour
{

    [SerializeField]
    private int _id;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private ButtonAnimation _btnClaim;
    [SerializeField]
    private Text _txtNeeded;
    [SerializeField]
    private Image _neededIcon;
    [SerializeField]
    private Text _txtEarned;
    [SerializeField]
    private Image _btnClaimImg;
    [SerializeField]
    private bool _isLock;


    /// <summary>
    /// Shared by all slots. Any successful claim changes inventory, so every subscribed slot
    /// rechecks affordability.
    /// </summary>
    public static event Action UpdateData;

    public int id{
        get{
            return _id;
        }
        set{
            _id = value;
        }
    }

    #region Inspector
    private void Reset()
    {
        _icon = transform.Find("IconMask/icon").GetComponent<Image>();
        _btnClaim = transform.Find("btnClaim").GetComponent<ButtonAnimation>();
        _txtNeeded = _btnClaim.transform.Find("txtNeeded").GetComponent<Text>();
        _neededIcon = _btnClaim.transform.Find("neededIcon").GetComponent<Image>();
        _txtEarned = transform.Find("txtEarned").GetComponent<Text>();
        _btnClaimImg = _btnClaim.transform.GetComponent<Image>();
    }
    #endregion

    void Start()
    {
        CheckLock();
        SetReward();
        _btnClaim.onClick.AddListener(Claim);
        UpdateData += CheckCanClaim;
    }

    void CheckLock()
    {
        // Slot 16 is locked once aircraft ship 6 has a level of 0 or more.
        if (MonoService<GameData>.Instance.CurrentAircraftData.Ships[6].Level >= 0 && _id == 16)
            _isLock = true;
    }

    void OnDestroy()
    {
        UpdateData -= CheckCanClaim;
    }
    void SetReward()
    {
        HalloweenData halloweenData = MonoService<GameData>.Instance.HalloweenData;
        HalloweenRewardInfor reward = halloweenData.rewardInfor[_id];
        _icon.sprite = reward.icon;
        // Types declared after Fuel, such as Box and Plane, are drawn at 75% scale. This relies on
        // the enum's declaration order.
        if (reward.type > HalloweenRewardType.Fuel)
            _icon.transform.localScale = Vector3.one * .75f;
        _txtNeeded.text = reward.needed.number.ToString();
        _neededIcon.sprite = halloweenData.itemInfor[(int)reward.needed.type].Icon;
        _txtEarned.text = reward.number.ToString();
        CheckCanClaim();
    }

    public void CheckCanClaim()
    {
        HalloweenRewardInfor reward = MonoService<GameData>.Instance.HalloweenData.rewardInfor[_id];
        // The slot looks unclaimable when the needed items are short or the slot is locked. Both
        // sprites and colours come from the exchange page.
        if (!MonoService<GameData>.Instance.Inventory.IsEnoughPumpkin(reward.needed.type, reward.needed.number) || _isLock)
        {
            _btnClaimImg.sprite = UIManager.Instance.HalloweenPage.exchangePage.imgCantClaim;
            _txtNeeded.color = UIManager.Instance.HalloweenPage.exchangePage.canNotClaim;
        }
        else
        {
            _btnClaimImg.sprite = UIManager.Instance.HalloweenPage.exchangePage.imgCanClaim;
            _txtNeeded.color = UIManager.Instance.HalloweenPage.exchangePage.canClaim;
        }
    }
    void Claim()
    {
        Inventory inventory = MonoService<GameData>.Instance.Inventory;
        HalloweenRewardInfor reward = MonoService<GameData>.Instance.HalloweenData.rewardInfor[_id];
        HalloweenExchangePage exchangePage = UIManager.Instance.HalloweenPage.exchangePage;
        // _isLock is checked first, so a locked slot never reaches UseHalloweenItem and spends
        // nothing.
        if (!_isLock && inventory.UseHalloweenItem(reward.needed.type, reward.needed.number))
        {
            switch (reward.type)
            {
                case HalloweenRewardType.Coin:
                    MonoService<GameData>.Instance.PlayerInfo.AddGold(reward.number);
                    break;
                case HalloweenRewardType.Gem:
                    MonoService<GameData>.Instance.PlayerInfo.AddGem(reward.number);
                    break;
                case HalloweenRewardType.Fuel:
                    MonoService<GameData>.Instance.PlayerInfo.AddFuel(reward.number);
                    break;
                case HalloweenRewardType.Box:
                    UIManager.Instance.TreasurePage.AddBox(reward.treasureType, reward.number);
                    break;
                case HalloweenRewardType.Plane:
                    // Buying ship 6 also reloads the equipment cards and locks this slot. This
                    // matches CheckLock, which keeps it locked on later loads.
                    MonoService<GameData>.Instance.CurrentAircraftData.BuyShip(6, true);
                    UIManager.Instance.EquipmentPage.LoadDataCardFromInventory();
                    _isLock = true;
                    break;
            }
            // Box and later types fly the icon through the exchange page coroutine. Currency types
            // use IconFlow, whose cast needs Coin, Gem and Fuel to share numeric values with
            // TypeReward.
            if (reward.type >= HalloweenRewardType.Box)
            {
                StartCoroutine(exchangePage.MoveEarnedIcon(_icon));
            }
            else
            {
                EffectCurrency.Instance.IconFlow(_icon.transform.position, reward.number, (TypeReward)reward.type);
            }
            exchangePage.UsePumpkin((int)reward.needed.type);
            MonoService<GameData>.Instance.PlayerInfo.SaveData();
            MonoService<GameData>.Instance.Inventory.SaveData();
            
            // The null check avoids raising the event when no slot is subscribed.
            if (UpdateData != null)
            {
                UpdateData();
            }
            Sydelio.Common.Events.ItemAction("halloween_exchange", _id.ToString(), Sydelio.Common.Events.Category.Item,
                        1);
        }
    }
}
