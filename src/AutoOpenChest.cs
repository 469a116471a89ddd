/*
 * Runs a chest that opens only when other code calls Open. It writes the look-at prompt to the
 * shared help text and keeps its opened and looted flags in step on every client through Photon
 * RPCs. Opening plays the lid animation, marks the exit available and adds puzzle score once per
 * client. SetLooted later stops the pickup prompt from being written.
 */
using TMPro;
using Photon.Pun;
using UnityEngine;

using UnityEngine.Localization;


public class AutoOpenChest : MonoBehaviourPun
{

    private TextMeshProUGUI HelpText;
    private Animator animator;
    private ExitGame ExitGame;
    private Examinable Examinable;
    public bool opened = false;
    public bool looted = false;
    public Item Contains;
    public ChestItemContainer ChestItemContainer;
    private GameScoreManager GameScoreManager;
    private LocalizedString LockedString;
    private LocalizedString PickupString;

    // Start is called before the first frame update
    void Start()
    {

        Examinable = GetComponent<Examinable>();
        ExitGame = FindObjectOfType<ExitGame>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        animator = gameObject.GetComponentInChildren<Animator>();

        GameScoreManager = FindObjectOfType<GameScoreManager>();

        PickupString = new LocalizedString("Game", "pickup_item");
        LockedString = new LocalizedString("Game", "locked_chest");
    }

    // Update is called once per frame
    void Update()
    {
        if (Examinable.IsLooking)
        {

            if (!opened)
            {
                // The prompt is rewritten every frame while the chest is looked at, so a state
                // change shows at once.
                HelpText.text = LockedString.GetLocalizedString();
            }
            else if (!looted)
            {
                // Contains must be set once the chest is open and not looted, because its
                // localized name fills the itemName slot of the pickup text.
                var dict = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "itemName", Contains.itemNameString.GetLocalizedString() }
                };

                HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.PICKUP, PickupString, dict);
            }


        }
        else if (Examinable.WasLooking)
        {
            // Only the chest that was being looked at clears the shared help text, and it resets
            // WasLooking so the clear happens once.
            HelpText.text = "";
            Examinable.WasLooking = false;
        }

    }

    public void Open()
    {
        photonView.RPC("OpenRPC", RpcTarget.All);
    }

    [PunRPC]
    public void OpenRPC()
    {
        // The guard makes a repeated RPC harmless, so score and exit are applied once on each
        // client.
        if(!opened)
        {
            opened = true;
            animator.SetBool("openLid", true);
            ExitGame.SetExitAvailable();
            GameScoreManager.AddPuzzleScore();
        }
    }

    public void SetLooted()
    {
        photonView.RPC("SetLootedRPC", RpcTarget.All);
    }

    [PunRPC]
    public void SetLootedRPC()
    {
        looted = true;
    }
}
