/*
 * Spawns loot when the EnemyHealth on this object raises OnDeath: food first, then possibly a
 * gene, near dropPoint, which falls back to this transform.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyHealth))]
public class EnemyDropper : MonoBehaviour
{
    public EnemyDropTable dropTable;
    public Transform dropPoint;

    void Awake()
    {
        GetComponent<EnemyHealth>().OnDeath += Drop;

        if (dropPoint == null)
            dropPoint = transform;
    }

    void Drop()
    {
        if (dropTable == null)
        {
            Debug.LogError("[EnemyDropper] DropTable NULL on " + name);
            return;
        }

        DropFood();
        DropGene();
    }

    void DropFood()
    {
        if (dropTable.foodPrefab == null)
            return;

        // Int Random.Range excludes its max, so the +1 makes maxFood reachable: 1 and 3 give 1, 2
        // or 3.
        int amount = Random.Range(dropTable.minFood, dropTable.maxFood + 1);

        GameObject food = Instantiate(
            dropTable.foodPrefab,
            dropPoint.position,
            Quaternion.identity
        );

        FoodPickup pickup = food.GetComponent<FoodPickup>();
        if (pickup != null)
        {
            pickup.evolutionAmount = amount;
            // One amount sets both values: 2 gives evolution 2 and hunger 20.
            pickup.hungerRestore = amount * 10f;
        }
    }

    void DropGene()
    {
        if (dropTable.possibleGenes == null ||
            dropTable.possibleGenes.Length == 0)
            return;

        // Random.value lies in [0, 1], so a chance of 0.2 lets about one death in five drop a
        // gene.
        if (Random.value > dropTable.geneDropChance)
            return;

        var gene = dropTable.possibleGenes[
            Random.Range(0, dropTable.possibleGenes.Length)];

        // Clones the registered gene pickup template, shifted 0.4 right so it doesn't sit on the
        // food.
        GameObject go = Instantiate(
            GenePickupPrefab.Instance,
            dropPoint.position + Vector3.right * 0.4f,
            Quaternion.identity
        );

        var pickup = go.GetComponent<GenePickup>();
        if (pickup != null)
            pickup.gene = gene;
    }
}
