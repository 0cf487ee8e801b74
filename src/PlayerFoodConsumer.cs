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

        // The food restores hunger and feeds evolution before it is destroyed.
        food.Consume(hunger, evolution);
    }
}
