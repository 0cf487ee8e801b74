/*
 * Declares enums for a gene's category, risk, state and conflict severity.
 */
using UnityEngine;

public enum GeneType
{
    Movement,
    Combat,
    Defense,
    Utility,
    Mutation
}

public enum GeneRisk
{
    Low,
    Medium,
    High
}

public enum GeneState 
{
    Active,
    Degraded,
    Disabled
}

public enum GeneConflictType 
{
    /// <summary>
    /// None is zero, so an unset conflict field defaults to it.
    /// </summary>
    None,
    Soft,
    Hard,
    Critical
}
