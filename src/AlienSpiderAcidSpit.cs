/*
 * Each frame returns early unless the linked PlayerStats has acid spit.
 */
using UnityEngine;

public class AlienSpiderAcidSpit : MonoBehaviour
{
    public PlayerStats stats;

    void Update()
    {
        if (!stats.hasAcidSpit) return;
    }
}
