/*
 * Base for regular enemies. Awake finds the ViewObj child, its EnemyRender child and the first
 * MeshRenderer under ViewObj. A hit plays a short punch on the render transform, guarded by
 * Damping so punches don't overlap. Death spawns a pooled effect and plays an explosion sound
 * chosen by DieEffectIndex.
 */
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public class Enemy : EnemyBase
{
    #region INSPECTOR
    /// <summary>
    /// Indexes both GameConfig's EnemyDieEffects and SoundController's EnemyExp, so both lists need
    /// an entry at this index.
    /// </summary>
    public int DieEffectIndex;
    public GameObject DieEffect;
    #endregion

    #region CONSTANT
    #endregion

    #region VARIBALE
    #endregion

    #region COMPONENT
    [HideInInspector]
    public MeshRenderer Render;
    #endregion

    #region PROPERTIES
    #endregion

    #region PUBLIC_METHOD
    public override void Awake()
    {
        ViewObj = transform.Find("ViewObj");
        RenderTran = ViewObj.Find("EnemyRender");//set render from ViewObj
        Render = ViewObj.GetComponentInChildren<MeshRenderer>();
    }

    public override void OnEnable()
    {
        // NoDam is set before the base OnEnable runs, and ViewObj's rotation is cleared after it.
        NoDam = true;
        base.OnEnable();
        ViewObj.eulerAngles = Vector3.zero;
    }
    #endregion
    #region PRIVATE_METHOD

    private void Start() // just to check enable
    {
    }

    public override void DampingEffect()
    {
        if (Damping) return;
        Damping = true;
        // Stops any tween still running on the render before starting the punch.
        RenderTran.DOKill();
        // The punch is 0.4 units up in ViewObj's local space and lasts 0.2 s with vibrato 1 and
        // elasticity 1. Damping is cleared when the punch completes, allowing the next one.
        RenderTran.DOPunchPosition(ViewObj.InverseTransformPoint( ViewObj.position + new Vector3(0, .4f)), 0.2f, 1, 1).OnComplete(() => Damping = false);
    }

    public override void SpawnDieEffect()
    {
        base.SpawnDieEffect();
        var dieEffect = Singleton<EffectPool>.Instance.Pool.Spawn(GameConfig.Instance.EnemyDieEffects[DieEffectIndex]).transform;
        dieEffect.position = ViewObj.position;
        SoundController.PlayEnemyExpSound(SoundController.Instance.EnemyExp[DieEffectIndex]);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Kills tweens on the root transform so none keep running on a disabled, pooled object.
        transform.DOKill();
    }
    #endregion
    #region CALLBACK
    #endregion
}
