/*
 * Tests the spider's gene controller together with its hunger, stats, health and evolution
 * components, all taken from one spider that the constructor builds on a cleared scene. Each test
 * activates, replaces or degrades genes, or feeds the evolution system, and then reads the
 * resulting stats, slots and hunger drain. Only AddFood changes the stage, so a test feeds before
 * it activates the genes a later stage allows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneTests : SceneTest
{
    readonly GameObject spider;
    readonly GeneController genes;
    readonly PlayerHunger hunger;
    readonly EvolutionSystem evolution;

    public GeneTests()
    {
        spider = Spider();
        genes = spider.GetComponent<GeneController>();
        hunger = spider.GetComponent<PlayerHunger>();
        evolution = spider.GetComponent<EvolutionSystem>();
        // One frame lets the spider's components start up before any test touches them.
        UnityHost.Frame();
    }

    [Fact]
    public void ActivatedGenesRebuildStatsHealthAndHungerDrain()
    {
        GeneSO chitin = Gene(GeneType.Defense, GeneSO.GenePerk.ChitinArmor);
        chitin.hpBonus = 4;
        chitin.armorBonus = 2f;
        chitin.speedMultiplier = 1.5f;
        GeneSO spit = Gene(GeneType.Combat, GeneSO.GenePerk.AcidSpit);
        spit.hungerCost = 0.5f;

        Assert.True(genes.TryActivateGene(chitin));
        Assert.True(genes.TryActivateGene(spit));
        genes.RecalculateAll();

        var stats = spider.GetComponent<PlayerStats>();
        // Max HP is 10 plus chitin's hpBonus of 4, while current health stays at 10 because
        // raising the maximum does not heal.
        Assert.Equal(14, stats.maxHP);
        Assert.Equal(2f, stats.armor);
        Assert.Equal(1.5f, stats.speedMultiplier);
        Assert.True(stats.hasAcidSpit);
        Assert.False(stats.canDash);
        Assert.Equal(14, spider.GetComponent<Health>().maxHealth);
        Assert.Equal(10, spider.GetComponent<Health>().currentHealth);
        // The drain is the sum of the active genes' costs, and it falls to 0 when the only gene
        // degrades below. So chitin, whose cost is never set here, adds 0.1 to spit's 0.5.
        Assert.Equal(0.6f, hunger.activeGeneDrain, 3);
    }

    [Fact]
    public void FullSlotsOverflowToStorageOrAskForAReplacement()
    {
        // Two genes fill every slot at the starting stage, so every later activation fails.
        genes.ForceAddGene(Gene(GeneType.Utility));
        genes.ForceAddGene(Gene(GeneType.Utility));
        GeneSO third = Gene(GeneType.Defense), fourth = Gene(GeneType.Defense);
        GeneSO asked = null;
        genes.OnGeneReplacementRequired = g => asked = g;

        // With storage off, a refused gene goes to OnGeneReplacementRequired and nothing is
        // stored.
        Assert.False(genes.TryActivateGene(third));
        Assert.Same(third, asked);
        Assert.Empty(genes.Storage);
        genes.storageEnabled = true;
        // With storage on, the refused gene goes to storage instead, and retrying the same gene
        // does not store it twice.
        Assert.False(genes.TryActivateGene(fourth));
        Assert.Same(fourth, Assert.Single(genes.Storage));
        Assert.False(genes.TryActivateGene(fourth));
        Assert.Equal(2, genes.ActiveGenes.Count);
    }

    [Fact]
    public void StageRulesCapCriticalMovementAndCombatGenes()
    {
        GeneSO critical = Gene(GeneType.Mutation), critical2 = Gene(GeneType.Mutation);
        critical.isCritical = critical2.isCritical = true;
        // At the starting stage a critical gene is refused and only one movement gene fits, but a
        // combat gene still has room.
        Assert.False(genes.TryActivateGene(critical));
        Assert.True(genes.TryActivateGene(Gene(GeneType.Movement)));
        Assert.False(genes.TryActivateGene(Gene(GeneType.Movement)));
        Assert.True(genes.TryActivateGene(Gene(GeneType.Combat)));

        // Fifteen normal food reach Stage3, which allows a second combat gene but not a third, and
        // admits a critical gene.
        evolution.AddFood(FoodKind.Normal, 15);
        Assert.Equal(EvolutionStage.Stage3, evolution.currentStage);
        Assert.True(genes.TryActivateGene(Gene(GeneType.Combat)));
        Assert.False(genes.TryActivateGene(Gene(GeneType.Combat)));
        Assert.True(genes.TryActivateGene(critical));
        // After this swap four genes are still active, critical among them, and critical2 is
        // refused.
        genes.ReplaceGene(genes.ActiveGenes[0], Gene(GeneType.Utility));
        Assert.False(genes.TryActivateGene(critical2));
    }

    [Fact]
    public void HardConflictsBlockBothWaysUntilStage3()
    {
        GeneSO a = Gene(GeneType.Utility), b = Gene(GeneType.Defense), c = Gene(GeneType.Defense);
        // One conflict is declared on a and the other on c, so refusing both b and c shows the
        // check works in either direction.
        a.hardConflicts.Add(b);
        c.hardConflicts.Add(a);
        Assert.True(genes.TryActivateGene(a));
        Assert.False(genes.TryActivateGene(b));
        Assert.False(genes.TryActivateGene(c));

        evolution.AddFood(FoodKind.Special, 8);
        Assert.Equal(EvolutionStage.Stage3, evolution.currentStage);
        Assert.True(genes.TryActivateGene(b));
        Assert.True(genes.TryActivateGene(c));
    }

    [Fact]
    public void ReplaceSwapsOrPutsTheOldGeneBack()
    {
        GeneSO movement = Gene(GeneType.Movement), combat = Gene(GeneType.Combat);
        genes.TryActivateGene(movement);
        genes.TryActivateGene(combat);
        GeneInstance old = genes.ActiveGenes[0];

        // The swap fails and both genes stay active. OrderBy sorts combat last, so the check holds
        // wherever the movement gene went back.
        Assert.False(genes.ReplaceGene(genes.ActiveGenes[0], Gene(GeneType.Combat)));
        Assert.Equal(new[] { movement, combat }, genes.ActiveGenes.Select(g => g.gene).OrderBy(g => g == combat));
        // An instance that is not in the active list cannot be replaced, even when it wraps an
        // active gene.
        Assert.False(genes.ReplaceGene(new GeneInstance(movement), Gene(GeneType.Utility)));

        GeneSO utility = Gene(GeneType.Utility);
        // A successful swap removes the old gene and appends the new one.
        Assert.True(genes.ReplaceGene(old, utility));
        Assert.Equal(new[] { combat, utility }, genes.ActiveGenes.Select(g => g.gene));
    }

    [Fact]
    public void GenesDegradeStepByStepAndFoodRestoresThem()
    {
        GeneSO gene = Gene(GeneType.Utility);
        gene.hungerCost = 0.5f;
        gene.hpBonus = 4;
        genes.TryActivateGene(gene);
        genes.RecalculateAll();
        var stats = spider.GetComponent<PlayerStats>();

        // With one gene active, the random pick always hits it. One step cancels its hunger cost
        // and HP bonus, and three steps reach Disabled.
        genes.DegradeRandomGene();
        Assert.Equal(GeneState.Degraded, genes.ActiveGenes[0].state);
        Assert.Equal(0f, hunger.activeGeneDrain);
        Assert.Equal(10, stats.maxHP);
        genes.DegradeRandomGene();
        genes.DegradeRandomGene();
        Assert.Equal(GeneState.Disabled, genes.ActiveGenes[0].state);

        // Within two frames the food restores the gene, adds about 15 hunger less two frames of
        // drain, gives one evolution point and is destroyed.
        Object.Instantiate(Scenes.FoodPrefab(), spider.transform.position, Quaternion.identity);
        hunger.hunger = 50f;
        UnityHost.Frame(2);
        Assert.Equal(GeneState.Active, genes.ActiveGenes[0].state);
        Assert.Equal(0.5f, hunger.activeGeneDrain);
        Assert.Equal(14, stats.maxHP);
        Assert.InRange(hunger.hunger, 64.5f, 65f);
        Assert.Equal(1, evolution.evolutionPoints);
        Assert.Empty(Object.FindObjectsOfType<FoodPickup>());
    }

    [Fact]
    public void EvolutionRaisesTheStageAtItsThresholds()
    {
        // Four normal food stay at Stage1. The fifth reaches Stage2, which raises max HP to 15 and
        // opens a third slot.
        evolution.AddFood(FoodKind.Normal, 4);
        Assert.Equal(EvolutionStage.Stage1, evolution.currentStage);
        evolution.AddFood(FoodKind.Normal, 1);
        Assert.Equal(EvolutionStage.Stage2, evolution.currentStage);
        Assert.Equal(15, spider.GetComponent<PlayerStats>().maxHP);
        Assert.Equal(15, spider.GetComponent<Health>().maxHealth);
        Assert.Equal(3, genes.GetMaxActiveGenes());
        // Stage3 is the top stage, so further food leaves it there.
        evolution.AddFood(FoodKind.Special, 5);
        Assert.Equal(EvolutionStage.Stage3, evolution.currentStage);
        Assert.Equal(20, spider.GetComponent<PlayerStats>().maxHP);
        evolution.AddFood(FoodKind.Special, 50);
        Assert.Equal(EvolutionStage.Stage3, evolution.currentStage);
    }

    [Fact]
    public void HungerDrainsWithFactorsClampsAndCollapses()
    {
        int collapses = 0;
        hunger.OnCollapse += () => collapses++;
        hunger.SetGeneDrain(2f);
        hunger.inCombat = hunger.takingDamage = true;
        UnityHost.Frame(50);
        Assert.InRange(hunger.hunger, 90.9f, 91.1f);

        // Hunger is clamped to the range 0 to 100. OnCollapse fires on each frame spent at zero,
        // not only on reaching it.
        hunger.AddHunger(500f);
        Assert.Equal(100f, hunger.hunger);
        hunger.hunger = 0.05f;
        UnityHost.Frame(2);
        Assert.Equal(0f, hunger.hunger);
        Assert.Equal(2, collapses);
    }

    [Fact]
    public void LowHungerDegradesAGeneEveryTenSeconds()
    {
        GeneSO gene = Gene(GeneType.Utility);
        // A zero-cost gene and zero base drain keep hunger fixed, so only the low-hunger timer
        // acts.
        gene.hungerCost = 0f;
        genes.ForceAddGene(gene);
        hunger.baseDrain = 0f;
        hunger.hunger = 31f;
        UnityHost.Frame(600);
        Assert.Equal(GeneState.Active, genes.ActiveGenes[0].state);

        // The threshold is inclusive: at 30 the timer runs, and the gene degrades between frame
        // 499 and frame 501.
        hunger.hunger = 30f;
        UnityHost.Frame(499);
        Assert.Equal(GeneState.Active, genes.ActiveGenes[0].state);
        UnityHost.Frame(2);
        Assert.Equal(GeneState.Degraded, genes.ActiveGenes[0].state);
    }
}
