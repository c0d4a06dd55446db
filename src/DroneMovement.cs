/*
 * Eases the drone toward the player's drone anchor each frame. Lerp caps its factor at 1, so with
 * _speed 50 any frame of 0.02 s or longer puts the drone exactly on the anchor.
 */
using UnityEngine;

public class DroneMovement : MonoBehaviour
{
    [SerializeField] private PlayerController _playerController;
    [SerializeField] private float _speed = 50;
    private Transform _transform;

    private void Awake()
    {
        _transform = transform;
    }

    void Update()
    {
        _transform.position = Vector3.Lerp(_transform.position, _playerController.DronePosition.position,
            Time.deltaTime * _speed);
    }
}
