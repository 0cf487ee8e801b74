/*
 * Holds integer health, clamped to 0..maxHealth, and reports each change and the death through
 * events.
 */
using UnityEngine;
using System;

public class EnemyHealth : MonoBehaviour
{
    [Header("Health")]
    public int maxHealth = 5;
    public int currentHealth;

    public event Action<int, int> OnHealthChanged;
    public event Action OnDeath;

    void Awake()
    {
        currentHealth = maxHealth;
        OnHealthChanged?.Invoke(currentHealth, maxHealth);
    }

    public void TakeDamage(int damage)
    {
        // Hits after death are ignored, so OnDeath fires once.
        if (currentHealth <= 0) return;

        currentHealth -= damage;
        // The upper clamp also caps negative damage: at 3 of 5, damage -4 heals only to 5.
        currentHealth = Mathf.Clamp(currentHealth, 0, maxHealth);

        OnHealthChanged?.Invoke(currentHealth, maxHealth);

        if (currentHealth <= 0)
        {
            OnDeath?.Invoke(); // ← ВАЖНО
        }
    }
}
