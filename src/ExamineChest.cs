/*
 * Runs a chest that other code opens through Open. Until then it shows an English open prompt with
 * the USE key name, and afterwards a localized description, whose key is sent with a buffered RPC
 * so later joiners get it. Opening only sets the flag and the lid animation on every client, with
 * no score or exit change.
 */
using TMPro;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;

public class ExamineChest : MonoBehaviourPun
{

    private TextMeshProUGUI HelpText;
    private Animator Animator;
    private Examinable Examinable;
    public bool Opened = false;
    private LocalizedString DescriptionString;

    // Start is called before the first frame update
    void Start()
    {

        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Animator = gameObject.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Examinable.IsLooking)
        {
            if (!Opened)
            {
                // With USE bound to E, this reads Press [E] to open.
                HelpText.text = "Press [" + GameInputManager.GetKeyName(GameInputManager.USE) + "] to open";
            }
            else
            {
                HelpText.text = DescriptionString.GetLocalizedString();
            }
        } else if(Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }

    }

    public void Open()
    {
        photonView.RPC("OpenRPC", RpcTarget.All);
    }

    public void SetText(string key)
    {
        // SetText must run before the opened chest is looked at, since the description is created
        // only by the SetDescription RPC.
        photonView.RPC("SetDescription", RpcTarget.AllBuffered, key);
    }

    [PunRPC]
    public void OpenRPC()
    {
        Opened = true;
        Animator.SetBool("openLid", true);
    }

    [PunRPC]
    public void SetDescription(string key)
    {
        DescriptionString = new LocalizedString("Game", key);
    }
}
