/*
 * Shared base for item actions, where subclasses define the effect, whether the item is removed
 * after acting and whether it acts while held.
 */
using UnityEngine;
using Photon.Pun;

public abstract class BaseAction : MonoBehaviourPunCallbacks, IItemAction
{
    public bool isInHand = false;

    public virtual void Start() { }

    public virtual void Update() { }

    public abstract void PerformAction(GameObject performOn);

    public abstract bool DestroyOnAction();

    public abstract bool WorksInHand();

    public void DestroySelf()
    {
        photonView.RPC("DestroySelfRPC", RpcTarget.All);
    }

    [PunRPC]
    public void DestroySelfRPC()
    {
        // Removal only deactivates the object on each client; it is not destroyed.
        gameObject.SetActive(false);
    }
}
