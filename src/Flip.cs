/*
 * Forces this object's rotation back to identity every frame, cancelling any parent rotation.
 */
using UnityEngine;

public class Flip : MonoBehaviour
{
    private void OnEnable()
    {
        transform.rotation = Quaternion.identity;
    }

    private void Update()
    {
        if (transform.rotation != Quaternion.identity)
            transform.rotation = Quaternion.identity;
    }
}
