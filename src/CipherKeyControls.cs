/*
 * Turns player input into cipher-wheel actions while the cipher panel is active. Left and right
 * pick the previous or next wheel. Forwards and backwards turn the active wheel by -1 or +1 on
 * every frame they are held. Holding USE calls TryOpen every frame, and releasing it calls
 * StopShaking. OnEnable fills an English control guide from the current key bindings.
 */
using Lockpicking;
using System.Collections;
using TMPro;
using UnityEngine;

public class CipherKeyControls : MonoBehaviour
{
    public Cipher Cipher;
    public TextMeshProUGUI ControlHelpText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Cipher.gameObject.activeSelf)
        {
           if(GameInputManager.GetKeyDown(GameInputManager.MOVE_LEFT))
            {
                Cipher.SelectWheel(Cipher.PrevWheelIndex);
            }

            if(GameInputManager.GetKeyDown(GameInputManager.MOVE_RIGHT))
            {
                Cipher.SelectWheel(Cipher.NextWheelIndex);
            }

            if (GameInputManager.GetKeyHeld(GameInputManager.MOVE_FORWARDS))
            {
                Cipher.MoveActiveWheel(-1);
            }

            if (GameInputManager.GetKeyHeld(GameInputManager.MOVE_BACKWARDS))
            {
                Cipher.MoveActiveWheel(1);
            }

            // Escape is read straight from Unity input rather than through GameInputManager.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StartCoroutine(Close());
            }
            
            if (GameInputManager.GetKeyHeld(GameInputManager.USE))
            {
                Cipher.TryOpen();
            }
            
            if (GameInputManager.GetKeyUp(GameInputManager.USE))
            {
                Cipher.StopShaking();
            }
        }
    }

    private void OnEnable()
    {
        // The guide is built only if input bindings are initialized when the panel is enabled;
        // otherwise ControlHelpText keeps its previous text until the next enable.
        if(GameInputManager.Initialized)
        {
            SetupHelpText();
        }
    }

    private IEnumerator Close()
    {
        // Hiding the Cipher object ends input handling, since Update acts only while that object
        // is active.
        Cipher.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
    }

    private void SetupHelpText()
    {
        string UnlocalisedHelpString = "";

        UnlocalisedHelpString += "Press " + GameInputManager.GetKeyName(GameInputManager.MOVE_LEFT) + " and " + GameInputManager.GetKeyName(GameInputManager.MOVE_RIGHT) + " to select a row";
        UnlocalisedHelpString += "\n";
        UnlocalisedHelpString += "Press " + GameInputManager.GetKeyName(GameInputManager.MOVE_FORWARDS) + " and " + GameInputManager.GetKeyName(GameInputManager.MOVE_BACKWARDS) + " to scroll";
        UnlocalisedHelpString += "\n";
        UnlocalisedHelpString += "Press " + GameInputManager.GetKeyName(GameInputManager.USE) + " to try opening";
        UnlocalisedHelpString += "\n";

        UnlocalisedHelpString += "Press " + GameInputManager.GetKeyName(GameInputManager.ESCAPE) + " to exit";

        ControlHelpText.text = UnlocalisedHelpString;

    }
}
