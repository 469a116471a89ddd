/*
 * Monster keyed "Sasquatch": eats pigs, shows scratches, leaves a bone; the key also selects its
 * localized text.
 */
using UnityEngine;

public class Sasquatch : BaseMonster
{
    public override string GetName()
    {
        return "Sasquatch";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.PIG;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.SCRATCHS;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.BONE;
    }
}
