// Stand-in for the networking library (Photon PUN): one local client, no server; PhotonView, RPCs (run at once, locally, by reflection) and their attribute/info types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public struct PhotonMessageInfo
    {
        private readonly int timeInt;
        public readonly Player Sender;
        public readonly PhotonView photonView;

        public PhotonMessageInfo(Player player, int timestamp, PhotonView view)
        {
            Sender = player;
            timeInt = timestamp;
            photonView = view;
        }

        public int SentServerTimestamp { get { return timeInt; } }
        /// <summary>
        /// A negative timestamp gives a negative time here, while PUN reads the stamp as an
        /// unsigned count of milliseconds.
        /// </summary>
        public double SentServerTime { get { return timeInt / 1000.0; } }
        public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{0}' Senttime={1}]", Sender, SentServerTime); }
    }

    public interface IPunInstantiateMagicCallback
    {
        void OnPhotonInstantiate(PhotonMessageInfo info);
    }

    public interface IPhotonViewCallback { }

    public interface IOnPhotonViewOwnerChange : IPhotonViewCallback
    {
        void OnOwnerChange(Player newOwner, Player previousOwner);
    }

    public interface IOnPhotonViewControllerChange : IPhotonViewCallback
    {
        void OnControllerChange(Player newController, Player previousController);
    }

    public class PhotonView : MonoBehaviour
    {
        // Runtime-only state kept outside the component's fields, so a cloned object never shares it with its original.
        private static readonly ConditionalWeakTable<PhotonView, List<IPhotonViewCallback>> viewCallbacks = new ConditionalWeakTable<PhotonView, List<IPhotonViewCallback>>();
        private static readonly Dictionary<(Type, string), List<MethodInfo>> rpcMethodCache = new Dictionary<(Type, string), List<MethodInfo>>();

        private int viewIdField;
        public List<Component> ObservedComponents = new List<Component>();

        public object[] InstantiationData { get; set; }
        public int OwnerActorNr { get; internal set; }
        public int CreatorActorNr { get; internal set; }

        public int ViewID
        {
            get { return viewIdField; }
            set
            {
                PhotonNetwork.RegisterView(this, viewIdField, value);
                viewIdField = value;
            }
        }

        public bool IsRoomView { get { return CreatorActorNr == 0; } }
        public bool IsOwnerActive { get { return Owner != null && !Owner.IsInactive; } }

        public Player Owner
        {
            get
            {
                if (OwnerActorNr == 0) return null;
                if (PhotonNetwork.LocalPlayer.ActorNumber == OwnerActorNr) return PhotonNetwork.LocalPlayer;
                return PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.GetPlayer(OwnerActorNr) : null;
            }
        }

        // The owner while it is in the room, else the master client (room objects and objects whose owner left).
        public Player Controller { get { return Owner ?? PhotonNetwork.MasterClient; } }
        public int ControllerActorNr { get { Player c = Controller; return c != null ? c.ActorNumber : 0; } }

        public bool IsMine
        {
            get
            {
                if (PhotonNetwork.OfflineMode) return true;
                Player c = Controller;
                return c != null && c.IsLocal;
            }
        }

        private void Awake()
        {
            if (viewIdField != 0 && PhotonNetwork.IsViewIdFree(viewIdField)) PhotonNetwork.RegisterView(this, 0, viewIdField);
        }

        private void OnDestroy()
        {
            PhotonNetwork.UnregisterView(this);
        }

        public void TransferOwnership(Player newOwner)
        {
            TransferOwnership(newOwner != null ? newOwner.ActorNumber : 0);
        }

        public void TransferOwnership(int newOwnerId)
        {
            Player previousOwner = Owner, previousController = Controller;
            OwnerActorNr = newOwnerId;
            Player newOwnerPlayer = Owner, newController = Controller;
            foreach (IPhotonViewCallback cb in CallbackList().ToArray())
            {
                if (cb is UnityEngine.Object o && o == null) continue;
                if (previousOwner != newOwnerPlayer && cb is IOnPhotonViewOwnerChange oc) oc.OnOwnerChange(newOwnerPlayer, previousOwner);
                if (previousController != newController && cb is IOnPhotonViewControllerChange cc) cc.OnControllerChange(newController, previousController);
            }
        }

        public void AddCallbackTarget(IPhotonViewCallback obj)
        {
            List<IPhotonViewCallback> list = CallbackList();
            if (obj != null && !list.Contains(obj)) list.Add(obj);
        }

        public void RemoveCallbackTarget(IPhotonViewCallback obj)
        {
            CallbackList().Remove(obj);
        }

        private List<IPhotonViewCallback> CallbackList()
        {
            return viewCallbacks.GetValue(this, _ => new List<IPhotonViewCallback>());
        }

        // ---- RPCs: executed at once on this client when the target includes it ----

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            bool reachesLocal;
            switch (target)
            {
                case RpcTarget.All:
                case RpcTarget.AllBuffered:
                // Here the via-server targets run the method at once, and the buffered targets
                // keep nothing for players who join later. In PUN, a via-server call runs on this
                // client only when it returns from the server, and a buffered call is also
                // replayed to players who join afterwards.
                case RpcTarget.AllViaServer:
                case RpcTarget.AllBufferedViaServer:
                    reachesLocal = true;
                    break;
                case RpcTarget.MasterClient:
                    reachesLocal = PhotonNetwork.IsMasterClient;
                    break;
                default:
                    reachesLocal = false;
                    break;
            }
            WarnIfNotInRoom(methodName);
            if (reachesLocal) ExecuteRpc(methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            WarnIfNotInRoom(methodName);
            if (targetPlayer != null && targetPlayer.IsLocal) ExecuteRpc(methodName, parameters);
        }

        private static void WarnIfNotInRoom(string methodName)
        {
            if (!PhotonNetwork.InRoom)
                Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is executed locally only (stand-in).");
        }

        private void ExecuteRpc(string methodName, object[] parameters)
        {
            object[] args = parameters ?? new object[0];
            // The timestamp is this machine's Environment.TickCount, not the server time that PUN
            // stamps on each message.
            var info = new PhotonMessageInfo(PhotonNetwork.LocalPlayer, Environment.TickCount, this);
            bool found = false, called = false;
            foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                List<MethodInfo> methods = RpcMethods(mb.GetType(), methodName);
                if (methods.Count == 0) continue;
                found = true;
                foreach (MethodInfo m in methods)
                {
                    object[] callArgs = MatchArguments(m.GetParameters(), args, info);
                    if (callArgs == null) continue;
                    called = true;
                    try
                    {
                        m.Invoke(mb, callArgs);
                    }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    break;
                }
            }
            if (!found)
                Debug.LogError("RPC method '" + methodName + "' not found on object with PhotonView " + ViewID + ". Implement as non-static. Apply [PunRPC]. Components on children are not found.");
            else if (!called)
                Debug.LogError("RPC method '" + methodName + "' found on object with PhotonView " + ViewID + " but has wrong parameters. Called with: " + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)));
        }

        // [PunRPC] instance methods of that name, public or private, declared on the type or its base classes (an override counted once).
        private static List<MethodInfo> RpcMethods(Type type, string name)
        {
            if (rpcMethodCache.TryGetValue((type, name), out List<MethodInfo> cached)) return cached;
            var result = new List<MethodInfo>();
            var seen = new HashSet<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    if (!seen.Add(m.GetBaseDefinition())) continue;
                    if (m.IsDefined(typeof(PunRPC), true) || m.GetBaseDefinition().IsDefined(typeof(PunRPC), false)) result.Add(m);
                }
            }
            rpcMethodCache[(type, name)] = result;
            return result;
        }

        private static object[] MatchArguments(ParameterInfo[] ps, object[] args, PhotonMessageInfo info)
        {
            bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
            if (ps.Length != args.Length && !withInfo) return null;
            var result = new object[ps.Length];
            for (int i = 0; i < args.Length; i++)
            {
                if (!TryConvert(args[i], ps[i].ParameterType, out result[i])) return null;
            }
            if (withInfo) result[ps.Length - 1] = info;
            return result;
        }

        private static bool TryConvert(object arg, Type type, out object value)
        {
            value = arg;
            if (arg == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(arg)) return true;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            // Numeric arguments are converted to the parameter's numeric or enum type, so an int
            // can reach a float parameter here. PUN only calls a method whose parameter types
            // accept the argument types as sent, so the same call finds no match there.
            if (IsNumeric(arg.GetType()) && (IsNumeric(target) || target.IsEnum))
            {
                try
                {
                    value = target.IsEnum ? Enum.ToObject(target, arg) : Convert.ChangeType(arg, target);
                    return true;
                }
                catch (Exception) { return false; }
            }
            return false;
        }

        private static bool IsNumeric(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return !t.IsEnum;
                default:
                    return false;
            }
        }

        public override string ToString()
        {
            return string.Format("View {0} on {1} {2}", ViewID, gameObject != null ? gameObject.name : "null", IsRoomView ? "(scene)" : "");
        }
    }
}
