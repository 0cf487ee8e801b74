/*
 * Keeps the player's gene list under per-stage limits read from EvolutionRuleTable for
 * evolution.currentStage. TryActivateGene runs CanActivateGene and, when the slot count is full,
 * stores the gene or raises OnGeneReplacementRequired. ReplaceGene and ForceAddGene also change
 * the list. These paths only push the hunger drain to PlayerHunger, while RecalculateAll rebuilds
 * stats and health and raises OnGenesRecalculated. Degrade and restore move one random gene
 * between states, then call RecalculateAll.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class GeneController : MonoBehaviour
{
    [Header("Links")]
    public EvolutionSystem evolution;
    public PlayerHunger hunger;
    public PlayerStats stats;
    public Health health;
    public System.Action<GeneSO> OnGeneReplacementRequired;

    /// <summary>
    /// With storageEnabled false, a gene refused for lack of a slot raises
    /// OnGeneReplacementRequired instead of going into storage.
    /// </summary>
    [Header("Debug / Test")]
    public bool storageEnabled = false; // по умолчанию выключено

    public IReadOnlyList<GeneSO> Storage => storage;



    [SerializeField]
    List<GeneInstance> activeGenes = new List<GeneInstance>();
    [SerializeField]
    List<GeneSO> storage = new List<GeneSO>();

    public event System.Action OnGenesRecalculated;


    public IReadOnlyList<GeneInstance> ActiveGenes => activeGenes;

    // ============================
    // 🔥 ПОПЫТКА ВКЛЮЧЕНИЯ
    // ============================
    public bool TryActivateGene(GeneSO gene)
    {
        // уже есть
        if (activeGenes.Any(g => g.gene == gene) || storage.Contains(gene))
            return false;

        // не проходит правила
        if (!CanActivateGene(gene))
        {
            var rules = EvolutionRuleTable.Get(evolution.currentStage);

            // Only a full slot count leads to storage or the replacement request; a gene refused
            // for type, criticality or conflict is just dropped, and the call returns false either
            // way.
            if (activeGenes.Count >= rules.maxActiveGenes)
            {
                if (storageEnabled)
                {
                    storage.Add(gene);
                }
                else
                {
                    OnGeneReplacementRequired?.Invoke(gene);
                }
            }

            return false;
        }

        // Reached only for a gene neither held nor stored that passes every rule; stats are not
        // rebuilt here, only the hunger drain.
        activeGenes.Add(new GeneInstance(gene));

        RecalculateHungerCost();
        return true;
    }

    // ============================
    // 🔥 ПРАВИЛА
    // ============================
    bool CanActivateGene(GeneSO gene)
    {
        var rules = EvolutionRuleTable.Get(evolution.currentStage);

        // Every entry counts toward the limits, Degraded and Disabled ones included, and CountType
        // counts the same way.
        if (activeGenes.Count >= rules.maxActiveGenes)
        {
            return false;
        }

        if (!rules.allowCritical && gene.isCritical)
        {
            return false;
        }

        if (gene.isCritical)
        {
            // At most one critical gene may be held at a time.
            if (activeGenes.Any(g => g.gene.isCritical))
            {
                return false;
            }
        }

        // With maxMovement 1 and one Movement gene held, a second Movement gene is refused.
        if (gene.type == GeneType.Movement &&
            CountType(GeneType.Movement) >= rules.maxMovement)
        {
            return false;
        }

        if (gene.type == GeneType.Combat &&
            CountType(GeneType.Combat) >= rules.maxCombat)
        {
            return false;
        }

        // Hard conflicts, either direction, block the gene unless the stage allows conflicts.
        if (!rules.allowConflicts)
        {
            foreach (var g in activeGenes)
            {
                if (gene.hardConflicts.Contains(g.gene) ||
                    g.gene.hardConflicts.Contains(gene))
                {
                    return false;
                }
            }
        }

        return true;
    }

    int CountType(GeneType type)
    {
        return activeGenes.Count(g => g.gene.type == type);
    }

    public bool AllowWallRun()
    {
        foreach (var g in activeGenes)
        {
            // Degraded or Disabled genes don't grant the ability.
            if (g.gene.allowWallRun && g.state == GeneState.Active)
                return true;
        }

        return false;
    }

    public bool AllowCeilingRun()
    {
        foreach (var g in activeGenes)
        {
            if (g.gene.allowWallRun && g.state == GeneState.Active) // используем тот же флаг
                return true;
        }

        return false;
    }


    // ============================
    // 🔁 ЗАМЕНА
    // ============================
    public bool ReplaceGene(GeneInstance oldGene, GeneSO newGene)
    {
        if (!activeGenes.Contains(oldGene))
            return false;

        // The old gene is taken out first so it doesn't count against the limits or conflicts the
        // new gene is checked against.
        activeGenes.Remove(oldGene);

        if (!CanActivateGene(newGene))
        {
            // On refusal the same old instance goes back at the end of the list, with its state
            // kept.
            activeGenes.Add(oldGene);
            return false;
        }

        activeGenes.Add(new GeneInstance(newGene));

        RecalculateHungerCost();
        return true;
    }

    // ============================
    // 🔥 FORCE ADD (debug / storage)
    // ============================
    public void ForceAddGene(GeneSO gene)
    {
        // Skips the duplicate check and every rule, so the limits can be exceeded.
        activeGenes.Add(new GeneInstance(gene));

        RecalculateHungerCost();
    }


    // ============================
    // 🔥 СТОИМОСТЬ
    // ============================
    void RecalculateHungerCost()
    {
        float total = 0;

        foreach (var g in activeGenes)
        {
            // Only Active genes cost hunger: costs of 2 on an Active gene and 3 on a Degraded one
            // give a drain of 2.
            if (g.state == GeneState.Active)
                total += g.gene.hungerCost;
        }

        hunger.SetGeneDrain(total);
    }

    // ============================
    // 🔥 ГЛАВНОЕ (БЕЗ ДУБЛЕЙ)
    // ============================
    public void RecalculateAll()
    {
        // Stats go back to base, then the stage and each Active gene are applied on top, and
        // health is synced only once the stats are final.
        stats.ResetToBase();

        // 🔥 ВАЖНО
        stats.ApplyStage(evolution.currentStage);

        foreach (var gene in activeGenes)
        {
            if (gene.state == GeneState.Active)
                stats.ApplyGene(gene.gene);
        }

        RecalculateHungerCost();

        health.SyncFromStats(false);
        OnGenesRecalculated?.Invoke();
    }

    // ============================
    // 🔥 ДЕГРАДАЦИЯ (ПЕРВАЯ ПОПЫТКА: ГАРАНТИРОВАННО)
    // ============================
    public void DegradeRandomGene()
    {
        var list = activeGenes
            .Where(g => g.state != GeneState.Disabled)
            .ToList();

        if (list.Count == 0)
            return;

        var target = list[Random.Range(0, list.Count)];

        // Active becomes Degraded and Degraded becomes Disabled, so two hits on one gene switch it
        // off.
        if (target.state == GeneState.Active)
            target.state = GeneState.Degraded;
        else
            target.state = GeneState.Disabled;

        RecalculateAll();
    }

    public void RestoreRandomGene()
    {
        var list = activeGenes
            .Where(g => g.state != GeneState.Active)
            .ToList();

        if (list.Count == 0)
            return;

        var target = list[Random.Range(0, list.Count)];
        // Any non-Active gene goes straight back to Active, even from Disabled.
        target.state = GeneState.Active;

        RecalculateAll();
    }

    public int GetMaxActiveGenes()
    {
        return EvolutionRuleTable.Get(evolution.currentStage).maxActiveGenes;
    }
}
