/*
 * Body of every enemy that can be shot: regular enemies, bosses and rocks. It keeps the hit points
 * (Hp for full health, CurHp for what is left), takes damage from bullets, bombs and skills, and
 * dies once CurHp reaches 0. A death by the player pays the enemy's score, plays the die effect,
 * counts the kill for the Life and POW cards and tells the die listeners (the wave loader takes the
 * enemy off its list and drops its item; BossBattleController ends the fight). The enemy then goes
 * back to the enemy pool one frame later, so code that walks the pool while dealing damage is not
 * disturbed. Pooled enemies are reused: OnEnable restores full health and drops old listeners.
 */
using System;
using System.Collections;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;

public abstract class EnemyBase : MonoBehaviour
{
    #region INSPECTOR
    /// <summary>
    /// Row of this enemy in EnemiesData. Regular enemies use their prefab number minus one, so
    /// Enemy1 is 0.
    /// </summary>
    public int Index;
    public float Hp;
    #endregion

    #region VARIABLE
    [HideInInspector] public float CurHp;
    /// <summary>
    /// While set, bullets do no damage; only a forced hit (bomb, POW) does.
    /// </summary>
    [HideInInspector] public bool NoDam;
    /// <summary>
    /// Whether the wave may make this enemy fire; set from its EnemiesData row.
    /// </summary>
    [HideInInspector] public bool CanAttack = true;
    /// <summary>
    /// Set while the hit punch plays, so only one runs at a time.
    /// </summary>
    [HideInInspector] public bool Damping;
    /// <summary>
    /// Idle movement sequence given by EnemyMoveHandler; killed when the enemy leaves play.
    /// </summary>
    [NonSerialized] public Sequence MySequence;

    private int _score;
    private bool _isDead;
    private UnityAction _onDie;
    private Boss _boss;
    #endregion

    #region COMPONENT
    [NonSerialized] public Transform ViewObj;
    [NonSerialized] public Transform RenderTran;
    #endregion

    #region PROPERTIES
    private Boss Boss
    {
        get
        {
            if (!_boss)
            {
                _boss = GetComponent<Boss>();
            }
            return _boss;
        }
    }
    #endregion

    #region PUBLIC_METHOD
    /// <summary>
    /// Finds the ViewObj child and its EnemyRender child; an enemy without them uses its own
    /// transform.
    /// </summary>
    public virtual void Awake()
    {
        ViewObj = transform.Find("ViewObj");
        if (!ViewObj)
        {
            ViewObj = transform;
        }
        RenderTran = ViewObj.Find("EnemyRender");
        if (!RenderTran)
        {
            RenderTran = ViewObj;
        }
    }

    /// <summary>
    /// Runs on every spawn from the pool: full health again, and the listeners of the previous use
    /// are dropped.
    /// </summary>
    public virtual void OnEnable()
    {
        _isDead = false;
        Damping = false;
        _onDie = null;
        CurHp = Hp;
    }

    /// <summary>
    /// Sets full health to the row's Hp times hpScale and takes the row's score and attack flag.
    /// For example, Hp 100 with a scale of 1.5 gives 150.
    /// </summary>
    public void InitHp(EnemyData data, float hpScale)
    {
        Hp = data.Hp * hpScale;
        CurHp = Hp;
        _score = data.Score;
        CanAttack = data.CanAttack;
    }

    /// <summary>
    /// Bullets pass ignoreNoDam false and are stopped by NoDam; bombs and skills pass true. An enemy
    /// with no hit points left (dead, or never given any, like a boss shield) takes nothing.
    /// </summary>
    public virtual void TakeDamage(float damage, bool ignoreNoDam = false)
    {
        if (_isDead || CurHp <= 0 || !gameObject.activeInHierarchy)
        {
            return;
        }
        if (NoDam && !ignoreNoDam)
        {
            return;
        }

        CurHp -= damage;
        DampingEffect();
        if (Boss)
        {
            Boss.OnEnemyHitDam();
        }

        if (CurHp <= 0)
        {
            Die(true);
        }
    }

    /// <summary>
    /// isKilled is true when the player (or a skipped boss fight) ends the enemy: it then pays the
    /// score and plays the die effect. False removes the enemy quietly, e.g. a rock that flew off
    /// screen. Die runs once per spawn.
    /// </summary>
    public virtual void Die(bool isKilled)
    {
        if (_isDead)
        {
            return;
        }
        _isDead = true;

        if (isKilled)
        {
            CurHp = 0;
            Service<GamePlayState>.Instance.AddInGameScore(_score);
            SpawnDieEffect();
            LifeCard.CountKill();
            PowCard.CountKill();
        }

        CountForQuest();
        if (Boss)
        {
            Boss.NotifyEnemyDie();
        }

        var onDie = _onDie;
        _onDie = null;
        if (onDie != null)
        {
            onDie.Invoke();
        }

        KillSequence();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(DespawnNextFrame());
        }
    }

    public void AddOnDieListener(UnityAction onDie)
    {
        _onDie += onDie;
    }

    /// <summary>
    /// Hit feedback; the base body has none.
    /// </summary>
    public virtual void DampingEffect()
    {
    }

    /// <summary>
    /// Shows the score this enemy pays where it died, when the scene has score pop-ups.
    /// </summary>
    public virtual void SpawnDieEffect()
    {
        var scorePool = Singleton<ScoreJumpPool>.Instance;
        if (_score <= 0 || !scorePool)
        {
            return;
        }
        var position = ViewObj ? ViewObj.position : transform.position;
        scorePool.SpawnScore().ViewScore(position, _score);
    }

    /// <summary>
    /// Runs on every removal, killed or not. No quest counts plain kills; BossBase puts its parts
    /// back here so the pooled boss is whole on its next use.
    /// </summary>
    public virtual void CountForQuest()
    {
    }
    #endregion

    #region PRIVATE_METHOD
    protected virtual void OnDisable()
    {
        KillSequence();
        transform.DOKill();
    }

    private void KillSequence()
    {
        if (MySequence != null)
        {
            MySequence.Kill();
            MySequence = null;
        }
    }

    private IEnumerator DespawnNextFrame()
    {
        yield return null;
        Singleton<EnemyPool>.Instance.Despawn(transform);
    }
    #endregion
}
