/*
 * Declares enemy classifications: a rank tier and a separate type category.
 */
using UnityEngine;

public enum EnemyRank
{
    Soldier,
    Officer,
    Boss
}

public enum EnemyType
{
    Normal,
    Officer,
    Elite
}
