using UnityEngine;

/// <summary>
/// Tracks only the local player, so each client keeps its own value of this flag.
/// </summary>
public class InsideOfDoor : MonoBehaviour
{
    public bool IsOnInsideOfDoor;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Needs a trigger collider on this object, and a Rigidbody on one side, for Unity to raise
    /// these events.
    /// </summary>
    private void OnTriggerEnter(Collider other) // Trigger collider
    {
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance)
        {
            IsOnInsideOfDoor = true;
        }
    }
    private void OnTriggerExit(Collider other) // Trigger collider
    {
        if (other.gameObject == PhotonPlayerManager.LocalPlayerInstance)
        {
            IsOnInsideOfDoor = false;
        }
    }
}
