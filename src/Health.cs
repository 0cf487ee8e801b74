using UnityEngine;

/// <summary>
/// The spider's health, with its maximum taken from PlayerStats.
/// </summary>
public class Health : MonoBehaviour
{
    [Header("Links")]
    public PlayerStats stats;

    [Header("Health")]
    public int maxHealth;
    public int currentHealth;

    void Start()
    {
        SyncFromStats(true);
    }

    /// <summary>
    /// Without refill, current health is kept within the new maximum.
    /// </summary>
    public void SyncFromStats(bool refill)
    {
        maxHealth = stats.maxHP;
        currentHealth = refill ? maxHealth : Mathf.Min(currentHealth, maxHealth);
    }

    public void TakeDamage(int damage)
    {
        currentHealth = Mathf.Max(currentHealth - damage, 0);
    }
}
