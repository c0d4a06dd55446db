/*
 * Breakable boss part that keeps its own share of the boss health and loses it through TakeDamage.
 * Once that share is gone, it detaches, changes layer and becomes a dynamic body so it falls. It
 * then disables itself when it drops below the bullet range.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

/// <summary>
/// Part của Boss 11 nhận dame khi bị bắn, khi hết máu bị rớt xuống vực
/// </summary>
public class Boss11TriggerDamage : EnemyTriggerDam
{
    [SerializeField]
    private Rigidbody2D _rigid = default;

    [SerializeField]
    private int _baseLayer = default, _bulletLayer = default;

    [Header("Config")]
    [SerializeField]
    private float _percentHp = default, _fullHp = default, _currentHp = default;


    private Transform _trans;

    private void Reset()
    {
        _rigid = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Left empty so the base Awake setup does not run; EnemyBase is found in Start and Init
    /// instead.
    /// </summary>
    public override void Awake()
    {
    }

    private void Start()
    {
        _trans = transform;
        EnemyBase = transform.parent.parent.GetComponent<EnemyBase>();
        // Share of the boss maximum health; for example, Hp 1000 with _percentHp 20 gives 200.
        _fullHp = EnemyBase.Hp * _percentHp / 100f;
        _currentHp = _fullHp;
    }

    private void Update()
    {
        if (-_trans.position.y > GameConfig.Instance.BulletMoveRangY)
        {
            gameObject.SetActive(false);
        }
    }

    public override void Init()
    {
        if (!EnemyBase)
        {
            EnemyBase = transform.parent.parent.GetComponent<EnemyBase>();
        }
        // Init restores a fallen part: kinematic again, on its base layer, with its full share of
        // health.
        _rigid.bodyType = RigidbodyType2D.Kinematic;
        gameObject.layer = _baseLayer;
        _fullHp = EnemyBase.Hp * _percentHp / 100f;
        _currentHp = _fullHp;
        IsPart = true;
    }

    /// <summary>
    /// Gọi khi part này nhận một lượng dame từ đạn
    /// </summary>
    /// <param name="damage">Dame nhận bị</param>
    public override void TakeDamage(float damage)
    {
        base.TakeDamage(damage);

        _currentHp -= damage;
        if (_currentHp <= 0)
        {
            IsPart = false;
            // Reparenting to the enemy pool stops the part from following the boss while it falls.
            _trans.SetParent(Singleton<EnemyPool>.Instance.transform);
            gameObject.layer = _bulletLayer;
            _rigid.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
