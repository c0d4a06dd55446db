/*
 * Fires rockets in the current level's bullet layout and sets FireRate from that level. Each
 * rocket's damage is the base Damage times the slot's scale times a bonus from the current ship's
 * upgrade level. Each rocket is then initialised as a PlayerRocket.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class Player4Attack : PlayerAttack
{
    public override void AttackByButtlet()
    {
        var listInfor = this.BulletLevelsPositionData.LevelPositionInfors[this.BulletLevel].Infors;
        this.FireRate = this.BulletLevelsPositionData.LevelPositionInfors[this.BulletLevel].FireRate;
        var level = GameData.Instance.CurrentAircraftData.Ships[GamePlayState.Instance.CurPlayerIndex].Level;
        var shipUpgradeData = GameData.Instance.ShipsUpgradeData.Ships[GamePlayState.Instance.CurPlayerIndex];
        // A level of 0 or less adds nothing. Otherwise that level's DamageIncrease is added to 100
        // and the sum is divided by 100; for example, 50 gives 150 / 100.
        var damageIncrease = (100 + (level <= 0 ? 0 : shipUpgradeData.Levels[level - 1].DamageIncrease)) / 100;
        for (var i = 0; i < listInfor.Count; i += 1)
        {
            Bullet = Singleton<BulletPool>.Instance.Pool.Spawn(BulletPrefab, AttackTrans.position +
                                                        listInfor[i].Offset,
                Quaternion.Euler(listInfor[i].Angle)).transform;
            Bullet.GetComponent<PlayerBullet>().InitBullet(this.Damage * listInfor[i].DamScale * damageIncrease, this.PlayerIndex, this.BulletSprite);
            Bullet.localScale = Vector3.one * listInfor[i].SizeScale;
            Bullet.GetComponent<PlayerRocket>().Init();
            // The layout angle is used at spawn, then replaced here, so every rocket starts at
            // rotation zero after Init.
            Bullet.eulerAngles = Vector3.zero;
        }
    }
}
