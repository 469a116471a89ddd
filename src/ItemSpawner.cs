/*
 * Reveals pre-placed HideableItem objects at match start. Each player asks the master client,
 * through RPCs, to show the number of demon staffs, barricades, health potions and upgraded
 * torches stored in its custom properties. The itemsSpawned property ensures this happens once per
 * player per room. The master shows items from the front of each list, removes them, and hands
 * back any shortfall through ReturnItemsRPC. The view's owner also hides unused pools, keeps one
 * torch per player, hides the discovery potion by difficulty and reveals free barricades.
 */
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using ExitGames.Client.Photon;

public class ItemSpawner : MonoBehaviourPunCallbacks
{
    public static ItemSpawner instance;
    public List<HideableItem> HealthPotions;
    public List<HideableItem> DemonStaffs;
    public List<HideableItem> Barricades;
    public List<HideableItem> Torches;
    public List<HideableItem> UpgradedTorches;
    public List<HideableItem> FreeBarricades;
    public bool DiscoveryPotionSpawnEasy;
    public bool DiscoveryPotionSpawnNormal;
    public bool DiscoveryPotionSpawnHard;
    public HideableItem DiscoveryPotion;

    public void Awake()
    {
    }

    private void Start()
    {
        // Only the view's owner hides the pools. The master later reveals individual entries from
        // them.
        if (photonView.IsMine)
        {
            HealthPotions.ForEach(item => item.Hide());
            DemonStaffs.ForEach(item => item.Hide());
            Barricades.ForEach(item => item.Hide());
            UpgradedTorches.ForEach(item => item.Hide());
            FreeBarricades.ForEach(item => item.Hide());
        }

        // SpawnMyItems sets this flag, so on a later Start in the same room both spawning and
        // scene setup are skipped.
        object itemsSpawned = PhotonNetwork.LocalPlayer.CustomProperties["itemsSpawned"];
        if (itemsSpawned != null && (bool)itemsSpawned)
        {
            return;
        }

        SpawnMyItems();

        if (photonView.IsMine)
        {
            CreateSceneItems();
        }
    }

    private void SpawnMyItems()
    {
        // Each property is an int count. A missing property means none requested.
        object demonstaff = PhotonNetwork.LocalPlayer.CustomProperties["demonStaff"];
        if (demonstaff != null)
        {
            SpawnDemonStaffs((int)demonstaff);
        }
        object barricade = PhotonNetwork.LocalPlayer.CustomProperties["barricade"];
        if (barricade != null)
        {
            SpawnBarricades((int)barricade);
        }
        object healthPotion = PhotonNetwork.LocalPlayer.CustomProperties["healthPotion"];
        if (healthPotion != null)
        {
            SpawnHealthPotions((int)healthPotion);
        }
        object upgradedTorch = PhotonNetwork.LocalPlayer.CustomProperties["upgradedTorch"];
        if (upgradedTorch != null)
        {
            SpawnUpgradedTorches((int)upgradedTorch);
        }
        // The save already has the requested counts deducted here. Shortfalls are added back later
        // by ReturnItemsRPC.
        SaveLoad.SaveGame();

        Hashtable playerItemsSpawned = new Hashtable
        {
            { "itemsSpawned", true }
        };
        PhotonNetwork.SetPlayerCustomProperties(playerItemsSpawned);
    }

    private void CreateSceneItems()
    {
        //Remove a torch for each player.
        for (int i = 0; i < PhotonNetwork.CurrentRoom.PlayerCount; i++)
        {
            Torches.RemoveAt(0);
        }

        Torches.ForEach(item => item.Hide());

        if (DiscoveryPotion != null)
        {
            if (GameController.Difficulty == Difficulty.EASY && !DiscoveryPotionSpawnEasy)
            {
                DiscoveryPotion.Hide();
            }
            else if (GameController.Difficulty == Difficulty.MEDIUM && !DiscoveryPotionSpawnNormal)
            {
                DiscoveryPotion.Hide();
            }
            else if (GameController.Difficulty > Difficulty.MEDIUM && !DiscoveryPotionSpawnHard)
            {
                DiscoveryPotion.Hide();
            }
        }

        TutorialController tutorialController = FindObjectOfType<TutorialController>();
        // Activate room defaults if not in game tutorial
        if (tutorialController == null || !tutorialController.TutorialEnabled)
        {
            SpawnRoomBarricades();
        }
    }

    private void SpawnDemonStaffs(int number)
    {
        // The save is decremented locally right away, before the master client handles the
        // request.
        photonView.RPC(nameof(SpawnStaffsRPC), RpcTarget.MasterClient, new object[] { number });
        SaveLoad.SaveFile.demonStaffs -= number;
    }
    private void SpawnBarricades(int number)
    {
        photonView.RPC(nameof(SpawnBarricadesRPC), RpcTarget.MasterClient, new object[] { number });
        SaveLoad.SaveFile.barricades -= number;
    }

    private void SpawnHealthPotions(int number)
    {
        photonView.RPC(nameof(SpawnHealthPotionsRPC), RpcTarget.MasterClient, new object[] { number });
        SaveLoad.SaveFile.HealthPotions -= number;
    }

    private void SpawnUpgradedTorches(int number)
    {
        photonView.RPC(nameof(SpawnUpgradedTorchesRPC), RpcTarget.MasterClient, new object[] { number });
        SaveLoad.SaveFile.UpgradedTorches -= number;
    }

    private void SpawnRoomBarricades()
    {
        if (FreeBarricades == null || FreeBarricades.Count == 0)
        {
            return;
        }
        // Easy reveals 4 random free barricades, medium reveals 2, and harder difficulties reveal
        // none. Each pick is removed from the list, so no barricade is chosen twice.
        int difficulty = GameController.Difficulty;
        int numBarricades;
        if (difficulty == Difficulty.EASY)
        {
            numBarricades = 4;
        }
        else if (difficulty == Difficulty.MEDIUM)
        {
            numBarricades = 2;
        }
        else
        {
            numBarricades = 0;
        }

        for (int i = 0; i < numBarricades; i++)
        {
            int rIndex = RandomNumberGenerator.randomInt(0, FreeBarricades.Count);
            FreeBarricades[rIndex].Show();
            FreeBarricades.RemoveAt(rIndex);
        }
    }

    #region Networking
    /// <summary>
    /// Runs on the master client. The request is clamped to what remains, and used entries are
    /// removed so later requests from other players get fresh items; what could not be shown is
    /// handed back to the requesting player.
    /// </summary>
    [PunRPC]
    public void SpawnHealthPotionsRPC(int number, PhotonMessageInfo info)
    {
        // Health potions and barricades record the requesting actor as their owner, while staffs
        // and torches do not.
        int playerId = info.Sender.ActorNumber;
        number = TakeAvailable(number, HealthPotions.Count, "healthPotion", info.Sender);
        for (int i = 0; i < number; i++)
        {
            HealthPotions[i].GetComponent<HealthPotion>().SetOwner(playerId);
            HealthPotions[i].Show();
        }
        HealthPotions.RemoveRange(0, number);
    }

    [PunRPC]
    public void SpawnUpgradedTorchesRPC(int number, PhotonMessageInfo info)
    {
        number = TakeAvailable(number, UpgradedTorches.Count, "upgradedTorch", info.Sender);
        for (int i = 0; i < number; i++)
        {
            UpgradedTorches[i].Show();
        }
        UpgradedTorches.RemoveRange(0, number);
    }
    [PunRPC]
    public void SpawnBarricadesRPC(int number, PhotonMessageInfo info)
    {
        int playerId = info.Sender.ActorNumber;
        number = TakeAvailable(number, Barricades.Count, "barricade", info.Sender);
        for (int i = 0; i < number; i++)
        {
            Barricades[i].GetComponent<Barricade>().SetOwner(playerId);
            Barricades[i].Show();
        }
        Barricades.RemoveRange(0, number);
    }

    [PunRPC]
    public void SpawnStaffsRPC(int number, PhotonMessageInfo info)
    {
        number = TakeAvailable(number, DemonStaffs.Count, "demonStaff", info.Sender);
        for (int i = 0; i < number; i++)
        {
            DemonStaffs[i].Show();
        }
        DemonStaffs.RemoveRange(0, number);
    }

    /// <summary>
    /// Clamps a request to the items left; what could not be shown is handed back to the player who
    /// asked for it.
    /// </summary>
    private int TakeAvailable(int number, int available, string property, Player sender)
    {
        // For example, a request for 5 with 3 left spawns 3 and sends 2 back to the sender.
        int spawned = Mathf.Clamp(number, 0, available);
        if (number > spawned)
        {
            photonView.RPC(nameof(ReturnItemsRPC), sender, property, number - spawned);
        }
        return spawned;
    }

    /// <summary>
    /// Runs on the player whose request was clamped: the items that did not spawn go back into the
    /// save, and out of the count that the game's end hands back.
    /// </summary>
    [PunRPC]
    public void ReturnItemsRPC(string property, int number)
    {
        if (property == "demonStaff") SaveLoad.SaveFile.demonStaffs += number;
        else if (property == "barricade") SaveLoad.SaveFile.barricades += number;
        else if (property == "healthPotion") SaveLoad.SaveFile.HealthPotions += number;
        else SaveLoad.SaveFile.UpgradedTorches += number;
        SaveLoad.SaveGame();

        // Lowers the player's property by the amount returned. For example, 5 requested and 2
        // returned leaves 3.
        Hashtable left = new Hashtable
        {
            { property, (int)PhotonNetwork.LocalPlayer.CustomProperties[property] - number }
        };
        PhotonNetwork.SetPlayerCustomProperties(left);
    }

    #endregion
}
