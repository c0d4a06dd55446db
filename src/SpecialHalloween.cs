/*
 * Shows one special pack at a time, taken from the game data by index, with its items, a derived
 * old price and a live timer. The index is loaded from player prefs on start, then advanced each
 * time the shared fuel countdown finishes, which also restarts that countdown. Each index change
 * reloads the items, prices and buy button. Buying grants every item in the pack, refreshes the
 * shop page and saves inventory and player info.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;

public class SpecialHalloween : PageBase
{
    [Header("Show data")]
    [SerializeField]
    SpecialIapItemUI[] _itemsShow;
    [SerializeField]
    Text _oldPrice, _newPrice, _currentTime;
    [SerializeField]
    Button _buy;

    [Header("Current data")]
    [SerializeField]
    PackItemIap _pack;
    [SerializeField]
    int _currentPack;

    int CurrentPack
    {
        get { return _currentPack; }
        set
        {
            var packs = MonoService<GameData>.Instance.PacksItemData.Packs;
            // Out-of-range indexes wrap to 0 rather than clamping, so incrementing past the last
            // pack starts over at the first.
            if (value < 0)
            {
                _currentPack = 0;
            }
            else if (value >= packs.Count)
            {
                _currentPack = 0;
            }
            else
            {
                _currentPack = value;
            }

            LoadData();
        }
    }
    LocalCountDown _countDown;
    System.Action _onTick, _onStateChanged;

    void Start()
    {
        _countDown = MonoService<CountDownController>.Instance.CountDownFuel;
        LoadIndexPack();
        SetupCountDown();
    }

    void SetupCountDown()
    {
        _countDown.OnTick += _onTick = () =>
        {
            _currentTime.text = _countDown.GetTimeFull();
        };
        // When the countdown is done, the next pack is shown and the timer restarts. Both handlers
        // are removed when the page is destroyed, as the countdown outlives it.
        _countDown.OnStateChanged += _onStateChanged = () =>
        {
            if (_countDown.Done)
            {
                CurrentPack++;
                _countDown.StartCountDown(true);
            }
        };
    }

    void OnDestroy()
    {
        if (_countDown)
        {
            _countDown.OnTick -= _onTick;
            _countDown.OnStateChanged -= _onStateChanged;
        }
    }

    void LoadIndexPack()
    {
        // Assigning through the property runs the range check and the first LoadData.
        CurrentPack = PlayerPrefs.GetInt("PackIap", 0);
    }

    void LoadData()
    {
        _pack = MonoService<GameData>.Instance.PacksItemData.Packs[_currentPack];

        for (int i = 0; i < _itemsShow.Length; i++)
        {
            // Slots beyond the pack's item count, or items without an icon, are passed null and
            // shown empty.
            bool active = i < _pack.Packs.Count && (_pack.Packs[i].ItemIcon != null);

            _itemsShow[i].SetupItemUI(active ? _pack.Packs[i] : null);
        }

        var localPrice = MonoService<UnityIap>.Instance.GetLocalPrice(_pack.Iap, decimal.Parse(_pack.Price.ToString()), "$", "USD");
        // The old price undoes the discount: a local price of 10 with Percent 50 gives 10 / 50 *
        // 100 = 20. The format rounds to a whole number with group separators.
        _oldPrice.text = string.Format("{0}{1:##,###} ->",
            localPrice.symbol,
            float.Parse(localPrice.localizedPrice.ToString()) / _pack.Percent * 100f);
        _newPrice.text = string.Format("{0}{1:##,###}",
            localPrice.symbol,
            localPrice.localizedPrice);


        SetupButtonBuy();
    }

    public void SetupButtonBuy()
    {
        // Bought state is keyed by the Iap id, the same value the purchase callback adds.
        bool isBought = MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Contains(_pack.Iap);
        _buy.interactable = !isBought;
        _buy.onClick.RemoveAllListeners();
        // With the pack bought, the button is not interactable and has no listener.
        if (!isBought)
            _buy.onClick.AddListener(() =>
            {
                MonoService<GameData>.Instance.DontLoadAds();
                MonoService<UnityIap>.Instance.Buy(_pack.Iap, () =>
                {
                    // save data
                    for (int i = 0; i < _pack.Packs.Count; i++)
                    {
                        MonoService<GameData>.Instance.AddnewItem(_pack.Packs[i].TypeReward, _pack.Packs[i].Number, false);
                    }
                    UIManager.Instance.ShopPage.RepairAfterLoad();

                    MonoService<GameData>.Instance.PlayerInfo.BoughtIapPacks.Add(_pack.Iap);

                    MonoService<GameData>.Instance.SaveInventory();
                    MonoService<GameData>.Instance.SavePlayerInfo();

                    SetupButtonBuy();
                });
            });

    }

}
