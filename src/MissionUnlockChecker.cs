using SaveLoad;
using UnityEngine;

/// <summary>
/// Unlock rules for missions and difficulties, read from the completion flags in the save file.
/// </summary>
public class MissionUnlockChecker
{
    /// <summary>
    /// Missions unlock in a chain: each one needs Easy finished on the one before it. The first is
    /// always open.
    /// </summary>
    public static bool IsMissionUnlocked(string name)
    {
        switch (name)
        {
            case "RealScene1":
                return true;
            case "CraterVillage":
                return SaveFile.Map1EasyComplete;
            case "IslandMap":
                return SaveFile.CraterMapEasyComplete;
            case "WizardsMaze":
                return SaveFile.IslandMapEasyComplete;
            case "RisingWaterIsland":
                return SaveFile.WizardsMazeEasyComplete;
            // Unknown names log an error and count as locked.
            default:
                Debug.LogError("Scene was not found for checking unlock: " + name);
                return false;
        }

    }

    /// <summary>
    /// Difficulty 0 is always open. Difficulty 1 needs Easy on this map, and any other value needs
    /// Normal.
    /// </summary>
    public static bool IsDifficultyUnlocked(string name, int difficulty)
    {
        switch (name)
        {
            case "RealScene1":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveFile.Map1EasyComplete;
                return SaveFile.Map1NormalComplete;
            case "CraterVillage":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveFile.CraterMapEasyComplete;
                return SaveFile.CraterMapNormalComplete;
            case "IslandMap":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveFile.IslandMapEasyComplete;
                return SaveFile.IslandMapNormalComplete;
            case "WizardsMaze":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveFile.WizardsMazeEasyComplete;
                return SaveFile.WizardsMazeNormalComplete;
            case "RisingWaterIsland":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveFile.RisingWaterIslandEasyComplete;
                return SaveFile.RisingWaterIslandNormalComplete;
            default:
                Debug.LogError("Scene was not found for checking unlock: " + name);
                return false;
        }
    }

    /// <summary>
    /// Takes display names, not the scene names used above, for example "Small Farm" sets the Map1
    /// flags.
    /// </summary>
    public static void UpdateSave(string name, int difficulty)
    {
        switch (name)
        {
            case "Small Farm":
                // Difficulty 0, 1 and 2 set the Easy, Normal and Hard flags. Other values change
                // nothing.
                if (difficulty == 0)
                    SaveFile.Map1EasyComplete = true;
                else if (difficulty == 1)
                    SaveFile.Map1NormalComplete = true;
                else if (difficulty == 2)
                    SaveFile.Map1HardComplete = true;
                break;
            case "Crater Village":
                if (difficulty == 0)
                    SaveFile.CraterMapEasyComplete = true;
                else if (difficulty == 1)
                    SaveFile.CraterMapNormalComplete = true;
                else if (difficulty == 2)
                    SaveFile.CraterMapHardComplete = true;
                break;
            case "Island":
                if (difficulty == 0)
                    SaveFile.IslandMapEasyComplete = true;
                else if (difficulty == 1)
                    SaveFile.IslandMapNormalComplete = true;
                else if (difficulty == 2)
                    SaveFile.IslandMapHardComplete = true;
                break;
            case "Wizard Maze":
                if (difficulty == 0)
                    SaveFile.WizardsMazeEasyComplete = true;
                else if (difficulty == 1)
                    SaveFile.WizardsMazeNormalComplete = true;
                else if (difficulty == 2)
                    SaveFile.WizardsMazeHardComplete = true;
                break;
            case "Tidal Island":
                if (difficulty == 0)
                    SaveFile.RisingWaterIslandEasyComplete = true;
                else if (difficulty == 1)
                    SaveFile.RisingWaterIslandNormalComplete = true;
                else if (difficulty == 2)
                    SaveFile.RisingWaterIslandHardComplete = true;
                break;
            // Unknown names only log an error; nothing is saved.
            default:
                Debug.LogError("Scene was not found for saving mission complete: " + name);
                break;
        }
    }
}
