/*
 * Monster keyed "Troll": eats pigs, shows the ALCHOHOL behaviour, leaves a bone; the key also
 * selects its localized text.
 */
using UnityEngine;

public class Troll : BaseMonster
{
    public override string GetName()
    {
        return "Troll";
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
        return LeaveBehindEnum.BONE;
    }
}
