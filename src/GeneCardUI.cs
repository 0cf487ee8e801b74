/*
 * Shows one gene as a draggable card; Setup fills the icon and texts from a GeneSO and keeps its
 * GeneInstance. During a drag the card moves to the hierarchy root, follows the pointer and turns
 * semi-transparent. If no drop target sets placedSuccessfully, the card goes back to its previous
 * parent and position when the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]
public class GeneCardUI : MonoBehaviour,
    IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("UI")]
    public Image icon;
    public TMP_Text title;
    public TMP_Text description;

    [HideInInspector] public GeneSO gene;
    [HideInInspector] public GeneInstance instance;
    /// <summary>
    /// Cleared at drag start and read in OnEndDrag to decide whether to return the card.
    /// </summary>
    [HideInInspector] public bool placedSuccessfully;

    private RectTransform rect;
    private CanvasGroup group;
    private Transform startParent;
    private Vector3 startPos;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        group = GetComponent<CanvasGroup>();
    }

    public void Setup(GeneSO geneSO, GeneInstance inst)
    {
        gene = geneSO;
        instance = inst;

        title.text = geneSO.geneName;
        description.text = geneSO.description;
        icon.sprite = geneSO.icon;
    }

    // ================= DRAG =================

    public void OnBeginDrag(PointerEventData eventData)
    {
        placedSuccessfully = false;

        startParent = transform.parent;
        // World position is stored rather than anchored position, because reparenting to the root
        // changes the anchored frame.
        startPos = rect.position;

        transform.SetParent(transform.root); // чтобы не ломалось в сетке
        group.blocksRaycasts = false;        // можно дропать
        group.alpha = 0.75f;
    }

    public void OnDrag(PointerEventData eventData)
    {
        rect.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        group.blocksRaycasts = true;
        group.alpha = 1f;

        if (!placedSuccessfully)
        {
            transform.SetParent(startParent);
            rect.position = startPos;
        }
    }
}
