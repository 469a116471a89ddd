/*
 * Action that does nothing, never removes the item and does not act while held.
 */
using UnityEngine;

public class NoAction : BaseAction
{
    public override bool DestroyOnAction()
    {
        return false;
    }

    public override void PerformAction(GameObject performOn)
    {

    }

    public override bool WorksInHand()
    {
        return false;
    }
}
