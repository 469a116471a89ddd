/*
 * Monster keyed "Witch": eats sheep, acts strange, leaves a bone; the key also selects its
 * localized name and description.
 */
using UnityEngine;

public class Witch : BaseMonster
{
    public override string GetName()
    {
        return "Witch";
    }

    public override AnimalEnum GetEats()
    {
        return AnimalEnum.SHEEP;
    }

    public override BehaviourEnum GetBehaviour()
    {
        return BehaviourEnum.ACTING_STRANGE;
    }

    public override LeaveBehindEnum GetLeavesBehind()
    {
        return LeaveBehindEnum.BONE;
    }
}
