/*
 * Teleports the local player to a maze room's drop point when they look at this object and press
 * the use key. While it is looked at, Update shows a localized prompt with the key inserted; when
 * the look ends, the prompt is cleared once. The drop point is set for all clients through a
 * buffered RPC. If it is still unset on a press, Press falls back to the wizard maze spawner's
 * starting room.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class MazeTeleporter : MonoBehaviourPun
{
    
    
    Examinable Examinable;
    TextMeshProUGUI HelpText;

    GameObject DropPoint;

    private LocalizedString PressToActivateString;
    
    // Start is called before the first frame update
    void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();

        PressToActivateString = new LocalizedString("Game", "press_to_activate");
    }
    
    // Update is called once per frame
    void Update()
    {
        // The prompt text is rewritten every frame while the player is looking.
        if (Examinable.IsLooking)
        {
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PressToActivateString);
            if (GameInputManager.GetKeyDown(GameInputManager.USE))
            {
                Press();
            }
        }
            
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public void Press()
    {
        // Fallback for when SetDropPointRPC has not run on this client.
        if (DropPoint == null)
        {
            DropPoint = FindObjectOfType<WizardMazePuzzleSpawner>().StartingRoom.DropPoint;
        }
        
        CharacterController Controller = PhotonPlayerManager.LocalPlayerInstance.GetComponent<CharacterController>();
        // The CharacterController is disabled around the move because an enabled controller can
        // override a transform position set directly.
        Controller.enabled = false;

        Controller.transform.position = DropPoint.transform.position;
        
        Controller.enabled = true;
    }

    public void SetDropPoint(MazeRoom startingArea)
    {
        photonView.RPC("SetDropPointRPC", RpcTarget.AllBuffered, startingArea.photonView.ViewID);
    }

    [PunRPC]
    public void SetDropPointRPC(int viewId)
    {
        // Resolves the view ID to the MazeRoom and keeps only its drop point.
        DropPoint = PhotonNetwork.GetPhotonView(viewId).GetComponent<MazeRoom>().DropPoint;
    }
}
