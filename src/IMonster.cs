using UnityEngine.Localization;

/// <summary>
/// A catalogue monster: its name (the room property and localisation key) and the three clues
/// that identify it.
/// </summary>
public interface IMonster
{
    string GetName();

    LocalizedString GetLocalizedName();

    LocalizedString GetDescription();

    AnimalEnum GetEats();

    BehaviourEnum GetBehaviour();

    LeaveBehindEnum GetLeavesBehind();
}
