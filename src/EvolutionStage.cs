/*
 * Lists three evolution stages, numbered from zero in declared order.
 */
using UnityEngine;

public enum EvolutionStage
{
    Stage1,
    Stage2,
    Stage3
}
