// Stand-in for the networking library (Photon PUN): one local client, no server; Photon.Realtime types (Player, Room, options, enums, callback interfaces).
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public enum ClientState
    {
        PeerCreated, Authenticating, Authenticated, JoinedLobby, DisconnectingFromMasterServer, ConnectingToGameServer,
        ConnectedToGameServer, Joining, Joined, Leaving, DisconnectingFromGameServer, ConnectingToMasterServer,
        Disconnecting, Disconnected, ConnectedToMasterServer, ConnectingToNameServer, ConnectedToNameServer,
        DisconnectingFromNameServer, ConnectWithFallbackProtocol
    }

    public enum DisconnectCause
    {
        None, ExceptionOnConnect, DnsExceptionOnConnect, ServerAddressInvalid, Exception, ServerTimeout, ClientTimeout,
        DisconnectByServerLogic, DisconnectByServerReasonUnknown, InvalidAuthentication, CustomAuthenticationFailed,
        AuthenticationTicketExpired, MaxCcuReached, InvalidRegion, OperationNotAllowedInCurrentState,
        DisconnectByClientLogic, DisconnectByOperationLimit, DisconnectByDisconnectMessage, ApplicationQuit
    }

    public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

    public class TypedLobby
    {
        public string Name;
        public LobbyType Type;
        public static readonly TypedLobby Default = new TypedLobby();
        public TypedLobby() { Name = string.Empty; }
        public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
        public bool IsDefault { get { return string.IsNullOrEmpty(Name) && Type == LobbyType.Default; } }
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public int MaxPlayers;
        public int PlayerTtl;
        public int EmptyRoomTtl;
        public bool CleanupCacheOnLeave = true;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby = new string[0];
        public bool PublishUserId;
    }

    public class AppSettings
    {
        public string AppIdRealtime;
        public string AppVersion;
        public string FixedRegion;
        public bool UseNameServer = true;
        public string Server;
        public int Port;
        public bool IsBestRegion { get { return UseNameServer && string.IsNullOrEmpty(FixedRegion); } }
    }

    public class Player
    {
        public int ActorNumber { get; internal set; }
        public readonly bool IsLocal;
        public string NickName { get; set; }
        public string UserId { get; internal set; }
        public bool IsInactive { get; internal set; }
        public object TagObject;
        public Hashtable CustomProperties { get; set; }
        internal Room RoomReference;

        public Player(string nickName, int actorNumber, bool isLocal)
        {
            NickName = nickName ?? string.Empty;
            ActorNumber = actorNumber;
            IsLocal = isLocal;
            // Each player gets a fresh random UserId here, whether or not the room publishes user
            // ids. In Photon the id comes from authentication, and other clients see it only when
            // the room publishes user ids.
            UserId = Guid.NewGuid().ToString();
            CustomProperties = new Hashtable();
        }

        public bool IsMasterClient { get { return RoomReference != null && RoomReference.MasterClientId == ActorNumber; } }

        public Player Get(int id) { return RoomReference != null ? RoomReference.GetPlayer(id) : null; }

        public Player GetNext()
        {
            if (RoomReference == null) return null;
            Player next = null, first = null;
            foreach (Player p in RoomReference.Players.Values)
            {
                if (first == null || p.ActorNumber < first.ActorNumber) first = p;
                if (p.ActorNumber > ActorNumber && (next == null || p.ActorNumber < next.ActorNumber)) next = p;
            }
            return next ?? first;
        }

        // Merges at once (a null value removes the key); raises OnPlayerPropertiesUpdate only while the player is in the current room.
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null, WebFlags webFlags = null)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0) return false;
            if (!PhotonNetwork.PropertiesMatch(CustomProperties, expectedProperties)) return false;
            Hashtable changed = PhotonNetwork.MergeProperties(CustomProperties, propertiesToSet);
            if (RoomReference != null && RoomReference == PhotonNetwork.CurrentRoom)
                PhotonNetwork.RaisePlayerPropertiesUpdate(this, changed);
            return true;
        }

        public override string ToString() { return string.Format("#{0:00} '{1}'", ActorNumber, NickName); }
        public string ToStringFull() { return ToString() + (IsInactive ? " (inactive)" : "") + " " + CustomProperties; }
    }

    public class RoomInfo
    {
        public bool RemovedFromList;
        protected Hashtable customProperties = new Hashtable();
        protected int maxPlayers;
        protected bool isOpen = true;
        protected bool isVisible = true;
        protected string name;
        protected int masterClientId;

        public Hashtable CustomProperties { get { return customProperties; } }
        public string Name { get { return name; } }
        /// <summary>
        /// A RoomInfo that is not a Room always reports zero players here. In Photon, a room-list
        /// entry carries the player count the server sent.
        /// </summary>
        public virtual int PlayerCount { get { return 0; } }
        public int MaxPlayers { get { return maxPlayers; } set { maxPlayers = value; } }
        /// <summary>
        /// Setting IsOpen or IsVisible here only changes the local field and raises no callback. On
        /// a Photon Room the setter sends the change to the server, and a plain RoomInfo offers no
        /// setter.
        /// </summary>
        public bool IsOpen { get { return isOpen; } set { isOpen = value; } }
        public bool IsVisible { get { return isVisible; } set { isVisible = value; } }

        public override string ToString() { return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", name, isVisible ? "visible" : "hidden", isOpen ? "open" : "closed", PlayerCount, maxPlayers); }
    }

    public class Room : RoomInfo
    {
        public Dictionary<int, Player> Players { get; private set; }
        public bool IsOffline { get; private set; }
        public int PlayerTtl;
        public int EmptyRoomTtl;
        public bool AutoCleanUp = true;
        public bool PublishUserId;
        public string[] PropertiesListedInLobby = new string[0];
        internal int NextActorNumber = 1;

        public Room(string roomName, RoomOptions options, bool isOffline = false)
        {
            name = roomName;
            IsOffline = isOffline;
            Players = new Dictionary<int, Player>();
            if (options != null)
            {
                isVisible = options.IsVisible;
                isOpen = options.IsOpen;
                maxPlayers = options.MaxPlayers;
                PlayerTtl = options.PlayerTtl;
                EmptyRoomTtl = options.EmptyRoomTtl;
                AutoCleanUp = options.CleanupCacheOnLeave;
                PublishUserId = options.PublishUserId;
                if (options.CustomRoomPropertiesForLobby != null) PropertiesListedInLobby = options.CustomRoomPropertiesForLobby;
                if (options.CustomRoomProperties != null) PhotonNetwork.MergeProperties(customProperties, options.CustomRoomProperties);
            }
        }

        public override int PlayerCount { get { return Players.Count; } }
        public int MasterClientId { get { return masterClientId; } internal set { masterClientId = value; } }

        public Player GetPlayer(int id)
        {
            return Players.TryGetValue(id, out Player p) ? p : null;
        }

        // Merges at once (a null value removes the key); raises OnRoomPropertiesUpdate when this is the current room.
        public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedProperties = null, WebFlags webFlags = null)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0) return false;
            if (!PhotonNetwork.PropertiesMatch(customProperties, expectedProperties)) return false;
            Hashtable changed = PhotonNetwork.MergeProperties(customProperties, propertiesToSet);
            if (this == PhotonNetwork.CurrentRoom) PhotonNetwork.RaiseRoomPropertiesUpdate(changed);
            return true;
        }

        internal void AddPlayer(Player p)
        {
            p.ActorNumber = NextActorNumber++;
            p.RoomReference = this;
            Players[p.ActorNumber] = p;
            if (masterClientId == 0 || !Players.ContainsKey(masterClientId)) masterClientId = p.ActorNumber;
        }

        // Removes the player; returns the new master when the master left and someone remains, else null.
        internal Player RemovePlayer(Player p)
        {
            Players.Remove(p.ActorNumber);
            p.RoomReference = null;
            if (p.ActorNumber != masterClientId) return null;
            Player lowest = null;
            foreach (Player o in Players.Values) if (lowest == null || o.ActorNumber < lowest.ActorNumber) lowest = o;
            masterClientId = lowest != null ? lowest.ActorNumber : 0;
            return lowest;
        }
    }

    // Only passed through (no web hooks without a server).
    public class WebFlags
    {
        public byte WebhookFlags;
        public WebFlags(byte webhookFlags) { WebhookFlags = webhookFlags; }
    }

    // Return codes used in the failure callbacks (values as the library's).
    public static class ErrorCode
    {
        public const short GameIdAlreadyExists = 32766;
        public const short GameFull = 32765;
        public const short GameClosed = 32764;
        public const short NoRandomMatchFound = 32760;
        public const short GameDoesNotExist = 32758;
    }

    public interface IConnectionCallbacks
    {
        void OnConnected();
        void OnConnectedToMaster();
        void OnDisconnected(DisconnectCause cause);
    }

    public interface IMatchmakingCallbacks
    {
        void OnCreatedRoom();
        void OnCreateRoomFailed(short returnCode, string message);
        void OnJoinedRoom();
        void OnJoinRoomFailed(short returnCode, string message);
        void OnJoinRandomFailed(short returnCode, string message);
        void OnLeftRoom();
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerLeftRoom(Player otherPlayer);
        void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged);
        void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps);
        void OnMasterClientSwitched(Player newMasterClient);
    }

    public interface ILobbyCallbacks
    {
        void OnJoinedLobby();
        void OnLeftLobby();
        void OnRoomListUpdate(List<RoomInfo> roomList);
    }
}
