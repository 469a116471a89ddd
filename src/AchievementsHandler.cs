/*
 * Unlocks a Steam achievement for a finished mission at a given difficulty. AddAchievement asks
 * FindCorrectAchi for the achievement name, then sets it and stores stats through Steamworks. The
 * name comes from the Achievements list, where each entry ties a map name to one achievement per
 * difficulty tier.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class AchievementsHandler : MonoBehaviour
{
    public List<Achievement> Achievements = new List<Achievement>();

    [Serializable]
    public class Achievement
    {
        public string MapName;
        public string ApprenticeAchievementName;
        public string InvestigatorAchievementName;
        public string InquisitorAchievementName;
    }

    public void AddAchievement(string missionName, int difficulty)
    {
        // Any lookup failure throws before Steam is touched, so nothing is set or stored for an
        // unknown mission or difficulty.
        SteamUserStats.SetAchievement(FindCorrectAchi(missionName, difficulty));
        SteamUserStats.StoreStats();
    }

    private string FindCorrectAchi(string missionName, int difficulty)
    {
        var achievement = Achievements.Find((achi) => achi.MapName == missionName);

        if(achievement == null)
        {
            throw new UnityException("Unable to find achievements for the mission: " + missionName);
        }

        switch (difficulty)
        {
            case Difficulty.EASY:
                return achievement.ApprenticeAchievementName;
            case Difficulty.MEDIUM:
                return achievement.InvestigatorAchievementName;
            case 2:
                return achievement.InquisitorAchievementName;
            default:
                throw new UnityException("Unable to find achievements for the difficulty: " + difficulty + " on mission: " + missionName);
        }
    }
}
