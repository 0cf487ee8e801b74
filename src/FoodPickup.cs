/*
 * Applies a food item: Consume adds hungerRestore to hunger, credits evolutionAmount of its kind
 * to evolution, then destroys the pickup.
 */
using UnityEngine;

public class FoodPickup : MonoBehaviour
{
    [Header("Food Type")]
    public FoodKind kind;

    [Header("Evolution")]
    public int evolutionAmount = 1;

    [Header("Hunger")]
    public float hungerRestore = 15f;

    public void Consume(
        PlayerHunger hunger,
        EvolutionSystem evolution)
    {
        // 🍖 еда напрямую
        hunger.AddHunger(hungerRestore);

        //  эволюция
        evolution.AddFood(kind, evolutionAmount);

        Destroy(gameObject);
    }
}
