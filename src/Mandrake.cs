/*
 * Monster keyed "Mandrake": eats nothing (NONE), screams, leaves dirt; the key also selects its
 * localized name and description.
 */
using UnityEngine;

public class Mandrake : BaseMonster
{
    public override string GetName()
    {
        return "Mandrake";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.NONE;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.SCREAMS;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.DIRT;
    }
}
