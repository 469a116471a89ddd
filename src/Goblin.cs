/*
 * Monster keyed "Goblin": eats chickens, shows the ALCHOHOL behaviour, leaves dirt; the key also
 * selects its localized text.
 */
using UnityEngine;

public class Goblin : BaseMonster
{
    public override string GetName()
    {
        return "Goblin";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.CHICKEN;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.ALCHOHOL;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.DIRT;
    }
}
