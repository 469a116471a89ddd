/*
 * Monster keyed "Spirit": eats nothing, screams, leaves nothing (both NONE); the key also selects
 * its localized text.
 */
using UnityEngine;

public class Spirit : BaseMonster
{
    public override string GetName()
    {
        return "Spirit";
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
        return LeaveBehindEnum.NONE;
    }
}
