/*
 * A component that holds only this enemy's rank value.
 */
using UnityEngine;

public class EnemyInfo : MonoBehaviour
{
    public EnemyRank rank;
}
