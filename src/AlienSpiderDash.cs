/*
 * Moves the Rigidbody a short way along its facing over several physics steps. TryDash checks the
 * stats flag, that no dash is running and the cooldown, then starts DashRoutine, which holds
 * isDashing until it ends and starts the cooldown only at the end.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
public class AlienSpiderDash : MonoBehaviour
{
    [Header("Links")]
    public PlayerStats stats;

    public Rigidbody rb;

    [Header("Dash Settings")]
    public float dashDistance = 5f;
    public float dashDuration = 0.15f;
    public float cooldownTime = 3f;

    [Header("Collision")]
    public float skinWidth = 0.3f;

    private float nextDashTime;
    private bool isDashing;

    void Awake()
    {
        if (!rb)
            rb = GetComponent<Rigidbody>();

        rb.interpolation = RigidbodyInterpolation.Interpolate;
        rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
    }

    public void TryDash()
    {
        if (!stats.canDash) return;
        if (isDashing) return;
        if (Time.time < nextDashTime) return;

        StartCoroutine(DashRoutine());
    }

    IEnumerator DashRoutine()
    {
        isDashing = true;

        Vector3 dir = transform.forward.normalized;

        Vector3 startPos = rb.position;
        Vector3 targetPos = startPos + dir * dashDistance;

        RaycastHit hit;
        if (Physics.Raycast(startPos, dir, out hit, dashDistance))
        {
            // Stops skinWidth short of the first obstacle; a hit 3 ahead with skinWidth 0.3 gives
            // a target 2.7 ahead.
            targetPos = hit.point - dir * skinWidth;
        }

        float elapsed = 0f;

        // Zero velocity before dash for full control
        rb.velocity = Vector3.zero;

        // One step per physics tick; with 0.15 s and a 0.02 s step this runs 8 times, and t stays
        // below 1, so the MovePosition after the loop is what lands exactly on targetPos.
        while (elapsed < dashDuration)
        {
            rb.MovePosition(Vector3.Lerp(startPos, targetPos, elapsed / dashDuration));
            elapsed += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        rb.MovePosition(targetPos);

        nextDashTime = Time.time + cooldownTime;
        isDashing = false;
    }
}
