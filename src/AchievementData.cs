/*
 * Stores achievement tiers as an asset: each entry links a quest type to reward thresholds, and
 * UpdateName derives its display name from that type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "Achievement", menuName = "Datas/Achievement")]
public class AchievementData : ScriptableObject
{
    public List<AchievementInfo> Infos;

    [ContextMenu("Update name")]
    public void UpdateName()
    {
        for (int i = 0; i < Infos.Count; i++)
        {
            string name = Infos[i].Type.ToString();

            // Inserts a space before every capital after the first letter, e.g. TwoWords becomes
            // Two Words; the extra j++ steps past the moved capital, which would otherwise be
            // found again at j+1 and loop forever.
            for (int j = 1; j < name.Length; j++)
            {
                if (char.IsUpper(name[j]))
                {
                    name = name.Insert(j, " ");
                    j++;
                }
            }

            Infos[i].Name = name;
        }
    }
}

[Serializable]
public class AchievementInfo
{
    public string Name;
    public TypeQuest Type;
    public List<Achieve> Infos;
    public bool IsGetMax;
}

[Serializable]
public class Achieve
{
    public int NumberNeeded; // thành tựu cần đạt đến

    public int RewardGold;
    public int RewardGem;
    public int RewardFuel;
}
