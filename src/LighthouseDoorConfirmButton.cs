/*
 * A confirm variant of the door button that can be pressed only when exactly four buttons are
 * down, and that stays locked once pressed. Pressing first tells every client which player pressed
 * it, then toggles it. Its press reports to LighthouseDoorControls instead of turning the button
 * yellow.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class LighthouseDoorConfirmButton : LightHouseDoorButton
{
    public override void Start()
    {
        base.Start();
        LighthouseDoorControls = GetComponentInParent<LighthouseDoorControls>();
    }

    // Update is called once per frame
    public override void Update()
    {
        // Once pressed, the button ignores input and stops updating the help text.
        if (pressed)
        {
            return;
        }

        int totalPressed = 0;

        foreach (LightHouseDoorButton button in LighthouseDoorControls.Buttons)
        {
            if (button.pressed)
            {
                totalPressed++;
            }
        }

        if (Examinable.IsLooking)
        {
            if (totalPressed < 4)
            {
                HelpText.text = CannotPressString.GetLocalizedString();
            }
            else if (totalPressed == 4)
            {
                HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PressString);
            }

            if (GameInputManager.GetKeyDown(GameInputManager.USE) && totalPressed == 4)
            {
                
                ToggleButton();
            }
        }
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public override void ToggleButton()
    {
        // The ID comes from the local player's PlayerStatusHandler view. It is sent before the
        // toggle RPC on the same view, so LastPressedBy is set before ConfirmPressed runs.
        int activatorID = PhotonPlayerManager.LocalPlayerInstance.GetComponent<PlayerStatusHandler>().photonView.ViewID;

        photonView.RPC("SetLastPressedBy", RpcTarget.All, activatorID);

        base.ToggleButton();
    }

    [PunRPC]
    public void SetLastPressedBy(int pressedBy)
    {
        LighthouseDoorControls.LastPressedBy = pressedBy;
    }

    public override void ButtonPressed()
    {
        LighthouseDoorControls.ConfirmPressed();
    }

}
