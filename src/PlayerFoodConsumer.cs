using UnityEngine;

public class PlayerFoodConsumer : MonoBehaviour
{
    [Header("Links")]
    public PlayerHunger hunger;
    public EvolutionSystem evolution;

    private void OnTriggerEnter(Collider other)
    {
        // Any collider with a FoodPickup counts, whatever its tag.
        if (!other.TryGetComponent(out FoodPickup food))
            return;

        // 🍖 Голод
        if (food.hungerRestore > 0)
            hunger.AddHunger(food.hungerRestore);

        // 🧬 ЭВОЛЮЦИЯ
        evolution.AddFood(food.kind, food.evolutionAmount);

        // The food is destroyed only after hunger and evolution have read its values.
        Destroy(other.gameObject);
    }
}
