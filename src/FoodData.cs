/*
 * Defines food kinds, plus food types with explicit integer values.
 */
using UnityEngine;

public enum FoodKind 
{
    Normal,
    Special
}

public enum FoodType
{
    /// <summary>
    /// Casting to int yields these numbers, so Elite gives 40.
    /// </summary>
    Soldier = 10,
    Officer = 25,
    Elite = 40,
    MiniBoss = 80
}
