/*
 * Turns held keys into the keyhole's pressure inputs while the lockpick view is active, and writes
 * a controls hint from the current bindings each time this component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Lockpicking;
using TMPro;
using UnityEngine;

public class LockpickKeyControls : MonoBehaviour
{
    public Keyhole Keyhole;
    public TextMeshProUGUI ControlHelpText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Pressures reset to 0 every frame so they last only while keys are held; with left and
        // right both held, right is checked last and wins with 1.
        Keyhole.openPressure = 0f;
        Keyhole.lockpickPressure = 0f;
        if (Keyhole.gameObject.activeSelf)
        {
            if (GameInputManager.GetKeyHeld(GameInputManager.MOVE_LEFT))
            {
                Keyhole.lockpickPressure = -1f;
            }
            
            if (GameInputManager.GetKeyHeld(GameInputManager.MOVE_RIGHT))
            {
                Keyhole.lockpickPressure = 1f;
            }            
            
            if (GameInputManager.GetKeyHeld(GameInputManager.USE))
            {
                Keyhole.openPressure = 1f;
            }
            
            // Escape is read directly, not through the bindings; it hides the keyhole and clears
            // the lock's Unlocking flag so the lock can be started again.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(Close());
                if (Keyhole.OpeningLock != null)
                {
                    Keyhole.OpeningLock.SetUnlocking(false);
                }
            }
        }
    }

    void OnEnable()
    {
        // GetKeyName needs the binding dictionary, which exists only once GameInputManager has
        // initialized.
        if(GameInputManager.Initialized)
        {
            SetupHelpText();
        }
    }

    IEnumerator Close()
    {
        Keyhole.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
    }

    private void SetupHelpText()
    {
        var helpText = "";
        // With default bindings the first line reads "Press A and D to rotate the lockpick."
        helpText += "Press " + GameInputManager.GetKeyName(GameInputManager.MOVE_LEFT) + " and " + GameInputManager.GetKeyName(GameInputManager.MOVE_RIGHT) + " to rotate the lockpick.";

        helpText += "\n";
        helpText += "Press " + GameInputManager.GetKeyName(GameInputManager.USE) + " to try turning.";

        helpText += "\n";
        helpText += "The lock will turn at the correct position.";
        ControlHelpText.text = helpText;
    }
}
