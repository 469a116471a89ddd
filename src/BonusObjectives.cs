/*
 * Keeps a fixed table of bonus objectives and picks from it, either at random among those the
 * saved renown allows or by enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BonusObjectives
{
    /// <summary>
    /// Three entries need no renown, so with saved renown of zero or more the filtered list in
    /// GetRandomObjective is never empty.
    /// </summary>
    public static List<BonusObjective> AllBonusObjectives = new List<BonusObjective> {
                new BonusObjective(0, 3, 200, BonusObjectiveEnum.MUSHROOM, "bonus_mushrooms"),
                new BonusObjective(3, 1, 200, BonusObjectiveEnum.KILL_DEMON, "bonus_kill_demon"),
                new BonusObjective(0, 5, 200, BonusObjectiveEnum.COINS, "bonus_coins"),
                new BonusObjective(0, 4, 200, BonusObjectiveEnum.LIGHT_BRAZIERS, "bonus_braziers")
            };

    public static BonusObjective GetRandomObjective()
    {
        int renown = SaveLoad.SaveFile.Renown;
        var optionsLimitedByRenown = BonusObjectives.AllBonusObjectives.FindAll(Obj => Obj.ReqRenown <= renown);
        // Range excludes its upper bound, so every filtered entry can be drawn; with renown 2 the
        // demon entry (needs 3) is left out and one of the other three is picked.
        return optionsLimitedByRenown[UnityEngine.Random.Range(0, optionsLimitedByRenown.Count)];
    }

    public static BonusObjective FindByEnum(BonusObjectiveEnum bonusObjectiveEnum)
    {
        // List.Find gives null when no entry has that enum value.
        return AllBonusObjectives.Find(obj => obj.BonusObjectiveEnum.Equals(bonusObjectiveEnum));
    }
}
