/*
 * Sets the bullet's orientation through its z rotation and moves it in local space. Each second it
 * goes MoveSpeed units along local down and one unit along local right while turning _speedRotate
 * degrees, which bends its path.
 */
using UnityEngine;

public class EnemyHorizonBullet : EnemyBulletMove
{
    [SerializeField]
    private float _speedRotate = 30f;
    public override void SetDirect(Vector2 direct, bool isNormalize = true)
    {
        // Subtracting 90 from the angle GameHelper returns lines the bullet's local axes up with
        // that rotation.
        Trans.eulerAngles = Vector3.forward * (GameHelper.GetAngle(direct) - 90);
    }

    public override void SetDirect(float direct)
    {
        Trans.eulerAngles = Vector3.forward * direct;
    }

    public override void Update()
    {
        Trans.Translate((Vector3.down * MoveSpeed + Vector3.right) * Time.deltaTime);
        // Because -Vector3.back is +z, a positive _speedRotate turns the bullet counter-clockwise.
        Trans.Rotate(-Vector3.back, _speedRotate * Time.deltaTime);
        base.Update();
    }
}
