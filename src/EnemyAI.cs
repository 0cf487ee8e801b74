/*
 * Drives a physics-moved enemy that walks its patrol points until the player first comes within
 * detectionRange, then chases for good, since nothing sets chasing back to false. FixedUpdate
 * picks Chase or Patrol each physics step, and both end in Move, which writes Rigidbody velocity
 * and turns the transform. IdleLook sweeps the facing around baseRotation. The player is found
 * once by the Player tag in Start; without one, FixedUpdate does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class EnemyAI : MonoBehaviour
{
    [Header("Patrol")]
    public Transform[] patrolPoints;
    public float moveSpeed = 3f;

    public float detectionRange = 8f;

    [Header("Idle Look")]
    public bool enableIdleLook = true;
    public float idleLookSpeed = 40f;
    public float idleLookAngle = 60f;

    [Header("Chase")]
    public float chaseTurnSpeed = 10f;

    private Rigidbody rb;
    private Transform player;

    private int patrolIndex;
    private bool chasing;

    private float currentLookAngle;
    private float lookDirection = 1f;

    private Quaternion baseRotation;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        // Physics can't tip or spin the body, so every turn comes from the script writing
        // transform.rotation.
        rb.freezeRotation = true;
        baseRotation = transform.rotation;
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player")?.transform;
    }

    void FixedUpdate()
    {
        if (!player) return;

        float dist = Vector3.Distance(transform.position, player.position);

        // 🔥 Переключение в Chase
        if (dist < detectionRange)
            chasing = true;

        // ===============================
        // ПОВЕДЕНИЕ
        // ===============================
        if (chasing)
        {
            Chase();
            return;
        }

        Patrol();
    }

    // ===============================
    // PATROL
    // ===============================
    void Patrol()
    {
        if (patrolPoints.Length == 0)
        {
            IdleLook();
            rb.velocity = Vector3.zero;
            return;
        }

        Vector3 target = patrolPoints[patrolIndex].position;
        Vector3 dir = (target - transform.position);
        // Height is left out, so a point above or below the enemy's middle is still reached.
        dir.y = 0f;

        if (dir.magnitude < 0.5f)
        {
            rb.velocity = Vector3.zero;
            IdleLook();

            // The index advances on the same step the point is reached, so the stop and look last
            // one physics step; with 3 points the order is 0, 1, 2, 0.
            patrolIndex = (patrolIndex + 1) % patrolPoints.Length;
            return;
        }

        // idleLookSpeed is passed as the turn rate here; chaseTurnSpeed is used only while
        // chasing.
        Move(dir.normalized, idleLookSpeed);
    }

    // ===============================
    // IDLE LOOK (без движения!)
    // ===============================
    void IdleLook()
    {
        if (!enableIdleLook) return;

        rb.velocity = Vector3.zero;

        // The limit is half of idleLookAngle on each side: 60 gives ±30°, and at 40°/s one sweep
        // takes 1.5 s. The angle may pass the limit by one step before turning back.
        currentLookAngle += idleLookSpeed * lookDirection * Time.deltaTime;

        if (Mathf.Abs(currentLookAngle) > idleLookAngle * 0.5f)
            lookDirection *= -1f;

        Quaternion lookRot = Quaternion.Euler(0f, currentLookAngle, 0f);
        // baseRotation changes only in Awake and Chase, so the sweep is measured from that facing,
        // not from the direction walked.
        transform.rotation = baseRotation * lookRot;
    }

    // ===============================
    // CHASE
    // ===============================
    void Chase()
    {
        // Includes height, so a player above or below lowers the horizontal speed Move derives; a
        // player straight above gives none.
        Vector3 dir = (player.position - transform.position).normalized;

        // сброс Idle Look
        baseRotation = transform.rotation;
        currentLookAngle = 0f;

        Move(dir, chaseTurnSpeed);
    }

    // ===============================
    // ОБЩЕЕ ДВИЖЕНИЕ
    // ===============================
    void Move(Vector3 dir, float turnSpeed)
    {
        // Horizontal speed is set directly each physics step, ignoring mass; gravity keeps the
        // vertical part.
        rb.velocity = new Vector3(dir.x * moveSpeed, rb.velocity.y, dir.z * moveSpeed);

        if (dir.sqrMagnitude > 0.01f)
        {
            Quaternion targetRot = Quaternion.LookRotation(dir);
            // Time.deltaTime inside FixedUpdate is the fixed step, so at 0.02 s a turn speed of 10
            // closes a fifth of the remaining angle per step.
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                targetRot,
                turnSpeed * Time.deltaTime
            );
        }
    }
}
