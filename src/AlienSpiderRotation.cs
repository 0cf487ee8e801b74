/*
 * Each Tick slerps the rotation toward a forward lying in the surface plane, with the smoothed
 * normal as up: the move direction while attached, or its own projected forward in the air.
 */
using UnityEngine;

/// <summary>
/// Turns the spider toward its move direction on the surface, or upright in the air.
/// </summary>
public class AlienSpiderRotation : MonoBehaviour
{
    [Header("Links")]
    public AlienSpiderSurface surface;
    public AlienSpiderMovement movement;

    [Header("Rotation")]
    public float rotationSpeed = 10f;

    public void Tick(float dt)
    {
        Vector3 normal = surface.SmoothNormal;
        Vector3 desiredForward;

        if (surface.IsAttached)
        {
            Vector3 moveDir = movement.GetMoveDirection();
            // A squared length under 0.01 means a length under 0.1, so idle input leaves the
            // rotation unchanged.
            if (moveDir.sqrMagnitude < 0.01f)
                return;

            desiredForward = Vector3.ProjectOnPlane(moveDir, normal).normalized;
        }
        else
        {
            desiredForward = Vector3.ProjectOnPlane(transform.forward, normal).normalized;
        }

        // The fraction is rotationSpeed * dt: 10 * 0.02 turns 0.2 of the way per tick.
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            Quaternion.LookRotation(desiredForward, normal),
            rotationSpeed * dt
        );
    }
}
