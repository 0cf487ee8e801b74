/*
 * Runs a ranged enemy that moves by writing its transform directly. Every frame Update re-derives
 * the state from sight alone: Attack while PlayerInSight passes, otherwise Patrol when patrol
 * points exist, otherwise Idle. Patrol and Attack refresh baseRotation and zero the sweep angle as
 * they turn, so a later idle sweep starts from the last facing. Attack turns toward the player and
 * fires from firePoint on a countdown.
 */
using UnityEngine;

public class EnemyAI_Ranged : MonoBehaviour
{
    [Header("Vision")]
    public float viewDistance = 10f;
    [Range(1, 180)]
    public float viewAngle = 60f;

    [Header("Idle Look")]
    public bool enableIdleLook = true;
    public float idleLookSpeed = 30f;     // скорость качания
    public float idleLookAngle = 60f;     // ±угол от исходного взгляда

    private float lookDir = 1f;

    [Header("Links")]
    public Transform viewPoint;
    public Transform firePoint;
    public Transform player;
    public LayerMask playerMask;
    public LayerMask obstacleMask;

    [Header("Patrol")]
    public Transform[] patrolPoints;
    public float moveSpeed = 2f;
    public float waitTime = 1f;

    [Header("Attack")]
    public GameObject bulletPrefab;
    public float fireRate = 1f;
    public float attackTurnSpeed = 8f;

    public enum State
    {
        Idle,
        Patrol,
        Attack
    }

    public State currentState;

    int patrolIndex;
    float waitTimer;
    float fireTimer;

    // Idle Look
    float currentLookAngle;
    Quaternion baseRotation;

    void Start()
    {
        baseRotation = transform.rotation;
    }

    void Update()
    {
        bool seesPlayer = PlayerInSight();

        // 🔥 ЕДИНСТВЕННОЕ место, где меняется состояние
        if (seesPlayer)
            currentState = State.Attack;
        else if (patrolPoints != null && patrolPoints.Length > 0)
            currentState = State.Patrol;
        else
            currentState = State.Idle;

        switch (currentState)
        {
            case State.Idle:
                IdleLook();
                break;

            case State.Patrol:
                Patrol();
                break;

            case State.Attack:
                Attack();
                break;
        }
    }
    bool PlayerInSight()
    {
        if (!player || !viewPoint) return false;

        Vector3 dir = (player.position - viewPoint.position).normalized;
        float dist = Vector3.Distance(viewPoint.position, player.position);

        if (dist > viewDistance)
            return false;

        // A half-angle test in 3D: viewAngle 60 accepts a player within 30° of viewPoint.forward,
        // up or down as well as sideways.
        if (Vector3.Angle(viewPoint.forward, dir) > viewAngle * 0.5f)
            return false;

        // 🔥 ПРЕПЯТСТВИЕ МЕЖДУ НИМИ
        if (Physics.Raycast(
            viewPoint.position,
            dir,
            dist,
            obstacleMask))
        {
            // Any obstacleMask collider nearer than the player's pivot blocks sight. Only then is
            // a playerMask collider looked for along the same ray, and it must also lie within
            // that distance.
            return false;
        }

        // 🔥 игрок виден
        return Physics.Raycast(
            viewPoint.position,
            dir,
            dist,
            playerMask);
    }


    // ===============================
    // 👀 IDLE LOOK
    // ===============================
    void IdleLook()
    {
        if (!enableIdleLook) return;

        currentLookAngle += idleLookSpeed * lookDir * Time.deltaTime;

        // Swings between ±idleLookAngle/2: the default 60 limits the sweep to 30° each side,
        // taking 2 s per sweep at 30°/s.
        if (Mathf.Abs(currentLookAngle) > idleLookAngle * 0.5f)
            lookDir *= -1f;

        Quaternion lookRot = Quaternion.Euler(0f, currentLookAngle, 0f);
        transform.rotation = baseRotation * lookRot;
    }

    // ===============================
    // 🚶 PATROL
    // ===============================
    void Patrol()
    {
        Transform target = patrolPoints[patrolIndex];
        Vector3 dir = target.position - transform.position;

        // A 3D test, so a point at another height is reached only by also moving toward it
        // vertically.
        if (dir.magnitude < 0.3f)
        {
            waitTimer += Time.deltaTime;

            if (enableIdleLook)
                IdleLook();

            if (waitTimer >= waitTime)
            {
                // With waitTime 1 the enemy stands about a second at each point before the index
                // wraps on as 0, 1, …, 0.
                patrolIndex = (patrolIndex + 1) % patrolPoints.Length;
                waitTimer = 0f;

                // фиксируем новую "базу"
                baseRotation = transform.rotation;
                currentLookAngle = 0f;
            }
            return;
        }

        Vector3 moveDir = dir.normalized;

        transform.position += moveDir * moveSpeed * Time.deltaTime;

        // 🔥 Разворот по ходу
        Quaternion targetRot = Quaternion.LookRotation(moveDir);
        // Turns at a fixed rate of 6 per second, not attackTurnSpeed.
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            targetRot,
            6f * Time.deltaTime
        );

        // 🔥 сбрасываем idle look
        baseRotation = transform.rotation;
        currentLookAngle = 0f;
    }

    // ===============================
    // 🔫 ATTACK
    // ===============================
    void Attack()
    {
        if (!player) return;

        // Aims from the enemy's pivot, not viewPoint, and includes height, so the body pitches
        // toward a player above or below.
        Vector3 dir = (player.position - transform.position).normalized;

        Quaternion targetRot = Quaternion.LookRotation(dir);
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            targetRot,
            attackTurnSpeed * Time.deltaTime
        );

        // 🔥 убираем Idle Look в бою
        baseRotation = transform.rotation;
        currentLookAngle = 0f;

        // fireTimer starts at 0, so the first shot leaves on the first Attack frame. It isn't
        // reset when sight is lost and counts down only while attacking.
        fireTimer -= Time.deltaTime;

        if (fireTimer <= 0f)
        {
            Shoot();
            // fireRate is used as seconds between shots: 1 gives one shot per second.
            fireTimer = fireRate;
        }
    }

    void Shoot()
    {
        if (!bulletPrefab || !firePoint) return;

        GameObject bulletGO = Instantiate(
            bulletPrefab,
            firePoint.position,
            firePoint.rotation
        );

        Bullet bullet = bulletGO.GetComponent<Bullet>();

        if (bullet != null)
        {
            // Hands this enemy's GameObject to the bullet; a prefab without a Bullet component is
            // fired as spawned.
            bullet.SetOwner(gameObject);
        }
    }


    // ===============================
    // VISION GIZMOS
    // ===============================
    void OnDrawGizmosSelected()
    {
        if (!viewPoint) return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(viewPoint.position, viewDistance);

        // Quaternion.Euler turns about the world Y axis, so only the horizontal edges of the cone
        // are drawn.
        Vector3 left = Quaternion.Euler(0, -viewAngle / 2, 0) * viewPoint.forward;
        Vector3 right = Quaternion.Euler(0, viewAngle / 2, 0) * viewPoint.forward;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(
            viewPoint.position,
            viewPoint.position + left * viewDistance);
        Gizmos.DrawLine(
            viewPoint.position,
            viewPoint.position + right * viewDistance);
    }
}
