/*
 * Monster keyed "Skeleton": eats nothing and has no behaviour (both NONE), leaves a bone; the key
 * selects its text.
 */
using UnityEngine;

public class Skeleton : BaseMonster
{
    public override string GetName()
    {
        return "Skeleton";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.NONE;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.NONE;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.BONE;
    }
}
