using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints officers within radius each frame and resets other enemies it finds.
/// </summary>
public class SensePreyGene : MonoBehaviour
{
    public PlayerStats stats;
    public float radius = 18f;
    public LayerMask enemyLayer;

    List<EnemyHighlight> highlighted = new List<EnemyHighlight>();

    void Update()
    {
        // Null stats counts as the gene being locked.
        if (!stats || !stats.hasSensePrey)
        {
            DisableAllHighlights();
            return;
        }

        // Last frame's tints are cleared first, so an officer that has left the radius loses its tint.
        ClearTinted();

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

                // Non-officers are set false each frame.
                highlight.SetHighlight(isOfficer);

                if (isOfficer)
                    highlighted.Add(highlight);
            }
        }
    }

    /// <summary>
    /// Resets enemies inside the radius right now and every officer this gene has tinted.
    /// </summary>
    void DisableAllHighlights()
    {
        ClearTinted();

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

    /// <summary>
    /// Resets every officer this gene has tinted.
    /// </summary>
    void ClearTinted()
    {
        foreach (EnemyHighlight tinted in highlighted)
            if (tinted)
                tinted.SetHighlight(false);

        highlighted.Clear();
    }
}