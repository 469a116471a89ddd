/*
 * Door trigger that records which house a player or the demon has entered. It raises
 * PlayerEnteredEvent with the parent door, then sets InHouse to the parent house on an entering
 * PlayerStatusHandler or DemonMoveV2. LateUpdate pins the trigger to its starting world pose so
 * that a moving parent does not carry it along.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerEntered : MonoBehaviour
{
    public UnityEvent<OpenDoor> PlayerEnteredEvent = new UnityEvent<OpenDoor>();

    private House House;

    private Quaternion OriginalRotation;

    private Vector3 OriginalPosition;

    // Start is called before the first frame update
    void Start()
    {
        House = GetComponentInParent<House>();
        OriginalPosition = this.transform.position;
        OriginalRotation = this.transform.rotation;
    }

    private void LateUpdate()
    {
        this.transform.position = OriginalPosition;
        this.transform.rotation = OriginalRotation;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Fires for every collider, before checking for a player or the demon. The argument is
        // null when there is no OpenDoor parent.
        PlayerEnteredEvent.Invoke(GetComponentInParent<OpenDoor>());

        var playerStatus = other.GetComponent<PlayerStatusHandler>();

        // House is null when this trigger has no House parent, and InHouse is then left unchanged.
        if (playerStatus != null && House != null)
        {
            playerStatus.InHouse = House;
        }

        var demonStatus = other.GetComponent<DemonMoveV2>();

        if (demonStatus != null && House != null)
        {
            demonStatus.InHouse = House;
            Debug.Log("Demon in house: " + House.gameObject.name);
        }
    }
}
