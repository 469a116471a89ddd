/*
 * Gathers every Lock in the scene at Start and, each time one opens, checks them all, toggling the
 * door's lock once every gathered lock reports Opened.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockpickPuzzle : MonoBehaviour
{
    public OpenDoor Door;
    private List<Lock> Locks;

    void Start()
    {
        Locks = new List<Lock>(FindObjectsOfType<Lock>());
    }

    void Update()
    {

    }

    public void LockOpened()
    {
        var opened = true;
        foreach (Lock otherLock in Locks)
        {
            if (!otherLock.Opened)
            {
                opened = false;
            }
        }

        if (opened)
        {
            Door.LockDoorToggleRPC();
        }
    }
}
