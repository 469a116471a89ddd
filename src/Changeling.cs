/*
 * Monster keyed "Changeling": eats chickens, acts strange, leaves a horn; the key also selects its
 * localized name and description.
 */
using UnityEngine;

public class Changeling : BaseMonster
{
    public override string GetName()
    {
        return "Changeling";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.CHICKEN;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.ACTING_STRANGE;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.HORN;
    }
}
