/*
 * Base class for a one-shot button. While it is looked at, Update shows a prompt and, on the use
 * key, sends a press to every client. Each client plays the animation and sound, latches pressed,
 * and runs the subclass's DoPressedAction. After that, the prompt says the button is already
 * pressed. When the look ends, the help text is cleared once.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public abstract class TriggerButton : MonoBehaviourPun
{
    public AudioClip PressButtonClip;
    public AudioClip ResetButtonClip;

    private Examinable Examinable;
    private TextMeshProUGUI HelpText;

    /// <summary>
    /// Per-client latch set in PressButtonRPC; it is never cleared here.
    /// </summary>
    private bool pressed;

    private Animator Animator;
    private AudioSource AudioSource;
    
    private void Start()
    {
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Animator = GetComponentInChildren<Animator>();
        AudioSource = GetComponent<AudioSource>();
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking)
        {
            if (!pressed)
            {
                HelpText.text = "Press [" + GameInputManager.GetKeyName(GameInputManager.USE) + "] to press button";
                
                if (GameInputManager.GetKeyDown(GameInputManager.USE) && !pressed)
                {
                    // Unbuffered RpcTarget.All, so players who join after the press do not receive
                    // it.
                    photonView.RPC("PressButtonRPC", RpcTarget.All);
                }
            }
            else
            {
                HelpText.text = "The button is already pressed.";
            }
        }
        else if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    [PunRPC]
    public virtual void PressButtonRPC()
    {
        // The guard means two presses arriving close together trigger the action only once on each
        // client.
        if (!pressed)
        {
            Animator.SetTrigger("ButtonPressDown");
            AudioSource.PlayOneShot(PressButtonClip);
            pressed = true;
            DoPressedAction();
        }
    }

    /// <summary>
    /// Runs once per client, on the first press that client receives.
    /// </summary>
    public abstract void DoPressedAction();
}
