/*
 * Asset of drop settings: a food prefab with an inclusive amount range, and a chance for one
 * listed gene.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Drops/Enemy Drop Table")]
public class EnemyDropTable : ScriptableObject
{
    [Header("Food")]
    public GameObject foodPrefab;
    public int minFood = 1;
    public int maxFood = 3;

    [Header("Genes")]
    [Range(0f, 1f)]
    public float geneDropChance = 0.2f;
    public GeneSO[] possibleGenes;
}
