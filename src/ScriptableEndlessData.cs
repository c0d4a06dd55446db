/*
 * Endless-mode reward setup: rank tiers with a score threshold and rewards, per-round reward
 * lists, and a shared list of reward icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName="EndlessData",menuName ="Datas/EndlessData")]
public class EndlessData : ScriptableObject
{
    public List<EndlessRankInfor> RankInfor = new List<EndlessRankInfor>();
    public List<EndlessRoundReward> RoundRewards = new List<EndlessRoundReward>();
    public List<Sprite> RewardIcons = new List<Sprite>();
}
[Serializable]
public class EndlessRewardInfor
{
    public EndlessRewardType Type;
    public Sprite Icon;
    public int Number;
}
[Serializable]
public class EndlessRankInfor
{
    public EndlessRank Title;
    public Sprite RankIcon;
    /// <summary>
    /// Score a player needs to reach this rank.
    /// </summary>
    public int NeededScore;
    public List<EndlessRewardInfor> Rewards = new List<EndlessRewardInfor>();
}
[Serializable]
public class EndlessRoundReward
{
    /// <summary>
    /// Round number this entry's rewards are tied to.
    /// </summary>
    public int InRound;
    public List<EndlessRewardInfor> Infor = new List<EndlessRewardInfor>();
}
