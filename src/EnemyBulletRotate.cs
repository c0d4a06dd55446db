/*
 * Drives the bullet in a circle by stepping it along its own local up while turning it. World
 * drift comes from MoveDirect applied once here and once more, scaled by MoveSpeed, in
 * base.Update.
 */
using UnityEngine;

public class EnemyBulletRotate : EnemyBulletMoveDirect
{
    [SerializeField] protected float _speedRotate;
    [SerializeField] protected float _rotateMass = 3f;

    public override void Awake()
    {
        SetDirect(new Vector2(0, 1));
        base.Awake();
    }

    public override void Update()
    {
        // Forward speed and turn rate both scale with _speedRotate, so the loop radius depends
        // only on _rotateMass. At 3, that is about 19 units.
        Trans.Translate(Vector3.up * Time.deltaTime * _speedRotate  / _rotateMass);
        Trans.Rotate(Vector3.back, _speedRotate * Time.deltaTime);
        Trans.position += MoveDirect * Time.deltaTime;
        base.Update();
    }
}
