/*
 * Monster keyed "Black Dog": eats cows, shows scratches, leaves a bone; the key also selects its
 * localized text.
 */
using UnityEngine;

public class BlackDog : BaseMonster
{
    public override string GetName()
    {
        return "Black Dog";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.COW;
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
