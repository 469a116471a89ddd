/*
 * Runs a chest that shows a localized description once opened. The description key and cipher flag
 * arrive through buffered RPCs, so later joiners get them too. While the chest is looked at and
 * closed, a cipher chest opens when the shared cipher reports open, and USE shows the cipher
 * panel. A plain chest opens on USE. Opening goes through OpenRPC on all clients, which animates
 * the lid, frees the exit and adds puzzle score once per client.
 */
using TMPro;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Localization;

public class DescriptionOnlyChest : MonoBehaviourPun
{

    private TextMeshProUGUI HelpText;
    private Animator animator;
    private Examinable Examinable;
    public bool Opened = false;
    private bool IsCipher = false;
    private PuzzleHolder PuzzleHolder;
    private LocalizedString DescriptionString;
    private LocalizedString OpenChestString;
    private LocalizedString ExamineLockString;
    private GameScoreManager GameScoreManager;
    private ExitGame ExitGame;

    // Start is called before the first frame update
    void Start()
    {

        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        animator = gameObject.GetComponentInChildren<Animator>();
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();

        
        OpenChestString = new LocalizedString("Game", "press_to_open");
        ExamineLockString = new LocalizedString("Game", "examine_lock");

        GameScoreManager = FindObjectOfType<GameScoreManager>();
        ExitGame = FindObjectOfType<ExitGame>();
    }

    // Update is called once per frame
    void Update()
    {
        // ExitGame may be absent at Start, so it is looked up again each frame until found,
        // because OpenRPC needs it.
        if (ExitGame == null)
        {
            ExitGame = FindObjectOfType<ExitGame>();
        }
        if(Examinable.IsLooking)
        {
            if (!Opened)
            {
                if(IsCipher)
                {
                    CheckCipher();
                } else {
                    CheckNoneCipher();
                }
                
            }
            else
            {
                // SetDescription must have run before the open chest is looked at, since
                // DescriptionString is created only by SetDescriptionRPC.
                HelpText.text = DescriptionString.GetLocalizedString();
            }
        }

        // This is a separate if rather than an else, so it runs whenever WasLooking is set, even
        // in a frame where IsLooking is also true.
        if(Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }

    }

    private void CheckNoneCipher() 
    {
        HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, OpenChestString);
        
        if(GameInputManager.GetKeyDown(GameInputManager.USE))
        {
            Open();
        }

            
    }

    private void CheckCipher()
    {
        // The cipher is polled only while this chest is looked at. Until OpenRPC arrives, Open is
        // sent every such frame, and the Opened guard absorbs the repeats.
        if (PuzzleHolder.Cipher.isOpen)
        {
            Open();
        }

        HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, ExamineLockString);
        
        if(GameInputManager.GetKeyDown(GameInputManager.USE))
        {
            PuzzleHolder.ShowCipher();
        }
    }

    [PunRPC]
    public void Open()
    {
        // Open is itself marked as an RPC but only forwards to OpenRPC on all clients.
        photonView.RPC("OpenRPC", RpcTarget.All);
    }

    public void SetDescription(string key)
    {
        photonView.RPC("SetDescriptionRPC", RpcTarget.AllBuffered, key);
    }

    public void SetCipher()
    {
        photonView.RPC("SetCipherRPC", RpcTarget.AllBuffered);
    }

    [PunRPC]
    public void SetCipherRPC()
    {
        IsCipher = true;
    }

    [PunRPC]
    public void SetDescriptionRPC(string key)
    {
        DescriptionString = new LocalizedString("Game", key);
    }

    [PunRPC]
    public void OpenRPC()
    {
        if(!Opened)
        {
            Opened = true;
            animator.SetBool("openLid", true);
            ExitGame.SetExitAvailable();
            GameScoreManager.AddPuzzleScore();
        }
    }


}
