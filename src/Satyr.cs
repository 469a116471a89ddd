/*
 * Monster keyed "Satyr": eats chickens, shows the ALCHOHOL behaviour, leaves a horn; the key also
 * selects its localized text.
 */
using UnityEngine;

public class Satyr : BaseMonster
{
    public override string GetName()
    {
        return "Satyr";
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
        return LeaveBehindEnum.HORN;
    }
}
