/*
 * Each frame returns early unless PlayerStats has both night vision and sense prey.
 */
using UnityEngine;

public class VisionPerks : MonoBehaviour
{
    public PlayerStats stats;

    void Update()
    {
        if (!stats.hasNightVision) return;
        if (!stats.hasSensePrey) return;
    }
}
