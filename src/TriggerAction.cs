/*
 * Fires the action when a collider the subclass accepts enters the trigger, unless the item is
 * held and does not work in hand, then removes the item on all clients if DestroyOnAction says so.
 */
using UnityEngine;
using Photon.Pun;

public abstract class TriggerAction : BaseAction
{

	void OnTriggerEnter(Collider other)
	{
		if (ShouldObjectTriggerAction(other) && canTrigger())
		{ 
			Debug.Log("Trigger object enter - performing item action");
			PerformAction(other.gameObject);
			if (DestroyOnAction())
			{
				DestroySelf();
			}
		}
    }

    private bool canTrigger()
    {
	    return WorksInHand() || !isInHand;
    }

    protected abstract bool ShouldObjectTriggerAction(Collider other);
}
