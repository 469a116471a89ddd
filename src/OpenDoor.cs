/*
 * Runs a networked door that players can open and close, unlock with a matching key and barricade
 * from its inner side; a demon forces it open on contact. Update works only while the door or its
 * barricade outline is, or was just, looked at. It reads the held item, writes the shared help
 * text and turns input into Photon RPCs sent to all clients. Those RPCs play sounds and change
 * isOpen, isLocked and isBarricaded. Opening and closing are coroutines that rotate the door
 * around a pivot until an Euler angle passes a limit, then snap it. StopDoorAnims stops both so
 * only one runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Photon.Pun;
using UnityEngine.Localization;
using System;

public class OpenDoor : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// doorObj is the moving mesh and pivot is the point it turns around. If either is missing,
    /// Awake logs a warning and skips recording the start angle and position.
    /// </summary>
    [SerializeField] public GameObject doorObj, pivot;
    [SerializeField] public bool isBackwards;
    /// <summary>
    /// openSpeed is in degrees per second, applied through RotateAround with Time.deltaTime.
    /// targetAngle is the Euler angle the door snaps to after opening. In Z mode, a value above 180
    /// makes it swing the other way.
    /// </summary>
    [SerializeField] public float openSpeed = 100f, targetAngle = 90f;
    /// <summary>
    /// Holds the starting X angle in X mode and the starting Y angle in the other two modes. Both
    /// coroutines treat it as the closed angle.
    /// </summary>
    [SerializeField] private float startY;
    [SerializeField] public DoorOpenMethod doorOpenType;
    ItemHolder itemHolder;
    /// <summary>
    /// Recomputed each watched frame by comparing the held Key's Id with KeyId.
    /// </summary>
    bool holdingRightKey;
    public bool holdingAbarricade;
    Examinable Examinable;

    public bool isLocked;
    public GameObject Barricade;
    public Barricade BarricadeItem;
    public bool isBarricaded;

    [SerializeField] public AudioSource audioSource;
    [SerializeField] public AudioClip doorOpenSound;
    [SerializeField] public AudioClip doorCloseSound, doorUnlockSound, doorBarricadeSound;

    public bool isOpen;
    public bool isTesting;

    public Transform Entry;
    public Transform Exit;
    
    /// <summary>
    /// True while a coroutine is turning the door. Barricading is refused while either this or
    /// isClosing is set.
    /// </summary>
    public bool isOpening;
    bool isClosing;

    /// <summary>
    /// Read only by CalcSpeedRamp2. It gives 0.3 at both ends of the swing and 1 at the midpoint.
    /// </summary>
    [SerializeField] public AnimationCurve speedCurve = new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(0.1f, 0.3f), new Keyframe(0.5f, 1f), new Keyframe(0.9f, 0.3f), new Keyframe(1f, 0.3f));
    Vector3 startPos;

    TextMeshProUGUI helpText;
    /// <summary>
    /// Set and cleared by a Demon-tagged collider entering and leaving the trigger. While it is
    /// set, the USE key does nothing and the open and close prompts are withheld.
    /// </summary>
    public bool isBlockedByDemon;
    /// <summary>
    /// The Key.Id that a held key must match to unlock the door. LockDoorRPC overwrites it.
    /// </summary>
    public int KeyId = 0;
    HoldToActivate HoldToActivate;
    /// <summary>
    /// True only in the frame ITEM_PRIMARY is released. It is passed to
    /// HoldToActivate.CheckKeyHolding on the next check.
    /// </summary>
    bool WasHolding;

    /// <summary>
    /// These form a preview barricade at the door. Its outline, renderer and collider are switched
    /// together from IsBarricadeOutlineEnabled each watched frame.
    /// </summary>
    public Examinable BarricadeOutline;
    public Outline BarricadeOutlineOutline;
    public MeshRenderer BarricadeOutlineMeshRenderer;
    public MeshCollider BarricadeOutlineCollider;
    public InsideOfDoor InsideOfDoor;

    /// <summary>
    /// Built in Start from the "Game" table and resolved whenever a prompt is shown.
    /// </summary>
    LocalizedString OpenDoorString, CloseDoorString, DoorStuckString, UnlockDoorString, WrongKeyDoorString, DoorLockedString, BarricadeDurabilityString, BarricadeDoorString;

    void Awake()
    {
        if (doorObj == null)
        {
            Debug.LogWarning("Door Object not set!");
            return;
        }

        if (pivot == null)
        {
            Debug.LogWarning("Pivot Object not set!");
            return;
        }
        
        // Records the closed angle before any movement. X mode reads euler x, while the Z and Y
        // modes both read euler y.
        if (doorOpenType == DoorOpenMethod.X_Mode)
        {
            startY = doorObj.transform.localRotation.eulerAngles.x;
            if (isTesting)
                Debug.Log("start X: " + startY);
        }
        else if (doorOpenType == DoorOpenMethod.Z_Mode)
        {
            startY = doorObj.transform.localRotation.eulerAngles.y;
            if (isTesting)
                Debug.Log("start Z: " + startY);
        }
        else if (doorOpenType == DoorOpenMethod.Y_Mode)
        {
            startY = doorObj.transform.localRotation.eulerAngles.y;
            if (isTesting)
                Debug.Log("start Y: " + startY);
        }

        // Saved so closing can restore the position that RotateAround shifts.
        startPos = doorObj.transform.localPosition;
    }

    void Start()
    {
        // The help text object is found even when inactive, and every door writes to this same
        // label.
        helpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Examinable = GetComponent<Examinable>();
        HoldToActivate = GetComponent<HoldToActivate>();

        itemHolder = FindObjectOfType<ItemHolder>();

        OpenDoorString = new LocalizedString("Game", "open_door");
        CloseDoorString = new LocalizedString("Game", "close_door");
        DoorStuckString = new LocalizedString("Game", "door_stuck");
        UnlockDoorString = new LocalizedString("Game", "unlock_door");
        WrongKeyDoorString = new LocalizedString("Game", "wrong_key_door");
        DoorLockedString = new LocalizedString("Game", "door_locked");
        BarricadeDurabilityString = new LocalizedString("Game", "barricade_durability");
        BarricadeDoorString = new LocalizedString("Game", "barricade_door");
    }

    void Update()
    {
        // Doors that are neither looked at nor just looked away from skip all work. The WasLooking
        // checks let one more frame run so the prompt is cleared at the end.
        if (!Examinable.IsLooking && !BarricadeOutline.IsLooking && !Examinable.WasLooking && !BarricadeOutline.WasLooking)
        {
            return;
        }

        // A key with a different Id sets holdingWrongKey for the prompt. A non-key item or empty
        // hands clear holdingRightKey.
        bool holdingWrongKey = false;

        // Check if the item being held is a key     
        if (itemHolder.heldItem != null)
        {
            var key = itemHolder.heldItem.GetComponent<Key>();
            if (key != null)
            {
                if (key.Id == KeyId)
                {
                    holdingRightKey = true;
                }
                else
                {
                    holdingRightKey = false;
                    holdingWrongKey = true;
                }
            }
            else
            {
                holdingRightKey = false;
            }
        }
        else
        {
            holdingRightKey = false;
        }

        if (itemHolder.heldItem != null && itemHolder.heldItem.GetComponent<Barricade>() != null)
        {
            holdingAbarricade = true;
        }
        else
        {
            holdingAbarricade = false;
        }

        if (Examinable.IsLooking)
        {
            ShowHelpText(holdingWrongKey);
        }

        // Runs after ShowHelpText, so when barricading is possible its prompt replaces the door
        // prompt.
        ShowBarricadeHelpText();

        bool outlineEnabled = IsBarricadeOutlineEnabled();
        BarricadeOutlineOutline.enabled = outlineEnabled;
        BarricadeOutlineMeshRenderer.enabled = outlineEnabled;
        BarricadeOutlineCollider.enabled = outlineEnabled;

        // Only this client's input sends the RPC. ToggleDoor then runs on every client, and each
        // copy flips according to its own isOpen.
        if ((GameInputManager.GetKeyDown(GameInputManager.USE)) && Examinable.IsLooking && !isLocked && !isBarricaded && !isBlockedByDemon)
        {
            Debug.Log($"I am interacting with a door: {gameObject.name}");
            photonView.RPC("ToggleDoor", RpcTarget.All);
        }

        // Unlocking needs ITEM_PRIMARY held as long as HoldToActivate requires, while looking at a
        // locked door with the matching key.
        if (GameInputManager.GetKeyHeld(GameInputManager.ITEM_PRIMARY) && Examinable.IsLooking && holdingRightKey && isLocked
            && HoldToActivate.CheckKeyHolding(WasHolding, GameInputManager.ITEM_PRIMARY))
        {
            photonView.RPC("LockDoorToggleRPC", RpcTarget.All);
        }

        // Looking away resets the hold progress.
        if (Examinable.WasLooking)
        {
            HoldToActivate.Reset();
        }

        // Releasing the key resets the hold and marks WasHolding for this frame only.
        if (GameInputManager.GetKeyUp(GameInputManager.ITEM_PRIMARY))
        {
            WasHolding = true;
            HoldToActivate.Reset();
        }
        else
        {
            WasHolding = false;
        }

        // Barricading needs the same hold, a barricade in hand and the player on the inner side.
        // The door must also be closed, still, and not already barricaded.
        if (GameInputManager.GetKeyHeld(GameInputManager.ITEM_PRIMARY) && BarricadeOutline.IsLooking && holdingAbarricade
        && InsideOfDoor.IsOnInsideOfDoor && !isClosing && !isOpening && !isBarricaded && !isOpen
            && HoldToActivate.CheckKeyHolding(WasHolding, GameInputManager.ITEM_PRIMARY))
        {
            AddBarricade();
        }

        // Clears the prompt on the first frame after looking away. It also resets both WasLooking
        // flags, so from the next frame the early return at the top applies.
        if (!Examinable.IsLooking)
        {
            if (Examinable.WasLooking || BarricadeOutline.WasLooking)
            {
                helpText.text = "";

                Examinable.WasLooking = false;
                BarricadeOutline.WasLooking = false;
            }
        }
    }

    /// <summary>
    /// The preview shows only under the same conditions as CanBarricade, except that looking at the
    /// door itself also counts and an existing barricade hides it.
    /// </summary>
    bool IsBarricadeOutlineEnabled()
    {
        return holdingAbarricade && !isOpen && !isBarricaded && InsideOfDoor.IsOnInsideOfDoor && !isClosing && !isOpening
            && (Examinable.IsLooking || BarricadeOutline.IsLooking);
    }

    void ShowBarricadeHelpText()
    {
        if (CanBarricade())
            helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.ITEM_PRIMARY, BarricadeDoorString);
    }

    /// <summary>
    /// Chooses one prompt by precedence: open door (close, or stuck if locked), then closed
    /// unlocked door (open), then locked door (unlock, wrong key or locked), then barricaded door
    /// (durability).
    /// </summary>
    void ShowHelpText(bool holdingWrongKey)
    {
        // An open door with a demon in its trigger is not offered for closing.
        if (isOpen && !isBlockedByDemon)
        {
            if (!isLocked)
                helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, CloseDoorString);
            else
                helpText.text = DoorStuckString.GetLocalizedString();
        }
        else if (!isLocked && !isBarricaded && !CanBarricade() && !isBlockedByDemon)
        {
            helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.USE, OpenDoorString);
        }
        else if (!isBarricaded && isLocked)
        {
            if (holdingRightKey)
                helpText.text = GameInputManager.GetLocalizedStringWithKeyInserted(GameInputManager.ITEM_PRIMARY, UnlockDoorString);
            else if (holdingWrongKey)
                helpText.text = WrongKeyDoorString.GetLocalizedString();
            else
                helpText.text = DoorLockedString.GetLocalizedString();
        }
        else if (isBarricaded)
        {
            // The durability is passed as the named argument "number" for the localized string to
            // format.
            var Arguments = new Dictionary<string, int>
            {
                { "number", BarricadeItem.durability },
            };

            helpText.text = BarricadeDurabilityString.GetLocalizedString(Arguments);
        }
    }

    bool CanBarricade()
    {
        return holdingAbarricade && BarricadeOutline.IsLooking && InsideOfDoor.IsOnInsideOfDoor && !isClosing && !isOpening && !isOpen;
    }

    /// <summary>
    /// A demon reaching a closed, unlocked, unbarricaded door opens it on all clients. At a
    /// barricaded door, the demon is handed the barricade it is hitting.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Demon")
        {
            isBlockedByDemon = true;
            if (!isLocked && !isBarricaded)
            {
                if (!isOpen)
                    photonView.RPC("DoOpen", RpcTarget.All);
            }
            else if (isBarricaded)
            {
                other.GetComponent<DemonMoveV2>().HittingBarricade = BarricadeItem;
            }
        }
    }
    /// <summary>
    /// Leaving clears the block but does not close the door.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Demon")
        {
            isBlockedByDemon = false;
        }
    }

    /// <summary>
    /// Chooses close or open from the local isOpen. It arrives here from the USE key on any client.
    /// </summary>
    [PunRPC]
    public void ToggleDoor()
    {
        if (isOpen)
        {
            CloseDoor();
        }
        else
        {
            DoOpen();
        }
    }

    /// <summary>
    /// Marked as an RPC so that a demon's contact can open the door on every client.
    /// </summary>
    [PunRPC]
    public void DoOpen()
    {
        audioSource.PlayOneShot(doorOpenSound);

        // Both coroutines are stopped first, so reversing mid-swing never leaves two of them
        // fighting over the rotation.
        StopDoorAnims();

        isOpening = true;
        isClosing = false;

        if (!isBackwards)
            StartCoroutine("ForwardDoor2");
        else
            StartCoroutine("ReverseDoor2");
        // isOpen flips at once, while isOpening stays true until the coroutine reaches its end.
        isOpen = true;
    }

    /// <summary>
    /// Not an RPC itself. It reaches other clients through ToggleDoor.
    /// </summary>
    public void CloseDoor()
    {
        audioSource.PlayOneShot(doorCloseSound);

        StopDoorAnims();

        isOpening = false;
        isClosing = true;

        if (!isBackwards)
            StartCoroutine("ReverseDoor2");
        else
            StartCoroutine("ForwardDoor2");
        // StartCoroutine runs the coroutine until its first yield, so it may already have set
        // isClosing. This line clears it, and the coroutine sets it again on its next step.
        isClosing = false;
        isOpen = false;
    }

    /// <summary>
    /// Runs only on the client holding the barricade. It tags the barricade with this door's view
    /// id and removes it from that player's inventory. It then sends the barricade's view id to all
    /// clients so each one attaches it.
    /// </summary>
    public void AddBarricade()
    {
        helpText.text = "";
        Barricade barricade = itemHolder.heldItem.GetComponent<Barricade>();
        barricade.SetAttachedTo(photonView.ViewID);
        Item item = itemHolder.heldItem;
        itemHolder.RemoveFromInv(item);

        BarricadeItem = barricade;

        photonView.RPC("BarricadeDoorRPC", RpcTarget.All, barricade.photonView.ViewID);
    }

    /// <summary>
    /// Gives the barricade back to the local player when Inventory.Count is below maxHeldItems,
    /// otherwise drops it. It then has all clients clear the barricade state.
    /// </summary>
    public void PlayerRemoveBarricade()
    {
        Barricade barricade = BarricadeItem;

        isBarricaded = false;

        BarricadeItem = null;

        helpText.text = "";

        if (itemHolder.Inventory.Count < itemHolder.maxHeldItems)
            itemHolder.PickItem(barricade.GetComponent<Item>());
        else
            barricade.GetComponent<Item>().DropItem(false);

        photonView.RPC("RemoveBarricadeRPC", RpcTarget.All);
    }

    /// <summary>
    /// Each client looks the barricade up by view id and attaches it to the door at the placeholder
    /// Barricade's position, rotation and scale. It then hides the outline so it can no longer be
    /// looked at.
    /// </summary>
    [PunRPC]
    public void BarricadeDoorRPC(int viewId)
    {
        audioSource.PlayOneShot(doorBarricadeSound);

        isBarricaded = true;

        Item item = PhotonNetwork.GetPhotonView(viewId).GetComponent<Item>();
        Barricade barricade = PhotonNetwork.GetPhotonView(viewId).GetComponent<Barricade>();

        item.Attach(transform, Barricade.transform.position, Barricade.transform.rotation, Barricade.transform.localScale);
        BarricadeItem = barricade;
        BarricadeOutline.gameObject.SetActive(false);
    }

    public void RemoveBarricade()
    {
        photonView.RPC("RemoveBarricadeRPC", RpcTarget.All);
    }

    /// <summary>
    /// Shows the outline again so another barricade can be placed.
    /// </summary>
    [PunRPC]
    public void RemoveBarricadeRPC()
    {
        audioSource.PlayOneShot(doorBarricadeSound);

        BarricadeOutline.gameObject.SetActive(true);
        isBarricaded = false;
        BarricadeItem = null;
        // If a demon is already in the trigger, an unlocked door swings open as soon as the
        // barricade is gone.
        if (isBlockedByDemon && !isLocked)
        {
            DoOpen();
        }
    }

    /// <summary>
    /// This only unlocks; locking goes through LockDoorRPC.
    /// </summary>
    [PunRPC]
    public void LockDoorToggleRPC()
    {
        audioSource.PlayOneShot(doorUnlockSound);

        isLocked = false;
    }

    /// <summary>
    /// AllViaServer has every client, this one included, run the RPC in the order the server relays
    /// it.
    /// </summary>
    public void UnlockDoor()
    {
        photonView.RPC("LockDoorToggleRPC", RpcTarget.AllViaServer);
    }

    /// <summary>
    /// Sets the lock and the required key id on all clients.
    /// </summary>
    public void LockDoor(int id)
    {
        photonView.RPC("LockDoorRPC", RpcTarget.AllViaServer, id);
    }

    [PunRPC]
    public void LockDoorRPC(int id)
    {
        isLocked = true;
        KeyId = id;
    }

    public void StopDoorAnims()
    {
        StopCoroutine("ForwardDoor2");
        StopCoroutine("ReverseDoor2");
    }

    /// <summary>
    /// Turns the door by openSpeed degrees per second each frame until its angle is within 1 degree
    /// of startY + targetAngle, then snaps that axis to targetAngle itself. For example, with
    /// startY 0, targetAngle 90 and openSpeed 100 at 60 fps, each frame adds about 1.67 degrees.
    /// The loop runs while the angle is below 89, which takes about 54 frames.
    /// </summary>
    IEnumerator ForwardDoor2()
    {
        if (doorOpenType == DoorOpenMethod.X_Mode)
        {
            while (doorObj.transform.localRotation.eulerAngles.x < startY + targetAngle - 1)
            {

                float speed = openSpeed;

                doorObj.transform.RotateAround(pivot.transform.position, Vector3.right, speed * Time.deltaTime);
                if (isTesting)
                    Debug.Log("Opening.. X: " + doorObj.transform.localRotation.eulerAngles.x.ToString("0.000"));
                isOpening = true;
                yield return null;

            }

            doorObj.transform.localEulerAngles = new Vector3(targetAngle, doorObj.transform.localEulerAngles.y, doorObj.transform.localEulerAngles.z);
        }
        else if (doorOpenType == DoorOpenMethod.Z_Mode)
        {
            // A targetAngle above 180 turns the door toward a wrapped angle with Vector3.down. For
            // example, with startY 0 and target 270 it runs while y exceeds 269. The y == 0 test
            // keeps it going on the first frame, when a closed door at 0 would otherwise fail that
            // check.
            bool negative = targetAngle > 180f;
            while ((!negative && (doorObj.transform.localRotation.eulerAngles.y == 0 || doorObj.transform.localRotation.eulerAngles.y < (startY + targetAngle) - 1f))
                || (negative && (doorObj.transform.localRotation.eulerAngles.y == 0 || doorObj.transform.localRotation.eulerAngles.y > (startY + targetAngle) - 1f)))
            {
                float speed = openSpeed;

                if (negative)
                    doorObj.transform.RotateAround(pivot.transform.position, Vector3.down, speed * Time.deltaTime);
                else
                    doorObj.transform.RotateAround(pivot.transform.position, Vector3.up, speed * Time.deltaTime);
                if (isTesting)
                    Debug.Log("Opening.. Z: " + doorObj.transform.localRotation.eulerAngles.z.ToString("0.000"));
                isOpening = true;
                yield return null;
            }

            doorObj.transform.localRotation = Quaternion.Euler(doorObj.transform.localRotation.eulerAngles.x, targetAngle, doorObj.transform.localRotation.eulerAngles.z);
        }
        else if (doorOpenType == DoorOpenMethod.Y_Mode)
        {
            // Y mode rotates about Vector3.left but measures progress on euler y.
            while (doorObj.transform.localRotation.eulerAngles.y < (startY + targetAngle) - 1f)
            {
                float speed = openSpeed;

                doorObj.transform.RotateAround(pivot.transform.position, Vector3.left, speed * Time.deltaTime);
                if (isTesting)
                    Debug.Log("Opening.. Y: " + doorObj.transform.localRotation.eulerAngles.y.ToString("0.000"));
                isOpening = true;
                yield return null;
            }

            doorObj.transform.localEulerAngles = new Vector3(doorObj.transform.localEulerAngles.x, targetAngle, doorObj.transform.localEulerAngles.z);
        }
        // Reached only if the coroutine was not stopped. A stopped one leaves isOpening as DoOpen
        // or CloseDoor set it.
        isOpening = false;
    }

    /// <summary>
    /// Turns the door back at openSpeed until its angle leaves the opened range, then snaps it to
    /// startY and restores the saved local position. For example, in X mode after opening to 90
    /// from 0, the loop runs while 0 &lt; x &lt; 91. One step below 0 wraps to about 359, which
    /// fails &lt; 91 and ends the loop.
    /// </summary>
    IEnumerator ReverseDoor2()
    {
        if (doorOpenType == DoorOpenMethod.X_Mode)
        {
            while (doorObj.transform.localRotation.eulerAngles.x > startY && doorObj.transform.localRotation.eulerAngles.x < targetAngle + 1)
            {
                float speed = openSpeed;

                doorObj.transform.RotateAround(pivot.transform.position, Vector3.right, (-1f * speed) * Time.deltaTime);

                if (isTesting)
                    Debug.Log("Close door X: " + doorObj.transform.localRotation.eulerAngles.x.ToString("0.000"));
                isClosing = true;
                yield return null;
            }

            doorObj.transform.localEulerAngles = new Vector3(startY, doorObj.transform.localEulerAngles.y, doorObj.transform.localEulerAngles.z);
            // RotateAround also moves the position, so it is reset to the value saved in Awake.
            doorObj.transform.localPosition = startPos;
        }
        else if (doorOpenType == DoorOpenMethod.Z_Mode)
        {
            bool negative = targetAngle > 180f;
            // In the wrapped case, it runs while y stays above targetAngle - 1. Turning back past
            // 0 wraps y to a small value and ends the loop.
            while ((doorObj.transform.localRotation.eulerAngles.y > startY && !negative && doorObj.transform.localRotation.eulerAngles.y < targetAngle + 1f)
                || (negative && doorObj.transform.localRotation.eulerAngles.y > targetAngle - 1f))
            {
                float speed = openSpeed;

                if (negative)
                    doorObj.transform.RotateAround(pivot.transform.position, Vector3.down, (-1f * speed) * Time.deltaTime);
                else
                    doorObj.transform.RotateAround(pivot.transform.position, Vector3.up, (-1f * speed) * Time.deltaTime);
                if (isTesting)
                    Debug.Log("Close door Y: " + doorObj.transform.localRotation.eulerAngles.y.ToString("0.000"));
                isClosing = true;
                yield return null;
            }

            doorObj.transform.localEulerAngles = new Vector3(doorObj.transform.localEulerAngles.x, startY, doorObj.transform.localEulerAngles.z);
            doorObj.transform.localPosition = startPos;
        }
        else if (doorOpenType == DoorOpenMethod.Y_Mode)
        {
            while (doorObj.transform.localRotation.eulerAngles.y > startY && doorObj.transform.localRotation.eulerAngles.y < targetAngle + 1)
            {
                float speed = openSpeed;

                doorObj.transform.RotateAround(pivot.transform.position, Vector3.left, (-1f * speed) * Time.deltaTime);

                if (isTesting)
                    Debug.Log("Close door Y: " + doorObj.transform.localRotation.eulerAngles.y.ToString("0.000"));
                isClosing = true;
                yield return null;
            }

            doorObj.transform.localEulerAngles = new Vector3(doorObj.transform.localEulerAngles.x, startY, doorObj.transform.localEulerAngles.z);
            doorObj.transform.localPosition = startPos;
        }
        isClosing = false;
    }

    /// <summary>
    /// Converts progress, value / (max - min), into a speed. It ramps up over the first 30 percent,
    /// holds openSpeed in the middle and ramps down after 70 percent. A result of 5 or less becomes
    /// 1 percent of openSpeed. For example, with openSpeed 100: 5 percent progress gives 50, and
    /// 0.3 percent gives 3, which becomes 1.
    /// </summary>
    private float CalcSpeedRamp(float value, float min, float max)
    {
        float result = 1f;
        float percentage = Mathf.Abs(value) / Mathf.Abs(max - min);

        if (percentage < 0.3f)
            result = percentage * 10 * openSpeed;
        else if (percentage > 0.7f)
            result = (1f - percentage) * 10 * openSpeed;
        else
            result = openSpeed;

        if (result <= 5f)
            result = openSpeed * 0.01f;
        return result;
    }

    /// <summary>
    /// Uses the same progress ratio, looked up in speedCurve. At 50 percent it returns full
    /// openSpeed, and near either end it returns 0.3 of it.
    /// </summary>
    private float CalcSpeedRamp2(float value, float min, float max)
    {
        float percentage = Mathf.Abs(value) / Mathf.Abs(max - min);
        return openSpeed * speedCurve.Evaluate(percentage);
    }
}
