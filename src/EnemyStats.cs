/*
 * Plain inspector data for an enemy: health, damage, speed and gene chance.
 */
using UnityEngine;

public class EnemyStats : MonoBehaviour
{
    public int maxHP;
    public int damage;
    public float speed;

    [Range(0f, 1f)]
    public float geneDropChance;
}
