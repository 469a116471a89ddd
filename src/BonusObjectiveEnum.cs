/// <summary>
/// The bonus objectives a mission can carry, stored in the room property "bonusObjective".
/// </summary>
public enum BonusObjectiveEnum
{
    MUSHROOM,
    KILL_DEMON,
    COINS,
    LIGHT_BRAZIERS
}
