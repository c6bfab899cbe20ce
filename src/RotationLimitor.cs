using UnityEngine;

/// <summary>
/// Make sure that object angular velocity is not exceeds given speed.
/// </summary>
public class RotationLimitor : MonoBehaviour
{
    [Tooltip("Angular Velocity limit (degree per second)")]
    [SerializeField]
    private float rotationLimit = 360f;

    [SerializeField]
    private Rigidbody2D rigid2D;

    void FixedUpdate()
    {
        if (rigid2D != null)
        {
            // This runs every physics step. With the default 360 the body turns at most one full
            // turn per second either way.
            rigid2D.angularVelocity = Mathf.Clamp(rigid2D.angularVelocity, -rotationLimit, rotationLimit);
        }
    }
}
