/// <summary>
/// What the genes may do at one evolution stage.
/// </summary>
public class EvolutionRules
{
    public int maxActiveGenes;
    public int maxMovement;
    public int maxCombat;
    public bool allowCritical;
    public bool allowConflicts;
}

public static class EvolutionRuleTable
{
    /// <summary>
    /// Get indexes by (int)stage, so entry 0 serves the stage with value 0; only the last entry
    /// allows critical genes and conflicts.
    /// </summary>
    static readonly EvolutionRules[] rules =
    {
        new EvolutionRules { maxActiveGenes = 2, maxMovement = 1, maxCombat = 1 },
        new EvolutionRules { maxActiveGenes = 3, maxMovement = 2, maxCombat = 1 },
        new EvolutionRules { maxActiveGenes = 4, maxMovement = 2, maxCombat = 2, allowCritical = true, allowConflicts = true },
    };

    /// <summary>
    /// A stage value past the array's end throws IndexOutOfRangeException.
    /// </summary>
    public static EvolutionRules Get(EvolutionStage stage) => rules[(int)stage];
}
