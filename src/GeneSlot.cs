/*
 * One slot that holds at most one gene and its card. A dropped card is not placed directly: OnDrop
 * passes the slot, card, current gene and dragged gene to GeneUIManager.RequestReplace, then marks
 * the card placed. SetGene and SetExisting fill the slot, and Clear destroys its card.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GeneSlot : MonoBehaviour, IDropHandler
{
    public GeneInstance currentGene;
    public GeneCardUI currentCard;

    public bool IsFree => currentGene == null;

    // ================= DROP =================

    public void OnDrop(PointerEventData eventData)
    {
        var dragged = eventData.pointerDrag?.GetComponent<GeneCardUI>();

        if (dragged == null)
            return;

        // ❗ НЕ вызываем SetGene напрямую
        // ❗ НЕ трогаем иерархию здесь

        GeneUIManager.Instance.RequestReplace(
            this,
            dragged,
            currentGene,
            dragged.gene
        );

        // Setting this keeps GeneCardUI.OnEndDrag from sending the card back to its old parent.
        dragged.placedSuccessfully = true;
    }

    // ================= SET GENE =================

    public void SetGene(GeneInstance gene, GeneCardUI card)
    {
        // Clear runs first, so the previous card is destroyed before the new one takes its place.
        Clear(); // 🔥 ВАЖНО

        currentGene = gene;
        currentCard = card;

        card.transform.SetParent(transform);
        card.transform.localPosition = Vector3.zero;
    }

    public void SetExisting(GeneInstance gene)
    {
        currentGene = gene;

        var card = Instantiate(
            GeneUIManager.Instance.cardPrefab,
            transform
        );

        card.Setup(gene.gene, gene);
        currentCard = card;
    }

    // ================= CLEAR =================

    public void Clear()
    {
        if (currentCard != null)
            Destroy(currentCard.gameObject);

        currentGene = null;
        currentCard = null;
    }
}
