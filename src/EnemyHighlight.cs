/*
 * Tints an enemy's renderer with highlightColor and restores the colour read in Awake, acting only
 * when the material has a _Color property.
 */
using UnityEngine;

public class EnemyHighlight : MonoBehaviour
{
    public Renderer rend;
    public Color highlightColor = Color.red;

    Color originalColor;

    int colorProperty =
        Shader.PropertyToID("_Color");

    void Awake()
    {
        if (!rend)
            rend = GetComponentInChildren<Renderer>();

        // Without _Color the original stays default, but SetHighlight then does nothing.
        if (rend.material.HasProperty(colorProperty))
            originalColor = rend.material.GetColor(colorProperty);
    }

    public void SetHighlight(bool enable)
    {
        if (!rend || !rend.material.HasProperty(colorProperty))
            return;

        rend.material.SetColor(
            colorProperty,
            enable ? highlightColor : originalColor
        );
    }
}
