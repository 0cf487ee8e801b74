/*
 * Drains hunger every frame and refills it from food, raising OnHungerChanged each time. The
 * per-second drain is baseDrain plus the gene drain pushed in by SetGeneDrain, scaled by the
 * combat and damage multipliers.
 */
using UnityEngine;
using System;

public class PlayerHunger : MonoBehaviour
{
    public GeneController genes;   // ← генетический контроллер
    public float activeGeneDrain;  // ← сила всех активных генов


    [Header("Hunger")]
    [Range(0f, 100f)]
    public float hunger = 100f;
    public float maxHunger = 100f;

    [Header("Drain Settings")]
    public float baseDrain = 1f;                // постоянный расход
    public float combatMultiplier = 1.5f;       // если в бою
    public float damageMultiplier = 2f;         // если урон получен

    [Header("State")]
    public bool inCombat;
    public bool takingDamage;

    // События
    public event Action<float> OnHungerChanged;
    public event Action OnCollapse;

    void Update()
    {
        DrainHunger();
    }

    void DrainHunger()
    {
        // With base 1 and gene drain 2, in combat and taking damage: (1 + 2) × 1.5 × 2 = 9 per
        // second.
        float drain = baseDrain + activeGeneDrain;

        if (inCombat)
            drain *= combatMultiplier;

        if (takingDamage)
            drain *= damageMultiplier;

        hunger -= drain * Time.deltaTime;
        hunger = Mathf.Clamp(hunger, 0f, maxHunger);

        OnHungerChanged?.Invoke(hunger);

        // Hunger stays clamped at 0, so OnCollapse is raised every frame while it stays empty, not
        // once.
        if (hunger <= 0f)
        {
            OnCollapse?.Invoke();
        }
    }

    // 🔥 Еда
    public void AddHunger(float value)
    {
        hunger = Mathf.Clamp(hunger + value, 0f, maxHunger);
        // Every meal also tries to restore a gene; RestoreRandomGene changes nothing when all
        // genes are Active.
        OnHungerChanged?.Invoke(hunger);

        // Если была деградация — восстанавливаем случайный ген
        genes?.RestoreRandomGene();
    }


    public void SetGeneDrain(float value)
    {
        activeGeneDrain = value;
    }
}
