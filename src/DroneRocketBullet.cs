/*
 * A drone rocket that homes in on a target. On each spawn it is revived and locks onto the closest
 * active enemy: a boss's nearest point when the enemy is tagged B, otherwise the enemy's first
 * child. Each frame it turns toward that target at up to 90 degrees per second and flies along its
 * local right axis. When DroneBullet reports a hit through OnDie, it hides its sprite and collider
 * instead of despawning, and returns to the pool 0.2 seconds later. Leaving the play bounds
 * despawns it at once.
 */
using Sydelio.Common;
using UnityEngine;

public class DroneRocketBullet : MonoBehaviour
{
    public bool IsLive;
    public SpriteRenderer Render;
    public Collider2D Collider2D;
    public Transform Target;
    [SerializeField] private float _speed = 10;
    [SerializeField] private float _countTime;
    private Vector3 velocity;

    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
    }


    private void OnEnable()
    {
        IsLive = true;
        Render.enabled = true;
        Collider2D.enabled = true;
        
        FindTarget();
    }

    private void Start()
    {
        // Start runs once per object, so a pooled rocket that is reused never adds this handler
        // twice.
        GetComponent<DroneBullet>().OnDie += OnDie;
    }

    private void Update()
    {
        if (IsLive)
        {
            if (Target != null)
            {
                // MoveTowardsAngle takes the shorter way round, so a heading of 350 aiming at 10
                // turns up through 0. At 60 fps each step is 1.5 degrees.
                _transform.eulerAngles = new Vector3(0, 0, Mathf.MoveTowardsAngle(_transform.eulerAngles.z,
                    GameHelper.GetAngle(Target.position - _transform.position),
                    Time.deltaTime * 90));
            }

            // It flies along local right, so at rotation 0 it moves along +x, and at 90 it moves
            // up.
            _transform.Translate(Vector3.right * Time.deltaTime * _speed);
            if (_transform.position.x > GameConfig.Instance.BulletMoveRangX ||
                _transform.position.x < -GameConfig.Instance.BulletMoveRangX
                || _transform.position.y > GameConfig.Instance.BulletMoveRangY ||
                _transform.position.y < -GameConfig.Instance.BulletMoveRangY)
                DroneBulletPool.Instance.Pool.Despawn(_transform);
        }
        else
        {
            _countTime += Time.deltaTime;
            if (_countTime >= 0.2f)
                DroneBulletPool.Instance.Pool.Despawn(_transform);
        }
    }

    private void FindTarget()
    {
        Target = null;
        var closest = EnemyPool.Instance.FindClosest(_transform.position ,e => e.gameObject.activeInHierarchy && e.transform);
        if (closest != null)
        {
            
            if (!closest.CompareTag(GameTag.BossTag))
            {
                Target = closest.transform.GetChild(0);
            }
            else
            {
                var bossBase = closest.GetComponent<BossBase>();
                Target = bossBase.GetClosestTran(_transform.position);
            }
        }
    }
    
    private void OnDie()
    {
        IsLive = false;
        _countTime = 0;
        Render.enabled = false;
        Collider2D.enabled = false;
    }

}
