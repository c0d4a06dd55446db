/*
 * Holds two inspector-edited lists of SpinItemData in an asset created from the Datas/SpinData
 * menu. Each entry pairs an icon and TypeReward with a Rate, Value and Number, both defaulting to
 * 1, and an IconSize of 60.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpinData", menuName = "Datas/SpinData")]
public class SpinData : ScriptableObject
{
    public List<SpinItemData> Items = new List<SpinItemData>();
    public List<SpinItemData> ItemSpecial = new List<SpinItemData>();
}

[Serializable]
public class SpinItemData
{
    public Sprite Icon;
    public TypeReward TypeReward;
    public int Rate;
    public int Value = 1;
    public int Number = 1;
    public int IconSize = 60;
}
