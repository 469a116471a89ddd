// Stand-in for the networking library (Photon PUN): one local client, no server; PhotonNetwork (connection, rooms, properties, instantiation, callbacks).
// Timing rule: state changes take effect at once; callbacks are delivered on the next frame (EngineLoop.Post) when online and at once
// in offline mode (as the library's offline mode does). Rooms live in a static registry of this process; a room goes away when its last player leaves.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    /// <summary>
    /// Keeps all connection, room and view state in static fields. Matchmaking calls create or join
    /// Room objects from the process-wide registry, Enter adds the local player and raises
    /// callbacks through Raise, and leaving destroys this client's network-instantiated objects and
    /// unregisters their view ids. View ids are allocated per owner and tracked in a dictionary so
    /// that GetPhotonView can resolve them. Raise stamps each deferred callback with generation, so
    /// ResetStandIn, which increments it, drops those still queued.
    /// </summary>
    public static class PhotonNetwork
    {
        public const int MAX_VIEW_IDS = 1000;

        private static bool connected;
        private static bool everConnected;
        private static bool offlineMode;
        private static string cloudRegion;
        private static Room currentRoom;
        private static Player localPlayer = new Player(string.Empty, -1, true);
        private static IPunPrefabPool prefabPool = new DefaultPool();
        private static ServerSettings serverSettings = new ServerSettings();
        private static int generation;
        private static readonly List<object> callbackTargets = new List<object>();
        private static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        private static readonly List<GameObject> instantiated = new List<GameObject>();
        private static readonly Dictionary<int, int> lastSubId = new Dictionary<int, int>();

        public static string GameVersion { get; set; }
        public static bool AutomaticallySyncScene { get; set; }
        public static float LevelLoadingProgress { get; private set; }

        public static ServerSettings PhotonServerSettings { get { return serverSettings; } }
        public static Player LocalPlayer { get { return localPlayer; } }
        public static Room CurrentRoom { get { return currentRoom; } }
        public static bool InRoom { get { return currentRoom != null; } }
        public static bool IsConnected { get { return offlineMode || connected; } }
        public static bool IsConnectedAndReady { get { return offlineMode || connected; } }
        public static string CloudRegion { get { return connected ? cloudRegion : null; } }

        public static string NickName
        {
            get { return localPlayer.NickName; }
            set { localPlayer.NickName = value ?? string.Empty; }
        }

        public static ClientState NetworkClientState
        {
            get
            {
                if (offlineMode || connected) return currentRoom != null ? ClientState.Joined : ClientState.ConnectedToMasterServer;
                return everConnected ? ClientState.Disconnected : ClientState.PeerCreated;
            }
        }

        public static Player MasterClient
        {
            get { return currentRoom != null ? currentRoom.GetPlayer(currentRoom.MasterClientId) : null; }
        }

        public static bool IsMasterClient
        {
            get { return offlineMode || (currentRoom != null && currentRoom.MasterClientId == localPlayer.ActorNumber); }
        }

        public static Player[] PlayerList
        {
            get { return currentRoom == null ? new Player[0] : currentRoom.Players.Values.OrderBy(p => p.ActorNumber).ToArray(); }
        }

        public static Player[] PlayerListOthers
        {
            get { return PlayerList.Where(p => !p.IsLocal).ToArray(); }
        }

        public static IPunPrefabPool PrefabPool
        {
            get { return prefabPool; }
            set { prefabPool = value ?? new DefaultPool(); }
        }

        public static bool OfflineMode
        {
            get { return offlineMode; }
            set
            {
                if (value == offlineMode) return;
                if (value && connected)
                {
                    Debug.LogError("Can't start OFFLINE mode while connected!");
                    return;
                }
                if (value)
                {
                    offlineMode = true;
                    Raise<IConnectionCallbacks>(true, c => c.OnConnectedToMaster());
                }
                else
                {
                    bool wasInRoom = currentRoom != null;
                    LeaveCurrentRoom();
                    offlineMode = false;
                    if (wasInRoom) Raise<IMatchmakingCallbacks>(true, c => c.OnLeftRoom());
                }
            }
        }

        // ---- connection ----

        public static bool ConnectUsingSettings()
        {
            if (serverSettings.StartInOfflineMode)
            {
                OfflineMode = true;
                return true;
            }
            if (offlineMode)
            {
                OfflineMode = false;
                Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
            }
            if (connected)
            {
                Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + NetworkClientState);
                return false;
            }
            connected = true;
            everConnected = true;
            string fixedRegion = serverSettings.AppSettings.FixedRegion;
            // Without a fixed region the stub reports "eu"; the library picks the best region by
            // pinging.
            cloudRegion = string.IsNullOrEmpty(fixedRegion) ? "eu" : fixedRegion;
            Raise<IConnectionCallbacks>(false, c => c.OnConnected());
            Raise<IConnectionCallbacks>(false, c => c.OnConnectedToMaster());
            return true;
        }

        public static void Disconnect()
        {
            if (!offlineMode && !connected) return;
            bool now = offlineMode;
            bool wasInRoom = currentRoom != null;
            LeaveCurrentRoom();
            offlineMode = false;
            connected = false;
            everConnected = true;
            if (wasInRoom) Raise<IMatchmakingCallbacks>(now, c => c.OnLeftRoom());
            Raise<IConnectionCallbacks>(now, c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        // ---- matchmaking ----

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            // The lobby and expectedUsers arguments are ignored here; the library uses them to
            // list the room in that lobby and to reserve slots for those users.
            if (offlineMode) return EnterOfflineRoom(roomName, roomOptions, true, "CreateRoom");
            if (!CanMatchmake("CreateRoom")) return false;
            string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
            if (rooms.ContainsKey(name))
            {
                Raise<IMatchmakingCallbacks>(false, c => c.OnCreateRoomFailed(ErrorCode.GameIdAlreadyExists, "A game with the specified id already exist."));
                return true;
            }
            CreateAndEnter(name, roomOptions);
            return true;
        }

        public static bool JoinRoom(string roomName, string[] expectedUsers = null)
        {
            if (offlineMode) return EnterOfflineRoom(roomName, null, false, "JoinRoom");
            if (!CanMatchmake("JoinRoom")) return false;
            if (string.IsNullOrEmpty(roomName))
            {
                Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
                return false;
            }
            TryJoinExisting(roomName);
            return true;
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers = null)
        {
            if (offlineMode) return EnterOfflineRoom(roomName, roomOptions, true, "JoinOrCreateRoom");
            if (!CanMatchmake("JoinOrCreateRoom")) return false;
            if (string.IsNullOrEmpty(roomName))
            {
                Debug.LogError("JoinOrCreateRoom failed. A roomname is required.");
                return false;
            }
            if (rooms.ContainsKey(roomName)) TryJoinExisting(roomName);
            else CreateAndEnter(roomName, roomOptions);
            return true;
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (currentRoom == null)
            {
                Debug.LogWarning("PhotonNetwork.CurrentRoom is null. You don't have to call LeaveRoom() when you're not in one.");
                return false;
            }
            bool now = offlineMode;
            LeaveCurrentRoom();
            Raise<IMatchmakingCallbacks>(now, c => c.OnLeftRoom());
            if (!now) Raise<IConnectionCallbacks>(false, c => c.OnConnectedToMaster());
            return true;
        }

        public static bool SetMasterClient(Player masterClientPlayer)
        {
            if (currentRoom == null || masterClientPlayer == null || currentRoom.GetPlayer(masterClientPlayer.ActorNumber) != masterClientPlayer)
            {
                Debug.LogError("SetMasterClient failed: not in a room or the player is not in the current room.");
                return false;
            }
            currentRoom.MasterClientId = masterClientPlayer.ActorNumber;
            Raise<IInRoomCallbacks>(offlineMode, c => c.OnMasterClientSwitched(masterClientPlayer));
            return true;
        }

        private static bool CanMatchmake(string op)
        {
            if (!connected)
            {
                Debug.LogError(op + " failed. Client is not connected (call ConnectUsingSettings or set OfflineMode first).");
                return false;
            }
            if (currentRoom != null)
            {
                Debug.LogError(op + " failed. Client is already in a room; leave it first.");
                return false;
            }
            return true;
        }

        private static bool EnterOfflineRoom(string roomName, RoomOptions options, bool created, string op)
        {
            if (currentRoom != null)
            {
                Debug.LogError(op + " failed. In offline mode you still have to leave a room to enter another.");
                return false;
            }
            Enter(new Room(roomName, options, true), created);
            return true;
        }

        private static void CreateAndEnter(string name, RoomOptions options)
        {
            Room room = new Room(name, options);
            rooms[name] = room;
            Enter(room, true);
        }

        private static void TryJoinExisting(string name)
        {
            if (!rooms.TryGetValue(name, out Room room))
                Raise<IMatchmakingCallbacks>(false, c => c.OnJoinRoomFailed(ErrorCode.GameDoesNotExist, "Game does not exist"));
            else if (!room.IsOpen)
                Raise<IMatchmakingCallbacks>(false, c => c.OnJoinRoomFailed(ErrorCode.GameClosed, "Game closed"));
            else if (room.MaxPlayers > 0 && room.PlayerCount >= room.MaxPlayers)
                Raise<IMatchmakingCallbacks>(false, c => c.OnJoinRoomFailed(ErrorCode.GameFull, "Game full"));
            else
                Enter(room, false);
        }

        private static void Enter(Room room, bool created)
        {
            room.AddPlayer(localPlayer);
            currentRoom = room;
            bool now = offlineMode;
            if (created) Raise<IMatchmakingCallbacks>(now, c => c.OnCreatedRoom());
            Raise<IMatchmakingCallbacks>(now, c => c.OnJoinedRoom());
        }

        // Leaves the current room without callbacks: the room forgets the local player (and goes away when empty), and the
        // objects this client instantiated over the network are destroyed locally, as the library does on leaving.
        private static void LeaveCurrentRoom()
        {
            if (currentRoom == null) return;
            Room room = currentRoom;
            currentRoom = null;
            room.RemovePlayer(localPlayer);
            localPlayer.ActorNumber = -1;
            if (room.PlayerCount == 0 && rooms.TryGetValue(room.Name ?? string.Empty, out Room registered) && registered == room)
                rooms.Remove(room.Name);
            DestroyInstantiated();
            lastSubId.Clear();
        }

        // ---- properties ----

        public static bool SetPlayerCustomProperties(Hashtable customProperties)
        {
            if (customProperties == null)
            {
                customProperties = new Hashtable();
                foreach (object key in localPlayer.CustomProperties.Keys) customProperties[key] = null;
            }
            return localPlayer.SetCustomProperties(customProperties);
        }

        // Local only, without callbacks (the library does not sync this). Null or empty removes every key.
        public static void RemovePlayerCustomProperties(string[] customPropertiesToDelete)
        {
            if (customPropertiesToDelete == null || customPropertiesToDelete.Length == 0)
            {
                localPlayer.CustomProperties = new Hashtable();
                return;
            }
            foreach (string key in customPropertiesToDelete) localPlayer.CustomProperties.Remove(key);
        }

        internal static bool PropertiesMatch(Hashtable current, Hashtable expected)
        {
            if (expected == null) return true;
            foreach (object key in expected.Keys)
                if (!Equals(current[key], expected[key])) return false;
            return true;
        }

        // Merges string keys into target (null value removes the key); returns a copy of what was applied.
        internal static Hashtable MergeProperties(Hashtable target, Hashtable changes)
        {
            var applied = new Hashtable();
            foreach (object key in changes.Keys.ToList())
            {
                if (!(key is string)) continue;
                object value = changes[key];
                applied[key] = value;
                if (value == null) target.Remove(key);
                else target[key] = value;
            }
            return applied;
        }

        internal static void RaiseRoomPropertiesUpdate(Hashtable changed)
        {
            Raise<IInRoomCallbacks>(offlineMode, c => c.OnRoomPropertiesUpdate(changed));
        }

        internal static void RaisePlayerPropertiesUpdate(Player target, Hashtable changed)
        {
            Raise<IInRoomCallbacks>(offlineMode, c => c.OnPlayerPropertiesUpdate(target, changed));
        }

        // ---- callback targets ----

        public static void AddCallbackTarget(object target)
        {
            if (target != null && !callbackTargets.Contains(target)) callbackTargets.Add(target);
        }

        public static void RemoveCallbackTarget(object target)
        {
            callbackTargets.Remove(target);
        }

        private static void Raise<T>(bool now, Action<T> call) where T : class
        {
            if (now)
            {
                Deliver(call);
                return;
            }
            int gen = generation;
            EngineLoop.Post(() => { if (gen == generation) Deliver(call); });
        }

        private static void Deliver<T>(Action<T> call) where T : class
        {
            foreach (object target in callbackTargets.ToArray())
            {
                if (target is UnityEngine.Object o && o == null) continue;
                if (!callbackTargets.Contains(target)) continue;
                if (target is T t) call(t);
            }
        }

        // ---- views and instantiation ----

        public static PhotonView GetPhotonView(int viewID)
        {
            // Only registered ids are found; on a miss, the library also searches the scene's
            // PhotonViews for one with this id.
            if (!views.TryGetValue(viewID, out PhotonView view)) return null;
            if (view == null)
            {
                views.Remove(viewID);
                return null;
            }
            return view;
        }

        internal static void RegisterView(PhotonView view, int oldId, int newId)
        {
            if (oldId != 0 && views.TryGetValue(oldId, out PhotonView old) && old == view) views.Remove(oldId);
            if (newId != 0) views[newId] = view;
        }

        internal static void UnregisterView(PhotonView view)
        {
            if (view.ViewID != 0 && views.TryGetValue(view.ViewID, out PhotonView v) && ReferenceEquals(v, view)) views.Remove(view.ViewID);
        }

        internal static bool IsViewIdFree(int id)
        {
            return !views.TryGetValue(id, out PhotonView v) || v == null;
        }

        private static int AllocateViewId(int actorNumber)
        {
            // Ids run owner*1000+sub, so actor 2's first view gets 2001 and room objects (owner 0)
            // start at 1. The stub never bounds sub, while the library throws once an owner has
            // used up its ids below 1000.
            int owner = Math.Max(actorNumber, 0);
            lastSubId.TryGetValue(owner, out int sub);
            int id;
            do
            {
                sub++;
                id = owner * MAX_VIEW_IDS + sub;
            } while (!IsViewIdFree(id));
            lastSubId[owner] = sub;
            return id;
        }

        /// <summary>
        /// group is ignored here; the library assigns it as the interest group of each instantiated
        /// view.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (currentRoom == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + NetworkClientState);
                return null;
            }
            return NetworkInstantiate(prefabName, position, rotation, data, false);
        }

        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (currentRoom == null || !IsMasterClient)
            {
                Debug.LogError("Failed to InstantiateRoomObject prefab: " + prefabName + ". Client is not the MasterClient or not in a room.");
                return null;
            }
            return NetworkInstantiate(prefabName, position, rotation, data, true);
        }

        private static GameObject NetworkInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, bool roomObject)
        {
            GameObject go = prefabPool.Instantiate(prefabName, position, rotation);
            if (go == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". The prefab pool returned nothing.");
                return null;
            }
            PhotonView[] photonViews = go.GetComponentsInChildren<PhotonView>(true);
            int creator = roomObject ? 0 : localPlayer.ActorNumber;
            foreach (PhotonView view in photonViews)
            {
                view.InstantiationData = data;
                view.OwnerActorNr = creator;
                view.CreatorActorNr = creator;
                view.ViewID = AllocateViewId(creator);
            }
            instantiated.Add(go);
            go.SetActive(true);
            // The timestamp is fixed at 0 here, where the library passes the server time of the
            // instantiation.
            var info = new PhotonMessageInfo(localPlayer, 0, photonViews.Length > 0 ? photonViews[0] : null);
            foreach (Component c in go.GetComponents<Component>())
                if (c is IPunInstantiateMagicCallback callback && c != null) callback.OnPhotonInstantiate(info);
            return go;
        }

        public static void Destroy(PhotonView targetView)
        {
            if (targetView == null)
            {
                Debug.LogError("Destroy(targetPhotonView) failed, because targetPhotonView is null.");
                return;
            }
            Destroy(targetView.gameObject);
        }

        public static void Destroy(GameObject targetGo)
        {
            if (targetGo == null) return;
            PhotonView view = targetGo.GetComponent<PhotonView>();
            if (view == null)
            {
                Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
                return;
            }
            if (!view.IsMine && !IsMasterClient)
            {
                Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor MasterClient taking over for owner who left: " + view);
                return;
            }
            RemoveNetworkObject(targetGo);
        }

        public static void DestroyAll()
        {
            if (!IsMasterClient)
            {
                Debug.LogError("Couldn't call DestroyAll() as only the master client is allowed to call this.");
                return;
            }
            DestroyInstantiated();
        }

        private static void DestroyInstantiated()
        {
            foreach (GameObject go in instantiated.ToArray())
                if (go != null) RemoveNetworkObject(go);
            instantiated.Clear();
        }

        private static void RemoveNetworkObject(GameObject go)
        {
            foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) UnregisterView(v);
            instantiated.Remove(go);
            prefabPool.Destroy(go);
        }

        // ---- scenes ----

        public static void LoadLevel(string levelName)
        {
            LevelLoadingProgress = 0f;
            // Loads synchronously and ignores AutomaticallySyncScene, with progress jumping from 0
            // to 1 on the next frame. The library loads asynchronously, reports real progress and,
            // with scene sync on, also records the scene in the room properties for other clients.
            SceneManager.LoadScene(levelName);
            EngineLoop.Post(() => LevelLoadingProgress = 1f);
        }

        public static void LoadLevel(int levelNumber)
        {
            LevelLoadingProgress = 0f;
            SceneManager.LoadScene(levelNumber);
            EngineLoop.Post(() => LevelLoadingProgress = 1f);
        }

        // ---- stand-in only (not in the library): fake remote players and a full reset, for tests and the start ----

        public static Player AddRemotePlayer(string nickName)
        {
            if (currentRoom == null)
            {
                Debug.LogError("AddRemotePlayer: not in a room.");
                return null;
            }
            var player = new Player(nickName, 0, false);
            currentRoom.AddPlayer(player);
            Raise<IInRoomCallbacks>(offlineMode, c => c.OnPlayerEnteredRoom(player));
            return player;
        }

        // Raises OnMasterClientSwitched first when the master left, then OnPlayerLeftRoom.
        public static bool RemoveRemotePlayer(Player player)
        {
            if (currentRoom == null || player == null || player.IsLocal || currentRoom.GetPlayer(player.ActorNumber) != player) return false;
            Player newMaster = currentRoom.RemovePlayer(player);
            if (newMaster != null) Raise<IInRoomCallbacks>(offlineMode, c => c.OnMasterClientSwitched(newMaster));
            Raise<IInRoomCallbacks>(offlineMode, c => c.OnPlayerLeftRoom(player));
            return true;
        }

        // Back to the start state: disconnected, not offline, no rooms, a new local player, no callback targets, no views,
        // a fresh DefaultPool and server settings. Pending next-frame callbacks are dropped. Objects are not destroyed.
        public static void ResetStandIn()
        {
            generation++;
            connected = false;
            everConnected = false;
            offlineMode = false;
            cloudRegion = null;
            currentRoom = null;
            localPlayer = new Player(string.Empty, -1, true);
            prefabPool = new DefaultPool();
            serverSettings = new ServerSettings();
            callbackTargets.Clear();
            rooms.Clear();
            views.Clear();
            instantiated.Clear();
            lastSubId.Clear();
            GameVersion = null;
            AutomaticallySyncScene = false;
            LevelLoadingProgress = 0f;
        }
    }
}
