/*
 * Attack side of a boss. It sits beside the boss's EnemyBase (a BossBase) on the same object: the
 * EnemyBase takes the damage and tells this component about hits and death. Start plays the idle
 * loop on track 0 of the Spine skeleton; StartAttack runs the subclass's AttackLoop until
 * StopAttack or the boss's death. Stats come from AssignBossData (level bosses, from BossData) or
 * AssignVariableInBossBattle (boss battle, from the edit data, which also adds IncsHealthPoint to
 * the boss's hit points).
 */
using System.Collections;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine;

public abstract class Boss : MonoBehaviour
{
    #region INSPECTOR
    public SkeletonAnimation Anim;

    [Header("SPINE ANIMATIONS")]
    [SpineAnimation] public string IdleAnim;
    [SpineAnimation] public string AppearAnim;
    [SpineAnimation] public string Attack1Anim;
    [SpineAnimation] public string Attack2Anim;
    [SpineAnimation] public string Attack3Anim;
    [SpineAnimation] public string Attack4Anim;
    #endregion

    #region VARIABLE
    /// <summary>
    /// Set while a hit flash plays, so flashes do not stack.
    /// </summary>
    protected bool _effectTakeDamage;
    private bool _isAttacking;
    private EnemyBase _enemyBase;
    #endregion

    #region PROPERTIES
    public EnemyBase EnemyBase
    {
        get
        {
            if (!_enemyBase)
            {
                _enemyBase = GetComponent<EnemyBase>();
            }
            return _enemyBase;
        }
    }
    #endregion

    #region UNITY_METHOD
    /// <summary>
    /// A pooled boss comes back idle.
    /// </summary>
    public virtual void OnEnable()
    {
        _isAttacking = false;
        _effectTakeDamage = false;
    }

    public virtual void Start()
    {
        if (Anim && Anim.state != null && !string.IsNullOrEmpty(IdleAnim))
        {
            Anim.state.SetAnimation(0, IdleAnim, true);
        }
    }

    public virtual void Update()
    {
    }
    #endregion

    #region PUBLIC_METHOD
    public virtual void AssignBossData(BossDataBase bossDatabase)
    {
    }

    /// <summary>
    /// Hit points for a boss battle: the boss's EnemiesData row plus IncsHealthPoint, e.g. 3000 and
    /// 500 give 3500. Subclasses call this first and then read their own attack settings.
    /// </summary>
    public virtual void AssignVariableInBossBattle(BossBattleEditDataBase bossEditData)
    {
        var enemy = EnemyBase;
        var datas = MonoService<GameData>.Instance.EnemiesData.Datas;
        var data = enemy.Index >= 0 && enemy.Index < datas.Count
            ? datas[enemy.Index]
            : new EnemyData { Hp = enemy.Hp, CanAttack = true };
        enemy.InitHp(data, 1f);
        enemy.Hp += bossEditData.IncsHealthPoint;
        enemy.CurHp = enemy.Hp;
    }

    /// <summary>
    /// Starts AttackLoop once; a second call while it runs does nothing.
    /// </summary>
    public void StartAttack()
    {
        if (_isAttacking || !gameObject.activeInHierarchy)
        {
            return;
        }
        _isAttacking = true;
        StartCoroutine(AttackLoop());
    }

    /// <summary>
    /// Stops the attack loop and every coroutine it started on this boss, and clears the attack
    /// track.
    /// </summary>
    public void StopAttack()
    {
        _isAttacking = false;
        StopAllCoroutines();
        if (Anim && Anim.state != null)
        {
            Anim.state.SetEmptyAnimation(1, 0.2f);
        }
    }

    /// <summary>
    /// Endless by design: only StopAttack or the boss's death ends it.
    /// </summary>
    public virtual IEnumerator AttackLoop()
    {
        yield break;
    }

    /// <summary>
    /// Called by the EnemyBase each time it takes damage.
    /// </summary>
    public virtual void OnEnemyHitDam()
    {
    }
    #endregion

    #region PRIVATE_METHOD
    /// <summary>
    /// Called by the EnemyBase when it dies.
    /// </summary>
    internal void NotifyEnemyDie()
    {
        OnEnemyDie();
    }

    protected virtual void OnEnemyDie()
    {
        StopAttack();
    }

    /// <summary>
    /// Tints the given skin material red for 0.1 s.
    /// </summary>
    protected IEnumerator FadeTakeDamage(Material skin)
    {
        _effectTakeDamage = true;
        var color = skin.color;
        skin.color = new Color(1f, 0.45f, 0.45f, color.a);
        yield return Yielders.Get(0.1f);
        skin.color = color;
        _effectTakeDamage = false;
    }
    #endregion
}
