/*
 * Defines a gene asset, created from the Genes/Gene menu. It bundles display info, type, risk and
 * perk with surface permissions, hunger cost, a critical flag, conflict lists and stat bonuses. It
 * holds only data and the GenePerk enum.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Genes/Gene")]
public class GeneSO : ScriptableObject
{
    [Header("Perk")]
    public GenePerk perk;
    
    [Header("Info")]
    public string geneName;
    [TextArea] public string description;
    public Sprite icon;

    public GeneType type;
    public GeneRisk risk;

    // ======================
    // SURFACES & MOVEMENT
    // ======================
    [Header("Surface Abilities")]
    public bool allowWallRun;
    public bool allowCeilingRun;

    // ======================
    // COSTS
    // ======================
    [Header("Hunger")]
    public float hungerCost;

    // ======================
    // FLAGS
    // ======================
    [Header("Flags")]
    public bool isCritical;

    // ======================
    // CONFLICTS
    // ======================
    [Header("Conflicts")]
    public List<GeneSO> hardConflicts;
    public List<GeneSO> softConflicts;

    // ======================
    // STAT BONUSES
    // ======================
    [Header("Stat Bonuses")]
    public int hpBonus;
    public int damageBonus;

    public float jumpUpBonus;
    public float jumpForwardBonus;

    public float armorBonus;
    [Tooltip("1.2 = +20%")]
    public float speedMultiplier = 1f;

    /// <summary>
    /// Values are numbered by position, so inserting or reordering entries changes what serialized
    /// assets refer to.
    /// </summary>
    public enum GenePerk
    {
        Critical,
        ChitinArmor,
        Regeneration,
        WallRun,
        LeapJump,
        None,
        Dash,
        AcidSpit,
        NightVision,
        PainIgnore,
        SensePrey
    }
}
