/*
 * Lets the player type a room name and join it through MultiplayerRoomController.
 */
using Michsky.UI.Dark;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class JoinServerController : MonoBehaviour
{
    public TMP_InputField InputText;
    public Button ConnectButton;
    public Button CancelButton;
    public MultiplayerRoomController MultiplayerController;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Re-evaluated every frame, so Connect is clickable only while the field holds text.
        if(InputText.text.Length == 0)
        {
            ConnectButton.interactable = false;
        }
        else
        {
            ConnectButton.interactable = true;
        }
    }


    /// <summary>
    /// The buttons are disabled and re-enabled inside the same call, so they stay off only while
    /// JoinRoom runs.
    /// </summary>
    public void ConnectPressed()
    {
        ConnectButton.interactable = false;
        CancelButton.interactable = false;
        MultiplayerController.JoinRoom(InputText.text);
        ConnectButton.interactable = true;
        CancelButton.interactable = true;

    }
}
