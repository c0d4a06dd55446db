/*
 * Adds a spin to a straight-moving bullet. When IsAoe is set, it also counts AliveTime down and,
 * once it goes negative, deactivates the bullet and spawns BlowEffect from the pool at its
 * position.
 */
using UnityEngine;

public class BossZone12Bullet : EnemyBulletMoveDirect
{
    public float RotateSpeed;
    public bool IsAoe;
    public float AliveTime;
    public GameObject BlowEffect;

    private void CheckBlow()
    {
        if (IsAoe)
        {
            // The serialized AliveTime field itself is used as the countdown.
            AliveTime -= Time.deltaTime;
            if (AliveTime < 0)
            {
                gameObject.SetActive(false);
                var effect = EnemyBulletPool.Instance.Pool.Spawn(BlowEffect).transform;
                effect.position = transform.position;
            }
        }
    }

    public override void Update()
    {
        base.Update();
        // The spin changes only the sprite's orientation. Movement uses the world-space MoveDirect
        // inside base.Update.
        Trans.Rotate(Vector3.back, RotateSpeed * Time.deltaTime);
        CheckBlow();
    }
}
