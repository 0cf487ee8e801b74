/*
 * While hunger is at or below 30, degrades one random gene every 10 seconds; above 30 the timer
 * pauses but keeps its count.
 */
using UnityEngine;

public class GeneDegradationSystem : MonoBehaviour
{
    public PlayerHunger hunger;
    public GeneController genes;

    float timer;

    void Update()
    {
        if (hunger.hunger > 30f)
            return;

        timer += Time.deltaTime;

        if (timer >= 10f)
        {
            timer = 0f;
            genes.DegradeRandomGene();
        }
    }
}
