/*
 * Grows a circular hit area. Each enable turns the collider on at radius 0, and every frame the
 * radius grows by _growSpeed per second. The collider is switched off at _maxRadius, and the
 * object deactivates after 2 seconds in total.
 */
using UnityEngine;

public class BossZone12Explosion : MonoBehaviour
{
    [SerializeField] private float _maxRadius;
    [SerializeField] private float _growSpeed;
    [SerializeField] private CircleCollider2D _cirColl;

    private float _count;

    private void OnEnable()
    {
        _cirColl.enabled = true;
        _cirColl.radius = 0f;
    }

    private void Grow()
    {
        _cirColl.radius += _growSpeed * Time.deltaTime;
        _count += Time.deltaTime;
        if (_cirColl.radius >= _maxRadius)
        {
            _cirColl.enabled = false;
        }
        // The lifetime is independent of growth. With _growSpeed 5 and _maxRadius 3, the collider
        // stops hitting after 0.6 s, but the object stays until 2 s.
        if (_count >= 2f)
        {
            gameObject.SetActive(false);
            // The counter is cleared here, not in OnEnable, so the next use starts from zero.
            _count = 0f;
        }
    }
    void Update()
    {
        Grow();
    }
}
