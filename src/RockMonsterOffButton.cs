/*
 * Lets a player who looks at the button press it with the use key, which turns off the golem's
 * self-destruct. The press goes as an RPC to all clients. Each client then animates the button,
 * plays its sound, switches its glow from red to green and sets Pressed, after which only the
 * deactivated message is shown.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class RockMonsterOffButton : MonoBehaviourPun
{
    public RockMonster RockMonster;

    Animator Animator;
    Examinable Examinable;
    TextMeshProUGUI HelpText;
    Renderer InnerButtonRender;
    bool Pressed;
    public AudioClip PressButtonClip;
    AudioSource AudioSource;

    void Start()
    {
        InnerButtonRender = transform.Find("ButtonInner").GetComponent<Renderer>();
        Animator = GetComponentInChildren<Animator>();
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        InnerButtonRender.material.SetColor("_EmissionColor", Color.red);
        AudioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            if (Pressed)
            {
                HelpText.text = "The golem has been deactivated";
            }
            else
            {
                HelpText.text = "Press [" + GameInputManager.GetKeyName(GameInputManager.USE) + "] to press the button";

                if (GameInputManager.GetKeyDown(GameInputManager.USE))
                {
                    PressButton();
                }
            }
        }
        // WasLooking is cleared after the help text is emptied, so the text is reset once each
        // time the flag is raised.
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public virtual void PressButton()
    {
        this.photonView.RPC("PressButtonRPC", RpcTarget.All);
    }

    [PunRPC]
    public void PressButtonRPC()
    {
        Animator.SetTrigger("ButtonPressDown");
        AudioSource.PlayOneShot(PressButtonClip);
        InnerButtonRender.material.SetColor("_EmissionColor", Color.green);
        Pressed = true;
        RockMonster.DeactivateSelfDestruct();
    }
}
