/*
 * Bullet layouts per level: each level lists bullet spawn offsets, angles, and damage and size
 * multipliers, plus one fire rate shared by that level.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BulletLevelsPosition", menuName = "Datas/BulletLevelsPosition")]
[System.Serializable]
public class BulletLevelsPositionData:ScriptableObject
{
    public List<BulletLevelPositionInfor> LevelPositionInfors;

    /// <summary>
    /// Editor context action that walks every level and every entry, setting each DamScale back to
    /// 1 and leaving offsets, angles and sizes unchanged.
    /// </summary>
    [ContextMenu("ResetDamageScale")]
    public void ResetDamageScale()
    {
        for (int i = 0; i < LevelPositionInfors.Count; i++)
        {
            for (int j = 0; j < LevelPositionInfors[i].Infors.Count; j++)
            {
                LevelPositionInfors[i].Infors[j].DamScale = 1f;
            }
        }
    }
}
[System.Serializable]
public class BulletLevelPositionInfor
{
    public List<BulletPositionInfor> Infors;
    public float FireRate = 0.2f;
}
[System.Serializable]
public class BulletPositionInfor
{
    public Vector3 Offset;
    public Vector3 Angle;
    public float DamScale = 1;
    public float SizeScale = 1;
}
