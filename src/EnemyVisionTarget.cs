/*
 * Swaps the renderer's material colour between nightVisionColor and the colour it had at Awake.
 */
using UnityEngine;

public class EnemyVisionTarget : MonoBehaviour
{
    public Renderer rend;
    public Color nightVisionColor = Color.green;

    private Color originalColor;

    void Awake()
    {
        // Uses a child Renderer when none is linked.
        if (!rend)
            rend = GetComponentInChildren<Renderer>();

        originalColor = rend.material.color;
    }

    public void EnableNightVision(bool enable)
    {
        rend.material.color = enable ? nightVisionColor : originalColor;
    }
}
