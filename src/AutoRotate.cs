/*
 * Spins the object about its local Z axis at _speed degrees per second, scaled by frame time so
 * the speed does not depend on frame rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    private Transform _transform;
    private Vector3 _rotateSpeed;

    [SerializeField] private float _speed = 100f;

    private void Awake()
    {
        _transform = transform;
        _rotateSpeed = Vector3.forward * _speed;
    }

    private void Update()
    {
        _transform.Rotate(_rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// The rotation vector is cached in Awake, so inspector edits to _speed apply only after this
    /// menu command runs.
    /// </summary>
    [ContextMenu("Update Speed")]
    void UpdateRotateSpeed()
    {
        _rotateSpeed = Vector3.forward * _speed;
    }

}
