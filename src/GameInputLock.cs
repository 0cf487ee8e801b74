/// <summary>
/// Input that the gene UI blocks while its panel is open.
/// </summary>
public static class GameInputLock
{
    public static bool MovementLocked;
    public static bool JumpLocked;
    public static bool AttackLocked;
}
