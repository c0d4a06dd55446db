/*
 * Moves a pooled boss projectile downward for a random 0.5 to 1 second after it is enabled, then
 * has it act as a turret that fires bursts of bullet fans before returning to the pool. Update
 * runs a two-step cycle: _delayTimer counts up to _delayActive and sets _isActive, and the next
 * frame fires one burst and clears it again. Fire steps around the circle in NumberDirection equal
 * directions, and StartFire spreads NumberBullet pooled bullets across each direction. Every
 * reused instance restarts from zero because OnEnable resets the timers, the burst count and the
 * rotation offset.
 */
using UnityEngine;

public class Boss5Bullet3 : MonoBehaviour
{
    public Transform BulletPre;

    public float Speed;
    [Header("MODIFIED START BULLET")]
    [SerializeField] private float _delayActive = 1;
    [Header("NODIFIED ATTACK")]
    [SerializeField] private int _numberFire = 3;

    [SerializeField] private float _angleDiff = 30f;
    private int _currentFire;
    public int NumberBullet;
    public float NumberDirection;
    private float _delayTimer;
    private bool _isActive;
    private bool _isFinish;
    private float _anglePerDirection;
    private float _previousDirection;
    private Transform _transform;
    private float _aliveTime;
    private float _moveTime;

    private void OnEnable()
    {
        _delayTimer = 0f;
        _aliveTime = 0f;
        _currentFire = 0;
        _previousDirection = 0;
        _isActive = false;
        _transform = transform;
        // The drift time is rolled again on every enable, so pooled copies stop moving at slightly
        // different points.
        _moveTime = Random.Range(0.5f, 1f);
    }

    private void Start()
    {
        // This is computed once, in Start, and is not recomputed on reuse. For example, 4
        // directions give 90° between fans.
        _anglePerDirection = 360f / NumberDirection;
    }

    // Update is called once per frame
    void Update()
    {
        _aliveTime += Time.deltaTime;
        if (_aliveTime <= _moveTime)
        {
            _transform.Translate(Vector3.down * Speed * Time.deltaTime);
        }
        else
        {
            _delayTimer += Time.deltaTime;
            if (_isActive)
            {
                // The check starts from 0 and uses <=, so _numberFire = 3 gives four bursts, at
                // counts 0, 1, 2 and 3. The object despawns on the next active frame after that.
                if (_currentFire <= _numberFire)
                {
                    _currentFire++;
                    Fire();
                    _isActive = false;
                }
                else
                {
                    EnemyBulletPool.Instance.Pool.Despawn(transform);
                }
            }
            else if (_delayTimer >= _delayActive)
            {
                _delayTimer = 0f;
                _isActive = true;
            }
        }
    }

    private void Fire()
    {
        for (var i = 0; i < NumberDirection; i++)
        {
            StartFire(_previousDirection + _anglePerDirection);
            _previousDirection += _anglePerDirection;
        }
        // The half-step shift makes each burst fall between the fans of the previous one. With
        // 90°, the first burst aims at 90, 180, 270 and 360. The offset then becomes 405, so the
        // next burst aims at 495 (135), 585 and so on.
        _previousDirection += _anglePerDirection / 2;
    }

    private void StartFire(float startAngle)
    {
        // The step divides the full 2·_angleDiff width by the bullet count. With 30° and 3 bullets
        // the step is 20°, and a 90° centre yields 60°, 80° and 100°.
        var angleStep = _angleDiff * 2 / NumberBullet;
        var dirAngle = Vector2.zero;
        startAngle -= _angleDiff;
        Transform bullet;
        var trans = transform;
        for (var i = 0; i < NumberBullet; i++)
        {
            dirAngle.y = Mathf.Sin(startAngle * Mathf.Deg2Rad);
            dirAngle.x = Mathf.Cos(startAngle * Mathf.Deg2Rad);

            bullet = EnemyBulletPool.Instance.Pool.Spawn(BulletPre).transform;
            bullet.position = trans.position;
            // The angle is turned into a unit vector with cos and sin, and each spawned bullet
            // starts at this object's position.
            bullet.GetComponent<EnemyBulletMoveDirect>().SetDirect(dirAngle.normalized);

            startAngle += angleStep;
        }
    }
}
