/*
 * Moves a bullet upward along a weaving sine path. Each spawn picks a random sway width, forward
 * speed, sway frequency and starting direction. Each frame it adds a sideways part of
 * sin(speedUpDown × period) × distanceUpDown before the base Update runs.
 */
using UnityEngine;

public class HalloweenBulletMove : BulletMove
{
    public float speedUpDown;
    public float distanceUpDown;
    public float deltaX;
    public float period;
    public int direct;
    private bool _isGetPositionStart = false;

    private void OnEnable()
    {
        distanceUpDown = Random.Range(0.15f, 0.275f);
        this.MoveSpeed = Random.Range(7.5f, 8.5f);
        speedUpDown = Random.Range(10f, 15f);
        this.period = 0;
        this.direct = Random.Range(0f, 1f) > 0.5f ? 1 : -1;
    }
    

    void SinMove()
    {
        if (!_isGetPositionStart)
        {
            _isGetPositionStart = true;
            this.deltaX = this.transform.position.x;
        }

        // When direct is -1, period runs backwards and mirrors the sway. For example, a
        // speedUpDown of 12 gives one full side-to-side cycle every 2π/12, about 0.52 s.
        this.period += Time.deltaTime * this.direct;
        var delta = Mathf.Sin(this.speedUpDown * this.period) * distanceUpDown;
        this.Trans.Translate((Vector2.up + Vector2.right * delta) * this.MoveSpeed * Time.deltaTime);
    }

    void OnDisable()
    {
        _isGetPositionStart = false;
    }

    public override void Update()
    {
        this.SinMove();
        base.Update();
    }
}
