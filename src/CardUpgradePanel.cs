/*
 * Lets the player feed ingredient cards into a main card, preview the resulting experience and
 * level, then spend gold, apply the level-ups and remove the consumed cards from the inventory.
 * SetMainData picks the card and its upgrade table. AddItemToIngredient toggles ingredients, and
 * every change reruns UpdateUIUpgrade, which first totals experience and gold through
 * CalculateNextLevel. ButtonUpgrade writes the result to GameData, then AnimationUpgrade fades in
 * an overlay, flies the ingredients to the main slot and steps the experience bar once per level
 * gained. Clicks stay locked through UIManager.IsLockClick until the animation callback saves the
 * inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio.Common;
using Sydelio.Common.IAP;
using DG.Tweening;

public class CardUpgradePanel : MonoBehaviour
{
    [Header("Main Item")]
    public ItemShow MainItem;
    public ItemShow[] IngredienItemShows;
    [SerializeField]
    private ButtonAnimation _btaUpgradeCard;
    [SerializeField]
    private CardUpgrade _dataCardUpgrade;
    [SerializeField]
    private float _timeDelayIngredientUp = 0.1f;
    /// <summary>
    /// Total experience the current ingredients give; CalculateNextLevel recomputes it, and both
    /// the preview and ButtonUpgrade read it.
    /// </summary>
    [SerializeField]
    private int _expMore;
    [Header("Information of card")]
    public Text NextLevel;
    public Text CurrentLevel;
    public Text CurrentExp;
    public RectTransform CurrentExpBar;
    public RectTransform NextExpBar;
    /// <summary>
    /// Width of a full experience bar used by the upgrade animation; Start overwrites the
    /// serialized value with 275.
    /// </summary>
    [SerializeField]
    private float _maxSize;
    // Inner
    private int _costToUpgrade;
    [SerializeField]
    private float _timeFadeIn = 0.1f;
    [SerializeField]
    private float _timeFadeOut = 0.1f;
    [SerializeField]
    private float _timeExpBar = 0.5f;
    [SerializeField]
    private float _percentExp = 0.1f;
    [SerializeField]
    private int _numberLevelUp = 1;
    /// <summary>
    /// ButtonUpgrade invokes this right after it writes the new card data to GameData, while the
    /// animation is still running.
    /// </summary>
    public System.Action UpdateInMain;
    public Text DescriptionNext;
    public Text Description;
    public Text Cost;
    /// <summary>
    /// Placeholder put in every empty ingredient slot; AnimationUpgrade hides the slots that hold
    /// it.
    /// </summary>
    public CardInfo cardDefault;
    private List<IItemShowable> _ingredientItems;
    /// <summary>
    /// Full width of the current experience bar, read from offsetMax.x in Awake before any preview
    /// changes it.
    /// </summary>
    private float _maxSizeCurrentExpBar;

    [Header("Anim upgrade modified")]
    [SerializeField]
    private Image _backBackGround;
    [SerializeField]
    private ParticleSystem[] _efx;
    private void Awake()
    {
        _maxSizeCurrentExpBar = CurrentExpBar.offsetMax.x;
        _btaUpgradeCard.onClick.AddListener(ButtonUpgrade);
    }
    void Start()
    {
        _maxSize = 275f;
    }
    /// <summary>
    /// Each time the panel opens, the ingredient list is emptied and every slot is reset to
    /// cardDefault, so no selection carries over between visits.
    /// </summary>
    void OnEnable()
    {
        if (_ingredientItems == null)
            _ingredientItems = new List<IItemShowable>();
        else
            _ingredientItems.Clear();
        _costToUpgrade = 0;
        for (int i = 0; i < IngredienItemShows.Length; i++)
            IngredienItemShows[i].Data = i < _ingredientItems.Count ? _ingredientItems[i] : cardDefault;
    }
    public void SetMainData(IItemShowable item)
    {
        MainItem.Data = item;
        CardInfo card = MainItem.Data as CardInfo;
        if (card != null)
        {
            // Order -1 marks the player's equipped card in PlayerInfo.Card, and any other Order
            // indexes Inventory.Cards. The upgrade table comes from that card's Index.
            var playerCard = 
            card.Order != -1 ? MonoService<GameData>.Instance.Inventory.Cards[card.Order] :
            MonoService<GameData>.Instance.PlayerInfo.Card;
            _dataCardUpgrade = MonoService<GameData>.Instance.CardData.GetDataCardUpgrade(playerCard.Index);
            CurrentLevel.text = MainItem.Data.LevelShow;
        }
        UpdateUIUpgrade();
    }
    public void RemoveIngredient()
    {
        if (_ingredientItems == null)
            _ingredientItems = new List<IItemShowable>();
        _ingredientItems.Clear();
        for (int i = 0; i < IngredienItemShows.Length; i++)
            IngredienItemShows[i].Data = i < _ingredientItems.Count ? _ingredientItems[i] : cardDefault;
        UpdateUIUpgrade();

    }
    /// <summary>
    /// Toggles the item: an item already in the list is removed, and a new one is added only while
    /// a slot is free. Returns true only when the item was added, so false means it was removed or
    /// the slots are full. The list is created in OnEnable or RemoveIngredient.
    /// </summary>
    public bool AddItemToIngredient(IItemShowable item)
    {
        bool isAdd = true;
        if (_ingredientItems.Contains(item))
        {
            _ingredientItems.Remove(item);
            UpdateUIUpgrade();
            isAdd = false;
        }
        else if (_ingredientItems.Count < IngredienItemShows.Length)
        {
            _ingredientItems.Add(item);
            UpdateUIUpgrade();
        }
        else
            isAdd = false;
        return isAdd;
    }
    void UpdateUIUpgrade()
    {
        CalculateNextLevel();
        for (int i = 0; i < IngredienItemShows.Length; i++)
            IngredienItemShows[i].Data = i < _ingredientItems.Count ? _ingredientItems[i] : cardDefault;
        CardInfo card = MainItem.Data as CardInfo;
        if (card == null)
            return;

        // The bar for the current level is measured against GetExpNeeded(card.Level + 1); for
        // example, 30 exp against 100 gives percentCard 30.
        var cardCurrentExpNeed = _dataCardUpgrade.GetExpNeeded(card.Level + 1);
        
        float percentCard = (float)card.CurrentExp / cardCurrentExpNeed * 100f;
        float percentAfterModified = 0;
        int levelModified = card.Level;
        int expModified = card.CurrentExp + _expMore;
        // Simulates spending the combined exp one level at a time, for at most 10 steps, adding up
        // to 100 per level. Example: 30 exp plus 150 gives 180. Against 100 that adds 100 and
        // leaves 80. Against 200 at the next level it adds 40 and stops. The text then reads 30%
        // -> 140%, and levelModified is one higher.
        for (int i = levelModified; i < 10; i++)
        {
            percentAfterModified +=
            Mathf.Clamp((float)expModified / _dataCardUpgrade.GetExpNeeded(levelModified + 1) * 100f, 0f, 100f);
            if (expModified >= _dataCardUpgrade.GetExpNeeded(levelModified + 1))
            {
                expModified -= _dataCardUpgrade.GetExpNeeded(levelModified + 1);
                levelModified++;
            }
            else
                break;
        }
        // Bar widths are fractions of _maxSizeCurrentExpBar. The preview is clamped to 100, so it
        // never goes past one full level; in the example it covers 100 - 30 = 70%.
        CurrentExpBar.offsetMax = new Vector2((100f - percentCard) / 100f * _maxSizeCurrentExpBar, CurrentExpBar.sizeDelta.y);
        NextExpBar.sizeDelta = new Vector2(
            (Mathf.Clamp(percentAfterModified, 0, 100) - percentCard) / 100f * _maxSizeCurrentExpBar, NextExpBar.sizeDelta.y);

        // Levels are shown one-based, so level 0 displays as 1; AnimIncreaseExpBar later parses
        // this text as an integer.
        CurrentLevel.text = (card.Level + 1).ToString();
        Debug.Log("Percent : " + percentCard);
        CurrentExp.text = percentCard.ToString("0") + "%" + (_expMore > 0 ? ("<color=yellow> -> " + percentAfterModified.ToString("0") + "%</color>") : string.Empty);
        // Stays empty unless the preview gains at least one level.
        NextLevel.text = card.Level < levelModified ? (levelModified + 1).ToString() : string.Empty;
        var id = card.Order == -1 ? MonoService<GameData>.Instance.PlayerInfo.Card.Index : MonoService<GameData>.Instance.Inventory.Cards[card.Order].Index;
        var infoModified = MonoService<GameData>.Instance.CardData.GetInfo(id, levelModified);
        Description.text = card.GetShortInfo;
        DescriptionNext.text = levelModified != card.Level ? infoModified.GetBonusLevel : string.Empty;
    }
    /// <summary>
    /// Must run before the rest of UpdateUIUpgrade, which reads _expMore. Each CardInfo
    /// ingredient's exp and gold come from CardData.GetIngredient for its inventory Index and
    /// Level; other item types add nothing.
    /// </summary>
    void CalculateNextLevel()
    {
        var cardData = MonoService<GameData>.Instance.CardData;
        var inv = MonoService<GameData>.Instance.Inventory.Cards;
        _expMore = 0;
        _costToUpgrade = 0;
        for (int i = 0; _ingredientItems != null && i < _ingredientItems.Count; i++)
        {
            CardInfo cardIngredient = _ingredientItems[i] as CardInfo;
            if (cardIngredient != null)
            {
                var ingre = cardData.GetIngredient(inv[cardIngredient.Order].Index, inv[cardIngredient.Order].Level);
                _expMore += ingre.ExpGet;
                _costToUpgrade += ingre.GoldCost;
            }
        }
        Cost.text = PriceShower.ShowPrice(_costToUpgrade);
    }

    public void ButtonUpgrade()
    {
        CardInfo card = MainItem.Data as CardInfo;
        // Does nothing when there is no card or when the ingredients give no exp.
        if (card == null || _expMore <= 0)
            return;
        // Gold is checked and spent in a single call; on failure a coin announcement is shown and
        // nothing else changes.
        var hasEnoughGold = MonoService<GameData>.Instance.PlayerInfo.UseGold(_costToUpgrade, true);
        if (!hasEnoughGold)
        {
            UIManager.Instance.Announce.StartAnnounce("Not enought money!!!", TypeReward.Coin);
            return;
        }
        // Locks clicks across the UI until the animation callback releases the lock.
        UIManager.IsLockClick = true;
        _costToUpgrade = 0;
        int numberLevelUpModified = 0;
        float percentExpCalculateModified = 0;
        card.CurrentExp += _expMore;
        bool isLevelUpped = false;
        // Applies a level-up whenever the next level exists in the upgrade table and the exp
        // covers it, subtracting that level's cost each time; the loop runs at most 10 times.
        for (int i = card.Level; i<10; i++)
        {
            if (card.Level + 1 < _dataCardUpgrade.Levels.Count
                && card.CurrentExp >= _dataCardUpgrade.GetExpNeeded(card.Level + 1))
            {
                card.CurrentExp -= _dataCardUpgrade.GetExpNeeded(card.Level + 1);
                card.Level++;
                numberLevelUpModified++;
                isLevelUpped = true;
            }
        }
        if (isLevelUpped)
        {
            var id = card.Order == -1 ? MonoService<GameData>.Instance.PlayerInfo.Card.Index : MonoService<GameData>.Instance.Inventory.Cards[card.Order].Index;
            var baseCard =  MonoService<GameData>.Instance.CardData.Cards[id];
            // A new level needs its effect value recomputed from the base card definition.
            card.Numeral = baseCard.GetEffect(card.Level);
        }
        if (card.Order == -1)
            MonoService<GameData>.Instance.PlayerInfo.Card.SetData(card.CurrentExp, card.Level, card.Numeral);
        else
            MonoService<GameData>.Instance.Inventory.Cards[card.Order].SetData(card.CurrentExp, card.Level, card.Numeral);
        MainItem.Data = card;
        // Fraction of the next level already filled, for example 80 of 200 gives 0.4; it sets
        // where the bar ends.
        percentExpCalculateModified = (float)card.CurrentExp / _dataCardUpgrade.GetExpNeeded(card.Level + 1);
        List<int> removeOrder = new List<int>();
        // Removing ingredients shifts later inventory entries down, so the main card's Order drops
        // by one for each ingredient at or before it. For example, Order 5 with ingredients at 2
        // and 7 becomes 4.
        int movingPos = 0;
        for (int i = 0; i < _ingredientItems.Count; i++)
        {
            var order = ((CardInfo)_ingredientItems[i]).Order;
            removeOrder.Add(order);
            if(order <= card.Order)
            {
                movingPos++;
            }
        }
        card.Order -= movingPos;
        MonoService<GameData>.Instance.Inventory.RemoveCard(removeOrder);
        AnimationUpgrade(percentExpCalculateModified, numberLevelUpModified,
            () =>
            {
                _ingredientItems.Clear();
                UpdateUIUpgrade();
                UIManager.IsLockClick = false;
                MonoService<GameData>.Instance.Inventory.SaveData();
            });
        // Runs immediately, while the animation is still playing.
        UpdateInMain();
        UIManager.Instance.ProfilePage.GetAllCard();
    }
    #region ANIM FEATURE
    /// <summary>
    /// Empty slots are hidden first so only real ingredients fly. The overlay fades to 0.9 alpha.
    /// The ingredients then move, and the bar sequence starts after _timeDelayIngredientUp plus one
    /// second. When the sequence ends, the overlay fades out, all slots reappear and
    /// callBackWhenFinish runs.
    /// </summary>
    public void AnimationUpgrade(float percentExp, int numberLevelUp, System.Action callBackWhenFinish = null)
    {
        for (int i = 0; i < IngredienItemShows.Length; i++)
            IngredienItemShows[i].gameObject.SetActive(!(IngredienItemShows[i].Data == cardDefault));
        NextLevel.text = string.Empty;

        var backgroundAppearTween = DOTween.To((alpha) =>
        {
            Color color = _backBackGround.color;
            color.a = alpha;
            _backBackGround.color = color;
        },
        0,
        0.9f,
        _timeFadeIn)
        .OnComplete(
        () =>
        {
            // Example: percentExp 0.4 with _maxSize 275 gives -165.
            float lastPosition = -((1 - percentExp) * _maxSize);
            var barExpAnim = DOTween.Sequence();
            AnimIngredientToMain();
            AnimIncreaseExpBar(barExpAnim, numberLevelUp, lastPosition);
            barExpAnim.Play()
            .SetDelay(_timeDelayIngredientUp + 1)
            .OnComplete(
            () =>
            {
                // Hide Ui animation
                DOTween.To((alpha) =>
                {
                    Color color = _backBackGround.color;
                    color.a = alpha;
                    _backBackGround.color = color;
                },
                0.9f,
                0,
                _timeFadeOut);
                for (int i = 0; i < IngredienItemShows.Length; i++)
                    IngredienItemShows[i].gameObject.SetActive(true);

                if (callBackWhenFinish != null)
                    callBackWhenFinish();

            });
        });

    }
    /// <summary>
    /// Each visible slot moves to the main item over one second, staggered by
    /// _timeDelayIngredientUp per index. It then snaps back to its start and plays the particle at
    /// the same index, so _efx needs one entry per slot.
    /// </summary>
    void AnimIngredientToMain()
    {
        for (int i = 0; i < IngredienItemShows.Length; i++)
        {
            // Copied so each callback captures its own slot index.
            int index = i;
            Vector3 startPosition = IngredienItemShows[i].transform.position;
            if (IngredienItemShows[index].gameObject.activeInHierarchy)
            IngredienItemShows[index].transform.DOMove(MainItem.transform.position, 1, false)
            .SetDelay(_timeDelayIngredientUp * (1 +index))
            .SetEase(Ease.InCubic)
            .OnComplete(() =>
            {
                IngredienItemShows[index].transform.position = startPosition;
                _efx[index].Play();
            });
        }
    }
    /// <summary>
    /// Appends one tween per level gained. The first starts from the bar's current width and later
    /// ones start from -_maxSize; each ends at 0 and then raises the level text with a short scale
    /// pulse. A final tween runs to lastPosition.
    /// </summary>
    void AnimIncreaseExpBar(Sequence barExpAnim, int numberLevelUp, float lastPosition)
    {
        var checkLast = false;
        
        for (int i = 0; i < numberLevelUp; i++)
        {
            barExpAnim.Append(
                DOTween.To((value) =>
                {
                    CurrentExpBar.sizeDelta = new Vector2(value, CurrentExpBar.sizeDelta.y);
                    NextExpBar.sizeDelta = new Vector2(-value, NextExpBar.sizeDelta.y);
                    // Maps value from -_maxSize to 0 onto 0 to 100 percent; for example, -137.5
                    // with _maxSize 275 shows 50 %.
                    CurrentExp.text = (100 - (((_maxSize - value) / _maxSize) * 100 - 100)).ToString("0.##") + " %";
                },
                checkLast == false ? CurrentExpBar.sizeDelta.x : -_maxSize,
                0,
                _timeExpBar).OnComplete(() =>
                {
                    CurrentLevel.text = (int.Parse(CurrentLevel.text) + 1).ToString();
                    var levelTransform = CurrentLevel.transform;
                    Vector3 startScale = levelTransform.localScale;
                    levelTransform.DOScale(startScale * 1.1f, 0.3f)
                        .OnComplete(() =>
                        {
                            levelTransform.DOScale(startScale, 0.3f);
                        });
                    CurrentExpBar.sizeDelta = new Vector2(0, CurrentExpBar.sizeDelta.y);
                })
            );
            checkLast = true;
        }
        
        barExpAnim.Append(
            DOTween.To((value) =>
            {
                CurrentExpBar.sizeDelta = new Vector2(value, CurrentExpBar.sizeDelta.y);
                NextExpBar.sizeDelta = new Vector2(lastPosition - value, NextExpBar.sizeDelta.y);
                CurrentExp.text = (100- (((_maxSize - value) / _maxSize) * 100 - 100)).ToString("0.##")+" %";
            },
            numberLevelUp == 0 ? CurrentExpBar.sizeDelta.x : -_maxSize,
            lastPosition,
            _timeExpBar));
    }
    #endregion
}
