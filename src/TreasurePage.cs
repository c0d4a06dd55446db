/*
 * Runs the treasure page: it shows each box type's count, price and open button state, opens a box
 * into five rewards, buys boxes with gems, and manages a free Bad box on a shared countdown. Open
 * passes the rate table chosen by the pity counter treasure.time to GetReward. GetReward rolls
 * each of the five slots with GetItemIndex and either adds a card through GetCard or grants
 * currency through ShowItem. Getting the box's target card resets the counter; otherwise each open
 * raises it until the target is forced. IsOpenedFree is kept in PlayerPrefs, while counts and
 * cards are saved through the inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sydelio.Common;
using Spine;
using Spine.Unity;

public class TreasurePage : PageBase
{
    #region Param

    public const string showCard = "EarnedCardShow";

    [Header("Default sprite")] public Sprite coinEarn;

    public Sprite gemEarn;

    public Sprite fuelEarn;

    /// <summary>
    /// One cell per treasure type, indexed by the TreasureType value.
    /// </summary>
    [Header("Array reward")] public TreasureCell[] arrCell = new TreasureCell[_treasureNum];

    public TreasureType selectedType;

    [Header("For open")] public GameObject openedPanel;

    public GameObject earnedCardSet;

    public GameObject openedEffect;

    public GameObject OpeningEffect;


    /// <summary>
    /// Five reward slots, one per rolled reward, filled from the first five children of
    /// earnedCardSet in Start.
    /// </summary>
    [HideInInspector] public EarnedCard[] arrEarnedCard = new EarnedCard[_rewardNum];

    [Header("Main box")] public SkeletonGraphic showIcon;

    public SkeletonAnimation openedIcon;

    public Transform SelectFrame;

    [Header("Show information")] public Text txtPrice;

    public int countCard;

    private const string OPENED_FREE_KEY = "OpenedFreeKey";
    private const int _treasureNum = 3;
    private const int _rewardNum = 5;

    public ShowTreasureReward showRewards;

    public LocalCountDown CountDownBox;

    private bool _isGetTarget = false;

    /// <summary>
    /// 0 while the free Bad box is available, 1 after it has been used and the countdown runs.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with the box free.
    /// </summary>
    public int IsOpenedFree;

    [Header("Set button")]
    [SerializeField]
    private ButtonAnimation _btnOpen;

    [SerializeField] private ButtonAnimation _btnBuy;
    [SerializeField] private ButtonAnimation _btnClaim;
    public ButtonAnimation BtnClaim => _btnClaim;
    /// <summary>
    /// Called when the countdown finishes. It marks the free box available again, removes every
    /// OnTick handler so the cell text stops updating, and saves the flag.
    /// </summary>
    public void GetFreeBox(Text txtTime)
    {
        IsOpenedFree = 0;
        CountDownBox.OnTick = null;
        txtTime.text = "Free";
        SaveOpenedFree();
    }
    #endregion



    #region Init

    public override void Awake()
    {
        base.Awake();
        CountDownBox = MonoService<CountDownController>.Instance.CountDownBox;
        //Check opened free
        IsOpenedFree = PlayerPrefs.GetInt(OPENED_FREE_KEY);
    }

    /// <summary>
    /// Shows Bad first, matching the reward strip's default. arrEarnedCard is only filled after
    /// GetEarnedCard runs here.
    /// </summary>
    private void Start()
    {
        _btnBuy.onClick.AddListener(BuyMore);
        _btnOpen.onClick.AddListener(Open);
        _btnClaim.onClick.AddListener(Claim);

        CheckOpen(TreasureType.Bad);
        GetPrice(TreasureType.Bad);
        GetEarnedCard();
    }

    /// <summary>
    /// Refreshes the open button for the current selection whenever the page is shown.
    /// </summary>
    private void OnEnable()
    {
        CheckOpen(selectedType);
    }

    /// <summary>
    /// Only swaps the button sprite. Open checks the count itself, so pressing it with no boxes
    /// does nothing.
    /// </summary>
    public void CheckOpen(TreasureType type)
    {
        if (MonoService<GameData>.Instance.Inventory.Treasures[(int) type].num <= 0)
        {
            _btnOpen.GetComponent<Image>().sprite = DataConfig.Instance.BtnDeactiveGray;
        }
        else
        {
            _btnOpen.GetComponent<Image>().sprite = DataConfig.Instance.BtnActiveYellow;
        }
    }

    public void GetPrice(TreasureType type)
    {
        int price = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int) type].price;
        txtPrice.text = PriceShower.ShowPrice(price);
    }

    private void GetEarnedCard()
    {
        for (int i = 0; i < _rewardNum; i++)
        {
            arrEarnedCard[i] = earnedCardSet.transform.GetChild(i).GetComponent<EarnedCard>();
        }
    }

    #endregion



    #region Logic

    /// <summary>
    /// Plays the show animation and restarts the opened-box skeleton, re-attaching its event
    /// handler to the rebuilt state. It then turns every reward slot face down and refreshes the
    /// profile card list.
    /// </summary>
    private void Claim()
    {
        OpeningEffect.SetActive(true);
        MonoService<GameData>.Instance.BackupData.AddCurrency();

        Ani.Play("Show");
        openedEffect.SetActive(false);

        openedIcon.Initialize(true);
        openedIcon.AnimationState.Event += openedIcon.GetComponent<OpenTreasureEvent>().HandleEvent;
        countCard = 0;
        openedPanel.SetActive(false);

        _btnClaim.gameObject.SetActive(false);
        

        for (int i = 0; i < _rewardNum; i++)
        {
            arrEarnedCard[i].backSide.SetActive(true);
        }

        UIManager.Instance.ProfilePage.GetAllCard();
    }

    /// <summary>
    /// Order matters here: GetReward reads and may reset treasure.time, then time rises by one only
    /// if no target card came out. With timeToGetTarget 5, the counter reaches 4 after four opens
    /// without the target, and the fifth open forces it in its first slot.
    /// </summary>
    private void Open()
    {
        TreasureInfor info = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int) selectedType];
        PlayerTreasure treasure = MonoService<GameData>.Instance.Inventory.Treasures[(int) selectedType];

        if (treasure.num > 0)
        {
            _isGetTarget = false;
            // treasure.time indexes lsRate, so lsRate needs an entry for every count reached before
            // the guaranteed card resets time to 0.
            GetReward(selectedType, info.lsRate[treasure.time].ToArray(), info.earnedTargetRate.ToArray());
            treasure.num -= 1;
            if (!_isGetTarget)
            {
                treasure.time += 1;
            }

            CheckOpen(selectedType);
            arrCell[(int) selectedType].ShowNumber(treasure.num);
            MonoService<GameData>.Instance.Inventory.SaveData();

            openedPanel.SetActive(true);

            // The first Bad box opened while free uses up the free offer. The flag is saved and
            // the countdown starts, with a tick handler writing the time into the Bad cell.
            if (selectedType == TreasureType.Bad && IsOpenedFree == 0)
            {
                //Mark opened first time
                MonoService<GameData>.Instance.Inventory.FirstTimeOpenBox();

                IsOpenedFree = 1;
                SaveOpenedFree();
                //Show time on Cell and start Counter down
                arrCell[(int)TreasureType.Bad].txtTime.text = string.Empty;
                CountDownBox.StartCountDown();
                CountDownBox.OnTick += () =>
                {
                    arrCell[(int)TreasureType.Bad].txtTime.text = CountDownBox.GetTime();
                };
            }
        }
    }

    /// <summary>
    /// Auto add Treasure box and Save data
    /// </summary>
    /// <param name="type"> type: (TreasureType) => Bad = 0; Good = 1; Great = 2; </param>
    public void AddBox(TreasureType type, int num = 1)
    {
        PlayerTreasure treasure = MonoService<GameData>.Instance.Inventory.Treasures[(int)type];
        MonoService<GameData>.Instance.Inventory.AddTreasure(type, num);
        CheckOpen(type);
        // Shows treasure.num as read after AddTreasure, using the entry fetched before the add.
        arrCell[(int)type].ShowNumber(treasure.num);
        MonoService<GameData>.Instance.Inventory.SaveData();
    }

    /// <summary>
    /// UseGem is given the selected box's price, and its result decides between adding one box and
    /// showing the funds prompt.
    /// </summary>
    private void BuyMore()
    {
        if (MonoService<GameData>.Instance.PlayerInfo.UseGem(MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int) selectedType].price))
        {
            AddBox(selectedType);
            MonoService<GameData>.Instance.isAddTreasure = false;
        }
        else
        {
            UIManager.Instance.Announce.StartAnnounce("You don't have enough funds! \nDo you want to get more ?",
                TypeReward.Gem, true);
        }
    }

    /// <summary>
    /// Walks cumulative buckets. Random.Range with ints excludes the max, so the roll is 0–99.
    /// Example: rates {50,30,20}, roll 60 → 60-50=10 &lt; 30 → index 1. Returns rate.Length if the
    /// rates do not cover the roll.
    /// </summary>
    private int GetItemIndex(float[] rate)
    {
        float rand = Random.Range(0, 100);
        int i;
        for (i = 0; i < rate.Length; i++)
        {
            float percent = rate[i];

            if (rand < percent)
            {
                break;
            }

            rand -= percent;
        }

        return i;
    }

    /// <summary>
    /// Same cumulative walk for integer rates. With {70,20,10}, a roll of 95 leaves 25, then 5,
    /// which is below 10, so the index is 2.
    /// </summary>
    private int GetItemIndex(int[] rate)
    {
        float rand = Random.Range(0, 100);
        int i;
        for (i = 0; i < rate.Length; i++)
        {
            if (rand < rate[i])
            {
                break;
            }

            rand -= rate[i];
        }

        return i;
    }

    /// <summary>
    /// Fills a slot for a card and shows its level marker.
    /// </summary>
    private void ShowCardInfor(int index, string name, string effect, Sprite icon, Sprite frame)
    {
        arrEarnedCard[index].txtName.text = name;
        arrEarnedCard[index].txtEffect.text = effect;
        arrEarnedCard[index].icon.sprite = icon;
        arrEarnedCard[index].frame.sprite = frame;
        arrEarnedCard[index].level.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills a slot for currency. A Gem reward of 5 shows "GEM" and "Gem: + 5", uses the first card
    /// frame, hides the level and records the currency on the slot.
    /// </summary>
    private void ShowItem(int index, TreasureReward name, int number, Sprite icon)
    {
        arrEarnedCard[index].txtName.text = name.ToString().ToUpper();
        arrEarnedCard[index].txtEffect.text = name + ": + " + number;
        arrEarnedCard[index].icon.sprite = icon;
        arrEarnedCard[index].frame.sprite = DataConfig.Instance.BoundCards[0];
        arrEarnedCard[index].level.gameObject.SetActive(false);
        arrEarnedCard[index].currency = name;
    }

    /// <summary>
    /// rewardIndex is the rarity: it selects the card type rate table and the frame, and
    /// rewardIndex + 1 is the StarType. The card is added to the inventory but saved only by
    /// GetReward.
    /// </summary>
    private void GetCard(int rewardIndex, int index)
    {
        int cardIndex =
            GetItemIndex(MonoService<GameData>.Instance.TreasureData.lsCardRate[rewardIndex].ToArray());
        int num = MonoService<GameData>.Instance.CardData.CardIndex((CardType) cardIndex, (StarType) (rewardIndex + 1));
        PlayerCard card = new PlayerCard(num);
        CardInfo info = MonoService<GameData>.Instance.CardData.GetInfo(num);
        card.Numeral = info.Numeral;

        ShowCardInfor(index, info.NameShow, info.Info, info.Icon, DataConfig.Instance.BoundCards[rewardIndex]);

        MonoService<GameData>.Instance.Inventory.AddCard(card);
    }

    /// <summary>
    /// Rolls five slots. Once the pity counter reaches timeToGetTarget - 1, or a target has already
    /// come out in this open, a nonzero counter forces the target card and resets the counter; a
    /// zero counter rolls the slot from earnedTargetRate instead. So on a forced open, slot one is
    /// the target and slots two to five use earnedTargetRate.
    /// </summary>
    private void GetReward(TreasureType selected, float[] normalRate,float[] earnedTargetRate)
    {
        TreasureInfor info = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[(int) selected];
        PlayerTreasure treasure = MonoService<GameData>.Instance.Inventory.Treasures[(int) selected];

        for (int i = 0; i < _rewardNum; i++)
        {
            int rewardIndex = GetItemIndex(normalRate);
            //Check if _isGetTarget = true or target'rate = 0(Treasure can only be opened once)
            if (_isGetTarget || treasure.time >= info.timeToGetTarget - 1)
            {
                //if treasure already opened one time , add only target
                if (treasure.time != 0)
                {
                    GetCard((int) info.target, i);
                    treasure.time = 0;
                    _isGetTarget = true;
                    continue;
                }

                //if rewardIndex != target then use earnedTargetRate instead
                rewardIndex = GetItemIndex(earnedTargetRate);
            }
            
            //rewardIndex <= 4 means card type count from 0 to 4
            if (rewardIndex <= (int) TreasureReward.Legendary)
            {
                // A rolled target card also counts as the pity hit. It resets the counter and
                // switches the later slots to earnedTargetRate.
                if (rewardIndex == (int) info.target)
                {
                    _isGetTarget = true;
                    GetCard((int) info.target, i);
                    treasure.time = 0;
                }
                else
                {
                    GetCard(rewardIndex, i);
                }
            }
            //Coin Gem Fuel box
            else
            {
                int numberEarned = 0;
                // Currency slots map Coin, Gem and Fuel to currency ids 0, 1 and 2 and grant the
                // amount set on the box info.
                switch (rewardIndex)
                {
                    case (int) TreasureReward.Coin:
                        numberEarned = info.CoinEarned;
                        ShowItem(i, TreasureReward.Coin, numberEarned, coinEarn);
                        MonoService<GameData>.Instance.BackupData.GetCurrency(0, numberEarned);
                        break;
                    case (int) TreasureReward.Gem:
                        numberEarned = info.GemEarned;
                        ShowItem(i, TreasureReward.Gem, numberEarned, gemEarn);
                        MonoService<GameData>.Instance.BackupData.GetCurrency(1, numberEarned);
                        break;
                    case (int) TreasureReward.Fuel:
                        numberEarned = info.FuelEarned;
                        ShowItem(i, TreasureReward.Fuel, numberEarned, fuelEarn);
                        MonoService<GameData>.Instance.BackupData.GetCurrency(2, numberEarned);
                        break;
                }
            }
        }

        // Cards and currency are saved once, after all five slots are rolled.
        MonoService<GameData>.Instance.Inventory.SaveData();
        MonoService<GameData>.Instance.BackupData.SaveData();
    }

    /// <summary>
    /// Skins are named by type plus one, so Bad (0) uses skin "1". Initialize(true) rebuilds each
    /// skeleton, so the event handler is attached to the new animation state.
    /// </summary>
    public void ChangeIcon(int skinId)
    {
        showIcon.initialSkinName = (skinId + 1).ToString();
        showIcon.Initialize(true);

        openedIcon.initialSkinName = (skinId + 1).ToString();
        openedIcon.Initialize(true);
        openedIcon.AnimationState.Event += openedIcon.GetComponent<OpenTreasureEvent>().HandleEvent;
    }

    public void PlayAniShowCard()
    {
        Ani.Play(showCard);
    }

    #endregion


    /// <summary>
    /// Resets the strip ends to the first and last child so wrapping starts from a known pair.
    /// </summary>
    public override void ShowPage()
    {
        base.ShowPage();
        showRewards.ResetPoint();
    }

    public override void HideToBackToPrePage()
    {
        base.HideToBackToPrePage();
        CheckShowNotifi();
    }

    /// <summary>
    /// Shows the home badge if any treasure type has at least one box; an empty list turns it off.
    /// </summary>
    public void CheckShowNotifi()
    {
        var inventory = MonoService<GameData>.Instance.Inventory;
        for (int i = 0; i < inventory.Treasures.Count; i++)
        {
            if (inventory.Treasures[i].num > 0)
            {
                UIManager.Instance.HomePage.NotifiTreasure.SetActive(true);
                return;
            }
        }

        UIManager.Instance.HomePage.NotifiTreasure.SetActive(false);
    }

    /// <summary>
    /// Moves the single selection frame under the clicked cell, 12 units above its centre.
    /// </summary>
    public void SetSelectedFrame(Transform parent)
    {
        SelectFrame.SetParent(parent);
        SelectFrame.transform.localPosition = new Vector2(0, 12f);
    }

    /// <summary>
    /// Writes and flushes the flag so the free box state survives a restart.
    /// </summary>
    private void SaveOpenedFree()
    {
        PlayerPrefs.SetInt(OPENED_FREE_KEY, IsOpenedFree);
        PlayerPrefs.Save();
    }
}
