/*
 * Holds player progress as plain fields: currency, consumable counts, one-off upgrade flags and a
 * completion flag for each map and difficulty. The Serializable attribute lets serializers that
 * honour it store and restore the object.
 */
using System;

[Serializable]
public class SaveFile
{
    /// <summary>
    /// With no initializer these start at zero, the same as the explicit defaults below.
    /// </summary>
    public int Renown;
    public int Gold;

    public int demonStaffs = 0;
    public int barricades = 0;
    public int HealthPotions = 0;
    public int UpgradedTorches = 0;

    public bool ToolBeltUpgrade = false;
    public bool SatchelUpgrade = false;
    public bool BonusItemBagUpgrade = false;

    /// <summary>
    /// Each difficulty flag is separate, so completing hard does not set easy.
    /// </summary>
    public bool Map1EasyComplete = false;
    public bool Map1NormalComplete = false;
    public bool Map1HardComplete = false;

    public bool CraterMapEasyComplete = false;
    public bool CraterMapNormalComplete = false;
    public bool CraterMapHardComplete = false;

    public bool IslandMapEasyComplete = false;
    public bool IslandMapNormalComplete = false;
    public bool IslandMapHardComplete = false;

    public bool WizardsMazeEasyComplete = false;
    public bool WizardsMazeNormalComplete = false;
    public bool WizardsMazeHardComplete = false;

    public bool RisingWaterIslandEasyComplete = false;
    public bool RisingWaterIslandNormalComplete = false;
    public bool RisingWaterIslandHardComplete = false;
}
