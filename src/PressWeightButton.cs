/*
 * Drives the weight puzzle button. LookingAt shows a prompt for the current state and, on the use
 * key, sends a press to every client. Each client checks its own WeightButton and reports right or
 * wrong to RoomPrefab. Only a correct press sets complete, which stops further presses.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class PressWeightButton : MonoBehaviourPun
{
    public RoomPrefab RoomPrefab;
    
    private WeightButton WeightButton;
    
    private TextMeshProUGUI HelpText;

    /// <summary>
    /// Set per client in PressButtonRPC when that client's weight check succeeds.
    /// </summary>
    private bool complete;
    private void Start()
    {
        WeightButton = GetComponent<WeightButton>();
        
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }

    public void LookingAt()
    {
        if (complete)
        {
            HelpText.text = "The button has already been pressed";
        }
        else if (WeightButton.HasWeights())
        {
            HelpText.text = "Press [" + GameInputManager.GetKeyName(GameInputManager.USE) + "] to push button";
        }
        else
        {
            HelpText.text = "Some weights should probably be added";
        }
        
        // A completed button sends no more presses; this still runs with no weights on the button.
        if (!complete && GameInputManager.GetKeyDown(GameInputManager.USE))
        {
            // Unbuffered and sent to all clients, so each one runs the weight check against its
            // own WeightButton state.
            photonView.RPC("PressButtonRPC", RpcTarget.All);
        }
    }
    
    [PunRPC]
    public void PressButtonRPC()
    {
        // A wrong result leaves complete false, so the button can be pressed again after the room
        // resets.
        if (WeightButton.HasCorrectWeight())
        {
            complete = true;
            RoomPrefab.OnWeightPuzzleAnswer(true);
        }
        else
        {
            RoomPrefab.OnWeightPuzzleAnswer(false);
        }
    }
}
