/*
 * Shows the next endless rank: its icon, the score it needs and its rewards, or a max-rank panel
 * once the player holds the last rank. Start caches the player's endless info and the rank table,
 * then SetNextRankRewardInfor picks the branch. Init is a context-menu command that finds the
 * references by child path and resets the reward list to just the template. Reward cells come from
 * GameConfig's ItemPool, which is given the template, the list and the parent. Each cell gets its
 * index as Id and reads its own entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio;
using Sydelio.Common;

public class EndlessBotPanel : MonoBehaviour
{
    [SerializeField]
    private Image _nextRankIcon;
    [SerializeField]
    private Text _txtNextRankScore;

    [SerializeField]
    private Transform _rewardSet;
    [SerializeField]
    private EndlessRankReward _reward;
    /// <summary>
    /// Reward cells passed to ItemPool; Init resets this list to the template alone.
    /// </summary>
    [SerializeField]
    private List<EndlessRankReward> _lsReward;

    [SerializeField]
    private GameObject _rightPanel;
    [SerializeField]
    private GameObject _leftPanel;
    [SerializeField]
    private GameObject _maxRank;

    private EndlessInfor _playerEInfor;
    private List<EndlessRankInfor> _rankInfor;

    [ContextMenu("Init")]
    private void Init()
    {
        _lsReward.Clear();

        _nextRankIcon = transform.Find("LeftPanel/NextRank/NextRankIcon").GetComponent<Image>();
        _txtNextRankScore = transform.Find("RightPanel/NextRankScoreSet/txtNextRankScore").GetComponent<Text>();
        _rewardSet = transform.Find("RightPanel/RewardSet").transform;
        _reward = _rewardSet.transform.Find("Reward").GetComponent<EndlessRankReward>();

        _rightPanel = transform.Find("RightPanel").gameObject;
        _leftPanel = transform.Find("LeftPanel").gameObject;
        _maxRank = transform.Find("MaxRank").gameObject;

        _lsReward.Add(_reward);
    }
    private void Start()
    {
        // CacheData must run first, because every other method reads _playerEInfor and _rankInfor.
        CacheData();
        SetNextRankRewardInfor();
    }

    private void CacheData()
    {
        _playerEInfor = MonoService<GameData>.Instance.PlayerInfo.PLayerEndlessInfor;
        _rankInfor = MonoService<GameData>.Instance.EndlessData.RankInfor;
    }

    private void GetNextRankInfor()
    {
        _nextRankIcon.sprite = _rankInfor[_playerEInfor.CurRank + 1].RankIcon;
        GameHelper.SetSizeFollowHeight(_nextRankIcon, 90);
        // "{0:##,###}" groups thousands, so 12500 shows as "12,500" under a comma-separator
        // culture. A value of 0 formats as an empty string.
        _txtNextRankScore.text = string.Format("{0:##,###}", _rankInfor[_playerEInfor.CurRank + 1].NeededScore);
    }

    private void SetNextRankReward()
    {
        // All cells are hidden first. Each reward of rank CurRank + 1 then gets a cell with Id i,
        // and GetNextRankReward reads Rewards[i].
        _lsReward.ForEach((item) => item.gameObject.SetActive(false));

        for (int i = 0; i < _rankInfor[_playerEInfor.CurRank + 1].Rewards.Count; i++)
        {
            var newReward = GameConfig.Instance.ItemPool<EndlessRankReward>(_reward, _lsReward, _rewardSet);
            newReward.Id = i;
            newReward.GetNextRankReward();
        }
    }

    public void SetNextRankRewardInfor()
    {
        // No next rank exists once CurRank reaches Count - 1. With 5 ranks, CurRank 4 shows the
        // max panel and CurRank 3 shows rank 4. This branch keeps CurRank + 1 a valid index in the
        // else path.
        if (_playerEInfor.CurRank >= _rankInfor.Count - 1)
        {
            _leftPanel.SetActive(false);
            _rightPanel.SetActive(false);
            _maxRank.SetActive(true);
        }
        else
        {
            _leftPanel.SetActive(true);
            _rightPanel.SetActive(true);
            _maxRank.SetActive(false);
            GetNextRankInfor();
            SetNextRankReward();
        }
    }
}
