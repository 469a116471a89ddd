/*
 * Runs a lockable chest whose contents, key Id and cipher flag come from Photon instantiation data
 * or SetContains. Start hides the contained item and parents it under the chest's item container.
 * The chest opens either when the shared cipher reports open or when a player presses USE with the
 * right key. Both paths broadcast the Open RPC, which on every client reveals the item, animates
 * the lid, frees the exit and adds puzzle score. While the player looks at the chest,
 * SetTextBasedOnItem writes the prompt, and looting is mirrored to all clients through
 * SetLootedRPC.
 */
using Lockpicking;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

public class ChestInteraction : MonoBehaviourPunCallbacks, IPunInstantiateMagicCallback
{

    /// <summary>
    /// Key Id: 0 means no key is needed, and a positive value must match the Id of a held Key.
    /// </summary>
    public int Id;
    private TextMeshProUGUI HelpText;
    private ExitGame ExitGame;
    private ItemHolder itemHolder;
    private Animator animator;
    public bool opened = false;
    public bool looted = false;
    public Item Contains;
    public ChestItemContainer ChestItemContainer;
    public bool isCipher;
    private PuzzleHolder PuzzleHolder;
    private Examinable Examinable;
    private GameScoreManager GameScoreManager;
    private LocalizedString OpenString;
    private LocalizedString OpenWithKeyString;
    private LocalizedString ExamineLockString;
    private LocalizedString LockedString;

    // Start is called before the first frame update
    void Start()
    {
        Examinable = GetComponent<Examinable>();
        ExitGame = FindObjectOfType<ExitGame>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();
        itemHolder = FindObjectOfType<ItemHolder>();
        animator = gameObject.GetComponentInChildren<Animator>();

        // Falls back to a child container when none was assigned in the inspector.
        if (ChestItemContainer == null)
        {
            ChestItemContainer = gameObject.GetComponentInChildren<ChestItemContainer>();
        }

        // Contains must already be set before Start runs, from the inspector, SetContains or
        // OnPhotonInstantiate.
        Contains.gameObject.SetActive(false);
        Contains.transform.SetParent(ChestItemContainer.transform, false);
        
        GameScoreManager = FindObjectOfType<GameScoreManager>();

        OpenString = new LocalizedString("Game", "press_to_open");
        OpenWithKeyString = new LocalizedString("Game", "open_with_key");
        ExamineLockString = new LocalizedString("Game", "examine_lock");
        LockedString = new LocalizedString("Game", "locked_chest");
    }

    // Update is called once per frame
    void Update()
    {
        // Every cipher chest reads the single Cipher held by PuzzleHolder. Each client that sees
        // it open keeps sending Open every frame until the RPC arrives and sets opened, and the
        // guard in Open absorbs the repeats.
        if(!opened && isCipher && PuzzleHolder.Cipher.isOpen)
        {
            photonView.RPC("Open", RpcTarget.All);
        }

        if (Examinable.IsLooking)
        {

            SetTextBasedOnItem();

            if(isCipher)
            {
                CheckCipherLock();
            } else {
                CheckOpening();
            }

        } else if(Examinable.WasLooking) {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }

    }
    
    private void CheckCipherLock()
    {
        if (GameInputManager.GetKeyDown(GameInputManager.USE))
        {
            PuzzleHolder.ShowCipher();
        }
    }
    
    private void CheckOpening()
    {
        if (GameInputManager.GetKeyDown(GameInputManager.USE) && HasCorrectKey() && !opened)
        {
            photonView.RPC("Open", RpcTarget.All);
        
            // Only keyed chests consume the held item, and only on the client that used it, since
            // that client's inventory holds the key.
            if(Id > 0){
                itemHolder.DestroyFromInv(itemHolder.heldItem);
            }
        }
    }
    
    [PunRPC]
    public void Open()
    {
        if(!opened)
        {
            opened = true;
            Contains.gameObject.SetActive(true);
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

    private void SetTextBasedOnItem()
    {
        
        if(!looted && opened)
        {
            return;
        }

        // A looted chest, or an open cipher panel, clears the prompt so nothing shows over the
        // panel.
        if(looted || PuzzleHolder.Cipher.gameObject.activeSelf)
        {
            HelpText.text = "";
            return;
        }
        
        // This branch checks only that some Key is held, not its Id. For a chest with Id 3 and a
        // held Key with Id 5, it shows the open-with-key prompt while HasCorrectKey returns false.
        if (!isCipher && itemHolder.heldItem 
            && itemHolder.heldItem.gameObject.GetComponent<Key>() != null)
        {
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, OpenWithKeyString);
            return;
        }
        
        if (isCipher)
        {
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, ExamineLockString);
        } else if(Id > 0){
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, LockedString);
        } else {
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, OpenString);
        }
    }

    private bool HasCorrectKey()
    {
        // A chest with Id 0 returns true at once with nothing held, while Id 2 needs a held Key
        // whose Id is also 2.
        if (Id == 0)
        {
            return true;
        }

        if (itemHolder.heldItem
            && itemHolder.heldItem.gameObject.GetComponent<Key>() != null
            && itemHolder.heldItem.gameObject.GetComponent<Key>().Id == Id)
        {
            return true;
        }

        return false;
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // Index 0 is the scene name of the item, looked up with GameObject.Find, so that item must
        // be active and findable by that name. Index 1 is the key Id and index 2 the cipher flag.
        var itemName = (string)info.photonView.InstantiationData[0];
        var keyId = (int)info.photonView.InstantiationData[1];
        isCipher = (bool)info.photonView.InstantiationData[2];

        SetContains(GameObject.Find(itemName).GetComponent<Item>(), keyId);
    }

    public void SetContains(Item item, int keyId)
    {
        Contains = item;
        Id = keyId;
    }

    /// <summary>
    /// Lets a sender overwrite the key Id on whichever clients it targets.
    /// </summary>
    [PunRPC]
    public void SetIdRPC(int id)
    {
        Id = id;
    }
}
