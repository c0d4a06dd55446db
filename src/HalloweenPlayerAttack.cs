/*
 * A ship attack variant that fires one bullet from _container for each slot in the current level's
 * layout. Each bullet gets the slot's offset, angle and half of its size scale, and damage
 * multiplied by the slot scale and RatIncrease. FireRate is taken from that level. The tail and
 * fire effects ignore the positions they are given and always use 1 and -0.2.
 */
using UnityEngine;

public class HalloweenPlayerAttack : PlayerAttack
{
    public override void AttackByButtlet()
    {
        var listInfor = this.BulletLevelsPositionData.LevelPositionInfors[this.BulletLevel].Infors;
        this.FireRate = this.BulletLevelsPositionData.LevelPositionInfors[this.BulletLevel].FireRate;
        for (var i = 0; i < listInfor.Count; i += 1)
        {
            Bullet = _container.Spawn().transform;
            Bullet.position = this.AttackTrans.position + listInfor[i].Offset;
            Bullet.rotation = Quaternion.Euler(listInfor[i].Angle);
            Bullet.GetComponent<PlayerBullet>().InitBullet(this.Damage * listInfor[i].DamScale * this.RatIncrease, this.PlayerIndex, this.BulletSprite);
            Bullet.localScale = Vector3.one * 0.5f * listInfor[i].SizeScale;
        }
    }

    protected override void AddTailEffect(float posY)
    {
        base.AddTailEffect(1f);
    }

    protected override void AddFireEffect(float deltaPos)
    {
        base.AddFireEffect(-0.2f);
    }
}
