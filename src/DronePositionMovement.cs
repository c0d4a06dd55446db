/*
 * Subscribes in Start to the player's movement callback and moves the drone's local position by
 * twice each reported delta. The offset is capped at _distance; for example, with 1.28 an offset
 * of (1.5, 0) is cut to (1.28, 0).
 */
using UnityEngine;

public class DronePositionMovement : MonoBehaviour
{
    [SerializeField] private Transform _trans;
    [SerializeField] private Transform _player;
    [SerializeField] private float _distance = 1.28f;
    [SerializeField] private float _speed = 50;

    void Start()
    {
        _trans = transform;
        _player = PlayerController.Instance.transform;
        PlayerController.Instance.GetComponent<PlayerMovement>().DroneMovement += MoveFollowTarget;
    }

    public void MoveFollowTarget(Vector3 delta)
    {
        var localPos = _trans.localPosition + delta * 2f;
        if (localPos.magnitude > _distance) localPos = localPos.normalized * _distance;
        _trans.localPosition = localPos;
    }
}
