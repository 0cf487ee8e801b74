/*
 * Holds the spider's current stats and ability flags. ApplyStage and ApplyGene only add to,
 * multiply or switch on the current values, so every recalculation must start from ResetToBase,
 * which Awake also runs, or the bonuses count twice.
 */
using UnityEngine;

/// <summary>
/// The spider's current stats: base values, then the evolution stage, then each active gene.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    [Header("Base")]
    public int baseMaxHP = 10;
    public int baseDamage = 1;

    [Header("Current")]
    public int maxHP;
    public int damage;
    public float armor;
    public float jumpUpBonus;
    public float jumpForwardBonus;
    public float speedMultiplier = 1f;

    [Header("Abilities")]
    public bool canWallRun;
    public bool canDash;
    public bool hasAcidSpit;
    public bool hasNightVision;
    public bool hasSensePrey;

    void Awake()
    {
        ResetToBase();
    }

    public void ResetToBase()
    {
        maxHP = baseMaxHP;
        damage = baseDamage;
        armor = 0f;
        jumpUpBonus = 0f;
        jumpForwardBonus = 0f;
        speedMultiplier = 1f;

        canWallRun = false;
        canDash = false;
        hasAcidSpit = false;
        hasNightVision = false;
        hasSensePrey = false;
    }

    /// <summary>
    /// With the base values 10 and 1, a stage whose enum value is 2 gives maxHP 20 and damage 3.
    /// </summary>
    public void ApplyStage(EvolutionStage stage)
    {
        // Each stage above Stage1 gives +5 HP and +1 damage.
        maxHP += 5 * (int)stage;
        damage += (int)stage;
    }

    public void ApplyGene(GeneSO gene)
    {
        maxHP += gene.hpBonus;
        damage += gene.damageBonus;
        armor += gene.armorBonus;
        jumpUpBonus += gene.jumpUpBonus;
        jumpForwardBonus += gene.jumpForwardBonus;
        // Speed stacks by product: two genes at 1.2 give 1.44, while one gene at 0 stops the
        // spider until the next reset.
        speedMultiplier *= gene.speedMultiplier;

        // A WallRun perk sets this flag here, since the switch below has no case for it.
        if (gene.allowWallRun || gene.perk == GeneSO.GenePerk.WallRun)
            canWallRun = true;

        switch (gene.perk)
        {
            case GeneSO.GenePerk.Dash: canDash = true; break;
            case GeneSO.GenePerk.AcidSpit: hasAcidSpit = true; break;
            case GeneSO.GenePerk.NightVision: hasNightVision = true; break;
            case GeneSO.GenePerk.SensePrey: hasSensePrey = true; break;
        }
    }
}
