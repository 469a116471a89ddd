/*
 * Handles one of the lighthouse door's push buttons, and shares its behaviour with the confirm
 * button through virtual methods. Update counts how many buttons in LighthouseDoorControls are
 * down. A player may press this one only while fewer than four are pressed, or release it if it is
 * down. Toggles reach every client by RPC, which flips the state, plays the animation and sound,
 * and recolours the button.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class LightHouseDoorButton : MonoBehaviourPun
{

    public bool pressed, isCorrect;
    public string ClueName;


    private Animator Animator;
    public LighthouseDoorControls LighthouseDoorControls;
    protected Examinable Examinable;
    protected TMPro.TextMeshProUGUI HelpText;
    private Renderer InnerButtonRender;
    private LocalizedString ResetString;
    protected LocalizedString PressString;
    protected LocalizedString CannotPressString;

    // Start is called before the first frame update
    public virtual void Start()
    {
        InnerButtonRender = transform.Find("ButtonInner").GetComponent<Renderer>();
        Animator = GetComponentInChildren<Animator>();
        Examinable = GetComponent<Examinable>();
        LighthouseDoorControls = GetComponentInParent<LighthouseDoorControls>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TMPro.TextMeshProUGUI>();
        // Blue emission marks an unpressed button and yellow a pressed one.
        InnerButtonRender.material.SetColor("_EmissionColor", Color.blue);

        ResetString = new LocalizedString("Game", "reset_button");
        PressString = new LocalizedString("Game", "press_button");
        CannotPressString = new LocalizedString("Game", "cannot_press_button");
    }

    // Update is called once per frame
    public virtual void Update()
    {
        int totalPressed = 0;

        foreach (LightHouseDoorButton button in LighthouseDoorControls.Buttons) {
            if (button.pressed) {
                totalPressed++;
            }
        }

        if (Examinable.IsLooking)
        {
            if (pressed)
            {
                HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, ResetString);
            }
            else if (totalPressed < 4)
            {
                HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PressString);
            } else
            {
                HelpText.text = CannotPressString.GetLocalizedString();
            }

            if (GameInputManager.GetKeyDown(GameInputManager.USE))
            {
                // With four buttons down, an unpressed button ignores the key, but a pressed one
                // can still be released; going from 4 down to 3 reopens the others.
                if (pressed || totalPressed < 4)
                {
                    ToggleButton();
                }
            }
        }
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public virtual void ToggleButton()
    {
        // RpcTarget.All is not buffered, so players who join later do not replay the toggle.
        photonView.RPC("ToggleButtonRPC", RpcTarget.All);
    }

    [PunRPC]
    public void ToggleButtonRPC()
    {
        if (!pressed)
        {
            Animator.SetTrigger("ButtonPressDown");
            LighthouseDoorControls.PlayPressed();
            ButtonPressed();

        }
        else
        {
            Animator.SetTrigger("ButtonPressUp");
            LighthouseDoorControls.PlayReset();
            SetColor(Color.blue);
        }

        // The flip comes after ButtonPressed, so overrides still see pressed as false.
        pressed = !pressed;
    }

    public void ResetPosition()
    {
        // Runs locally and leaves the colour as it is; ResetColor restores blue separately.
        if (pressed)
        {
            Animator.SetTrigger("ButtonPressUp");
            LighthouseDoorControls.PlayReset();
            pressed = !pressed;
        }
    }

    public virtual void ButtonPressed()
    {
        SetColor(Color.yellow);
    }

    public void ResetColor()
    {
        SetColor(Color.blue);

    }

    public void SetColor(Color colour)
    {
        // Accessing material gives this renderer its own material instance, so other buttons
        // sharing the material keep their colour.
        InnerButtonRender.material.SetColor("_EmissionColor", colour);
    }

}
