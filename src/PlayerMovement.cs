/*
 * Moves the player's ship with the player's finger (or mouse), as GameConfig.MoveMode says: in mode 1
 * the ship moves by the finger's movement in world units times MaxMoveSpeed (the Sensitive setting,
 * 1 by default); in mode 0 it goes to the point under the finger. Either way it stays inside the
 * camera's view. Disabling the component stops the input. Each applied move is passed to
 * DroneMovement, which the drone follows. Drag feeds a move in world units directly.
 */
using System;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float MaxMoveSpeed = 1f;

    public event Action<Vector3> DroneMovement;

    private Transform _trans;
    private bool _isDragging;
    private Vector3 _lastPointer;

    private void Awake()
    {
        _trans = transform;
    }

    private void OnDisable()
    {
        _isDragging = false;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _isDragging = true;
            _lastPointer = Input.mousePosition;
            if (GameConfig.MoveMode == 0)
            {
                MoveToPointer();
            }
            return;
        }

        if (_isDragging && Input.GetMouseButton(0))
        {
            var pointer = Input.mousePosition;
            var delta = pointer - _lastPointer;
            _lastPointer = pointer;
            var camera = Camera.main;
            if (GameConfig.MoveMode == 0)
            {
                MoveToPointer();
            }
            else if (camera != null && Screen.height > 0)
            {
                // An orthographic camera shows 2 × orthographicSize world units over the screen's
                // height, so one pixel is that divided by the height.
                Move(delta * (2f * camera.orthographicSize / Screen.height));
            }
        }
        else
        {
            _isDragging = false;
        }
    }

    /// <summary>
    /// A drag of (x, y) world units, as the finger moved.
    /// </summary>
    public void Drag(float x, float y)
    {
        Move(new Vector3(x, y));
    }

    /// <summary>
    /// Mode 0: the ship goes to the world point under the finger.
    /// </summary>
    private void MoveToPointer()
    {
        var camera = Camera.main;
        if (camera != null)
        {
            var point = camera.ScreenToWorldPoint(Input.mousePosition);
            MoveTo(new Vector3(point.x, point.y, _trans.position.z));
        }
    }

    private void Move(Vector3 delta)
    {
        MoveTo(_trans.position + delta * MaxMoveSpeed);
    }

    private void MoveTo(Vector3 position)
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }

        var camera = Camera.main;
        if (camera != null)
        {
            var halfHeight = camera.orthographicSize;
            var halfWidth = halfHeight * camera.aspect;
            var center = camera.transform.position;
            position.x = Mathf.Clamp(position.x, center.x - halfWidth, center.x + halfWidth);
            position.y = Mathf.Clamp(position.y, center.y - halfHeight, center.y + halfHeight);
        }

        var moved = position - _trans.position;
        _trans.position = position;
        if (DroneMovement != null)
        {
            DroneMovement(moved);
        }
    }
}
