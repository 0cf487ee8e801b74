/*
 * Lets a UI card be dragged across a canvas. When the drag ends, the card always returns to its
 * original parent and anchored position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GeneCardDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GeneSO gene;
    public Canvas canvas;

    RectTransform rect;
    CanvasGroup group;
    Vector2 startPos;
    Transform startParent;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        group = GetComponent<CanvasGroup>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPos = rect.anchoredPosition;
        startParent = transform.parent;

        // Raycasts are off during the drag, so drop targets under the card receive the pointer.
        group.blocksRaycasts = false;
        transform.SetParent(canvas.transform);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Dividing the pixel delta by scaleFactor converts it to canvas units, so at scale 2 a
        // 10-pixel move shifts the card 5 units.
        rect.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        group.blocksRaycasts = true;
        transform.SetParent(startParent);
        rect.anchoredPosition = startPos;
    }
}
