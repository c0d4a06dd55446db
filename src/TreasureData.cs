/*
 * Chest settings: for each chest type its gem price, the rates of the eight slot outcomes
 * (TreasureReward order: five card tiers, then coin, gem and fuel) for each pity count, the pity
 * target and the currency amounts; and, for each card tier, the rates of the card types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TreasureData", menuName = "Datas/TreasureData")]
public class TreasureData : ScriptableObject
{
    /// <summary>
    /// Indexed by TreasureType.
    /// </summary>
    public List<TreasureInfor> lsTreasureInfor = new List<TreasureInfor>();
    /// <summary>
    /// Indexed by card tier (TreasureReward 0 to 4); each rate list is in CardType order.
    /// </summary>
    public List<CardRate> lsCardRate = new List<CardRate>();
}

[Serializable]
public class TreasureInfor
{
    public int price;
    /// <summary>
    /// Indexed by the pity count, PlayerTreasure.time.
    /// </summary>
    public List<TreasureRate> lsRate = new List<TreasureRate>();
    /// <summary>
    /// Used once a slot of this opening has given the target.
    /// </summary>
    public TreasureRate earnedTargetRate = new TreasureRate();
    public int timeToGetTarget;
    public TreasureReward target;
    public int CoinEarned;
    public int GemEarned;
    public int FuelEarned;

    /// <summary>
    /// The card stars this chest can give: each tier with a rate above 0.
    /// </summary>
    public List<StarType> lsTreasureReward()
    {
        var stars = new List<StarType>();
        for (int i = 0; i <= (int)TreasureReward.Legendary; i++)
        {
            if (lsRate.Exists(r => r.rate[i] > 0) || earnedTargetRate.rate[i] > 0)
            {
                stars.Add((StarType)(i + 1));
            }
        }
        return stars;
    }
}

/// <summary>
/// Percent chances, one per outcome.
/// </summary>
[Serializable]
public class TreasureRate
{
    public List<float> rate = new List<float>();

    public float[] ToArray()
    {
        return rate.ToArray();
    }
}

[Serializable]
public class CardRate
{
    public List<int> rate = new List<int>();

    public int[] ToArray()
    {
        return rate.ToArray();
    }
}
