/*
 * Probes for a climbable surface and reports whether the body is attached and which normal it sits
 * on. Tick, driven from outside with a time step, sphere-casts forward (only with wall running)
 * and down, turns gravity off while attached, and eases SmoothNormal toward the found normal or
 * world up. Detach suspends probing for a set time.
 */
using UnityEngine;

public class AlienSpiderSurface : MonoBehaviour
{
    public Vector3 SurfaceNormal { get; private set; } = Vector3.up;
    public Vector3 SmoothNormal { get; private set; } = Vector3.up;

    public bool IsAttached { get; private set; }

    public Transform groundChecker;
    public Transform forwardChecker;

    public float groundDistance = 1.2f;
    public float groundRadius = 0.4f;

    public float forwardDistance = 1.2f;
    public float forwardRadius = 0.35f;

    public LayerMask surfaceMask;

    public PlayerStats stats;

    Rigidbody rb;
    float detachTimer;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.freezeRotation = true;
    }

    public void Tick(float dt)
    {
        bool canWallRun = stats ? stats.canWallRun : false;

        // While a detach lasts, probes are skipped and SmoothNormal is left as it was.
        if (detachTimer > 0)
        {
            detachTimer -= dt;
            IsAttached = false;
            rb.useGravity = true;
            return;
        }

        bool stuck = false;
        RaycastHit hit;

        if (canWallRun &&
            Physics.SphereCast(
                forwardChecker.position,
                forwardRadius,
                transform.forward,
                out hit,
                forwardDistance,
                surfaceMask
            ))
        {
            SurfaceNormal = hit.normal;
            stuck = true;
        }

        if (Physics.SphereCast(
                groundChecker.position,
                groundRadius,
                -transform.up,
                out hit,
                groundDistance,
                surfaceMask
            ))
        {
            // A forward wall hit wins over the floor below.
            if (!stuck)
                SurfaceNormal = hit.normal;

            stuck = true;
        }

        IsAttached = stuck;
        rb.useGravity = !stuck;

        Vector3 target = stuck ? SurfaceNormal : Vector3.up;
        // Closes 10*dt of the gap per call, e.g. 0.2 of it at dt 0.02.
        SmoothNormal = Vector3.Lerp(SmoothNormal, target, 10f * dt);
    }

    public void Detach(float time)
    {
        detachTimer = time;
        IsAttached = false;
        rb.useGravity = true;
    }
}
