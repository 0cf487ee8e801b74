/*
 * Rewrites a text panel every frame, listing active genes and then stored ones, or a single line
 * when no controller is linked.
 */
using UnityEngine;
using TMPro;

public class GeneBuildUI : MonoBehaviour
{
    public GeneController genes;
    public TMP_Text text;

    void Update()
    {
        Draw();
    }

    void Draw()
    {
        if (genes == null)
        {
            text.text = "GENES: none";
            return;
        }

        var active = genes.ActiveGenes;
        var storage = genes.Storage;

        string t = "🧬 GENES\n";

        if (active.Count == 0)
            t += "— none —\n";
        else
        {
            foreach (var g in active)
            {
                t += g.gene.geneName;

                // A degraded gene reads like "Name ⚠ [risk]" and a disabled one gets ❌; only
                // Active genes show their hunger cost per second, such as "-2/s".
                if (g.state == GeneState.Degraded)
                    t += " ⚠";
                else if (g.state == GeneState.Disabled)
                    t += " ❌";

                t += $" [{g.gene.risk}]";

                if (g.state == GeneState.Active)
                    t += $"  -{g.gene.hungerCost}/s";

                t += "\n";
            }
        }

        t += "\n📦 STORAGE\n";

        //  ВАЖНО: отображаем storage!
        if (storage.Count == 0)
        {
            t += "— empty —";
        }
        else
        {
            // Stored genes show by name only.
            foreach (var g in storage)
            {
                t += g.geneName + "\n";
            }
        }

        text.text = t;
    }
}
