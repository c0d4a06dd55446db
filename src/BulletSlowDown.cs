/*
 * Moves a bullet along a fixed direction at _currentSpeed. After _timeSlow seconds it cuts
 * _perSlow from the speed every frame until the speed is at or below _minSlow. SetDirect restarts
 * both the speed and the timer.
 */
using UnityEngine;

public class BulletSlowDown : EnemyBulletMove
{
    [SerializeField] private Vector3 _moveDirect;
    [SerializeField] private float _currentSpeed;
    [SerializeField] private float _timeSlow;
    [SerializeField] private float _perSlow;
    [SerializeField] private float _minSlow;

    public override void Awake()
    {
        // The default direction is straight up. This runs before base.Awake, so MoveSpeed still
        // holds the inspector value.
        SetDirect(new Vector2(0, 1));
        base.Awake();
    }

    private float timer;

    public void SetDirect(Vector2 direct)
    {
        _moveDirect = direct.normalized;
        // Each aim restores full speed and restarts the slow-down delay, so a reused bullet
        // decelerates afresh.
        _currentSpeed = MoveSpeed;
        timer = 0;
    }

    public void SetSpeed(float newSpeed)
    {
        MoveSpeed = newSpeed;
        _currentSpeed = MoveSpeed;
    }

    public override void Update()
    {
        Trans.position += _moveDirect * Time.deltaTime * _currentSpeed;
        // The move is applied before the range check, so a bullet that crosses the edge this frame
        // is despawned this frame.
        base.Update();
        timer += Time.deltaTime;
        if (timer > _timeSlow)
        {
            if (_currentSpeed <= _minSlow)
            {
                return;
            }
            // The reduction is per frame, not per second. From 5 with _perSlow 0.5 and _minSlow 1,
            // it takes 8 frames to reach 1. From 1.2 it goes to 0.7, below the minimum.
            _currentSpeed -= _perSlow;
        }
    }
}
