/*
 * Monster keyed "Lambton Worm": eats cows, shows scratches, leaves dirt; the key also selects its
 * localized name and description.
 */
using UnityEngine;

public class LambtonWorm : BaseMonster
{
    public override string GetName()
    {
        return "Lambton Worm";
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
        return LeaveBehindEnum.DIRT;
    }
}
