using UnityEngine;
using Photon.Pun;

// This script simply enables the camera if its not 'mine' (editing this camera)
// This allows for the player one and player two from game main menu to see eachothers camera,
// but the work on the same camera.
// Script is placed on 'Player' prefab in editor
public class CameraDisabler : MonoBehaviourPun
{
    // Reference to camera prfab child
    public Camera Camera;

    // Start is called before the first frame update
    void Start()
    {
        // If this is not photon view, and photon network is connected, enable camera
        if (!photonView.IsMine && PhotonNetwork.IsConnected)
        {
            // Only other players' instances get their camera enabled, and only while connected;
            // the local instance leaves Camera untouched here.
            Camera.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
