/*
 * Laser run as a coroutine by its owner (Enemy13Attack, Boss2, Boss12): it shows a thin warning
 * line for WarningTime, then a full beam for TimeLife seconds that shoots the player down while he
 * is inside it, and hides again. The beam runs from this object along its local down axis.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;

public class LaserScript : MonoBehaviour
{
    /// <summary>
    /// Half-width of the player's ship, added to the beam's half-width for the hit test.
    /// </summary>
    private const float PlayerRadius = 0.3f;

    [SerializeField] private LineRenderer _line;
    [SerializeField] private float _length = 15f;
    [SerializeField] private float _warningWidth = 0.05f;
    [SerializeField] private float _width = 0.5f;

    public float WarningTime = 1f;
    public float TimeLife = 2f;

    /// <summary>
    /// The coroutine belongs to whoever starts it, so it stops with that owner.
    /// </summary>
    public IEnumerator ShowLaser()
    {
        gameObject.SetActive(true);
        _line.SetPosition(0, Vector3.zero);
        _line.SetPosition(1, Vector3.down * _length);
        _line.startWidth = _warningWidth;
        _line.enabled = true;
        yield return Yielders.Get(WarningTime);

        _line.startWidth = _width;
        var endTime = Time.time + TimeLife;
        while (Time.time < endTime)
        {
            if (IsHitPlayer(transform, _length, _width))
            {
                PlayerController.Instance.HitPlayer();
            }
            yield return null;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// True when the live player is within width / 2 (plus his own size) of the beam that starts at
    /// origin and runs length units along its down axis.
    /// </summary>
    public static bool IsHitPlayer(Transform origin, float length, float width)
    {
        var player = PlayerController.Instance;
        if (player == null || !player.gameObject.activeInHierarchy)
        {
            return false;
        }

        Vector2 direct = -origin.up;
        Vector2 toPlayer = player.transform.position - origin.position;
        var along = Vector2.Dot(toPlayer, direct);
        if (along < 0 || along > length)
        {
            return false;
        }
        var across = Mathf.Abs(toPlayer.x * direct.y - toPlayer.y * direct.x);
        return across <= width / 2 + PlayerRadius;
    }
}
