/*
 * Builds the end-of-match screen from Photon room and local-player custom properties and writes
 * the results into the save file. On Awake, if in a room and the local player did not quit,
 * SetupDialogText fills the result text and works out gold and renown. It also hands the clue
 * report to GameOverReport and may submit a leaderboard score. UpdateSave then applies those
 * gains, adds selected items back and records mission progress before saving. A player who quit
 * only leaves the room, and Start opens the modal window only in the non-quit case.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Michsky.UI.Dark;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class GameOver : MonoBehaviour
{

    public LocalizedString WinningString;
    public LocalizedString LosingString;
    public LocalizedString NoAnswerString;
    public LocalizedString DiedString;
    public LocalizedString RewardString;
    public TextMeshProUGUI WinLoseText;
    public TextMeshProUGUI ChangesText;
    public LocalizedString EatsString;
    public LocalizedString LeavesString;
    public LocalizedString BehaviourString;
    public SaveLoad SaveLoad;

    public GameOverReport GameOverReport;

    /// <summary>
    /// SetupDialogText starts these from room properties and then zeroes or tops them up, and
    /// UpdateSave adds them to the save.
    /// </summary>
    private int RenownGain;
    private int GoldGain;

    private ModalWindowManager ModalWindowManager;
    private bool Quit;
    private bool Died;
    private LeaderboardHelper LeaderboardHelper;
    private AchievementsHandler AchievementsHandler;

    void Awake()
    {


        LeaderboardHelper = FindObjectOfType<LeaderboardHelper>();
        AchievementsHandler = FindObjectOfType<AchievementsHandler>();
        if (PhotonNetwork.InRoom)
        {
            Quit = HasQuit();
            Died = HasDied();

            if (!Quit)
            {
                // Must run before UpdateSave, which adds GoldGain and RenownGain to the save and
                // would otherwise add zero.
                SetupDialogText();
                UpdateSave();
            }
            else
            {
                PhotonNetwork.LeaveRoom();
            }
        }

        // Do this to reduce the amount of ram used
        Resources.UnloadUnusedAssets();

    }
    void Start()
    {
        ModalWindowManager = GetComponent<ModalWindowManager>();

        if (PhotonNetwork.CurrentRoom != null && !Quit)
        {
            ModalWindowManager.ModalWindowIn();
        }
    }


    bool HasQuit()
    {
        object customProp = PhotonNetwork.LocalPlayer.CustomProperties["quit"];
        // A missing property counts as not quit, and a present value must be a bool or the cast
        // throws.
        return customProp != null && (bool)customProp;
    }

    bool HasDied()
    {
        object customProp = PhotonNetwork.LocalPlayer.CustomProperties["dead"];
        return customProp != null && (bool)customProp;
    }

    /// <summary>
    /// Returns true only when every player in the room has a "dead" property set to true; an absent
    /// value counts as alive, and an empty player list gives true.
    /// </summary>
    bool HasEveryoneDied()
    {
        foreach (Player player in PhotonNetwork.CurrentRoom.Players.Values)
        {
            object customProp = player.CustomProperties["dead"];
            if (customProp == null || !(bool)customProp)
            {
                return false;
            }
        }
        return true;
    }

    private void UpdateSave()
    {
        // Add gold and renown
        global::SaveLoad.SaveFile.Gold += GoldGain;
        global::SaveLoad.SaveFile.Renown += RenownGain;

        Hashtable customProperties = PhotonNetwork.LocalPlayer.CustomProperties;
        // Selected items are added back to the save only for a player who neither died nor quit,
        // and each property that is absent adds nothing.
        if (!Died && !Quit)
        {
            if (customProperties["demonStaff"] != null)
            {
                global::SaveLoad.SaveFile.demonStaffs += (int)customProperties["demonStaff"];
            }
            if (customProperties["barricade"] != null)
            {
                global::SaveLoad.SaveFile.barricades += (int)customProperties["barricade"];
            }
            if (customProperties["healthPotion"] != null)
            {
                global::SaveLoad.SaveFile.HealthPotions += (int)customProperties["healthPotion"];
            }
            if (customProperties["upgradedTorch"] != null)
            {
                global::SaveLoad.SaveFile.UpgradedTorches += (int)customProperties["upgradedTorch"];
            }
        }

        // Mission progress and achievements are recorded when at least one player is still alive,
        // the local guess matched the room's monster and no tutorial flag is set, even if the
        // local player died.
        if (!Quit && !HasEveryoneDied())
        {
            Hashtable roomProperties = PhotonNetwork.CurrentRoom.CustomProperties;
            Hashtable localPlayerProperties = PhotonNetwork.LocalPlayer.CustomProperties;

            string selectedMonster = (string)localPlayerProperties["selectedMonster"];
            string actualMonsterName = (string)roomProperties["monster"];

            if (selectedMonster == actualMonsterName && localPlayerProperties["tutorialActive"] == null)
            {
                string missionName = (string)roomProperties["selectedMission"];
                int difficulty = (int)roomProperties["difficulty"];

                MissionUnlockChecker.UpdateSave(missionName, difficulty);
                AchievementsHandler.AddAchievement(missionName, difficulty);
            }
        }

        global::SaveLoad.SaveGame();
    }

    private void SetupDialogText()
    {
        Hashtable roomProperties = PhotonNetwork.CurrentRoom.CustomProperties;
        Hashtable localPlayerProperties = PhotonNetwork.LocalPlayer.CustomProperties;

        string selectedMonster = (string)localPlayerProperties["selectedMonster"];
        string actualMonsterName = (string)roomProperties["monster"];
        RenownGain = (int)roomProperties["renownGain"];
        GoldGain = (int)roomProperties["goldGain"];

        bool finalVictory = false;
        bool bonusSuccess = false;
        Debug.Log("Selected monster was: " + selectedMonster);
        // We should always be able to acquire the actual monster
        IMonster selected = GetMonsterFromName(selectedMonster);
        IMonster actual = GetMonsterFromName(actualMonsterName);

        // Died is checked first, so a dead player gets the died text and no base reward even with
        // a correct guess.
        if (Died)
        {
            WinLoseText.text = DiedString.GetLocalizedString();

            RenownGain = 0;
            GoldGain = 0;
        }
        else if (selectedMonster == null || selectedMonster == "")
        {

            var dic = new Dictionary<string, string>
            {
                { "monster", actual.GetLocalizedName().GetLocalizedString() },

            };


            WinLoseText.text = NoAnswerString.GetLocalizedString(dic);
            RenownGain = 0;
            GoldGain = 0;
        }
        else if (selectedMonster == actualMonsterName)
        {

            var dic = new Dictionary<string, string>
            {
                { "monster", selected.GetLocalizedName().GetLocalizedString() },

            };


            WinLoseText.text = WinningString.GetLocalizedString(dic);

            finalVictory = true;
        }
        else
        {
            var dic = new Dictionary<string, string>
            {
                { "monster", actual.GetLocalizedName().GetLocalizedString() },

            };


            WinLoseText.text = LosingString.GetLocalizedString(dic);

            RenownGain = 0;
            GoldGain = 0;
        }

        // The bonus reward is added after the branches above, so it applies even when the base
        // gains were zeroed; for example, a wrong guess with a completed bonus worth 100 ends with
        // GoldGain 100 and RenownGain 0.
        var bonusObjectiveCode = PhotonNetwork.CurrentRoom.CustomProperties["bonusObjective"];
        if (bonusObjectiveCode != null)
        {

            BonusObjective bonusObjective = BonusObjectives.FindByEnum((BonusObjectiveEnum)bonusObjectiveCode);
            object numCollectedObj = PhotonNetwork.CurrentRoom.CustomProperties["bonusItems"];
            if(numCollectedObj != null)
            {
                int numCollected = (int)numCollectedObj;
                if(numCollected >= bonusObjective.NumberRequiredForCompletion)
                {
                    GoldGain += bonusObjective.Reward;
                    bonusSuccess = true;
                }
            }
        }

        var rewards = new Dictionary<string, int>
            {
                { "renownGain", RenownGain},
                { "goldGain", GoldGain}
            };

        ChangesText.text = RewardString.GetLocalizedString(rewards);

        SetupReport((string)roomProperties["monster"]);

        // Only a non-tutorial victory submits a score, and a completed bonus adds 500, so a room
        // score of 1200 is uploaded as 1700.
        if (finalVictory && localPlayerProperties["tutorialActive"] == null)
        {
            int score = (int)roomProperties["score"];
            if (bonusSuccess)
            {
                score += 500;
            }
            LeaderboardHelper.AddNewScore((string)roomProperties["selectedMission"], score);
        }
    }

    /// <summary>
    /// Builds the three true clue lines (eats, behaviour, leaves, in that order) from the monster's
    /// data and the fake clue lines from room properties, then passes both lists to GameOverReport.
    /// </summary>
    public void SetupReport(string actualMonsterName)
    {
        IMonster actual = GetMonsterFromName(actualMonsterName);


        var animalParams = new Dictionary<string, string>
         {
             { "animal", AnimalEnumToStringMapper.GetAnimalName(actual.GetEats())},
         };
        var leavesParams = new Dictionary<string, string>
         {
             { "leavesClue", LeftBehindToStringMapper.GetLeftBehind(actual.GetLeavesBehind()) },
         };
        var behaviourParams = new Dictionary<string, string>
         {

             { "behaviourClue", BehaviourToStringMapper.GetAnimalBehaviour(actual.GetBehaviour()) },
         };

        string eats = EatsString.GetLocalizedString(animalParams);
        string behaviour = BehaviourString.GetLocalizedString(behaviourParams);
        string leaves = LeavesString.GetLocalizedString(leavesParams);

        object fakeCluesObj = PhotonNetwork.CurrentRoom.CustomProperties["fakeClues"];
        object fakeClueDics = PhotonNetwork.CurrentRoom.CustomProperties["fakeClueDics"];

        var fakeClues = new List<string>();
        if (fakeCluesObj != null)
        {

            string[] fakeCluesArray = (string[])fakeCluesObj;
            // The two arrays are parallel: entry i of fakeClueDics holds the placeholder values
            // for the "Game" table key at index i of fakeClues.
            Dictionary<string, string>[] fakeCluesDicArray = (Dictionary<string, string>[])fakeClueDics;

            for (int i=0;i<fakeCluesArray.Length;++i)
            {
                LocalizedString loc = new LocalizedString("Game", fakeCluesArray[i]);
                string parsed = loc.GetLocalizedString(ResolveDic(fakeCluesDicArray[i]));
                fakeClues.Add(parsed);
            }
            
        }
        else
        {
            // With no fake clues, the list holds a single localized "none" entry so the field is
            // not blank.
            fakeClues.Add(new LocalizedString("Game_UI", "none").GetLocalizedString());
        }

        GameOverReport.SetupReport(new List<string> { eats, behaviour, leaves }, fakeClues);
    }
    /// <summary>
    /// Treats each value as a key in the "Game" table and substitutes its translation; when the
    /// entry is empty or the lookup text contains "No translation found", the raw value is kept, so
    /// a plain value passes through unchanged.
    /// </summary>
    private Dictionary<string, string> ResolveDic(Dictionary<string, string> values)
    {
        var resolvedValues = new Dictionary<string, string>();
        foreach(var key in values.Keys)
        {
            LocalizedString loc = new LocalizedString("Game", values[key]);
            if(loc.IsEmpty || loc.GetLocalizedString().Contains("No translation found"))
            {
                resolvedValues.Add(key, values[key]);
            }
            else
            {
                resolvedValues.Add(key, loc.GetLocalizedString());
            }
        }
        return resolvedValues;
    }

    void Update()
    {

    }

    /// <summary>
    /// Linear search of MonsterList.Monsters by exact name; it returns the first match, or null
    /// when no name matches.
    /// </summary>
    private IMonster GetMonsterFromName(string monsterName)
    {
        IMonster[] monsters = MonsterList.Monsters;

        for (int i = 0; i < monsters.Length; ++i)
        {
            if (monsters[i].GetName() == monsterName)
            {
                return monsters[i];
            }
        }
        return null;
    }
}
