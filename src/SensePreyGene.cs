using UnityEngine;

/// <summary>
/// Tints officers within radius each frame and resets other enemies it finds.
/// </summary>
public class SensePreyGene : MonoBehaviour
{
    public PlayerStats stats;
    public float radius = 18f;
    public LayerMask enemyLayer;

    void Update()
    {
        // Null stats counts as the gene being locked.
        if (!stats || !stats.hasSensePrey)
        {
            DisableAllHighlights();
            return;
        }

        Collider[] hits = Physics.OverlapSphere(
            transform.position,
            radius,
            enemyLayer
        );

        foreach (Collider col in hits)
        {
            // Both components must sit on the collider's own object. Components on a parent of the
            // collider don't match.
            EnemyTag tag = col.GetComponent<EnemyTag>();
            EnemyHighlight highlight =
                col.GetComponent<EnemyHighlight>();

            if (tag && highlight)
            {
                bool isOfficer =
                    tag.type == EnemyType.Officer;

                // Non-officers are set false each frame. An enemy that leaves the radius keeps its
                // last state.
                highlight.SetHighlight(isOfficer);
            }
        }
    }

    /// <summary>
    /// Resets only enemies inside the radius right now.
    /// </summary>
    void DisableAllHighlights()
    {
        Collider[] hits = Physics.OverlapSphere(
            transform.position,
            radius,
            enemyLayer
        );

        foreach (Collider col in hits)
        {
            EnemyHighlight highlight =
                col.GetComponent<EnemyHighlight>();

            if (highlight)
                highlight.SetHighlight(false);
        }
    }
}
