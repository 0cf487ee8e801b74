/*
 * Each Tick sets the spider's velocity from the move input, turned into a direction along the
 * surface relative to the camera; while detached it leaves the velocity as it was. AlienSpiderJump
 * and AlienSpiderRotation also read GetMoveDirection.
 */
using UnityEngine;

/// <summary>
/// Moves the spider along its surface, relative to the camera. In the air the velocity is kept.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class AlienSpiderMovement : MonoBehaviour
{
    [Header("Links")]
    public AlienSpiderInput input;
    public AlienSpiderSurface surface;
    public PlayerStats stats;
    public Transform cameraTransform;

    [Header("Movement")]
    public float moveSpeed = 6f;

    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public Vector3 GetMoveDirection()
    {
        if (!cameraTransform)
            return Vector3.zero;

        Vector3 camForward = Vector3.ProjectOnPlane(
            cameraTransform.forward,
            surface.SmoothNormal
        ).normalized;

        // With normal (0,1,0) and forward (0,0,1) the cross product is (1,0,0), the right-hand
        // side on the surface.
        Vector3 camRight = Vector3.Cross(surface.SmoothNormal, camForward);

        // Normalising makes diagonal input as fast as straight input; zero input stays zero.
        return (
            camForward * input.Move.y +
            camRight * input.Move.x
        ).normalized;
    }

    public void Tick()
    {
        if (!surface.IsAttached)
            return;

        float multiplier = stats ? stats.speedMultiplier : 1f;
        rb.velocity = GetMoveDirection() * moveSpeed * multiplier;
    }
}
