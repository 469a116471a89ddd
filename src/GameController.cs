/*
 * Holds the match in a waiting state until every player in the Photon room has flagged itself
 * loaded, then starts play, restores the menu and lets the weather clock run. Awake makes sure a
 * room exists, an offline one for solo play, reads the shared difficulty from room properties or
 * seeds defaults, and loads the save file if nothing else has. Other scripts read the static
 * Difficulty and the Started flag.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Audio;
using UniStorm;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static so other components can read it without a reference, e.g. a room "difficulty"
    /// property of 2 gives Difficulty 2.
    /// </summary>
    public static int Difficulty;

    public enum DifficultyEnum { Beginner = 0, Advanced = 2 }

    public bool Started;
    public AudioMixer OurAudioMixer;


    public int DefaultDifficulty;
    public BonusObjectiveEnum DefaultBonusObjective;

    public GameObject Menu;

    public bool AlwaysNight;

    private Player[] PlayerList;
    private bool loadedSet;
    private float timer;
    private LoadingScreen LoadingScreen;

    private void Awake()
    {
        // Creating an offline room here means CurrentRoom is non-null for the property reads just
        // below.
        if (!PhotonNetwork.InRoom)
        {
            PhotonNetwork.OfflineMode = true;
            PhotonNetwork.CreateRoom("offline");
        }

        if (PhotonNetwork.CurrentRoom.CustomProperties["difficulty"] != null)
        {
            Difficulty = (int) PhotonNetwork.CurrentRoom.CustomProperties["difficulty"];
        }
        else
        {
            // Renown, gold and bonus objective are seeded only when the room carries no difficulty
            // property; otherwise the existing room values are left alone.
            Difficulty = DefaultDifficulty;
            ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable
            {
                { "renownGain", 0 },
                { "goldGain", 10 },
                { "bonusObjective", DefaultBonusObjective }
            };
            PhotonNetwork.CurrentRoom.SetCustomProperties(properties);
        }
        if (SaveLoad.SaveFile == null)
        {
            SaveLoad.LoadGame();
        }
        LoadingScreen = FindObjectOfType<LoadingScreen>();
    }

    void Start()
    {
        SetAudioVolumes();
        PlayerList = PhotonNetwork.PlayerList;
    }



    void Update()
    {
        if (!Started)
        {
            PlayerList = PhotonNetwork.PlayerList;
            timer += Time.deltaTime;
            if (LoadingScreen != null)
            {
                Menu.SetActive(false);
                LoadingScreen.ShowWaitingText = true;
            }

            // Counts players whose "loaded" property is true, and a missing property counts as not
            // loaded; with three players and two flagged, 2 != 3 and the wait continues.
            int loaded = 0;
            int playerCount = PlayerList.Length;
            foreach (Player player in PlayerList)
            {
                object isLoaded = player.CustomProperties["loaded"];
                if (isLoaded != null)
                {
                    if ((bool)isLoaded)
                    {
                        loaded++;
                    }
                }
            }

            if(loaded == playerCount)
            {
                Started = true;
                if (LoadingScreen != null)
                {
                    LoadingScreen.Hide();
                    Menu.SetActive(true);
                }

                if (!AlwaysNight)
                {
                    UniStormSystem.Instance.TimeFlow = UniStormSystem.EnableFeature.Enabled;
                }
            
            } else if(!loadedSet)
            {
                // The local player flags itself loaded once, and only after 5 seconds of waiting,
                // so the start is held for at least that long; loadedSet stops the property being
                // resent every frame.
                ExitGames.Client.Photon.Hashtable prop = new ExitGames.Client.Photon.Hashtable();
                if (timer > 5)
                {
                    prop.Add("loaded", true);
                    PhotonNetwork.SetPlayerCustomProperties(prop);
                    loadedSet = true;
                }
            }
        }

        // While waiting, the master client freezes the UniStorm clock every frame and pins it to
        // 22:00 when AlwaysNight is set; once Started is true, flow is re-enabled above unless
        // AlwaysNight.
        if (!Started && PhotonNetwork.IsMasterClient && UniStormSystem.Instance != null)
        {
            UniStormSystem.Instance.TimeFlow = UniStormSystem.EnableFeature.Disabled;
            if (AlwaysNight)
            {
                UniStormManager.Instance.SetTime(22, 0);
            }
        }
    }

    public void SetAudioVolumes()
    {
        // Defaults to full volume (1) when no "Master" value is saved.
        AudioListener.volume = PlayerPrefs.GetFloat("Master", 1f);
    }
}
