/*
 * Tracks one player's life and turns hits from demons, rock monsters and mimics into health loss,
 * a teleport back to spawn, or death. Hits and deaths are broadcast to every client as Photon
 * RPCs. The RPC bodies check photonView.IsMine wherever only the owning client should act:
 * dropping items, setting the "dead" custom property, spawning the networked corpse and moving to
 * the ghost spawn. The other players' "dead" properties decide when a multiplayer game is left.
 * Start must run before any hit arrives, because it caches the spawn points, the controller and
 * the UI objects the handlers use.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class PlayerStatusHandler : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Only UnaliveRPC sets this to false, and KillRPC returns at once when it is false.
    /// </summary>
    public bool Alive = true;

    public TutorialTrigger DeathTutorial;
    public House InHouse;
    public bool InAntiDemonField;
    public bool Indoors;

    private GameObject PlayerSpawn;
    private CharacterController Controller;
    private ItemHolder itemHolder;
    private GameMenuManager GameMenuManager;
    private HealthBar HealthBar;

    /// <summary>
    /// Resources path passed to PhotonNetwork.Instantiate for the corpse.
    /// </summary>
    private string DeadPlayer = "prefabs/character/DeadHuman";

    public float deathTimer = 10f;

    public float MaxTimeOutside = 30f;
    private GameObject GhostSpawnLocation;
    private TutorialController TutorialController;


    void Start()
    {
        GameMenuManager = FindObjectOfType<GameMenuManager>();

        Controller = GetComponent<CharacterController>();

        // Only items that exist when Start runs are made non-colliding with this player.
        foreach(Item item in FindObjectsOfType<Item>())
        {
            Physics.IgnoreCollision(item.gameObject.GetComponent<Collider>(), this.GetComponent<Collider>());
        }

        PlayerSpawn = GameObject.Find("Spawn point");
        itemHolder = FindObjectOfType<ItemHolder>();

        HealthBar = FindObjectOfType<HealthBar>(true);
        GhostSpawnLocation = GameObject.Find("GhostSpawn");
        TutorialController = FindObjectOfType<TutorialController>();

    }

    void Update()
    {
        
    }

    public void Kill()
    {
        photonView.RPC("KillRPC", RpcTarget.All);
    }

    [PunRPC]
    public void ResetSpecialBuildingRPC()
    {
        Indoors = false;
    }

    public void HitByRockMonster()
    {
        // Below difficulty 2 the player goes back to the spawn point and Indoors is cleared on all
        // clients; on any other difficulty the hit kills.
        if (GameController.Difficulty < 2)
        {
            // The CharacterController is turned off around the position write so that it does not
            // override the teleport.
            Controller.enabled = false;
            Controller.transform.position = PlayerSpawn.transform.position;
            Controller.enabled = true;
            photonView.RPC("ResetSpecialBuildingRPC", RpcTarget.All);
        }
        else
        {
            this.Kill();
        }
    }

    public void HitByDemon()
    {
        photonView.RPC("HitByDemonRPC", RpcTarget.All);
    }

    [PunRPC]
    public void HitByDemonRPC()
    {
        // Sent to all clients, but only the owner changes health or position.
        if (photonView.IsMine)
        {
            if (TutorialController != null && TutorialController.TutorialEnabled)
            {
                Controller.enabled = false;
                Controller.transform.position = PlayerSpawn.transform.position;
                Controller.enabled = true;
                DeathTutorial.Trigger();
                UniStorm.UniStormManager.Instance.SetTime(9, 0);
            }
            else
            {
                // Damage per hit is 0.1 on easy, 0.2 on medium and 0.25 on any other difficulty.
                if (GameController.Difficulty == Difficulty.EASY)
                {
                    HealthBar.Subtract(0.1f);
                }
                else if (GameController.Difficulty == Difficulty.MEDIUM)
                {
                    HealthBar.Subtract(0.2f);
                }
                else
                {
                    HealthBar.Subtract(0.25f);
                }

                if (HealthBar.IsEmpty())
                {
                    Kill();
                }
            }
        } 
    }

    public void HitByMimic()
    {
        HitByRockMonster();
    }

    [PunRPC]
    public void KillRPC()
    {
        // Stops a second KillRPC for a player who is already dead.
        if (!Alive)
        {
            return;
        }

        TutorialController tController = FindObjectOfType<TutorialController>();
        // With the tutorial on, Alive stays true and the layer is not changed, so the owner still
        // drops items and moves to the ghost spawn but can be killed again.
        if (tController == null || !tController.TutorialEnabled)
        {
            UnaliveRPC();
        }

        if (photonView.IsMine)
        {
            itemHolder.DropAllFromDeath();
            // Publishes the death as a Photon player property, which CheckIfAllDead reads for the
            // other players.
            Hashtable myCustomProperties = new Hashtable();
            myCustomProperties.Add("dead", true);
            PhotonNetwork.SetPlayerCustomProperties(myCustomProperties);

            if (PhotonNetwork.CurrentRoom.PlayerCount > 1)
            {
                CheckIfAllDead();
            }

            CreateDeadPlayer();

            Camera.main.transform.Find("DeathView").gameObject.SetActive(true);
            Camera.main.transform.Find("DeathView").gameObject.layer = 1;

            // When the player is alone in the room, the death dialog is shown instead of running
            // the all-dead check.
            if (PhotonNetwork.CurrentRoom.PlayerCount == 1)
            {
                GameMenuManager.ShowDeathDialog();
            }

            Controller.enabled = false;
            Controller.transform.position = GhostSpawnLocation.transform.position;
            Controller.enabled = true;
        }
    }

    /// <summary>
    /// Handles a player who left: drops every item under its OtherPlayerItemHolder, leaves a corpse
    /// and marks the player dead on all clients, without setting the "dead" property.
    /// </summary>
    public void DieAndDropForQuitPlayer()
    {
        foreach(Item item in gameObject.GetComponentInChildren<OtherPlayerItemHolder>().GetComponentsInChildren<Item>())
        {
            item.DropItem(true);
        }
        CreateDeadPlayer();
        photonView.RPC("UnaliveRPC", RpcTarget.All);
    }

    void CreateDeadPlayer()
    {
        // The corpse is a networked instance, and this player's appearance indices are copied onto
        // it so it looks the same.
        GameObject deadBody = PhotonNetwork.Instantiate(DeadPlayer, transform.position, transform.rotation);
        RandomAppearance randomAppearance = GetComponent<RandomAppearance>();
        deadBody.GetComponent<RandomAppearance>().SetTheMaterials(randomAppearance.SkinColour, randomAppearance.EyeColour, randomAppearance.HairStyle,
            randomAppearance.HairColour, randomAppearance.ShirtStyle, randomAppearance.ShirtColour, randomAppearance.GenderInt);
    }

    [PunRPC]
    public void UnaliveRPC()
    {
        this.Alive = false;
        LayerApplier.SetLayerRecursively(gameObject, 8);
    }

    void CheckIfAllDead()
    {
        // Leaves the game only when every other player has "dead" set to true, and a missing
        // property counts as alive. The local player is not checked because KillRPC has just set
        // its own property.
        foreach(Player player in PhotonNetwork.PlayerListOthers)
        {
            object customDead = player.CustomProperties["dead"];
            if (customDead == null || (bool)customDead != true)
            {
                return;
            }
        }

        GameMenuManager.LeaveGame();
    }
}
