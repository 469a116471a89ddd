/*
 * Monster keyed "Dryad": eats sheep, shows scratches, leaves dirt; the key also selects its
 * localized name and description.
 */
using UnityEngine;

public class Dryad : BaseMonster
{
    public override string GetName()
    {
        return "Dryad";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.SHEEP;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.SCRATCHS;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.DIRT;
    }
}
