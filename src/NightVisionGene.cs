/*
 * While active, recolours every EnemyVisionTarget found at Start each frame, and restores them all
 * when this component is disabled.
 */
using UnityEngine;

public class NightVisionGene : MonoBehaviour
{
    public bool active;
    public float hungerCost = 0.15f;

    private EnemyVisionTarget[] targets;

    void Start()
    {
        // Collected once, so targets spawned later are not affected.
        targets = FindObjectsOfType<EnemyVisionTarget>();
    }

    void Update()
    {
        if (!active) return;
        foreach (var t in targets)
            t.EnableNightVision(true);
    }

    void OnDisable()
    {
        foreach (var t in targets)
            t.EnableNightVision(false);
    }
}
