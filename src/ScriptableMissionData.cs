/*
 * Mission definitions with targets and gold, gem and fuel rewards, plus per-player progress
 * records for each mission type.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Missions", menuName = "Datas/Missions")]
[System.Serializable]
public class MissionData:ScriptableObject
{
    public List<MissionInfo> Infos;

    /// <summary>
    /// Editor action that sets each Name from its Type by putting a space before every capital
    /// after the first. The extra j++ skips the capital just shifted right, so a value named
    /// KillBoss becomes "Kill Boss".
    /// </summary>
    [ContextMenu("Update name")]
    public void UpdateName()
    {
        for (int i = 0; i < Infos.Count; i++)
        {
            string name = Infos[i].Type.ToString();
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
[System.Serializable]
public class MissionInfo
{
    public string Name;
    public TypeQuest Type;
    public int NumberNeeded;
    public int RewardGold;
    public int RewardGem;
    public int RewardFuel;
}

[System.Serializable]
public class CurrentMission
{
    public TypeQuest Type;
    public int Current;
    public bool WasGet;

    public CurrentMission()
    {
        WasGet = false;
    }

    public CurrentMission(TypeQuest type)
    {
        Type = type;
        WasGet = false;
    }
}
