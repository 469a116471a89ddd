/*
 * Holds one bonus objective: the renown a save needs before it can be offered, the count needed to
 * complete it, its reward, its enum identity and a localization key.
 */
using UnityEngine;

public class BonusObjective
{
    public int ReqRenown;
    public int NumberRequiredForCompletion;
    public int Reward;
    public BonusObjectiveEnum BonusObjectiveEnum;
    public string Localization_key;

    public BonusObjective(int reqRenown, int numberRequiredForCompletion, int reward, BonusObjectiveEnum bonusObjectiveEnum, string localizationKey) {
        this.ReqRenown = reqRenown;
        this.NumberRequiredForCompletion = numberRequiredForCompletion;
        this.Reward = reward;
        this.BonusObjectiveEnum = bonusObjectiveEnum;
        this.Localization_key = localizationKey;
    }
}
