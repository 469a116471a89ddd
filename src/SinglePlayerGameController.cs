using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class SinglePlayerGameController : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Set before a disconnect so that single player starts only after the online session has
    /// ended.
    /// </summary>
    public Mission WaitingForDisconnect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        if (WaitingForDisconnect != null) {
          // Offline mode needs a local room before the mission flow can use room properties.
          PhotonNetwork.OfflineMode = true;
          PhotonNetwork.CreateRoom("offline");
          WaitingForDisconnect.SelectMultiplayerRoom();
          WaitingForDisconnect = null;
        }
    }
}
