/*
 * Monster keyed "Roc": eats sheep, shows scratches, leaves nothing (NONE); the key also selects
 * its localized text.
 */
using UnityEngine;

public class Roc : BaseMonster
{
    public override string GetName()
    {
        return "Roc";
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
        return LeaveBehindEnum.NONE;
    }
}
