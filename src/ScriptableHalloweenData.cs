/*
 * Seasonal event data: item definitions, wave-based drop rates, rewards with item costs, buy packs
 * and enemy power scaling. GetItem picks an item tier for a wave. It uses Rate to choose a rate
 * row, then makes one weighted random draw over that row's five tier weights, ordered common to
 * legendary.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "HalloweenData", menuName = "Datas/HalloweenData")]
public class HalloweenData:ScriptableObject
{
    public List<ItemData> itemInfor = new List<ItemData>();
    public List<HalloweenItemRate> rate = new List<HalloweenItemRate>();
    public List<HalloweenRewardInfor> rewardInfor = new List<HalloweenRewardInfor>();
    public List<HalloweenBuyPack> buyPack = new List<HalloweenBuyPack>();
    public List<HalloweenEnemyPow> enemyPow = new List<HalloweenEnemyPow>();

    /// <summary>
    /// Returns the first of rows 0 to 3 whose fromWave is at least the wave, otherwise row 4.
    /// fromWave therefore acts as an upper bound, and at least five rows in rising order are
    /// needed. With values 5, 10, 20, 30, a wave of 7 uses row 1.
    /// </summary>
    private float[] Rate(int wave)
    {
        if(wave <= rate[0].fromWave)
        {
            return rate[0].ToArray();
        }else if (wave <= rate[1].fromWave)
        {
            return rate[1].ToArray();
        }else if (wave <= rate[2].fromWave)
        {
            return rate[2].ToArray();
        }else if (wave <= rate[3].fromWave)
        {
            return rate[3].ToArray();
        }
        return rate[4].ToArray();
    }

    public int GetItem(int wave)
    {
        // Draws a float from 0 to 100, then subtracts each weight in turn until the draw falls
        // below one, and returns that weight's index. Weights 60, 25, 10, 4, 1 with a draw of 70
        // give 1, rare. A draw at or past the weights' sum returns 5.
        float random = UnityEngine.Random.Range(0f, 100f);
        float[] probabilities = Rate(wave);
        int itemType = 0;

        for (; itemType < probabilities.Length; itemType++)
        {
            float probablity = probabilities[itemType];
            if(random < probablity)
            {
                break;
            }
            random -= probablity;
        }
        return itemType;
    }
}
[System.Serializable]
public class HalloweenItemRate
{
    public int fromWave;
    public float common;
    public float rare;
    public float epic;
    public float heroic;
    public float legendary;

    public float[] ToArray()
    {
        return new float[] { common, rare, epic, heroic, legendary };
    }
}
[System.Serializable]
public class PlayerHalloweenItem
{
    public int number;
}
[System.Serializable]
public class PlayerHalloweenCandy
{
    public int number;
}
[System.Serializable]
public class HalloweenRewardInfor
{
    public HalloweenRewardType type;
    public TreasureType treasureType;
    public int number;
    public Sprite icon;
    public HalloweenItemNeeded needed;
}
[System.Serializable]
public class HalloweenItemNeeded
{
    public HalloweenItemType type;
    public int number;
}
[System.Serializable]
public class HalloweenBuyPack
{
    public int number;
    public int price;
}
[System.Serializable]
public class HalloweenEnemyStats
{
    public float boss;
    public float enemy;
}
[System.Serializable]
public class HalloweenEnemyPow
{
    public HalloweenEnemyStats HpScale;
    public HalloweenEnemyStats fireRate;
    public HalloweenEnemyStats atkTime;
}
