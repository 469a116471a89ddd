/*
 * Base for monster types: subclasses give a name key plus their food, behaviour and leftover, and
 * the key picks localized text from the Monsters table.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

public abstract class BaseMonster : IMonster
{
    public abstract string GetName();

    public LocalizedString GetDescription()
    {
        var str = new LocalizedString();
        // The description key is the name plus "_description", e.g. "Orc_description".
        str.SetReference("Monsters", GetName()+"_description");
        return str;
    }

    public LocalizedString GetLocalizedName()
    {
        LocalizedString str = new LocalizedString();
        str.SetReference("Monsters", GetName());
        return str;
    }

    public abstract AnimalEnum GetEats();
    public abstract BehaviourEnum GetBehaviour();
    public abstract LeaveBehindEnum GetLeavesBehind();

    
}
