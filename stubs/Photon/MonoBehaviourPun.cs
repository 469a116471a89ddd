// Stand-in for the networking library (Photon PUN): one local client, no server; MonoBehaviourPun(Callbacks), observables, PhotonTransformView.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    /// <summary>
    /// Base behaviours for networked objects: photonView lookup, callback registration with
    /// PhotonNetwork while enabled, a list-backed serialization stream, and a transform view that
    /// only writes.
    /// </summary>
    public class MonoBehaviourPun : MonoBehaviour
    {
        private PhotonView pvCache;

        // GetComponent<PhotonView>() of this GameObject, cached (re-fetched if the cache is gone or belongs to another object, e.g. after cloning).
        public PhotonView photonView
        {
            get
            {
                // Looks only on this GameObject; the library's PhotonView.Get also searches the
                // parents.
                if (pvCache == null || pvCache.gameObject != gameObject) pvCache = GetComponent<PhotonView>();
                return pvCache;
            }
        }
    }

    // Registers itself as a callback target while enabled; every callback is a no-op to override.
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun, IConnectionCallbacks, IMatchmakingCallbacks, IInRoomCallbacks, ILobbyCallbacks
    {
        public virtual void OnEnable() { PhotonNetwork.AddCallbackTarget(this); }
        public virtual void OnDisable() { PhotonNetwork.RemoveCallbackTarget(this); }

        public virtual void OnConnected() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }
        public virtual void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnLeftLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
    }

    public class PhotonStream
    {
        private readonly List<object> data = new List<object>();
        private int readIndex;

        public PhotonStream(bool write) { IsWriting = write; }
        public bool IsWriting { get; private set; }
        public bool IsReading { get { return !IsWriting; } }
        public int Count { get { return data.Count; } }
        public void SendNext(object obj) { if (IsWriting) data.Add(obj); }
        public object ReceiveNext() { return IsReading && readIndex < data.Count ? data[readIndex++] : null; }
        public object PeekNext() { return IsReading && readIndex < data.Count ? data[readIndex] : null; }
    }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    // No remote clients, so nothing is ever received: Update leaves the transform alone.
    public class PhotonTransformView : MonoBehaviourPun, IPunObservable
    {
        public bool m_SynchronizePosition = true;
        public bool m_SynchronizeRotation = true;
        public bool m_SynchronizeScale = false;
        public bool m_UseLocal;

        public void Update() { }

        public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            // The library's transform view also sends a movement direction after the position and
            // applies the values it reads.
            if (!stream.IsWriting) return;
            Transform t = transform;
            if (m_SynchronizePosition) stream.SendNext(m_UseLocal ? t.localPosition : t.position);
            if (m_SynchronizeRotation) stream.SendNext(m_UseLocal ? t.localRotation : t.rotation);
            if (m_SynchronizeScale) stream.SendNext(t.localScale);
        }
    }
}
