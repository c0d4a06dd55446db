/*
 * Drives a continuous laser for one ship. Each frame it casts a thin box straight up against enemy
 * layers and stretches the line renderer to the hit or to full range. It also spawns hit and trail
 * effects from the shared effect pool. Damage lands only once the FireRate interval has passed
 * since the base class's attack timestamp. StartAttack and StopAttack show or hide the line along
 * with the base attacking flag.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class Player5Attack : PlayerAttack
{
    [Header("For laser")]
    [SerializeField] private LineRenderer Laser;
    [SerializeField] private LayerMask _layerEnemy;
    [SerializeField] private Transform _hitParticle;
    [SerializeField] private Transform _effectLaser;
    [SerializeField] private float _timeLaserEffect = 0;

    private RaycastHit2D _hit;
    private float _timerEfx;

    public override void AttackByLaser(ref float attackTime)
    {
        // Only the first slot of the current bullet level is used, and its SizeScale sets both the
        // drawn width and the cast width.
        var level = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].Infors;

        float levelScale = 100f;
        int shipLevel = MonoService<GameData>.Instance.CurrentAircraftData.Ships[Service<GamePlayState>.Instance.CurPlayerIndex].Level;
        var data = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[Service<GamePlayState>.Instance.CurPlayerIndex];
        // The upgrade bonus is a percentage. Ship level 3 whose third entry has DamageIncrease 20
        // gives (100 + 20) / 100 = 1.2, while level 0 adds nothing and yields 1.0.
        levelScale += shipLevel <= 0 ? 0 : data.Levels[shipLevel - 1].DamageIncrease;
        levelScale /= 100;

        var dam = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[PlayerIndex].BulletDame * levelScale;

        Vector2 pos = Laser.transform.position;
        Vector2 size = Vector2.zero;
        size.y = 0.1f;
        this.Laser.startWidth = level[0].SizeScale;
        // The cast box is 70 percent of the drawn width and 0.1 tall, swept up to 15 units, the
        // same reach used to draw a miss below.
        size.x = level[0].SizeScale * 0.7f;

        _hit = Physics2D.BoxCast(pos, size, 0, Vector2.up, 15, _layerEnemy);

        // attackTime is the base class's attack timestamp, passed by ref so the reset below persists
        // between frames.
        if (Time.time - attackTime > FireRate)
        {
            attackTime = Time.time;
            // FireRate is refreshed only after a tick, so the first check still uses the
            // previously stored value.
            FireRate = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].FireRate;

            if(_hit)
            {
                var enemyTriggerBase = _hit.transform.GetComponent<EnemyTriggerDam>();

                // A trigger helper takes priority and forwards damage to its own enemy. Without
                // one, the collider's own EnemyBase is used, and gift boxes are handled only when
                // neither is found.
                var enemyBase = enemyTriggerBase
                               ? enemyTriggerBase.EnemyBase
                               : _hit.transform.GetComponent<EnemyBase>();

                if (enemyBase)
                {
                    if (enemyTriggerBase)
                    {
                        enemyTriggerBase.TakeDamage(dam);
                    }
                    else
                    {
                        enemyBase.TakeDamage(dam,false);
                    }
                }
                else if(_hit.transform.CompareTag(GameTag.GiftBoxTag))
                {
                    var giftBox = _hit.transform.GetComponent<GiftBox>();
                    if (giftBox)
                    {
                        giftBox.OnHitBullet(dam);
                    }
                }
            }
        }
        
        // Drawing runs every frame regardless of the damage interval, so the beam and hit particle
        // follow the target continuously.
        if (_hit)
        {
            Laser.SetPosition(1, Vector3.up * _hit.distance);
            Vector2 hit = _hit.point;
            // The particle is placed on the beam's axis at the hit height rather than at the exact
            // contact x.
            hit.x = pos.x;

            var effHit = Singleton<EffectPool>.Instance.Pool.Spawn(_hitParticle.transform);

            if (effHit != null)
            {
                effHit.transform.position = hit;
            }
            
        }
        else
        {
            Laser.SetPosition(1, Vector3.up * 15);
        }

        if (_timerEfx < Time.time - _timeLaserEffect)
        {
            _timerEfx = Time.time;

            if (_effectLaser != null)
            {
                float maxY = Laser.GetPosition(Laser.positionCount - 1).y;

                Vector2 posEfx = transform.position;

                // Spawns one effect per 1.1 units up to the beam's end. A 15-unit beam gives i =
                // 0, 1.1, ..., 14.3, so 14 effects, the first 1.1 above the ship.
                for (float i = 0; i < maxY; i += 1.1f)
                {
                    posEfx.y += 1.1f;

                    var efx = Singleton<EffectPool>.Instance.Pool.Spawn(_effectLaser);
                    if (efx != null)
                    {
                        efx.transform.position = posEfx;
                    }
                    
                }

            }
        }
    }

    public override void OnDisable()
    {
        // StopAttack also clears the base attacking flag, so disabling stops both damage and
        // drawing.
        StopAttack();
    }

    public override void StartAttack()
    {
        base.StartAttack();
        Laser.enabled = true;
    }

    public override void StopAttack()
    {
        base.StopAttack();
        Laser.enabled = false;
    }
}
