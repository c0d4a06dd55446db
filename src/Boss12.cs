/*
 * Final boss that cycles through four attacks chosen at random; the fourth, a charged fireball, is
 * only possible at half health or below. SetAttack waits _timePerAttack in idle, picks an attack,
 * plays its animation on track 0 and stores the choice in _type. Boss12Event then hears the named
 * Spine event in that animation and calls the matching Shoot method. The next cycle starts from
 * the Complete handler set up in Start, or from ShootNormalAtk and ShootLaser themselves, because
 * they switch to loop animations that the handler ignores.
 */
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;
using Sydelio;
using Sydelio.Common;
using Event = Spine.Event;
/// <summary>
///  Con Boss cuối chỉ có 4 chiêu, 1.chiêu bắn nhanh hướng vào nhân vật 2.chiêu
///laser 3.chiêu bắn đạn random và chiêu tuyệt kỉ chuẩn bị trong 3s và bắn 1 viên
///bom với dame lớn
/// </summary>	
public class Boss12 : Boss
{
    #region Field
    #region General
    /// <summary>
    /// Idle time before each attack is picked.
    /// </summary>
    [SerializeField] private float _timePerAttack;
    #endregion
    #region Bullet Type
    [Header("Bullet")]
    [SerializeField] private Transform _target = default;
    [SerializeField] private Transform _normal = default;
    [SerializeField] private Transform _skill = default;
    #endregion
    [Header("Attack Pos")]
    [SerializeField] private Transform _leftHand = default;
    [SerializeField] private Transform _rightHand = default;
    [SerializeField] private Transform _leftEye = default;
    [SerializeField] private Transform _rightEye = default;
    [SerializeField] private Transform _mouth = default;
    [SerializeField] private Transform _twoHands = default;

    #region Attack type
    [Header("Target attack")]
    [SerializeField] private Atk _targetAtk;
    [Header("Normal attack")]
    [SerializeField] private Atk _normalAtk;
    #endregion
    [Header("Laser attack")]
    [SerializeField] private LaserScript _leftLaser;
    [SerializeField] private LaserScript _rightLaser;
    [SerializeField]
    [SpineAnimation] 
    private string _normalLoop;
    [SpineAnimation]
    [SerializeField]
    private string _laserLoop;
    [Header("Fire ball")]
    [SerializeField] private GameObject _charge;
    [SerializeField] private float _fireBallSpeed;

    [SerializeField] private AttackType _type;
    private bool _isStarted;
    #endregion

    #region BossMethod
    
    public override void Start()
    {
        base.Start();
        StartCoroutine(SetAttack());
        _isStarted = true;
        // Any completed animation other than the idle, _normalLoop and _laserLoop starts a new
        // SetAttack cycle; the idle loops while SetAttack waits.
        Anim.AnimationState.Complete += (entry) =>
        {
            if(entry.animation.Name != IdleAnim && entry.animation.Name != _normalLoop && entry.animation.name != _laserLoop)
            {
                Debug.Log("End ani " + entry.animation.Name + "|entry:" + entry.trackIndex);
                StartCoroutine(SetAttack());
            }
        };
    }
    private void TargetAttack(ref Transform bullet, Transform hand, Transform bulletType, float speed)
    {
        // The spawned bullet is written back through the ref parameter, so the caller's variable
        // holds it afterwards.
        bullet = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(bulletType).transform;
        bullet.position = hand.position;
        EnemyBulletMove bulletMove = bullet.GetComponent<EnemyBulletMove>();
        bulletMove.MoveSpeed = speed;
        // The bullet is aimed once, at the player's position when it spawns.
        bulletMove.SetDirect((Vector2)(PlayerController.Instance.transform.position - hand.position).normalized, true);     
    }
    private void SetAttack(string aniName, AttackType type)
    {
        Anim.state.SetAnimation(0, aniName, true);
        // Boss12Event reads _type when the animation's event fires, so it is set together with the
        // animation.
        _type = type;
    }
    private IEnumerator SetAttack()
    {
        Anim.state.SetAnimation(0, IdleAnim, true);
        yield return Yielders.Get(_timePerAttack);
        int random;

        // Above half health, Range(0, 3) gives Target, Laser or Normal; at half or below, Range(0,
        // 4) also allows Skill.
        if(this.EnemyBase.CurHp / this.EnemyBase.Hp > 0.5f)
             random = UnityEngine.Random.Range(0, 3);
        else
             random = UnityEngine.Random.Range(0, 4);

        // Start attack random
        switch ((AttackType)random)
        {
            case AttackType.Target:
                SetAttack(Attack1Anim, AttackType.Target);
                break;

            case AttackType.Laser:
                SetAttack(Attack2Anim, AttackType.Laser);
                break;

            case AttackType.Normal:
                SetAttack(Attack3Anim, AttackType.Normal);
                break;
            case AttackType.Skill:
                SetAttack(Attack4Anim, AttackType.Skill);
                // The charge effect stays visible until ShootFireBall hides it.
                _charge.SetActive(true);
                break;
        }
    }

    public IEnumerator ShootTargetAtk()
    {
        Transform bullet = null;

        for (var i = 0; i < _targetAtk.bulletNum; i++)
        {
            // Each step fires one aimed bullet from each hand, so bulletNum 5 gives 10 bullets.
            TargetAttack(ref bullet, _leftHand, _target, _targetAtk.bulletMoveSpeed);
            TargetAttack(ref bullet, _rightHand, _target, _targetAtk.bulletMoveSpeed);

            yield return Yielders.Get(_targetAtk.timePerShoot);
        }
    }
    public IEnumerator ShootNormalAtk()
    {
        // Switching to the loop animation keeps the Complete handler from starting a new cycle, so
        // this method starts the cycle itself after the last bullet.
        Anim.AnimationState.SetAnimation(0, _normalLoop, true);
        WaitForSeconds wfsTimePerShoot = Yielders.Get(_normalAtk.timePerShoot);
        for (int i = 0; i< _normalAtk.bulletNum; i++)
        {
            Transform bulletTrans = Singleton<EnemyBulletPool>.Instance.Pool.Spawn(_normal).transform;
            bulletTrans.position = _mouth.position + new Vector3(0, 0.2f);
            EnemyBulletMove bulletMove = bulletTrans.GetComponent<EnemyBulletMove>();
            bulletMove.MoveSpeed = _normalAtk.bulletMoveSpeed;
            // Random whole-degree angle from -150 to -31.
            bulletMove.SetDirect(Random.Range(-150, -30));
            yield return wfsTimePerShoot;
        }
        Debug.Log(Anim.name);
        StartCoroutine(SetAttack());
    }
    public IEnumerator ShootLaser()
    {
        Anim.AnimationState.SetAnimation(0, _laserLoop, true);
        StartCoroutine(_leftLaser.ShowLaser());
        StartCoroutine(_rightLaser.ShowLaser());
        // Both lasers run their own coroutines; this waits a fixed 4.5 seconds before starting the
        // next cycle.
        yield return Yielders.Get(4.5f);
        StartCoroutine(SetAttack());
    }
    public void ShootFireBall()
    {
        // Off charging
        _charge.SetActive(false);

        // Create bullet 
        Transform bullet = _skill;
        // _skill is only an initial value; TargetAttack replaces it with the spawned bullet.
        TargetAttack(ref bullet, _twoHands, _skill, _fireBallSpeed);
    }
  
    protected override void OnEnemyDie()
    {
        base.OnEnemyDie();
        // In Halloween mode, the kill is also reported to HalloweenModeController.
        if (Service<Sydelio.GamePlayState>.Instance.ModePlay == ModePlay.Halloween)
            Singleton<HalloweenModeController>.Instance.KilledBoss(EnemyBase);
    }

    /// <summary>
    /// A pooled boss comes back without the cycle that OnDisable stopped, so a new one starts here;
    /// the first starts in Start.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if (_isStarted)
            StartCoroutine(SetAttack());
    }

    private void OnDisable()
    {
        // Stops the attack cycle and any shoot coroutines started on this boss when it is
        // disabled.
        StopAllCoroutines();
    }
    #endregion

    #region Properties
    public AttackType type { get => _type; set => _type = value; }
    public float timePerAttack { get => _timePerAttack; set => _timePerAttack = value; }
    #endregion

    public enum AttackType
    {
        Target = 0,
        Laser = 1,
        Normal = 2,
        Skill = 3,
    }
}
