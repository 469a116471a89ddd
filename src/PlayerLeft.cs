/*
 * Door trigger that clears InHouse on a player or the demon passing through it. Each LateUpdate
 * pins it to its starting world pose.
 */
using UnityEngine;

public class PlayerLeft : MonoBehaviour
{
    private Quaternion OriginalRotation;

    private Vector3 OriginalPosition;

    private OpenDoor ThisDoor;

    private MazeRoom ThisMazeRoom;

    // Start is called before the first frame update
    void Start()
    {
        ThisDoor = GetComponentInParent<OpenDoor>();
        ThisMazeRoom = GetComponentInParent<MazeRoom>();
        // Captured in Start, so the pose held afterwards is the world pose at that moment.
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
        var playerStatus = other.GetComponent<PlayerStatusHandler>();

        if (playerStatus != null)
        {
            // Clears InHouse without checking which house was recorded.
            playerStatus.InHouse = null;
        }

        var demonStatus = other.GetComponent<DemonMoveV2>();
        if (demonStatus != null)
        {
            demonStatus.InHouse = null;
            Debug.Log("Demon left house");
        }
    }
}
