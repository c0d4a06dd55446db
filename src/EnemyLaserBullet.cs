/*
 * Moves like a direct bullet while growing a LineRenderer beam. Each frame, the beam's second
 * point is pushed along local y until its length reaches _distance.
 */
using UnityEngine;

public class EnemyLaserBullet : EnemyBulletMoveDirect
{
    [SerializeField] private LineRenderer _line;

    [SerializeField] private float _distance;

    public override void OnEnable()
    {
        // Each reuse restarts the beam at zero length.
        _line.SetPosition(1, Vector3.zero);
    }

    public override void Update()
    {
        base.Update();
        var endPos = _line.GetPosition(1);
        if (endPos.magnitude < _distance)
        {
            var step = MoveDirect.magnitude * Time.deltaTime;
            // The growth is |MoveDirect|² × 10 per second, so a unit direction grows the beam 10
            // units per second. The last frame can overshoot _distance by one step.
            endPos.y += step * MoveDirect.magnitude * 10;
            _line.SetPosition(1, endPos);
        }
    }
}
