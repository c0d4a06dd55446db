/*
 * Base behaviour for a ship's weapon. While IsAttacking is set, Update derives the bullet level
 * from the player controller and keeps the max-power effect in step with super mode. It then
 * either fires a pooled bullet pattern every FireRate seconds or hands the shared attack timestamp
 * to AttackByLaser every frame. Subclasses override the attack methods, and base damage is read
 * from upgrade data whenever the ship is enabled.
 */
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    [Header("SHIP DATA")]
    public int PlayerIndex;
    public BulletLevelsPositionData BulletLevelsPositionData;
    public Transform AttackTrans;
    public GameObject BulletPrefab;
    public int BulletLevel;
    public Sprite BulletSprite;
    public float FireRate;
    protected Transform Bullet;
    /// <summary>
    /// Time of the last shot; laser subclasses read and reset it through the ref parameter.
    /// </summary>
    private float _attackTime = 0;

    [HideInInspector]
    public PlayerController Controller;
    public bool IsAttacking;

    private GameObject _fireEffectObj;
    private GameObject _tailEffectObj;
    private ParticleSystem _fireEffect;

    [Header("IN GAME DATA")]
    [SerializeField] protected float Damage;
    [SerializeField] protected float RatIncrease;

    public GameObject EfxMaxPow;
    public TypeShoot Type;

    protected Sydelio.Common.PoolContainer _container;

    public virtual void OnEnable()
    {
        EfxMaxPow.SetActive(false);
        // On the first enable this runs before Start, so it reads the serialized PlayerIndex
        // rather than the sibling index Start assigns.
        InitData();
    }

    public virtual void OnDisable()
    {
        IsAttacking = false;
    }

    public virtual void Start()
    {
        _container = Sydelio.Common.Singleton< BulletPool >.Instance.Pool.GetPoolContainer(BulletPrefab);
        
        Controller = PlayerController.Instance;

        // The ship's position among its siblings is its index into upgrade data and into the tail,
        // fire and hit effect lists.
        PlayerIndex = transform.GetSiblingIndex();

        AddTailEffect(0.4f);
    }

    protected virtual void AddTailEffect(float posY)
    {
        _tailEffectObj = Instantiate(GameConfig.Instance.PlayerTailEffects[transform.GetSiblingIndex()]);
        _tailEffectObj.transform.parent = transform;
        // The tail effect is parented to the ship, 0.4 units below it.
        _tailEffectObj.transform.position = transform.position - Vector3.up * posY;
    }

    public virtual void StartAttack()
    {
        IsAttacking = true;
    }

    public virtual void StopAttack()
    {
        IsAttacking = false;
    }

    protected virtual void AddFireEffect(float deltaPos)
    {
        _fireEffectObj = Singleton<EffectPool>.Instance.Pool
            .Spawn(GameConfig.Instance.PlayerFireEffects[transform.GetSiblingIndex()])
            .gameObject;

        _fireEffectObj.transform.parent = transform;
        _fireEffectObj.transform.position = transform.position + Vector3.up * deltaPos;
    }

    private void Update()
    {
        if (!IsAttacking)
            return;

        // Bullet level 1 maps to pattern index 0, and super mode jumps to index 10, so the level
        // data needs at least 11 entries.
        BulletLevel = PlayerController.Instance.IsSuper
                         ? 10
                         : PlayerController.Instance.PlayerBulletLevel - 1;

        if (PlayerController.Instance.IsSuper != EfxMaxPow.activeSelf)
        {
            EfxMaxPow.SetActive(PlayerController.Instance.IsSuper);
        }

        if (Type == TypeShoot.Buttle)
        {
            // Bullet ships apply the interval here. Laser ships get the timestamp and apply their
            // own interval, so their visuals can still update every frame.
            if (Time.time - _attackTime > FireRate)
            {
                _attackTime = Time.time;
                AttackByButtlet();
                AddFireEffect(0.5f);
            }
        }
        else
        {
            AttackByLaser(ref _attackTime);
        }
    }

    public virtual void AttackByLaser(ref float time)
    {
    }

    public void InitData()
    {
        Damage = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[PlayerIndex].BulletDame;

        int index = MonoService<GameData>.Instance.CurrentAircraftData.Ships[Service<GamePlayState>.Instance.CurPlayerIndex].Level;
        var data = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[Service<GamePlayState>.Instance.CurPlayerIndex];
        // The multiplier is fixed at 1, so bullet damage is Damage times the slot's DamScale.
        RatIncrease = 1;
    }

    public virtual void AttackByButtlet()
    {
        var level = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].Infors;
        FireRate = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].FireRate;
        for (int j = 0; j < level.Count; j++)
        {
            // One bullet per slot of the level, each slot supplying offset, angle, damage scale
            // and size. Damage 10 with DamScale 0.5 gives 5.
            Bullet = _container.Spawn().transform;

            Bullet.position = AttackTrans.position + level[j].Offset;
            Bullet.rotation = Quaternion.Euler(level[j].Angle);
            Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * level[j].DamScale*RatIncrease,PlayerIndex, BulletSprite);
            
            Bullet.localScale = Vector3.one * level[j].SizeScale;
        }
    }
}
