/*
 * Lists avatar entries, each pairing a mission type with an icon, description text and a required
 * count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AvatarData", menuName = "Datas/AvatarData")]
public class AvatarData : ScriptableObject
{
    public List<AvatarInfor> AvatarInfor;
}

[System.Serializable]
public class AvatarInfor
{
    public AvatarMissionType Type;
    public Sprite AvatarIcon;
    public string Description;
    public int NumberNeeded;
}
