/*
 * Base for held items that attack on the secondary item key. Update ignores input while a dialog,
 * a puzzle or an item drag is active. Then, only for the local owner or when offline, it sets
 * firingPoint before calling PerformAction with null.
 */
using Photon.Pun;
using UnityEngine;

public abstract class AttackAction : BaseAction
{
    public GameObject firingPoint;
    PuzzleHolder PuzzleHolder;
    GameMenuManager GameMenuManager;
    LookingAtItem LookingAtItem;

    public virtual void Start()
    {
        base.Start();
        GameMenuManager = FindObjectOfType<GameMenuManager>();
        PuzzleHolder = FindObjectOfType<PuzzleHolder>();
        LookingAtItem = FindObjectOfType<LookingAtItem>();
    }

    public virtual void Update()
    {
        base.Update();

        if (GameMenuManager.IsDialogShowing() || PuzzleHolder.IsPuzzleOpen() || LookingAtItem.IsMovingItem)
        {
            return;
        }

        if (GameInputManager.GetKeyDown(GameInputManager.ITEM_SECONDARY) && isInHand)
        {
            if (!PhotonNetwork.IsConnected || photonView.IsMine)
            {
                SetFiringPoint();
                Debug.Log("Performing attack action");
                PerformAction(null);
            }
        }
    }

    private void SetFiringPoint()
    {
        // Assigned just before PerformAction, so subclasses read the current camera's firing point
        // there; it is null until the first attack.
        firingPoint = Camera.main.gameObject.GetComponentInChildren<FiringPoint>().gameObject;
    }

    public override bool WorksInHand()
    {
        return true;
    }
}
