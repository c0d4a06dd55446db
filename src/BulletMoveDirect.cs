/*
 * Moves a bullet in a straight line at MoveSpeed units per second, upward unless SetDirect is
 * called, while the base class despawns it once it leaves range.
 */
using UnityEngine;

public class BulletMoveDirect : BulletMove
{
    private Vector3 _moveDirect;

    public override void Awake()
    {
        SetDirect(Vector2.up);
        base.Awake();
    }

    /// <summary>
    /// The velocity is computed once from the current MoveSpeed. Changing MoveSpeed later has no
    /// effect until SetDirect is called again.
    /// </summary>
    public void SetDirect(Vector2 direct)
    {
        _moveDirect = direct.normalized * MoveSpeed;
    }

    public override void Update()
    {
        Trans.Translate(_moveDirect * Time.deltaTime);
        base.Update();
    }
}
