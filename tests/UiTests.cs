/*
 * Tests the gene UI: taking pickups with E, the replacement panel with drag-and-drop onto slots
 * and its confirm dialog, the gene panel and HUD text, card dragging, and the confirm-replace
 * dialog. Each test builds a bare canvas with the helper below and adds UI pieces from the scene
 * helpers. It then drives them through simulated keys, drags and direct calls.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UiTests : SceneTest
{
    static Transform Canvas() => new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

    [Fact]
    public void PickupsAreTakenWithEAndReplaceAGeneWhenTheSlotsAreFull()
    {
        Floor();
        GameObject spider = Spider();
        var stats = spider.GetComponent<PlayerStats>();
        Transform canvas = Canvas();
        PickupHintUI hint = Scenes.Hint(canvas);
        GeneUIManager ui = Scenes.GeneUI(canvas, Scenes.CardPrefab(canvas));
        Scenes.Pickup(Gene(GeneType.Combat, GeneSO.GenePerk.AcidSpit), new Vector3(0f, 1f, 0.5f));
        UnityHost.Frame(2);
        // Standing near a pickup shows the hint. Pressing E takes the gene, turns on its perk and
        // leaves no pickup holding a gene.
        Assert.True(hint.panel.activeSelf);
        UnityHost.PressKey(KeyCode.E);
        UnityHost.Frame(2);
        Assert.False(hint.panel.activeSelf);
        Assert.True(stats.hasAcidSpit);
        Assert.DoesNotContain(Object.FindObjectsOfType<GenePickup>(), p => p.gene);

        // This gene and acid spit fill both slots. So the next pickup does not activate; it opens
        // the replacement panel and locks movement and attack.
        spider.GetComponent<GeneController>().ForceAddGene(Gene(GeneType.Utility));
        Scenes.Pickup(Gene(GeneType.Movement, GeneSO.GenePerk.Dash), new Vector3(0f, 1f, -0.5f));
        UnityHost.Frame(2);
        UnityHost.PressKey(KeyCode.E);
        UnityHost.Frame(2);
        Assert.True(ui.panel.activeSelf && GameInputLock.MovementLocked && GameInputLock.AttackLocked);
        GameObject card = ui.newGeneHolder.Cast<Transform>().Single().gameObject;

        // A drop on slot 3, past the two filled slots, sends the card back to its holder.
        UnityHost.Drag(card, ui.slots[3].gameObject, new Vector2(50f, 50f), Vector2.zero);
        Assert.Same(ui.newGeneHolder, card.transform.parent);
        // A drop on slot 1 followed by Cancel leaves the panel open and the card back in its
        // holder.
        UnityHost.Drag(card, ui.slots[1].gameObject, new Vector2(50f, 50f), Vector2.zero);
        ui.confirmDialog.Cancel();
        Assert.True(ui.panel.activeSelf && card.transform.parent == ui.newGeneHolder);
        UnityHost.Drag(card, ui.slots[0].gameObject, new Vector2(50f, 50f), Vector2.zero);
        Assert.True(ui.confirmDialog.gameObject.activeSelf);
        // Confirming a drop on slot 0 swaps acid spit for dash, moves the card into that slot,
        // closes the panel and clears the input locks.
        ui.confirmDialog.Confirm();
        Assert.False(ui.panel.activeSelf || GameInputLock.MovementLocked || GameInputLock.JumpLocked);
        Assert.Same(card.transform.parent, ui.slots[0].transform);
        Assert.True(stats.canDash);
        Assert.False(stats.hasAcidSpit);
    }

    [Fact]
    public void PanelAndHudShowTheGenes()
    {
        GameObject spider = Spider();
        var genes = spider.GetComponent<GeneController>();
        Transform canvas = Canvas();
        GenePanelUI panel = Scenes.GenePanel(canvas, Scenes.CardPrefab(canvas), genes);
        var hud = Scenes.Ui("HUD", canvas).AddComponent<GeneBuildUI>();
        hud.genes = genes;
        hud.text = hud.gameObject.AddComponent<TMP_Text>();
        UnityHost.Frame();
        // Storage is on, so Spare, the third gene, goes to storage because both slots are full.
        genes.storageEnabled = true;
        genes.TryActivateGene(Scenes.Gene("Acid", GeneType.Combat, GeneSO.GenePerk.AcidSpit));
        genes.TryActivateGene(Scenes.Gene("Wall", GeneType.Movement, GeneSO.GenePerk.WallRun));
        genes.TryActivateGene(Scenes.Gene("Spare", GeneType.Utility, GeneSO.GenePerk.None));
        genes.ActiveGenes[1].state = GeneState.Degraded;
        genes.ActiveGenes[1].gene.risk = GeneRisk.High;

        panel.gameObject.SetActive(true);
        UnityHost.Frame(2);
        Assert.Equal(new[] { "Acid", "Wall" }, panel.content.Cast<Transform>().Select(t => t.GetComponent<GeneCardUI>().title.text));
        // The panel lists only active genes. The HUD shows each active gene with its risk, marks
        // Wall, which is degraded and high risk, and shows no drain for it, then lists storage.
        Assert.Equal("🧬 GENES\nAcid [Low]  -0.1/s\nWall ⚠ [High]\n\n📦 STORAGE\nSpare\n", hud.text.text);

        panel.gameObject.SetActive(false);
        // ForceAddGene goes past the slot limit, and reopening the panel rebuilds its cards, three
        // this time.
        genes.ForceAddGene(Scenes.Gene("Extra", GeneType.Utility, GeneSO.GenePerk.None));
        panel.gameObject.SetActive(true);
        UnityHost.Frame();
        Assert.Equal(3, panel.content.Cast<Transform>().Count());
    }

    [Fact]
    public void DraggedCardFollowsThePointerAndGoesBack()
    {
        Transform canvas = Canvas();
        canvas.GetComponent<Canvas>().scaleFactor = 2f;
        GameObject holder = Scenes.Ui("Holder", canvas);
        GameObject card = Scenes.Ui("Card", holder.transform);
        card.AddComponent<CanvasGroup>();
        var drag = card.AddComponent<GeneCardDrag>();
        drag.canvas = canvas.GetComponent<Canvas>();
        var rect = (RectTransform)card.transform;
        UnityHost.Frame();

        // The canvas scale of 2 halves the pointer delta, so (20, 10) moves the card by (10, 5).
        var pointer = new PointerEventData { delta = new Vector2(20f, 10f) };
        drag.OnBeginDrag(pointer);
        drag.OnDrag(pointer);
        Assert.Same(canvas, card.transform.parent);
        Assert.Equal(new Vector2(10f, 5f), rect.anchoredPosition);
        // While dragged, the card sits on the canvas and stops blocking raycasts, so a slot under
        // it can take the drop. Ending the drag with no drop target returns it to its holder at
        // zero.
        Assert.False(card.GetComponent<CanvasGroup>().blocksRaycasts);
        drag.OnEndDrag(pointer);
        Assert.Same(holder.transform, card.transform.parent);
        Assert.Equal(Vector2.zero, rect.anchoredPosition);
    }

    [Fact]
    public void ConfirmReplaceSwapsTheGenes()
    {
        var genes = Spider().GetComponent<GeneController>();
        var dialog = new GameObject("Confirm Replace").AddComponent<ConfirmReplaceUI>();
        UnityHost.Frame();
        genes.TryActivateGene(Gene(GeneType.Movement));
        GeneSO replacement = Gene(GeneType.Combat);

        // Confirm replaces the instance with the new gene through the controller and hides the
        // dialog.
        dialog.Open(genes.ActiveGenes[0], replacement, genes);
        dialog.Confirm();
        Assert.Same(replacement, genes.ActiveGenes.Single().gene);
        Assert.False(dialog.gameObject.activeSelf);
    }
}
