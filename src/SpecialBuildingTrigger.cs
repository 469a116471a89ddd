/*
 * Sets a player's Indoors flag to this trigger's Entry value on entry, so entry triggers mark the
 * player indoors and exit triggers mark them outdoors.
 */
using UnityEngine;

public class SpecialBuildingTrigger : MonoBehaviour
{
    public bool Entry;
    
    private void OnTriggerEnter(Collider other)
    {
        var statusHandler = other.GetComponent<PlayerStatusHandler>();
        if (statusHandler != null)
        {
            statusHandler.Indoors = Entry;
        }
    }
}
