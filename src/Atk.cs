/*
 * Tuning of one Boss12 bullet attack: how many shots, their speed and the time between shots.
 */
using System;

[Serializable]
public struct Atk
{
    public int bulletNum;
    public float bulletMoveSpeed;
    public float timePerShoot;
}
