/*
 * Opens a door for a limited time when the button is pressed. Looking at the button shows a use
 * prompt, and pressing the use key sends PressButtonRPC to all clients. That RPC animates the
 * button, plays a sound, opens the door and may show a message. Each client counts its own timer
 * in Update. Once the difficulty's time passes, the client releases the button, which closes the
 * door. ToggleButton presses or releases it through an RPC.
 */
using Photon.Pun;
using PW.Input;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class OpenDoorTimeButton : MonoBehaviourPun
{
    public LocalizedString DoorOpenedSomewhereString;
    public AudioSource AudioSource;
    public AudioClip PressButtonClip;
    public AudioClip ResetButtonClip;
    public OpenDoor Door;
    public float TotalTimeEasy;
    public float TotalTimeNormal;
    public float TotalTimeHard;

    private Animator Animator;
    private Examinable Examinable;
    private TextMeshProUGUI HelpText;
    private float CurrentTime;
    private float TotalTime;
    /// <summary>
    /// The RPCs set this on every client, so each client times from when it received the press.
    /// </summary>
    public bool pressed;
    private LocalizedString PressButtonString;

    void Start()
    {
        AudioSource = GetComponent<AudioSource>();
        Animator = GetComponentInChildren<Animator>();
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        // Easy and medium each have their own time; any other difficulty uses the hard time.
        if(GameController.Difficulty == Difficulty.EASY)
            TotalTime = TotalTimeEasy;
        else if(GameController.Difficulty == Difficulty.MEDIUM)
            TotalTime = TotalTimeNormal;
        else
            TotalTime = TotalTimeHard;
        PressButtonString = new LocalizedString("Game", "press_button");
    }

    public virtual void Update()
    {
        if (Examinable.IsLooking)
        {
            if(!pressed)
                HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, PressButtonString);

            // The local pressed check stops repeat RPCs while the button is down.
            if (GameInputManager.GetKeyDown(GameInputManager.USE) && !pressed)
                photonView.RPC("PressButtonRPC", RpcTarget.All);
        }
        if (Examinable.WasLooking)
        {
            
            HelpText.text = "";
            Examinable.WasLooking = false;
        }

        if(pressed)
        {
            CurrentTime += Time.deltaTime;
            // With TotalTime 10, for example, the button releases on the first frame more than 10
            // seconds after the press.
            if(CurrentTime > TotalTime)
            {
                CurrentTime = 0;
                
                if (!Door.isOpen)
                    Door.DoOpen();

                // Releasing closes the door and lets the button be pressed again.
                ResetPosition();
            }
        }
    }

    public void ToggleButton()
    {
        photonView.RPC("ToggleButtonRPC", RpcTarget.All);
    }

    [PunRPC]
    public void ToggleButtonRPC()
    {
        if (pressed)
            ResetPosition();
        else
            PressButtonRPC();
    }

    [PunRPC]
    public void PressButtonRPC()
    {
        // A repeated press RPC does nothing while the button is already down.
        if(!pressed)
        {
            Animator.SetTrigger("ButtonPressDown");
            AudioSource.PlayOneShot(PressButtonClip);
            pressed = true;
            if(!Door.isOpen)
            {
                Door.DoOpen();
            }
            // The message shows only when a string was assigned in the inspector.
            if (!DoorOpenedSomewhereString.IsEmpty)
                HelpText.text = DoorOpenedSomewhereString.GetLocalizedString();
        }
    }

    public void ResetPosition()
    {
        // Releasing a button that is already up does nothing, so the door isn't closed again and
        // the sound doesn't replay.
        if(pressed)
        {
            Animator.SetTrigger("ButtonPressUp");
            AudioSource.PlayOneShot(ResetButtonClip);
            pressed = false;
            Door.CloseDoor();
        }
    }
}
