/*
 * One row of the endless reward list, either a rank row or a round row. A rank row shows the rank
 * icon and that rank's rewards. A round row shows a "Round N" title and that round's rewards. _id
 * indexes RankInfor or RoundRewards depending on which Get method is called. Both paths go through
 * GetReward, which hides the pooled cells and then takes one from ItemPool per listed reward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sydelio;
using Sydelio.Common;

public class EndlessRewardCell : MonoBehaviour
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private Image _rankIcon;
    [SerializeField]
    private Text _txtTitle;

    [SerializeField]
    private Transform _rewardSet;

    [SerializeField]
    private EndlessRankReward _reward;
    [SerializeField]
    private List<EndlessRankReward> _lsReward;

    public int Id { get { return _id; } set { _id = value; } }

    [ContextMenu("Init")]
    private void Init()
    {
        _rankIcon = transform.Find("Title/icon").GetComponent<Image>();
        _txtTitle = transform.Find("Title/txtTitle").GetComponent<Text>();
        _rewardSet = transform.Find("RewardSet").transform;
        _reward = _rewardSet.transform.Find("Reward").GetComponent<EndlessRankReward>();

        _lsReward.Add(_reward);
    }

    public void GetRankRewardInfor()
    {
        _txtTitle.gameObject.SetActive(false);
        _rankIcon.gameObject.SetActive(true);
        // Icon sprite and reward list both come from RankInfor[_id].
        _rankIcon.sprite = MonoService<GameData>.Instance.EndlessData.RankInfor[_id].RankIcon;
        GameHelper.SetSizeFollowHeight(_rankIcon, 120);
        GetReward(MonoService<GameData>.Instance.EndlessData.RankInfor[_id].Rewards);
    }

    public void GetRoundRewardInfor()
    {
        _rankIcon.gameObject.SetActive(false);
        _txtTitle.gameObject.SetActive(true);
        // InRound 10 gives the title "Round 10".
        _txtTitle.text = string.Format("Round {0}", MonoService<GameData>.Instance.EndlessData.RoundRewards[_id].InRound);
        GetReward(MonoService<GameData>.Instance.EndlessData.RoundRewards[_id].Infor);
    }

    private void GetReward(List<EndlessRewardInfor> lsReward)
    {
        // After hiding every cell, each reward gets a cell with Id i, so
        // EndlessRankReward.GetReward reads lsReward[i].
        _lsReward.ForEach((item) => item.gameObject.SetActive(false));

        for (int i = 0; i < lsReward.Count; i++)
        {
            var newReward = GameConfig.Instance.ItemPool<EndlessRankReward>(_reward, _lsReward, _rewardSet);
            newReward.Id = i;
            newReward.GetReward(lsReward);
        }
    }
}
