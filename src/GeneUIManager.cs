using UnityEngine;

/// <summary>
/// Activates picked genes; with the slots full, opens the replacement panel, where the new gene's
/// card is dropped onto a slot and the swap confirmed.
/// </summary>
public class GeneUIManager : MonoBehaviour
{
    public static GeneUIManager Instance;

    [Header("Prefabs")]
    public GeneCardUI cardPrefab;

    [Header("Replacement Panel")]
    public GameObject panel;
    public GeneSlot[] slots;
    public Transform newGeneHolder;
    public ConfirmDialogUI confirmDialog;
    public GeneMutationFX mutationFX;

    GeneController controller;

    void Awake()
    {
        Instance = this;
        panel.SetActive(false);
    }

    public void Open(GeneSO gene, GeneController geneController)
    {
        controller = geneController;
        controller.OnGeneReplacementRequired = OpenReplacement;

        if (controller.TryActivateGene(gene))
        {
            controller.RecalculateAll();
            mutationFX.Play();
        }
    }

    void OpenReplacement(GeneSO gene)
    {
        panel.SetActive(true);

        var active = controller.ActiveGenes;
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].Clear();
            if (i < active.Count)
                slots[i].SetExisting(active[i]);
        }

        Instantiate(cardPrefab, newGeneHolder).Setup(gene, null);

        SetLocks(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void RequestReplace(GeneSlot slot, GeneCardUI card, GeneInstance oldGene, GeneSO newGene)
    {
        // The card waits in the holder until a swap is confirmed, so after a Cancel it can be dragged again.
        card.transform.SetParent(newGeneHolder);
        if (oldGene == null)
            return;

        confirmDialog.Open($"Replace {oldGene.gene.geneName} with {newGene.geneName}?", () =>
        {
            if (!controller.ReplaceGene(oldGene, newGene))
                return;

            // ReplaceGene appends the new gene's instance.
            slot.SetGene(controller.ActiveGenes[controller.ActiveGenes.Count - 1], card);
            controller.RecalculateAll();
            mutationFX.Play();

            panel.SetActive(false);
            SetLocks(false);
        });
    }

    void SetLocks(bool locked)
    {
        GameInputLock.MovementLocked = locked;
        GameInputLock.JumpLocked = locked;
        GameInputLock.AttackLocked = locked;
    }
}
