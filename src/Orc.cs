/*
 * Monster keyed "Orc": eats pigs, shows the ALCHOHOL behaviour, leaves a horn; first in
 * MonsterList, so the tutorial uses it.
 */
using UnityEngine;

public class Orc : BaseMonster
{
    public override string GetName()
    {
        return "Orc";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.PIG;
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
