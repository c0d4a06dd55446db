/*
 * Moves the bullet each frame by MoveDirect × MoveSpeed units per second in world space, then
 * applies the base range check.
 */
using UnityEngine;

public class EnemyBulletMoveDirect : EnemyBulletMove
{
    [SerializeField] protected Vector3 MoveDirect;

    public override void Awake()
    {
        // Without an aim call, the bullet travels straight up.
        SetDirect(new Vector2(0, 1));
        base.Awake();
    }

    public override void SetDirect(Vector2 direct, bool isNormalize = true)
    {
        // Passing false keeps the vector's length, so (0, 2) moves at twice MoveSpeed.
        MoveDirect = isNormalize ? direct.normalized : direct;
    }

    public override void SetDirect(float angle)
    {
        // Angle is in degrees, counter-clockwise from +x, so 90 gives (0, 1). The z component is
        // not touched.
        var radians = angle * Mathf.Deg2Rad;
        MoveDirect.x = Mathf.Cos(radians);
        MoveDirect.y = Mathf.Sin(radians);
    }

    public void SetSpeed(float newSpeed)
    {
        MoveSpeed = newSpeed;
    }

    public override void Update()
    {
        Trans.position += MoveDirect * Time.deltaTime * MoveSpeed;
        base.Update();
    }
}
