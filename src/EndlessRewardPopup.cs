/*
 * Runs a popup with two panels shown after endless mode. The backup panel lists saved round
 * rewards and a score that may be reduced, and its claim button commits the score, clears the
 * backup and saves. The up-rank panel totals rewards across every rank gained in a dictionary,
 * which its claim button pays out to gold, gems and treasure before clearing. Init must be run
 * from the context menu to wire the references. Start registers both claim listeners and records
 * the rank icon position for the top panel's animation.
 */
using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndlessRewardPopup : MonoBehaviour
{
    [SerializeField] private GameObject _backupReward;
    [SerializeField] private GameObject _upRank;

    [Header("for back up")]
    [SerializeField] private EndlessRankReward _reward;
    [SerializeField] private Transform _rewardList;

    [SerializeField] private Text _txtRound;
    [SerializeField] private Text _txtBestRound;
    [SerializeField] private Text _txtCoin;
    [SerializeField] private Text _txtScore;
    [SerializeField] private Text _txtScoreSub;

    [SerializeField] private ButtonAnimation _btnClaimBackup;

    [Header("for up rank")]

    [SerializeField] private ButtonAnimation _btnClaimUpRank;

    [SerializeField] private Text _txtGem;
    [SerializeField] private Text _txtCoinUpRank;
    [SerializeField] private Text _txtReward;
    [SerializeField] private Image _rewardIcon;

    [SerializeField] private Transform _rankIcon;

    [SerializeField] private EndlessRankReward _boxReward;

    [SerializeField] private List<EndlessRankReward> _lsBox;

    /// <summary>
    /// World position of the rank icon, captured in Start. The top panel's rank-up coroutine moves
    /// its icon here before the up-rank panel opens.
    /// </summary>
    [HideInInspector] public Vector2 RankPos;

    #region Private Variables

    /// <summary>
    /// Running total per reward type for the current up-rank display. It is filled by SetCurrency
    /// and SetBox and emptied only on claim, so several ranks gained at once add into one entry.
    /// </summary>
    private Dictionary<EndlessRewardType, int> _dicReward = new Dictionary<EndlessRewardType, int>();
    #endregion

    [ContextMenu("Init")]
    void Init()
    {
        _backupReward = transform.Find("BackupRewardPopup").gameObject;
        _upRank = transform.Find("UpRankPopup").gameObject;
        _rewardList = _backupReward.transform.Find("RewardList").transform;
        _reward = _rewardList.transform.Find("Reward").GetComponent<EndlessRankReward>();
        _txtBestRound = _backupReward.transform.Find("TxtSet/txtBestRound").GetComponent<Text>();
        _txtCoin = _backupReward.transform.Find("TxtSet/txtCoin").GetComponent<Text>();
        _txtRound = _backupReward.transform.Find("TxtSet/txtRound").GetComponent<Text>();
        _txtScore = _backupReward.transform.Find("TxtSet/txtScore").GetComponent<Text>();
        _txtScoreSub = _txtScore.transform.Find("txtSub").GetComponent<Text>();

        _btnClaimBackup = _backupReward.transform.Find("btnClaim").GetComponent<ButtonAnimation>();
        _btnClaimUpRank = _upRank.transform.Find("btnClaim").GetComponent<ButtonAnimation>();

        _txtGem = _upRank.transform.Find("RewardList/Gem/txtNumber").GetComponent<Text>();
        _txtCoinUpRank = _upRank.transform.Find("RewardList/Coin/txtNumber").GetComponent<Text>();
        _rankIcon = _upRank.transform.Find("icon").transform;
        _boxReward = _upRank.transform.Find("RewardList/BoxSet/Box").GetComponent<EndlessRankReward>();

        // The template box joins the list, so SetReward hides it with the rest and FindEarnedBox
        // can match it.
        _lsBox.Add(_boxReward);
    }

    void Start()
    {
        RankPos = _rankIcon.position;
        _btnClaimBackup.onClick.AddListener(OnBackupClaimClick);
        _btnClaimUpRank.onClick.AddListener(OnUpRankClaimClick);
    }

    /// <summary>
    /// Index 0 is skipped because it holds the coin count, which ShowBackupReward shows separately.
    /// Every later positive count gets a row: the first reuses the template and the rest are
    /// instantiated under _rewardList. Counts [50, 0, 3, 2] give rows for indices 2 and 3. If no
    /// count is positive, the template is hidden.
    /// </summary>
    void ShowReward() {
        var haveReward = false;
        var isShowing = false;
        for (int i = 1; i < MonoService<GameData>.Instance.BackupData.EndlessReward.Count; i++)
        {
            if (MonoService<GameData>.Instance.BackupData.EndlessReward[i] > 0) {
                EndlessRankReward reward;
                if (!isShowing)
                {
                    reward = _reward;
                    isShowing = true;
                }
                else
                {
                    reward = Instantiate(_reward, _rewardList);
                }

                reward.GetGameOverReward(i, MonoService<GameData>.Instance.BackupData.EndlessReward[i]);
                haveReward = true;
            }
        }

        if (!haveReward)
            _reward.gameObject.SetActive(false);
    }

    public void ShowBackupReward()
    {
        var backupData = MonoService<GameData>.Instance.BackupData;
        gameObject.SetActive(true);
        _backupReward.SetActive(true);
        ShowReward();
        // Called before BestWave is read for the best-round text and for the score branch below.
        MonoService<GameData>.Instance.PlayerInfo.EndlessCheckBestRound();
        _txtCoin.text = backupData.EndlessReward[0].ToString();
        _txtRound.text = backupData.EndlessRound.ToString();
        _txtBestRound.text = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.BestWave.ToString();

        // Quitting the app zeroes the score. Reaching or beating the best wave keeps the full
        // score. Otherwise 30% is kept, rounded up, so 1001 becomes ceil(300.3) = 301. The result
        // is written back into the backup, so the claim adds the reduced value.
        if (backupData.EndlessIsQuitApp) {
            backupData.EndlessScore = 0;
            _txtScore.text = backupData.EndlessScore.ToString();
            _txtScoreSub.gameObject.SetActive(true);
            _txtScoreSub.text = "(-100%)";
        }
        else if (backupData.EndlessRound >= MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.BestWave)
        {
            _txtScore.text = string.Format("{0:##,###}", backupData.EndlessScore);
            _txtScoreSub.gameObject.SetActive(false);
        } else
        {
            _txtScoreSub.gameObject.SetActive(true);
            _txtScoreSub.text = "(-70%)";
            backupData.EndlessScore = Mathf.CeilToInt(backupData.EndlessScore * 0.3f);
            _txtScore.text = string.Format("{0:##,###}", backupData.EndlessScore);
        }
    }

    /// <summary>
    /// The rewards and score are committed before ClearEndless wipes the backup. Only then does the
    /// page refresh and check for a rank-up against the new total.
    /// </summary>
    void OnBackupClaimClick() {
        var backup = MonoService<GameData>.Instance.BackupData;
        backup.EarnEndlessReward();
        MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.TotalScore += backup.EndlessScore;
        backup.ClearEndless();
        _backupReward.SetActive(false);
        this.gameObject.SetActive(false);
        UIManager.Instance.EndlessPage.Top.SetInforInBackup();
        UIManager.Instance.EndlessPage.CheckUpRank();
        MonoService<GameData>.Instance.PlayerInfo.SaveData();
    }

    public void ShowUpRank(int rankBeforeUp)
    {

        gameObject.SetActive(true);
        _upRank.SetActive(true);

        SetReward(rankBeforeUp);
    }

    /// <summary>
    /// Compares box Id with the treasure type's integer value, and returns null when no box
    /// matches.
    /// </summary>
    EndlessRankReward FindEarnedBox(TreasureType type) {
        return _lsBox.Find(box => (box.Id == (int)type));
    }

    /// <summary>
    /// The first reward of a type takes a box from the pool. Later rewards of that type reuse the
    /// box found by its Id and raise its count, so each box type shows once with the summed number.
    /// </summary>
    void SetBox(Sprite icon, int number, EndlessRewardType rewardType, TreasureType treasureType) {
        EndlessRankReward box;

        if (!_dicReward.ContainsKey(rewardType))
        {
            _dicReward.Add(rewardType, number);
            box = GameConfig.Instance.ItemPool(_boxReward,_lsBox, _boxReward.transform.parent);
        }
        else {
            box = FindEarnedBox(treasureType);
            _dicReward[rewardType] += number;
        }
            
        box.GetUpRankReward(icon, _dicReward[rewardType], treasureType);
    }

    /// <summary>
    /// Adds to the type's total and shows the total: 100 coins at one rank and 150 at the next show
    /// 250.
    /// </summary>
    void SetCurrency(Text txtCurrency, EndlessRewardType type, int number) {
        if (!_dicReward.ContainsKey(type))
            _dicReward.Add(type, number);
        else
            _dicReward[type] += number;

        txtCurrency.text = _dicReward[type].ToString();
    }

    /// <summary>
    /// Walks ranks rankBeforeUp + 1 through curRank inclusive, so going from rank 2 to 4 collects
    /// RankInfor[3] and RankInfor[4]. Types outside the five cases are ignored.
    /// </summary>
    void SetReward(int rankBeforeUp) {
        var curRank = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor.CurRank;

        _lsBox.ForEach(box => box.gameObject.SetActive(false)); 

        for (int i = (rankBeforeUp + 1); i < (curRank + 1); i++)
        {
            var rankReward = MonoService<GameData>.Instance.EndlessData.RankInfor[i].Rewards;
            for (int j = 0; j < rankReward.Count; j++)
            {
                switch (rankReward[j].Type)
                {
                    case EndlessRewardType.Coin:
                        SetCurrency(_txtCoinUpRank, EndlessRewardType.Coin, rankReward[j].Number);
                        break;
                    case EndlessRewardType.Gem:
                        SetCurrency(_txtGem, EndlessRewardType.Gem, rankReward[j].Number);
                        break;
                    case EndlessRewardType.BadBox:
                        SetBox(rankReward[j].Icon, rankReward[j].Number, EndlessRewardType.BadBox, TreasureType.Bad);
                        break;
                    case EndlessRewardType.NormalBox:
                        SetBox(rankReward[j].Icon, rankReward[j].Number, EndlessRewardType.NormalBox, TreasureType.Normal);
                        break;
                    case EndlessRewardType.GoodBox:
                        SetBox(rankReward[j].Icon, rankReward[j].Number, EndlessRewardType.GoodBox, TreasureType.Good);
                        break;
                }
            }
            
        }
    }

    int TryGetValue(EndlessRewardType type) {
        return _dicReward.ContainsKey(type) ? _dicReward[type] : 0;
    }

    /// <summary>
    /// Types never added pay zero. Clearing the dictionary afterwards makes the next rank-up start
    /// from empty totals.
    /// </summary>
    void OnUpRankClaimClick() {

        MonoService<GameData>.Instance.PlayerInfo.AddGold(TryGetValue(EndlessRewardType.Coin));
        MonoService<GameData>.Instance.PlayerInfo.AddGem(TryGetValue(EndlessRewardType.Gem));
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Bad, TryGetValue(EndlessRewardType.BadBox));
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Normal, TryGetValue(EndlessRewardType.NormalBox));
        MonoService<GameData>.Instance.Inventory.AddTreasure(TreasureType.Good, TryGetValue(EndlessRewardType.GoodBox));
        MonoService<GameData>.Instance.Inventory.SaveData();

        _dicReward.Clear();
        gameObject.SetActive(false);
        _upRank.SetActive(false);
        _rewardIcon.gameObject.SetActive(false);

        UIManager.Instance.EndlessPage.Top.MoveRankIconToStartPos();
        UIManager.Instance.EndlessPage.Bot.SetNextRankRewardInfor();
       
    }
}
