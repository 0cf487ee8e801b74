/*
 * Plays a short pop-in. Over duration seconds the canvas group fades from 0 to 1 and the scale
 * grows from its current value toward punchScale, then the scale is set to one.
 */
using UnityEngine;
using System.Collections;

public class GeneMutationFX : MonoBehaviour
{
    public float duration = 0.4f;
    public Vector3 punchScale = Vector3.one * 1.2f;
    public CanvasGroup canvasGroup;

    public void Play()
    {
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        float t = 0;
        Vector3 startScale = transform.localScale;

        while (t < duration)
        {
            t += Time.deltaTime;
            float k = t / duration;

            canvasGroup.alpha = Mathf.Lerp(0, 1, k);

            transform.localScale = Vector3.Lerp(
                startScale,
                punchScale,
                k
            );

            yield return null;
        }

        transform.localScale = Vector3.one;
    }
}
