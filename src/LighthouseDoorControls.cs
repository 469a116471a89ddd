/*
 * Checks a lighthouse door code entered on a set of buttons. Buttons are marked correct through a
 * buffered RPC, and on confirm the pressed set must match the correct set exactly. A match unlocks
 * and opens the door and starts the rock monster's self-destruct. A mismatch reports the last
 * presser to the rock monster and starts a timer; when it runs out, Update restores every button
 * and frees the collider. The blocking collider is enabled on every confirm.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using PW.Input;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class LighthouseDoorControls : MonoBehaviourPun
{
    public AudioClip PressButtonClip;
    public AudioClip ResetButtonClip;
    public BoxCollider BlockingCollider;
    public OpenDoor Door;
    public RockMonster RockMonster;
    public float ResetTime = 5f;
    /// <summary>
    /// ConfirmPressed zeroes this before a reset starts, so the starting value has no effect.
    /// </summary>
    private float CurrentResetTime = 5f;
    /// <summary>
    /// Passed to the rock monster on a wrong code; it stays -100 if nothing assigns it.
    /// </summary>
    public int LastPressedBy = -100;
    private bool Resetting;
    public LightHouseDoorButton[] Buttons;
    private AudioSource AudioSource;
    private TextMeshProUGUI HelpText;
    private void Awake()
    {
        AudioSource = GetComponent<AudioSource>();
        // Replaces any array assigned in the inspector, so only child buttons take part.
        Buttons = GetComponentsInChildren<LightHouseDoorButton>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        if (Resetting)
        {
            CurrentResetTime += Time.deltaTime;
            // With ResetTime 5, for example, the buttons reset on the first frame more than 5
            // seconds after the wrong confirm.
            if (CurrentResetTime > ResetTime)
            {
                Resetting = false;
                foreach (var button in Buttons)
                {
                    button.ResetColor();
                    button.ResetPosition();
                }
                // Lets the buttons be used again once they are reset.
                BlockingCollider.enabled = false;
            }
        }
    }

    public void PlayPressed()
    {
        AudioSource.PlayOneShot(PressButtonClip);
    }

    public void PlayReset()
    {
        AudioSource.PlayOneShot(ResetButtonClip);
    }

    public void ConfirmPressed()
    {
        var isCorrect = true;
        foreach(var buttonState in Buttons)
        {
            // A button fails when its pressed state differs from its correct flag, either a missed
            // correct button or a pressed wrong one. With four correct buttons, pressing exactly
            // those four passes, but pressing a fifth as well fails.
            if((!buttonState.isCorrect && buttonState.pressed) || (buttonState.isCorrect && !buttonState.pressed))
            {
                isCorrect = false;
                break;
            }
        }
        SetCompleteButtonColours(isCorrect);
        if (!isCorrect)
        {
            CurrentResetTime = 0f;
            Resetting = true;
            RockMonster.WrongCodeInput(LastPressedBy);
        }
        else
        {
            Door.UnlockDoor();
            Door.ToggleDoor();
            RockMonster.ActivateSelfDestruct();
        }
        BlockingCollider.enabled = true;
        HelpText.text = "";
    }

    public void SetCorrectButton(string name)
    {
        photonView.RPC(nameof(SetCorrectButtonRPC), RpcTarget.AllBuffered, name);
    }

    [PunRPC]
    public void SetCorrectButtonRPC(string name)
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            LightHouseDoorButton buttonState = Buttons[i];
            if (buttonState.ClueName == name)
            {
                buttonState.isCorrect = true;
                // Only the first button with a matching ClueName is marked.
                break;
            }
        }
    }

    private void SetCompleteButtonColours(bool correct)
    {
        Color col = correct ? Color.green : Color.red;
        foreach (var buttonState in Buttons)
        {
            buttonState.SetColor(col);
        }
    }
}
