/*
 * Static unlock rules that read from and write to SaveLoad.SaveFile. The two checks are keyed by
 * scene name: maps unlock in a chain, each after the easy completion of the one before, and
 * difficulties unlock in order within a map. UpdateSave is keyed by a different set of map names
 * and only sets completion flags in memory; it does not call SaveGame.
 */
using UnityEngine;

public class MissionUnlockChecker
{
    public static bool IsMissionUnlocked(string name)
    {
        // In the chain, RealScene1 is always open, and IslandMap opens once CraterMapEasyComplete
        // is set.
        switch (name)
        {
            case "RealScene1":
                return true;
            case "CraterVillage":
                return SaveLoad.SaveFile.Map1EasyComplete;
            case "IslandMap":
                return SaveLoad.SaveFile.CraterMapEasyComplete;
            case "WizardsMaze":
                return SaveLoad.SaveFile.IslandMapEasyComplete;
            case "RisingWaterIsland":
                return SaveLoad.SaveFile.WizardsMazeEasyComplete;
            // An unknown name is logged as an error and reported as locked.
            default:
                Debug.LogError("Scene was not found for checking unlock: " + name);
                return false;
        }

    }

    public static bool IsDifficultyUnlocked(string name, int difficulty)
    {
        // Difficulty 0 is always open and difficulty 1 needs the same map's easy flag; any other
        // value, such as 2, 7 or -1, needs the normal flag, so ("IslandMap", 2) returns
        // IslandMapNormalComplete.
        switch (name)
        {
            case "RealScene1":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveLoad.SaveFile.Map1EasyComplete;
                return SaveLoad.SaveFile.Map1NormalComplete;
            case "CraterVillage":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveLoad.SaveFile.CraterMapEasyComplete;
                return SaveLoad.SaveFile.CraterMapNormalComplete;
            case "IslandMap":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveLoad.SaveFile.IslandMapEasyComplete;
                return SaveLoad.SaveFile.IslandMapNormalComplete;
            case "WizardsMaze":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveLoad.SaveFile.WizardsMazeEasyComplete;
                return SaveLoad.SaveFile.WizardsMazeNormalComplete;
            case "RisingWaterIsland":
                if (difficulty == 0) return true;
                if (difficulty == 1) return SaveLoad.SaveFile.RisingWaterIslandEasyComplete;
                return SaveLoad.SaveFile.RisingWaterIslandNormalComplete;
            default:
                Debug.LogError("Scene was not found for checking unlock: " + name);
                return false;
        }
    }

    public static void UpdateSave(string name, int difficulty)
    {
        // These cases match names such as "Small Farm", not the scene names above, so passing
        // "RealScene1" falls to the default and sets nothing.
        switch (name)
        {
            case "Small Farm":
                // Flags are only ever set to true here, and a difficulty outside 0 to 2 changes
                // nothing.
                if (difficulty == 0)
                    SaveLoad.SaveFile.Map1EasyComplete = true;
                else if (difficulty == 1)
                    SaveLoad.SaveFile.Map1NormalComplete = true;
                else if (difficulty == 2)
                    SaveLoad.SaveFile.Map1HardComplete = true;
                break;
            case "Crater Village":
                if (difficulty == 0)
                    SaveLoad.SaveFile.CraterMapEasyComplete = true;
                else if (difficulty == 1)
                    SaveLoad.SaveFile.CraterMapNormalComplete = true;
                else if (difficulty == 2)
                    SaveLoad.SaveFile.CraterMapHardComplete = true;
                break;
            case "Island":
                if (difficulty == 0)
                    SaveLoad.SaveFile.IslandMapEasyComplete = true;
                else if (difficulty == 1)
                    SaveLoad.SaveFile.IslandMapNormalComplete = true;
                else if (difficulty == 2)
                    SaveLoad.SaveFile.IslandMapHardComplete = true;
                break;
            case "Wizard Maze":
                if (difficulty == 0)
                    SaveLoad.SaveFile.WizardsMazeEasyComplete = true;
                else if (difficulty == 1)
                    SaveLoad.SaveFile.WizardsMazeNormalComplete = true;
                else if (difficulty == 2)
                    SaveLoad.SaveFile.WizardsMazeHardComplete = true;
                break;
            case "Tidal Island":
                if (difficulty == 0)
                    SaveLoad.SaveFile.RisingWaterIslandEasyComplete = true;
                else if (difficulty == 1)
                    SaveLoad.SaveFile.RisingWaterIslandNormalComplete = true;
                else if (difficulty == 2)
                    SaveLoad.SaveFile.RisingWaterIslandHardComplete = true;
                break;
            // An unknown name is logged and leaves the save untouched.
            default:
                Debug.LogError("Scene was not found for saving mission complete: " + name);
                break;
        }
    }
}
