/*
 * Runs one boss fight in boss mode. When started, it announces the stage and waits, then spawns
 * the boss chosen by the loader's current key. It configures the boss with that boss type's edit
 * data, slides it down into place, and then either offers a skip or starts its attacks. Player
 * death and boss death both finish through EndGame; the loader's IsOverMode flag decides whether a
 * boss death still shows the win popup. On boss death the rewards are granted and saved at once,
 * and a drop effect flies toward the player; two seconds later the next level is unlocked and, for
 * a completed mode, a GiftWonModeInfo record is stored in PlayerPrefs as JSON.
 */
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BossBattleController : Singleton<BossBattleController>
{
    public static bool IsBeginMode;
    [SerializeField]
    private DropGiftBBController _dropGift;
    private Transform _boss;
    [SerializeField]
    private ButtonAnimation wingame;
    [SerializeField]
    private ButtonAnimation undying;
    public const string IsWonModeKey = "IsWonMode";
    /// <summary>
    /// Offsets subtracted from the boss's resting local height of 4; a boss type that sets none
    /// stops at 4.
    /// </summary>
    private float diffPosY1 = 0.5f;
    private float diffPosY2 = 0.8f;
    private float diffPosY3 = 1.3f;
    /// <summary>
    /// Listener on the player's bullet hit. It silences the boss, resets the play time and sets
    /// IsOverMode, so a boss death after this point no longer shows the win popup, then shows the
    /// loss popup.
    /// </summary>
    void OnPlayerHit()
    {
        if (_boss != null)
        {
            _boss.GetComponent<EnemyBase>().CanAttack = false;
        }
        BossBattlePlayInfo.PlayTime = 0;
        BossBattleLoader.IsOverMode = true;
        EndGame(UIManager.Instance.PopupPage, false);
    }

    void ShowBossInfo()
    {
        // Stage numbers shown are one-based: with 2 stages cleared out of 5 the event carries 3
        // and 5.
        var e = new GameEvent.OnStartWave(BossBattleLoader.StagesCleared + 1, BossBattleLoader.TotalStages, 0, ModePlay.Boss, WaveType.Boss);
        EventDispatcher.Dispatch(e);
    }

    public override void OnAwake()
    {

        // Outside boss mode the whole object is switched off, so no listener or debug button gets
        // wired.
        if (Service<GamePlayState>.Instance.ModePlay != ModePlay.Boss)
        {
            gameObject.SetActive(false);
            return;
        }
        var player = FindObjectOfType<PlayerController>();
        if (player != null)
        {
            player.onPlayerHitBullet.AddListener(OnPlayerHit);
        }
        Logs.LogError("Delete Me When Release");
        // Debug builds get two buttons: one leaves the boss with 1 HP, the other toggles the
        // player's collider so bullets pass through, red meaning vulnerable and green meaning
        // immune.
        if (Build.IsDebug)
        {
            bool isUndying = false;
            wingame.gameObject.SetActive(true);
            undying.gameObject.SetActive(true);
            if (wingame != null)
            {
                wingame.onClick.AddListener(() =>
                {
                    // Damage of CurHp minus 1 leaves exactly 1 HP, e.g. a boss at 250 takes 249.
                    float hp = _boss.GetComponent<EnemyBase>().CurHp;
                    _boss.GetComponent<EnemyBase>().TakeDamage(hp - 1);
                });
            }
            if (undying != null)
            {
                undying.GetComponent<Image>().color = Color.red;
                undying.onClick.AddListener(() =>
                {
                    if (isUndying == false)
                    {
                        // The player is looked up by the object name "Player" on every click.
                        GameObject.Find("Player").GetComponent<Collider2D>().enabled = false;
                        undying.GetComponent<Image>().color = Color.green;
                        isUndying = true;
                    }
                    else
                    {
                        GameObject.Find("Player").GetComponent<Collider2D>().enabled = true;
                        undying.GetComponent<Image>().color = Color.red;
                        isUndying = false;
                    }
                   
                });
            }
        }
    }

    public void StartGame()
    {
        StartCoroutine(LoadBattleMode());
    }

    /// <summary>
    /// Coroutine started by StartGame; the 2 second wait lets the stage announcement show before
    /// the boss appears.
    /// </summary>
    public IEnumerator LoadBattleMode()
    {
        ShowBossInfo();
        yield return Yielders.Get(2);
        int currentBossKey = BossBattleLoader.CurrentBossKey;
        float bossDiffPosY = 0;
        // Spawned from the enemy pool with the prefab registered for the current boss key; the
        // type checks below pick the matching edit data and, for some bosses, a lower resting
        // height.
        _boss = Singleton<EnemyPool>.Instance.Pool.Spawn(Service<BossResouceLoader>.Instance.GetByIdBossBattle(currentBossKey)).transform;
        Boss bossComponent = _boss.GetComponent<Boss>();
        if (bossComponent is Boss1)
        {
            bossDiffPosY = diffPosY1;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss1EData);
        }
        else if (bossComponent is Boss2)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss2EData);
        }
        else if (bossComponent is Boss3)
        {
            // Boss3 rests lowest at 4 - (1.3 + 0.5) = 2.2, against 3.5 for Boss1 and Boss8, 3.2
            // for Boss6 and Boss7, and 2.7 for Boss10.
            bossDiffPosY = diffPosY3 + 0.5f;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss3EData);
        }
        else if (bossComponent is Boss4)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss4EData);
        }
        else if (bossComponent is Boss5)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss5EData);
        }
        else if(bossComponent is Boss6)
        {
            bossDiffPosY = diffPosY2;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss6EData);
        }
        else if (bossComponent is Boss7)
        {
            bossDiffPosY = diffPosY2;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss7EData);
        }
        else if (bossComponent is Boss8)
        {
            bossDiffPosY = diffPosY1;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss8EData);
        }
        else if (bossComponent is Boss9)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss9EData);
        }
        else if(bossComponent is Boss10)
        {
            bossDiffPosY = diffPosY3;
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss10EData);
        }
        else if(bossComponent is Boss11)
        {
            bossComponent.AssignVariableInBossBattle(BossBattleLoader.BossBattleEditData.Boss11EData);
        }

        
        _boss.position = new Vector3(0, 3.43f);
        // The boss enters from local height 6; with SetSpeedBased the 2 is a speed in units per
        // second, not a duration, so bosses that rest lower take longer to arrive.
        _boss.transform.localPosition = Vector3.up * 6;
        _boss.transform.DOLocalMoveY(4 - bossDiffPosY, 2).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            // The skip offer appears only once the boss has arrived. Declining starts the attack
            // after a one second delay; accepting kills the boss through Die(true), which reaches
            // OnBossDie just like a normal kill.
            if (BossBattleLoader.AllowSkipThisBoss())
            {
                OnShowSkipPopup(() =>
                {
                    StartCoroutine(DelayStartAttackBoss());
                }, () =>
                {
                    _boss.GetComponent<EnemyBase>().Die(true);
                });
            }
            else
            {
                _boss.GetComponent<Boss>().StartAttack();
            }
        });
        UIManager.Instance.GamePage.BossHpBar.InitHpBar(_boss.GetComponent<EnemyBase>().Hp);
        // Registered right after the tween starts, so the listener is in place before any skip can
        // kill the boss.
        _boss.GetComponent<EnemyBase>().AddOnDieListener(OnBossDie);
    }

    IEnumerator DelayStartAttackBoss()
    {
        yield return Yielders.Get(1);
        _boss.GetComponent<Boss>().StartAttack();
    }

    private void OnShowSkipPopup(UnityAction startAttackBeforeSkip, UnityAction destroyBoss)
    {
        UIManager.Instance.PopupPage.ShowSkipBossBattle(startAttackBeforeSkip, destroyBoss);
    }


    private void OnBossDie()
    {
        StartCoroutine(OnBossDieAndEffect());
    }
    /// <summary>
    /// Rewards are added and saved immediately; the two second wait only gives the drop effect time
    /// to play before the player is set to the win state and enemy bullets are cleared.
    /// </summary>
    IEnumerator OnBossDieAndEffect()
    {
        ReceiveGift(out Tuple<int, int> giftInfo, out Tuple<int, int> currencyInfo);
        DropGiftEffect(giftInfo, currencyInfo);
        yield return Yielders.Get(2);
        PlayerController.Instance.SetPlayerWin();
        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        MonoService<GameData>.Instance.SavePlayerInfo();
        EventDispatcher.Dispatch<GameEvent.OnEndWave>(false);
        if (BossBattleLoader.IsOverMode == false)
        {
            EndGame(UIManager.Instance.PopupPage, true);
        }
        // The next level is unlocked whether or not the win popup was shown.
        int currentLevel = BossBattleLoader.GetLevelUnlocked();
        BossBattleLoader.UnlockLevel(currentLevel + 1);
        if (BossBattleLoader.IsCompletedMode)
        {
            BossBattlePlayInfo.PlayTime = 0;
            // The stored record takes the first list entry as the gift kind and the list length as
            // the count, e.g. three entries starting with 2 save kind 2 with count 3.
            var listGift =  BossBattleLoader.GetGiftsInWinMode();
            if (listGift.Count > 0)
            {
                PlayerPrefs.SetString(IsWonModeKey, JsonUtility.ToJson(new GiftWonModeInfo(true, listGift[0], listGift.Count)));
            }
        }
    }

    /// <summary>
    /// Shows at most one drop: a non-empty gift takes priority over currency, and currency is shown
    /// only when the gem or the gold amount is non-zero.
    /// </summary>
    private void DropGiftEffect(Tuple<int, int> giftInfo = null, Tuple<int, int> currency = null)
    {
        Transform target = PlayerController.Instance.transform;
        DropGiftBBController dropGiftObj = Instantiate(_dropGift.gameObject).GetComponent<DropGiftBBController>();
        dropGiftObj.transform.position = _boss.position;
        if (giftInfo != null && giftInfo.Item1 != 0 && giftInfo.Item2 != 0)
        {
            dropGiftObj.DropGift(target, giftInfo.Item1, giftInfo.Item2, 0.2f, 1f, 100, 1.3f);
        }
        else if ((currency != null && currency.Item1 != 0) || (currency != null && currency.Item2 != 0))
        {
            // Gold is passed in hundreds with integer division, so 250 gold shows as 2 and
            // anything under 100 as 0.
            dropGiftObj.DropCurrency(target, currency.Item1, currency.Item2 /100, 1, 1, 100, 1.3f);
        }
    }

    IEnumerator LoadGameScene()
    {
        yield return Yielders.Get(0.5f);
        Service<LoadingController>.Instance.LoadGamingScene();
    }

    public void NextBoss()
    {
        StartCoroutine(LoadGameScene());
    }
    /// <summary>
    /// Shared end of the fight for both outcomes; the boss stops attacking first so nothing keeps
    /// firing behind the popup.
    /// </summary>
    public void EndGame(PopupPage popupPage, bool isOverBoss)
    {
        if (_boss != null)
        {
            _boss.GetComponent<Boss>().StopAttack();
        }
        var mode = BossBattleLoader.CurrentMode;
        int currentStage = BossBattleLoader.StagesCleared;
        int totalStage = BossBattleLoader.TotalStages;
        if (isOverBoss)
        {
            Tuple<int, int> currency = BossBattleLoader.GetCurrencyInABoss();
            List<int> listGift = BossBattleLoader.GetGiftsInABoss();
            popupPage.ShowGameWinBossBattle(mode, listGift, currency.Item1, currency.Item2, totalStage, currentStage);
        }
        else
        {
            // The interstitial placement name combines the mode name and boss key, so boss key 4
            // gives a name ending in bossKey4.
            string placeName = string.Format("over_bossBattle_mode_{0}_bossKey{1}", BossBattleLoader.CurrentMode.ToString(),
            BossBattleLoader.CurrentBossKey);
            Ads.ShowInterstitial(placeName);
            popupPage.ShowGameOverBossBattle(mode, totalStage, currentStage);
        }
    }

    /// <summary>
    /// All three treasure grades and both currencies are credited, but only one gift kind is
    /// reported for the drop effect: the first non-zero of Bad (1), Normal (2), Good (3). Counts of
    /// 0, 2 and 1 report (2, 2) while still adding the Good one, and no treasure reports (0, 0),
    /// which DropGiftEffect treats as no gift.
    /// </summary>
    private void ReceiveGift(out Tuple<int, int> giftInfo, out Tuple<int, int> currencyInfo)
    {
        Tuple<int, int> currency = BossBattleLoader.GetCurrencyInABoss();
        MonoService<GameData>.Instance.PlayerInfo.AddGem(currency.Item1);
        MonoService<GameData>.Instance.PlayerInfo.AddGold(currency.Item2);
        Tuple<int, int, int> gifts = BossBattleLoader.GetGiftsCount();
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Bad, gifts.Item1);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, gifts.Item2);
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, gifts.Item3);
        MonoService<GameData>.Instance.Inventory.SaveData();
        if (gifts.Item1 > 0)
        {
            giftInfo = new Tuple<int, int>((int)GiftBossBattleType.Bad, gifts.Item1);
        }
        else if (gifts.Item2 > 0)
        {
            giftInfo = new Tuple<int, int>((int)GiftBossBattleType.Normal, gifts.Item2);
        }
        else if (gifts.Item3 > 0)
        {
            giftInfo = new Tuple<int, int>((int)GiftBossBattleType.Good, gifts.Item3);
        }
        else
        {
            giftInfo = new Tuple<int, int>(0, 0);
        }
        currencyInfo = currency;
    }

    /// <summary>
    /// Redeems a stored won-mode gift with the same kind codes 1, 2 and 3; a non-positive count
    /// does nothing, and any other kind saves the inventory without adding anything.
    /// </summary>
    public static void ReceiveGiftWinMode(int kindOfGift, int count)
    {
        if (count <= 0)
        {
            return;
        }
        if (kindOfGift == (int)GiftBossBattleType.Bad)
        {
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Bad, count);
        }else if(kindOfGift == (int)GiftBossBattleType.Normal)
        {
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, count);

        }else if(kindOfGift == (int)GiftBossBattleType.Good)
        {
            MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, count);

        }
        MonoService<GameData>.Instance.Inventory.SaveData();
    }
}

/// <summary>
/// Record written to PlayerPrefs under IsWonModeKey; its fields are public so JsonUtility
/// serializes them.
/// </summary>
public class GiftWonModeInfo
{
    public bool isWon;
    public int kindOfGift;
    public int giftCount;

    public GiftWonModeInfo(bool isWon, int kindOfGift, int giftCount)
    {
        this.isWon = isWon;
        this.kindOfGift = kindOfGift;
        this.giftCount = giftCount;
    }
}
