/*
 * Asset listing daily reward entries, each with an icon, a reward type and a quantity that
 * defaults to 1.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName="DailyRewardData",menuName ="Datas/DailyRewardData")]
public class DailyRewardData : ScriptableObject
{
    public List<DailyRewardInfor> Items = new List<DailyRewardInfor>();
}
[System.Serializable]
public class DailyRewardInfor
{
    public Sprite Icon;
    public TypeReward Type;
    public int Quantity = 1;
}
