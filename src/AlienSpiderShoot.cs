/*
 * Fires a Bullet from the muzzle toward the AimIndicator's point. TryAltAttack gates on acid spit,
 * cooldown and hunger, then Fire spawns the bullet, sets its owner and charges hunger; SetAiming
 * shows the indicator, whose AimPoint only refreshes while it is active.
 */
using UnityEngine;

public class AlienSpiderShoot : MonoBehaviour
{
    [Header("Links")]
    public Transform shootPoint;        // Player Gun Muzzle
    public Bullet bulletPrefab;
    public AimIndicator aimIndicator;
    public PlayerStats stats;
    public PlayerHunger hunger;

    [Header("Settings")]
    public float fireCooldown = 2.8f;
    public float hungerCost = 0.4f;

    float nextFireTime;

    void Start()
    {
        aimIndicator.gameObject.SetActive(false);
    }
    public void TryAltAttack()
    {
        if (!stats.hasAcidSpit) return;
        if (Time.time < nextFireTime) return;
        // Hunger must exceed the cost: with cost 0.4, hunger of exactly 0.4 is refused.
        if (hunger.hunger <= hungerCost) return;

        nextFireTime = Time.time + fireCooldown;
        Fire();
    }

    void Fire()
    {
        Vector3 dir =
            (aimIndicator.AimPoint - shootPoint.position).normalized;

        Bullet b = Instantiate(
            bulletPrefab,
            shootPoint.position,                 // VISUAL origin = muzzle
            Quaternion.LookRotation(dir)
        );

        b.SetOwner(gameObject);
        hunger.hunger -= hungerCost;
    }
    public void SetAiming(bool active)
    {
        aimIndicator.gameObject.SetActive(
            active && stats.hasAcidSpit
        );
    }
}
