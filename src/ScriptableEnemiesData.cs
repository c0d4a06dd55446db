/*
 * Per-enemy stats by name: whether it attacks, hit points, body and bullet damage, and the score
 * it grants, each with a default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="EnemiesData",menuName ="Datas/EnemiesData")]
public class EnemiesData:ScriptableObject
{
    public List<EnemyData> Datas;
}
[Serializable]
public class EnemyData
{
    public string EnemyName;
    public bool CanAttack;
    public float Hp = 100;
    public float BodyDam = 10;
    public float BulletDam = 10;
    public int Score = 10;
}
