/*
 * Makes a missile home on the player. For the first _timerFollowPlayer seconds after each enable,
 * MoveDirect is re-aimed at the player every frame. After that, the missile flies straight along
 * its last direction.
 */
using UnityEngine;

public class EnemyHomeMissing : EnemyBulletMoveDirect
{
    [SerializeField] private float _timerFollowPlayer;
    [SerializeField] private float _angleMax;
    private float _timer;
    private Transform _target;

    public override void OnEnable()
    {
        base.OnEnable();
        _timer = 0;
        // The player's transform is captured once per enable.
        _target = PlayerController.Instance.transform;
    }

    public override void Update()
    {
        _timer += Time.deltaTime;
        // Once the timer passes the limit, steering stops for the rest of this use.
        if (_timer < _timerFollowPlayer)
        {
            FollowPlayer();
        }
        base.Update();
    }

    private void FollowPlayer()
    {
        // Base Update multiplies the unit direction by MoveSpeed.
        MoveDirect = (_target.position - Trans.position).normalized;
    }
}
