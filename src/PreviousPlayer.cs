/*
 * Records a chased player's object and its position at construction as the last-seen location.
 */
using UnityEngine;

public class PreviousPlayer
{
    public GameObject PlayerObject;
    public Vector3 LastSeenLocation;

    public PreviousPlayer(GameObject playerObject)
    {
        PlayerObject = playerObject;
        LastSeenLocation = playerObject.transform.position; 
    }
}
