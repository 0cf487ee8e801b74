using UnityEngine;

/// <summary>
/// Counts the food eaten and raises the stage at each threshold.
/// </summary>
public class EvolutionSystem : MonoBehaviour
{
    [Header("Links")]
    public GeneController genes;

    [Header("Evolution")]
    public EvolutionStage currentStage = EvolutionStage.Stage1;
    public int evolutionPoints;
    /// <summary>
    /// The points needed for Stage2 and for Stage3.
    /// </summary>
    public int[] stageThresholds = { 5, 15 };

    public void AddFood(FoodKind kind, int amount)
    {
        // Special food counts double.
        evolutionPoints += kind == FoodKind.Special ? amount * 2 : amount;

        EvolutionStage before = currentStage;
        while (currentStage < EvolutionStage.Stage3 &&
               evolutionPoints >= stageThresholds[(int)currentStage])
            currentStage++;

        // A new stage brings new gene rules and stats.
        if (currentStage != before)
            genes.RecalculateAll();
    }
}
