/*
 * Runs each frame for the local player to find what the screen centre points at and to drive
 * examine prompts, item dragging and the reticle. A ray of at most 4 units sets CurrentTransform
 * and CurrentPickupable, and marks any Examinable hit as IsLooking. The Examinable left behind
 * gets IsLooking false and WasLooking true, so its own Update can clear help text. MoveWithMouse
 * then handles picking up or dragging with the primary key. The reticle uses the move style while
 * an object can be or is being moved.
 */
using UnityEngine;
using TMPro;
using Photon.Pun;

public class LookingAtItem : MonoBehaviour
{
    private Examinable CurrentItem;
    private TextMeshProUGUI HelpText;
    private PlayerStatusHandler PlayerStatus;
    private LayerMask Mask;
    [HideInInspector]
    public Item CurrentPickupable;
    [HideInInspector]
    public Transform CurrentTransform;
    public bool IsMovingItem;
    private MoveWithMouse MoveWithMouse;
    private RecticleController RecticleController;

    void Start()
    {
        HelpText = FindObjectOfType<HelpText>(true).GetComponent<TextMeshProUGUI>();
        Mask = LayerMask.GetMask("InvisblePlayer", "animalBoundary");
        MoveWithMouse = GetComponent<MoveWithMouse>();
        RecticleController = FindObjectOfType<RecticleController>();
    }
    // Update is called once per frame
    void Update()
    {
        // Nothing runs until the local player object exists; its status handler is then fetched
        // once.
        if (PhotonPlayerManager.LocalPlayerInstance == null) {
            return;
        }

        if (PlayerStatus == null) {
            PlayerStatus = PhotonPlayerManager.LocalPlayerInstance.gameObject.GetComponent<PlayerStatusHandler>();
        }

        // A dead player releases the current Examinable and skips raycasting, dragging and reticle
        // updates.
        if (!PlayerStatus.Alive) {
            if (CurrentItem != null && CurrentItem.IsLooking) {
                CurrentItem.IsLooking = false;
                CurrentItem.WasLooking = true;
            }
            return;
        }

        Ray ray = Camera.main
            .ViewportPointToRay(Vector3.one * 0.5f);
        RaycastHit hit;

        bool ItemCanBeMoved = false;
        bool IsLookingAtItem = false;
        // ~Mask hits every layer except InvisblePlayer and animalBoundary, and trigger colliders
        // are ignored.
        if (Physics.Raycast(ray, out hit, 4f, ~Mask, QueryTriggerInteraction.Ignore)) {
            CurrentTransform = hit.transform;
            CurrentPickupable = CurrentTransform.GetComponent<Item>();
            Examinable examinable = CurrentTransform.GetComponent<Examinable>();
            if (examinable != null) {
                IsLookingAtItem = true;
                examinable.IsLooking = true;
                if (CurrentItem != null && examinable != CurrentItem) {
                    CurrentItem.IsLooking = false;
                    CurrentItem.WasLooking = true;
                }
                CurrentItem = examinable;
            }
            ItemCanBeMoved = MoveWithMouse.IsMoveable(hit);
        } else {
            CurrentPickupable = null;
            CurrentTransform = null;
        }

        // Called every frame, even on a miss where hit holds default values, so a drag can
        // continue or end.
        IsMovingItem = MoveWithMouse.PickupOrDropObject(GameInputManager.GetKeyHeld(GameInputManager.ITEM_PRIMARY), hit, ray);

        // Covers both a miss and a hit on an object without an Examinable.
        if (CurrentItem != null && !IsLookingAtItem) {
            CurrentItem.IsLooking = false;
            CurrentItem.WasLooking = true;
            CurrentItem = null;
        }

        if (ItemCanBeMoved || IsMovingItem) {
            RecticleController.SetMoveItemRecticle();
        } else {
            RecticleController.SetRegularRecticle();
        }
    }
}
