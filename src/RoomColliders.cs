using UnityEngine;

/// <summary>
/// Watches for the local player leaving the room area.
/// </summary>
public class RoomColliders : MonoBehaviour
{
    public RoomPrefab RoomPrefab;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the local player counts, and a finished room is never locked again.
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance && !RoomPrefab.complete)
        {
            Debug.Log("Room Trigger exit collider");
            RoomPrefab.MazeRoom.LockDoorsAndRemember();
        }
    }
}
