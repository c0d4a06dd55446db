/*
 * Drives a continuous laser that points straight up from the drone. Once StartAttack runs, every
 * frame a 2D raycast up to _laserLeng against _layerMask either stretches the line to the first
 * hit or, on a miss, to its full length, and the impact effect moves to the beam's end. Damage is
 * dealt only while something is hit, at most once per FireRate, using the AttackTime shared with
 * the base class. This Update replaces the base timer, so Attack only switches the beam on.
 */
using UnityEngine;

public class Drone2Attack : DroneAttack
{
    [SerializeField] private LineRenderer _lineRenderer;
    [SerializeField] private Transform _effect;
    [SerializeField] private float _duration = 1f;
    [SerializeField] private float _laserLeng = 15f;
    [SerializeField] private LayerMask _layerMask;
    private bool _isLaserOn;

    private Transform _transform;
    private RaycastHit2D _hit;

    private void Awake()
    {
        _transform = transform;
    }

    public void OnEnable()
    {
        _lineRenderer.enabled = false;
        _effect.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        _lineRenderer.enabled = false;
        _effect.gameObject.SetActive(false);
    }

    public override void Update()
    {
        if (!IsAttacking)
        {
            return;
        }

        if (_isLaserOn)
        {
            _hit = Physics2D.Raycast(_transform.position, Vector3.up, _laserLeng, _layerMask);
            if (_hit.collider == null)
            {
                // Point 1 holds an offset from the drone rather than a world position, which is
                // why the hit point has the drone's position subtracted and the effect placement
                // adds it back.
                _lineRenderer.SetPosition(1, Vector3.up * _laserLeng);
            }
            else
            {
                _lineRenderer.SetPosition(1, (Vector3) _hit.point - _transform.position);
                if (Time.time - AttackTime > FireRate)
                {
                    AttackTime = Time.time;
                    // An EnemyTriggerDam passes damage to its EnemyBase, and failing that a
                    // GiftBox takes it; any other collider on the mask still stops the beam but
                    // takes no damage.
                    var triggerDam = _hit.transform.GetComponent<EnemyTriggerDam>();
                    if (triggerDam)
                    {
                        triggerDam.EnemyBase.TakeDamage(Damage);
                    }
                    else
                    {
                        var gift = _hit.transform.GetComponent<GiftBox>();
                        if (gift)
                        {
                            gift.OnHitBullet(Damage);
                        }
                    }
                }
            }

            _effect.position = _transform.position + _lineRenderer.GetPosition(1);
        }
    }

    public override void StartAttack()
    {
        base.StartAttack();
        Attack();
    }

    public override void Attack()
    {
        _isLaserOn = true;
        _lineRenderer.enabled = true;
        _effect.gameObject.SetActive(true);
    }
}
