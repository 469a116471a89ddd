/*
 * Drives one lockpickable lock: while the player looks at it a help prompt is shown, and holding a
 * lockpick and pressing Use copies this lock's angle into the shared keyhole and opens the
 * lockpick view. Opened, Unlocking and the angle are set through RPCs so all clients agree, and
 * opening informs LockpickPuzzle, which acts once every lock is open.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

public class Lock : MonoBehaviourPun
{
    public bool Opened = false;
    private PuzzleHolder PuzzleHolder;
    private ItemHolder ItemHolder;
    private Examinable Examinable;
    private TextMeshProUGUI HelpText;
    private LockpickPuzzle LockpickPuzzle;

    private LocalizedString LockedString;
    private LocalizedString UnlockedString;
    private LocalizedString UnlockString;

    private float LockAngle;
    private bool Unlocking;
    
    void Start()
    {
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();
        ItemHolder = FindObjectOfType<ItemHolder>();
        Examinable = GetComponent<Examinable>();
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        LockpickPuzzle = FindObjectOfType<LockpickPuzzle>();

        LockedString = new LocalizedString("Game", "lock_locked");
        UnlockedString = new LocalizedString("Game", "lock_unlocked");
        UnlockString = new LocalizedString("Game", "lock_unlock");
    }

    void Update()
    {
        if (Examinable.IsLooking)
        {
            SetText();
            // Unlocking blocks a second start while the keyhole is in use for this lock;
            // LockpickKeyControls clears it on Escape.
            if (HasLockpick() && GameInputManager.GetKeyDown(GameInputManager.USE) && !Opened && !Unlocking)
            {
                PuzzleHolder.Keyhole.LockAngle = LockAngle;
                SetUnlocking(true);
                PuzzleHolder.ShowKeyhole(this);
            }

            // Returning here skips the clear below, so the prompt is rewritten every frame while
            // the lock is looked at.
            return;
        }
        
        // WasLooking lets the help text be blanked once, on the first frame after the player looks
        // away.
        if (Examinable.WasLooking)
        {
            HelpText.text = "";
            Examinable.WasLooking = false;
        }
    }

    public void Open()
    {
        if (ItemHolder.heldItem.GetComponent<Lockpick>() != null)
        {
            ItemHolder.DestroyFromInv(ItemHolder.heldItem);
        }
        else
        {
            Debug.LogError("Somehow we are not holding a lockpick but opened the lock??");
        }
        photonView.RPC("OpenRPC", RpcTarget.All);
    }

    [PunRPC]
    public void OpenRPC()
    {
        Opened = true;
        LockpickPuzzle.LockOpened();
        
        // Only a client whose visible keyhole is working on this lock closes it, one second after
        // opening.
        if (PuzzleHolder.Keyhole.gameObject.activeSelf && PuzzleHolder.Keyhole.OpeningLock == this)
        {
            StartCoroutine(DelayClosing());
        }
    }

    public void SetUnlocking(bool isUnlocking)
    {
        photonView.RPC("SetUnlockingRPC", RpcTarget.All, isUnlocking);
    }

    [PunRPC]
    public void SetUnlockingRPC(bool isUnlocking)
    {
        Unlocking = isUnlocking;
    }

    public IEnumerator DelayClosing()
    {
        yield return new WaitForSeconds(1f);
        PuzzleHolder.Keyhole.gameObject.SetActive(false);
    }

    private void SetText()
    {
        // Priority: unlocked text, then a blank while the keyhole view is shown, then the Use
        // prompt with the bound key when a lockpick is held, otherwise the locked text.
        if (Opened)
        {  
            HelpText.text = UnlockedString.GetLocalizedString();
            return;
        }
        
        if (PuzzleHolder.Keyhole.gameObject.activeSelf)
        {
            HelpText.text = "";
            return;
        }
        
        if (HasLockpick())
        {
            HelpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, UnlockString);
            return;
        }

        HelpText.text = LockedString.GetLocalizedString();
    }

    private bool HasLockpick()
    {
        // Unity converts the GetComponent result to bool, true when the held item has a Lockpick.
        return ItemHolder.heldItem != null && ItemHolder.heldItem.GetComponent<Lockpick>();
    }

    public void SetLockAngle(float angle)
    {
        // AllBuffered keeps the call in the room so players joining later also receive this lock's
        // angle.
        photonView.RPC("SetLockAngleRPC", RpcTarget.AllBuffered, angle);
    }

    [PunRPC]
    public void SetLockAngleRPC(float angle)
    {
        LockAngle = angle;
    }

}
