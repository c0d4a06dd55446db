/*
 * Strikes the nearest enemy with a brief beam, driven by a coroutine rather than the base frame
 * timer. On each cycle it picks the closest enemy and aims the line at that enemy's first child,
 * or at the boss's point closest to the drone when the enemy is tagged B. It then shows the line
 * and effect, applies damage once, and hides them after 0.1. Between strikes, Update keeps the
 * line end and effect on the aim point. Attack restarts the loop, which ends once IsAttacking
 * turns false.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class Drone5Attack : DroneAttack
{
    [SerializeField] private LineRenderer _line;
    [SerializeField] private GameObject _effect1;
    private Transform _target;
    private Transform _position;

    private Transform _transform;
    private Coroutine _runFire;

    private void Awake()
    {
        _transform = transform;
    }

    protected void OnEnable()
    {
        _line.enabled = false;
        _effect1.gameObject.SetActive(false);
    }

    public void OnDisable()
    {
        _line.enabled = false;
        _effect1.gameObject.SetActive(false);
    }

    public override void StartAttack()
    {
        base.StartAttack();
        Attack();
    }

    /// <summary>
    /// Coroutines can't start on an inactive object, so nothing happens then. Any running loop is
    /// stopped first, so two loops never strike at the same time.
    /// </summary>
    public override void Attack()
    {
        if (gameObject.activeInHierarchy)
        {
            if (_runFire == null)
            {
                _runFire = StartCoroutine(RunAttack());
            }
            else
            {
                StopAllCoroutines();
                _runFire = StartCoroutine(RunAttack());
            }
        }
    }

    public override void Update()
    {
        if (_position != null)
        {
            _line.SetPosition(1, _position.position - _transform.position);
        }
        else
        {
            _line.SetPosition(1, Vector3.up * 15);
        }

        _effect1.transform.position = _transform.position + _line.GetPosition(1);
    }

    private IEnumerator RunAttack()
    {
        while (IsAttacking)
        {
            // The wait comes before the strike, so the first hit lands one FireRate after the loop
            // starts. If both yielders wait in seconds, FireRate 0.5 plus the 0.1 at the end of
            // the loop puts strikes 0.6 s apart.
            yield return Yielders.Get(FireRate);
            var pos = _transform.position;
            var closest = Singleton<EnemyPool>.Instance.FindClosest(pos);
            // With no enemy found, the previous _target and _position are kept, and the strike
            // below still hits that target if it is active.
            if (closest != null)
            {
                _target = closest.transform;
                if (!_target.CompareTag(GameTag.BossTag))
                {
                    _position = _target.GetChild(0);
                }
                else
                {
                    var bossBase = _target.GetComponent<BossBase>();
                    _position = bossBase.GetClosestTran(_transform.position);
                }
            }


            _line.enabled = true;
            _effect1.gameObject.SetActive(true);
            if (_position != null)
            {
                _line.SetPosition(1, _position.position - _transform.position);
            }
            else
            {
                _line.SetPosition(1, Vector3.up * 15);
            }

            _effect1.transform.position = _transform.position + _line.GetPosition(1);
            // Damage goes to the first handler found on the chosen enemy, not on the aim child:
            // first EnemyTriggerDam's EnemyBase, then an EnemyBase on the enemy itself, then a
            // GiftBox.
            if (_target && _target.gameObject.activeInHierarchy)
            {
                var triggerDam = _target.transform.GetComponent<EnemyTriggerDam>();
                if (triggerDam)
                {
                    triggerDam.EnemyBase.TakeDamage(Damage);
                }
                else
                {
                    var enemyBase = _target.transform.GetComponent<EnemyBase>();
                    if (enemyBase)
                    {
                        enemyBase.TakeDamage(Damage);
                    }
                    else
                    {
                        var gift = _target.transform.GetComponent<GiftBox>();
                        if (gift != null)
                        {
                            gift.OnHitBullet(Damage);
                        }
                    }
                }
            }

            // The beam is visible only for this short window, then stays hidden until the next
            // strike.
            yield return Yielders.Get(0.1f);
            _line.enabled = false;
            _effect1.gameObject.SetActive(false);
        }
    }
}
