/*
 * Links Boss12 animation events to its attacks. It listens to the boss Spine events and, when the
 * one named _event arrives, runs the Shoot method for the attack the boss last picked.
 */
using Spine.Unity;
using UnityEngine;
using Spine;
using Event = Spine.Event;

public class Boss12Event : MonoBehaviour
{
    #region Field
    [SerializeField]
    [SpineEvent]
    private string _event = default;
    [SerializeField] 
    private Boss12 _boss = default;
    #endregion

    private void Start()
    {
        OnAtkEvent();
    }
    private void OnAtkEvent()
    {
            _boss.Anim.AnimationState.Event += HandleEvent;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void HandleEvent(TrackEntry trackEntry, Event e)
    {
        if (e.Data.Name == _event)
        {
            // SetAttack set _boss.type when this attack's animation started. The coroutines run on
            // this component, so its OnDisable stops them.
            switch (_boss.type)
            {
                case Boss12.AttackType.Target:
                    StartCoroutine(_boss.ShootTargetAtk());
                    break;
                case Boss12.AttackType.Normal:
                    StartCoroutine(_boss.ShootNormalAtk());
                    break;
                case Boss12.AttackType.Laser:
                    StartCoroutine(_boss.ShootLaser());
                    break;
                case Boss12.AttackType.Skill:
                    _boss.ShootFireBall();
                    break;
            }
        }
    }
}
