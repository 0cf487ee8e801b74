using UnityEngine;

/// <summary>
/// Jumps off the surface along its normal and the move direction, then detaches for a moment.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class AlienSpiderJump : MonoBehaviour
{
    [Header("Links")]
    public AlienSpiderInput input;
    public AlienSpiderSurface surface;
    public AlienSpiderMovement movement;
    public PlayerStats stats;

    [Header("Jump")]
    public float jumpUpForce = 6f;
    public float jumpForwardForce = 4f;
    public float detachTime = 0.25f;

    Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void Tick()
    {
        // A press made while airborne stays pending until the next attach.
        if (!input.JumpPressed || !surface.IsAttached)
            return;

        Vector3 normal = surface.SmoothNormal;
        float up = jumpUpForce + (stats ? stats.jumpUpBonus : 0f);
        float forward = jumpForwardForce + (stats ? stats.jumpForwardBonus : 0f);

        Vector3 jumpDir =
            normal * up +
            movement.GetMoveDirection() * forward;

        rb.velocity = Vector3.ProjectOnPlane(rb.velocity, normal);
        rb.AddForce(jumpDir, ForceMode.VelocityChange);

        surface.Detach(detachTime);
        input.ConsumeJump();
    }
}
