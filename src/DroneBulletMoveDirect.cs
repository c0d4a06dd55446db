/*
 * Moves the bullet in a straight line at MoveSpeed along its own local axes, upward unless
 * SetDirect is called, then applies the base bounds check.
 */
using UnityEngine;

public class DroneBulletMoveDirect : DroneBulletMove
{
    private Vector3 _moveDirect;

    public override void Awake()
    {
        SetDirect(Vector2.up);
        base.Awake();
    }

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
