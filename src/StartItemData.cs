using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The boost items that can be taken into a run; item i is PlayerInfo.NumberItem[i].
/// </summary>
[CreateAssetMenu(fileName = "StartItemData", menuName = "Datas/StartItemData")]
public class StartItemData : ScriptableObject
{
    public List<StartItemInfo> Items = new List<StartItemInfo>();
}

[Serializable]
public class StartItemInfo
{
    public Sprite Icon;
}
