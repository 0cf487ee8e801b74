/*
 * Moves a rigidbody creature that clings to surfaces on surfaceMask. In Update, sphere casts ahead
 * and below choose a surface normal, smoothNormal eases toward it (or toward world up when
 * detached), the body turns toward camera-relative input and jumps are handled. FixedUpdate sets
 * velocity along the surface and pulls the body into it, but only while attached. Gravity is off
 * while attached, and a jump starts a timer that blocks re-attaching.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AlienSpiderController : MonoBehaviour
{
    [Header("Links")]
    public AlienInput input;
    public Transform groundChecker;
    public Transform forwardChecker;
    public Transform cameraTransform;
    public LayerMask surfaceMask;

    [Header("Check Distances")]
    public float groundCheckDistance = 1.2f;
    public float forwardCheckDistance = 1.2f;

    [Header("Check Radii (SEPARATE)")]
    public float groundCheckRadius = 0.4f;
    public float forwardCheckRadius = 0.35f;

    [Header("Movement")]
    public float moveSpeed = 6f;
    public float rotationSpeed = 10f;
    public float stickForce = 40f;

    [Header("Jump")]
    public float jumpUpForce = 6f;
    public float jumpForwardForce = 4f;
    public float detachTime = 0.25f;

    [Header("Smoothing")]
    public float normalSmoothSpeed = 8f;
    public float airUprightSpeed = 6f;

    Rigidbody rb;

    bool isAttached;
    Vector3 surfaceNormal;
    /// <summary>
    /// This eased normal serves as the creature's up for movement, rotation and sticking. It starts
    /// at world up.
    /// </summary>
    Vector3 smoothNormal = Vector3.up;

    float detachTimer;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        // Physics cannot spin the body; RotateCharacter sets the rotation directly.
        rb.freezeRotation = true;
        rb.interpolation = RigidbodyInterpolation.Interpolate;
    }

    void Update()
    {
        DetectSurface();
        SmoothNormal();
        RotateCharacter();
        HandleJump();
    }

    void FixedUpdate()
    {
        // When detached, velocity is not overwritten, so gravity and any jump impulse carry the
        // body.
        if (!isAttached)
            return;

        Move();
        StickToSurface();
    }

    // ================= DETECT SURFACE =================

    void DetectSurface()
    {
        // While the jump timer runs, the casts are skipped, so the body cannot latch back onto the
        // surface it just left.
        if (detachTimer > 0f)
        {
            detachTimer -= Time.deltaTime;
            isAttached = false;
            rb.useGravity = true;
            return;
        }

        bool foundSurface = false;

        // -------- FORWARD CHECK --------
        if (Physics.SphereCast(
            forwardChecker.position,
            forwardCheckRadius,
            transform.forward,
            out RaycastHit fHit,
            forwardCheckDistance,
            surfaceMask))
        {
            surfaceNormal = fHit.normal;
            foundSurface = true;
        }

        // -------- GROUND CHECK (ALWAYS) --------
        if (Physics.SphereCast(
            groundChecker.position,
            groundCheckRadius,
            -transform.up,
            out RaycastHit gHit,
            groundCheckDistance,
            surfaceMask))
        {
            // A forward hit takes priority, so a wall ahead overrides the floor below and the
            // creature can climb it.
            if (!foundSurface)
                surfaceNormal = gHit.normal;

            foundSurface = true;
        }

        if (foundSurface)
        {
            isAttached = true;
            rb.useGravity = false;

            // This is a second easing on top of SmoothNormal. At 60 fps the factor is 15 × 1/60 =
            // 0.25, a quarter of the way per frame.
            smoothNormal = Vector3.Lerp(
                smoothNormal,
                surfaceNormal,
                15f * Time.deltaTime
            );
        }
        else
        {
            isAttached = false;
            rb.useGravity = true;
        }
    }

    // ================= MOVEMENT =================

    Vector3 GetMoveDirection()
    {
        if (!cameraTransform)
            return Vector3.zero;

        Vector3 camForward = Vector3.ProjectOnPlane(
            cameraTransform.forward,
            smoothNormal
        ).normalized;

        // Crossing the normal with camForward gives a right vector on the same plane. For example,
        // world up crossed with world forward gives world right.
        Vector3 camRight = Vector3.Cross(smoothNormal, camForward);

        // Normalising keeps diagonal input at the same speed as straight input, and zero input
        // stays a zero vector.
        return (
            camForward * input.Move.y +
            camRight * input.Move.x
        ).normalized;
    }

    void Move()
    {
        // Velocity is replaced outright on each step, so releasing the input stops the creature at
        // once.
        rb.velocity = GetMoveDirection() * moveSpeed;
    }

    // ================= ROTATION =================

    void RotateCharacter()
    {
        Vector3 desiredForward;

        if (isAttached)
        {
            Vector3 moveDir = GetMoveDirection();
            if (moveDir.sqrMagnitude < 0.01f)
                return;

            desiredForward = Vector3.ProjectOnPlane(
                moveDir,
                smoothNormal
            ).normalized;
        }
        else
        {
            // In the air the facing is kept but levelled against smoothNormal, which drifts back
            // to world up.
            desiredForward = Vector3.ProjectOnPlane(
                transform.forward,
                smoothNormal
            ).normalized;
        }

        Quaternion targetRot =
            Quaternion.LookRotation(desiredForward, smoothNormal);

        // With rotationSpeed 10 at 60 fps, roughly a sixth of the remaining turn is covered each
        // frame.
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            targetRot,
            rotationSpeed * Time.deltaTime
        );
    }

    // ================= NORMAL SMOOTH =================

    void SmoothNormal()
    {
        Vector3 targetNormal = isAttached ? surfaceNormal : Vector3.up;

        float speed = isAttached
            ? normalSmoothSpeed
            : airUprightSpeed;

        smoothNormal = Vector3.Lerp(
            smoothNormal,
            targetNormal,
            speed * Time.deltaTime
        );
    }

    // ================= STICK =================

    void StickToSurface()
    {
        // Acceleration mode ignores mass, so a stickForce of 40 pulls at 40 m/s² against the
        // normal.
        rb.AddForce(-smoothNormal * stickForce, ForceMode.Acceleration);
    }

    // ================= JUMP =================

    void HandleJump()
    {
        if (!input.JumpPressed || !isAttached)
            return;

        Vector3 moveDir = GetMoveDirection();

        Vector3 jumpDir =
            smoothNormal * jumpUpForce +
            moveDir * jumpForwardForce;

        // Velocity along the normal is removed first, so jump height does not depend on motion
        // into or away from the surface.
        rb.velocity = Vector3.ProjectOnPlane(rb.velocity, smoothNormal);
        // On flat ground with no input this adds 6 m/s upward. With input it also adds 4 m/s along
        // the move direction.
        rb.AddForce(jumpDir, ForceMode.VelocityChange);

        // DetectSurface counts this timer down and keeps the body detached for detachTime seconds.
        detachTimer = detachTime;
        isAttached = false;
        rb.useGravity = true;

        input.ConsumeJump();
    }

    // ================= DEBUG =================

    void OnDrawGizmos()
    {
        if (groundChecker)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(
                groundChecker.position - transform.up * groundCheckDistance,
                groundCheckRadius
            );
        }

        if (forwardChecker)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireSphere(
                forwardChecker.position + transform.forward * forwardCheckDistance,
                forwardCheckRadius
            );
        }

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(
            transform.position,
            transform.position + smoothNormal
        );
    }
}
