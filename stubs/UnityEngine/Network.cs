// Stand-in for the Unity engine's networking API (Network, NetworkView, RPCs, BitStream ...): the peers of one run talk over an in-memory wire of BCL types; no sockets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
    public enum NetworkConnectionError { AlreadyConnectedToAnotherServer = -1, NoError = 0, ConnectionFailed = 15, TooManyConnectedPlayers = 18, InvalidPassword = 23 }
    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
    public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
    public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class RPC : Attribute { }

    public struct NetworkPlayer
    {
        internal int index;
        internal NetworkPlayer(int index) { this.index = index; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.index == b.index;
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.index != b.index;
        public override bool Equals(object o) => o is NetworkPlayer p && p.index == index;
        public override int GetHashCode() => index;
        public override string ToString() => index.ToString();
    }

    public struct NetworkViewID
    {
        internal int id; internal bool scene; // id 0 = unassigned
        internal NetworkViewID(int id, bool scene) { this.id = id; this.scene = scene; }
        internal int key => scene ? -id : id; // one int on the wire: scene ids negative
        internal static NetworkViewID FromKey(int key) => new NetworkViewID(Math.Abs(key), key < 0);
        public override string ToString() => (scene ? "SceneID: " : "AllocatedID: ") + id;
    }

    public struct NetworkMessageInfo
    {
        internal NetworkMessageInfo(int sender, NetworkView view, double time) { this.sender = new NetworkPlayer(sender); networkView = view; timestamp = time; }
        public NetworkPlayer sender { get; }
        public NetworkView networkView { get; }
        public double timestamp { get; }
    }

    /// <summary>
    /// Only int, float, Vector3 and Quaternion can be serialized here, unlike Unity's BitStream,
    /// which also has bool, char, short, NetworkPlayer and NetworkViewID overloads and maxDelta
    /// variants. A stream holds a list of values with a read cursor, not packed bits.
    /// </summary>
    public class BitStream
    {
        internal readonly List<object> values;
        int next;
        internal BitStream(List<object> values, bool writing) { this.values = values; isWriting = writing; }
        public bool isWriting { get; }
        public void Serialize(ref int value) => Field(ref value);
        public void Serialize(ref float value) => Field(ref value);
        public void Serialize(ref Vector3 value) => Field(ref value);
        public void Serialize(ref Quaternion value) => Field(ref value);
        void Field<T>(ref T value) { if (isWriting) values.Add(value); else value = (T)Network.Conv(values[next++], typeof(T)); }
    }

    public class NetworkView : Behaviour
    {
        public Component observed;
        /// <summary>
        /// Any mode other than Off is handled the same way here: the owner sends its whole
        /// serialized state on every send step, with no delta compression and no reliable or
        /// unreliable difference. In Unity, ReliableDeltaCompressed sends only when the data has
        /// changed.
        /// </summary>
        public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
        public int group;
        [NonSerialized] internal NetworkViewID id; // a plain clone starts unassigned
        [NonSerialized] internal int ownerIndex;
        // Views made while a scene is built get their SceneID at first use (Network.AssignSceneIDs).
        public NetworkView() { if (Host.InSceneLoad) Network.pendingScene.Add(this); }
        public NetworkViewID viewID { get { Network.AssignSceneIDs(); return id; } }
        public NetworkPlayer owner => new NetworkPlayer(ownerIndex);
        public bool isMine => !Network.connected || ownerIndex == Network.player.index;
        public void RPC(string name, RPCMode mode, params object[] args) => Network.SendRPC(this, name, mode, args ?? new object[1]);
    }

    public static class Network
    {
        // Wire (one Dictionary<string, object> per run, shared by its peers; lock it to touch it):
        // "peers" int last peer id · "viewIds" int last AllocatedID · "inbox" Dictionary<int, List<object[]>> per peer ·
        // "servers" Dictionary<int, Dictionary<string, object>> per server peer: "limit" int, "next" int next player number,
        //   "members" Dictionary<int, int> client peer -> player number, "buffer" List<object[]> {sender, group, view key, message} ·
        // "hosts" List<object[]> {gameType, gameName, comment, server peer, port, useNat, passwordProtected} (MasterServer).
        internal static Dictionary<string, object> wire;
        internal static int me, port;
        internal static bool nat;
        internal static readonly HashSet<object> pendingScene = new HashSet<object>(ReferenceEqualityComparer.Instance);
        static NetworkPeerType state;
        static int server, playerIndex, prefix, frame, epoch, lastToken;
        static bool leaving;
        static readonly HashSet<int> mutedGroups = new HashSet<int>();
        static readonly Dictionary<int, int> averagePing = new Dictionary<int, int>(); // peer -> ms
        static readonly Dictionary<int, Ping> pings = new Dictionary<int, Ping>();       // token -> Ping

        public static string incomingPassword = "";
        public static bool isMessageQueueRunning = true;
        public static bool isServer => state == NetworkPeerType.Server;
        public static bool isClient => state == NetworkPeerType.Client;
        internal static bool connected => isServer || isClient;
        public static NetworkPlayer player => new NetworkPlayer(playerIndex);

        internal static void Join(Dictionary<string, object> w)
        {
            lock (w) { me = (w.TryGetValue("peers", out object n) ? (int)n : 0) + 1; w["peers"] = me; wire = w; Inbox[me] = new List<object[]>(); }
        }
        internal static Dictionary<string, object> W { get { if (wire == null) Join(new Dictionary<string, object>()); return wire; } }
        static T Slot<T>(string key) where T : new() { lock (W) { if (!W.TryGetValue(key, out object o)) W[key] = o = new T(); return (T)o; } }
        static Dictionary<int, List<object[]>> Inbox => Slot<Dictionary<int, List<object[]>>>("inbox");
        internal static Dictionary<int, Dictionary<string, object>> Servers => Slot<Dictionary<int, Dictionary<string, object>>>("servers");
        internal static List<object[]> Hosts => Slot<List<object[]>>("hosts");
        internal static Dictionary<int, int> Members(Dictionary<string, object> s) => (Dictionary<int, int>)s["members"];
        static Dictionary<string, object> Session { get { lock (W) return connected && Servers.TryGetValue(server, out var s) ? s : null; } }
        static Dictionary<int, int> Clients => Session is Dictionary<string, object> s ? Members(s) : new Dictionary<int, int>();
        static void Post(int peer, params object[] msg) { lock (W) if (Inbox.TryGetValue(peer, out var box)) box.Add(msg); }
        static bool IsData(object[] m) => m[0] is "rpc" or "inst" or "destroy" or "gone" or "sync";

        // The other peers of this session (everyone but me), or none when not connected.
        static List<int> Others()
        {
            var list = new List<int>();
            lock (W)
            {
                if (Session == null || leaving) return list;
                if (server != me) list.Add(server);
                foreach (int p in Clients.Keys) if (p != me) list.Add(p);
            }
            return list;
        }

        static int PeerOf(int index)
        {
            lock (W)
            {
                if (isClient) return index == 0 ? server : 0;
                if (isServer) foreach (var m in Clients) if (m.Value == index) return m.Key;
                return 0;
            }
        }

        public static NetworkPlayer[] connections
        {
            get
            {
                var list = new List<NetworkPlayer>();
                lock (W)
                {
                    if (isClient) list.Add(new NetworkPlayer(0));
                    if (isServer) foreach (int index in Clients.Values) list.Add(new NetworkPlayer(index));
                }
                list.Sort((a, b) => a.index.CompareTo(b.index));
                return list.ToArray();
            }
        }

        /// <summary>
        /// No socket is opened here. listenPort is only logged and kept in port, and useNat is only
        /// stored in nat. The server exists only as an entry in the shared wire's "servers" table,
        /// which other peers of the same run can look up.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            lock (W) Servers[me] = new Dictionary<string, object> { ["limit"] = connections, ["next"] = 1, ["members"] = new Dictionary<int, int>(), ["buffer"] = new List<object[]>() };
            state = NetworkPeerType.Server; server = me; playerIndex = 0; port = listenPort; nat = useNat;
            Host.Log("network: server started on port " + listenPort + " for " + connections + " connections");
            Post(me, "up");
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// The GUID is not a Unity network GUID here. It is read as "peer" followed by a peer
        /// number, so "peer3" targets peer 3. Any other string targets peer 0, which never hosts a
        /// server, so that connect fails on the next step. There is no password argument: an empty
        /// password is always sent, so a server whose incomingPassword is not empty refuses every
        /// client.
        /// </summary>
        public static NetworkConnectionError Connect(string GUID)
        {
            if (state != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            int sid = GUID != null && GUID.StartsWith("peer") && int.TryParse(GUID.Substring(4), out int n) ? n : 0;
            state = NetworkPeerType.Connecting; server = sid;
            lock (W) if (Servers.ContainsKey(sid)) Post(sid, "connect", me, ""); else Post(me, "fail", sid, (int)NetworkConnectionError.ConnectionFailed);
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            if (state == NetworkPeerType.Connecting) { Reset(); return; }
            if (!connected || leaving) return;
            lock (W)
            {
                if (isServer)
                {
                    if (Servers.Remove(me, out var s)) foreach (int p in Members(s).Keys) Post(p, "lost", me);
                    Hosts.RemoveAll(h => (int)h[3] == me);
                }
                else if (Servers.TryGetValue(server, out var s) && Members(s).Remove(me)) Post(server, "left", playerIndex);
            }
            Leave(NetworkDisconnection.Disconnected);
        }

        // Scripts hear OnDisconnectedFromServer with the old role still readable (Network.isServer ...), sending blocked.
        static void Leave(NetworkDisconnection why)
        {
            leaving = true;
            Host.Log("network: disconnected (" + why + ")");
            try { Broadcast("OnDisconnectedFromServer", why); }
            finally { leaving = false; Reset(); }
        }

        static void Reset()
        {
            state = NetworkPeerType.Disconnected; server = playerIndex = prefix = 0; epoch++;
            averagePing.Clear();
            lock (W) Inbox[me].RemoveAll(IsData);
        }

        public static void SetSendingEnabled(int group, bool enabled) { if (enabled) mutedGroups.Remove(group); else mutedGroups.Add(group); }
        public static void SetLevelPrefix(int prefix) => Network.prefix = prefix;

        public static int GetAveragePing(NetworkPlayer player)
        {
            int peer = PeerOf(player.index);
            return peer == 0 ? -1 : averagePing.TryGetValue(peer, out int ms) ? ms : 0;
        }

        /// <summary>
        /// Only addresses of the form 127.0.0.N are probed, and N is taken as a peer number on the
        /// shared wire. Any other address returns without an answer, so its Ping never completes,
        /// unlike Unity, which pings real hosts.
        /// </summary>
        internal static void Probe(string ip, Ping ping)
        {
            if (ip == null || !ip.StartsWith("127.0.0.") || !int.TryParse(ip.Substring(8), out int peer)) return;
            pings[++lastToken] = ping;
            Post(peer, "ping", me, frame, lastToken);
        }

        // ---- RPCs and buffering ----
        internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args)
        {
            NetworkViewID id = view.viewID;
            if (id.id == 0) { Host.Log("network: RPC " + name + " not sent: its NetworkView has no view ID"); return; }
            object[] values = Array.ConvertAll(args, Enc);
            bool toServer = mode == RPCMode.Server, buffered = mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered;
            // The message is made before the local call, so it carries the level prefix of the moment it was sent.
            var msg = new object[] { "rpc", playerIndex, id.key, name, values, prefix, Time.time };
            if (!mutedGroups.Contains(view.group) && !(toServer && isServer))
            {
                if (toServer) { if (Others().Contains(server)) Post(server, msg); }
                else foreach (int p in Others()) Post(p, msg);
                if (buffered && !leaving) Buffer(view.group, id.key, msg);
            }
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (toServer && isServer))
                Call(view, name, values, new NetworkMessageInfo(playerIndex, view, Time.time));
        }

        static void Buffer(int group, int key, object[] msg) { lock (W) ((List<object[]>)Session?["buffer"])?.Add(new object[] { playerIndex, group, key, msg }); }
        static void Unbuffer(Predicate<object[]> match) { lock (W) ((List<object[]>)Session?["buffer"])?.RemoveAll(match); }
        public static void RemoveRPCs(NetworkPlayer playerID, int group) => Unbuffer(e => (int)e[0] == playerID.index && (int)e[1] == group);
        public static void RemoveRPCs(NetworkViewID viewID) => Unbuffer(e => (int)e[2] == viewID.key);
        public static void RemoveRPCsInGroup(int group) => Unbuffer(e => (int)e[1] == group);

        // Runs every [RPC] method of that name on the components of the view's object.
        static void Call(NetworkView view, string name, object[] values, NetworkMessageInfo info)
        {
            bool found = false;
            foreach (Component c in view.gameObject.GetComponents(typeof(Component)))
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || !Attribute.IsDefined(m, typeof(RPC))) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool withInfo = ps.Length == values.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo);
                    if (ps.Length != values.Length && !withInfo) continue;
                    var call = new object[ps.Length];
                    for (int i = 0; i < values.Length; i++) call[i] = Conv(values[i], ps[i].ParameterType);
                    if (withInfo) call[values.Length] = info;
                    found = true;
                    try { if (m.Invoke(c, call) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine); }
                    catch (TargetInvocationException e) { Host.Log("network: RPC " + name + " failed: " + e.InnerException); }
                    break;
                }
            if (!found) Host.Log("network: RPC " + name + " has no [RPC] receiver on " + view.gameObject.name);
        }

        // Values on the wire are BCL only: engine structs become tagged object[].
        static object Enc(object v) => v switch
        {
            Vector3 p => new object[] { "Vector3", p.x, p.y, p.z },
            Quaternion q => new object[] { "Quaternion", q.x, q.y, q.z, q.w },
            NetworkPlayer n => new object[] { "NetworkPlayer", n.index },
            NetworkViewID i => new object[] { "NetworkViewID", i.key },
            Enum e => Convert.ToInt32(e),
            _ => v
        };
        static object Dec(object v) => v is object[] a && a.Length > 0 && a[0] is string tag ? tag switch
        {
            "Vector3" => new Vector3((float)a[1], (float)a[2], (float)a[3]),
            "Quaternion" => new Quaternion((float)a[1], (float)a[2], (float)a[3], (float)a[4]),
            "NetworkPlayer" => new NetworkPlayer((int)a[1]),
            "NetworkViewID" => NetworkViewID.FromKey((int)a[1]),
            _ => v
        } : v;
        internal static object Conv(object v, Type t)
        {
            v = Dec(v);
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, v);
            return v is IConvertible && t.IsPrimitive ? Convert.ChangeType(v, t) : v;
        }

        // ---- views, instantiate, destroy ----
        // Scene views get SceneID 1, 2 ... in creation order, after the highest one still alive (views kept across loads).
        internal static void AssignSceneIDs()
        {
            if (pendingScene.Count == 0) return;
            List<NetworkView> all = Host.All<NetworkView>();
            int last = 0;
            foreach (NetworkView v in all) if (v.id.scene && !pendingScene.Contains(v)) last = Math.Max(last, v.id.id);
            foreach (NetworkView v in all) if (pendingScene.Remove(v)) { v.id = new NetworkViewID(++last, true); v.ownerIndex = 0; }
            if (!Host.InSceneLoad) pendingScene.Clear(); // what is left is not in the scene (prefabs)
        }

        static NetworkView Find(int key)
        {
            AssignSceneIDs();
            foreach (NetworkView v in Host.All<NetworkView>()) if (v.id.id != 0 && v.id.key == key) return v;
            return null;
        }

        static List<NetworkView> ViewsIn(Transform t, List<NetworkView> list)
        {
            foreach (Component c in t.gameObject.GetComponents(typeof(NetworkView))) list.Add((NetworkView)c);
            foreach (Transform child in t) ViewsIn(child, list);
            return list;
        }

        // Clones the prefab with the given view ids, owner and group, then sends it OnNetworkInstantiate.
        static Object Spawn(Object prefab, Vector3 position, Quaternion rotation, int[] ids, int owner, int group)
        {
            Object clone = Object.Instantiate(prefab, position, rotation);
            GameObject go = clone as GameObject ?? ((Component)clone).gameObject;
            List<NetworkView> views = ViewsIn(go.transform, new List<NetworkView>());
            for (int i = 0; i < views.Count && i < ids.Length; i++)
            {
                pendingScene.Remove(views[i]);
                views[i].id = new NetworkViewID(ids[i], false); views[i].ownerIndex = owner; views[i].group = group;
            }
            go.SendMessage("OnNetworkInstantiate", new NetworkMessageInfo(owner, views.Count > 0 ? views[0] : null, Time.time), SendMessageOptions.DontRequireReceiver);
            return clone;
        }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            GameObject source = prefab as GameObject ?? ((Component)prefab).gameObject;
            int[] ids = new int[ViewsIn(source.transform, new List<NetworkView>()).Count];
            lock (W) for (int i = 0; i < ids.Length; i++) W["viewIds"] = ids[i] = (W.TryGetValue("viewIds", out object n) ? (int)n : 0) + 1;
            if (!mutedGroups.Contains(group))
            {
                var msg = new object[] { "inst", playerIndex, source.name, Enc(position), Enc(rotation), ids, group };
                foreach (int p in Others()) Post(p, msg);
                if (Session != null && !leaving) Buffer(group, ids.Length > 0 ? ids[0] : 0, msg);
            }
            return Spawn(prefab, position, rotation, ids, playerIndex, group);
        }

        public static void Destroy(GameObject gameObject)
        {
            NetworkView view = (NetworkView)gameObject.GetComponent(typeof(NetworkView));
            if (view != null) Destroy(view.viewID); else Object.Destroy(gameObject);
        }

        public static void Destroy(NetworkViewID viewID)
        {
            Kill(viewID.key);
            foreach (int p in Others()) Post(p, "destroy", viewID.key);
            Unbuffer(e => e[3] is object[] m && m[0] is "inst" && Array.IndexOf((int[])m[5], viewID.key) >= 0);
        }

        public static void DestroyPlayerObjects(NetworkPlayer playerID)
        {
            KillOwned(playerID.index);
            foreach (int p in Others()) Post(p, "gone", playerID.index);
            Unbuffer(e => e[3] is object[] m && m[0] is "inst" && (int)m[1] == playerID.index);
        }

        static void Kill(int key) { NetworkView v = Find(key); if (v != null) Object.Destroy(v.gameObject); }
        static void KillOwned(int index)
        {
            foreach (NetworkView v in Host.All<NetworkView>()) if (!v.id.scene && v.id.id != 0 && v.ownerIndex == index) Object.Destroy(v.gameObject);
        }

        static void Broadcast(string message, object arg)
        {
            foreach (GameObject go in new List<GameObject>(Host.All<GameObject>()))
                if (go == null) continue;
                else if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
                else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // ---- one network step per frame ----
        internal static void Step()
        {
            frame++;
            AssignSceneIDs();
            MasterServer.Deliver();
            List<object[]> batch, held = new List<object[]>();
            lock (W) { batch = new List<object[]>(Inbox[me]); Inbox[me].Clear(); }
            int session = epoch;
            foreach (object[] m in batch)
            {
                if (IsData(m) && session != epoch) continue; // sent to a session this peer has left
                if (IsData(m) && !isMessageQueueRunning) { held.Add(m); continue; }
                try { Handle(m); }
                catch (Exception e) { Host.Log("network: " + m[0] + " failed: " + e); }
            }
            lock (W) Inbox[me].InsertRange(0, held);
            if (connected && frame % 60 == 0)
                foreach (NetworkPlayer c in connections) Post(PeerOf(c.index), "ping", me, frame, 0);
            if (connected && frame % 4 == 0) SendState();
        }

        static void Handle(object[] m)
        {
            switch ((string)m[0])
            {
                case "up": if (isServer) Broadcast("OnServerInitialized", null); break;
                case "connect": Accept((int)m[1], (string)m[2]); break;
                case "accepted":
                    if (state != NetworkPeerType.Connecting || (int)m[1] != server)
                    {
                        lock (W) if (Servers.TryGetValue((int)m[1], out var s) && Members(s).Remove(me)) Post((int)m[1], "left", m[2]);
                        break;
                    }
                    state = NetworkPeerType.Client; playerIndex = (int)m[2];
                    Host.Log("network: connected to server as player " + playerIndex);
                    Broadcast("OnConnectedToServer", null);
                    break;
                case "fail":
                    if (state != NetworkPeerType.Connecting || (int)m[1] != server) break;
                    Reset();
                    Host.Log("network: failed to connect (" + (NetworkConnectionError)(int)m[2] + ")");
                    Broadcast("OnFailedToConnect", (NetworkConnectionError)(int)m[2]);
                    break;
                case "left":
                    if (!isServer) break;
                    Host.Log("network: player " + m[1] + " disconnected");
                    Broadcast("OnPlayerDisconnected", new NetworkPlayer((int)m[1]));
                    break;
                case "lost": if (isClient && (int)m[1] == server) Leave(NetworkDisconnection.LostConnection); break;
                case "ping": Post((int)m[1], "pong", me, m[2], m[3]); break;
                case "pong":
                    // Round-trip time is counted in frames and converted assuming 60 frames per
                    // second, not measured in real time as in Unity. For example, a reply arriving
                    // 3 frames after the ping gives 3 * 1000 / 60 = 50 ms. Token 0 marks the
                    // periodic connection ping and sets the average ping. Other tokens complete a
                    // Ping started through Probe.
                    int ms = (frame - (int)m[2]) * 1000 / 60;
                    if ((int)m[3] == 0) averagePing[(int)m[1]] = ms;
                    else if (pings.Remove((int)m[3], out Ping ping)) ping.Done(ms);
                    break;
                case "rpc":
                    {
                        NetworkView v = Find((int)m[2]);
                        if (v == null) Host.Log("network: RPC " + m[3] + " for an unknown view (" + NetworkViewID.FromKey((int)m[2]) + ")");
                        else if (!v.id.scene || (int)m[5] == prefix) Call(v, (string)m[3], (object[])m[4], new NetworkMessageInfo((int)m[1], v, (float)m[6]));
                        break;
                    }
                case "inst":
                    {
                        GameObject prefab = Host.Prefab((string)m[2]);
                        if (prefab == null) Host.Log("network: no prefab named " + m[2]);
                        else Spawn(prefab, (Vector3)Dec(m[3]), (Quaternion)Dec(m[4]), (int[])m[5], (int)m[1], (int)m[6]);
                        break;
                    }
                case "destroy": Kill((int)m[1]); break;
                case "gone": KillOwned((int)m[1]); break;
                case "sync":
                    {
                        NetworkView v = Find((int)m[2]);
                        if (v == null || v.isMine || v.observed == null || (v.id.scene && (int)m[4] != prefix)) break;
                        Serialize(v, new BitStream(new List<object>((object[])m[3]), false), (int)m[1], (float)m[5]);
                        break;
                    }
            }
        }

        static void Accept(int peer, string password)
        {
            var error = NetworkConnectionError.ConnectionFailed;
            int index = 0;
            lock (W)
            {
                if (isServer)
                {
                    var s = Session;
                    if (password != incomingPassword) error = NetworkConnectionError.InvalidPassword;
                    else if (Members(s).Count >= (int)s["limit"]) error = NetworkConnectionError.TooManyConnectedPlayers;
                    else
                    {
                        error = NetworkConnectionError.NoError;
                        s["next"] = (index = (int)s["next"]) + 1;
                        Members(s)[peer] = index;
                        Post(peer, "accepted", me, index);
                        foreach (object[] e in (List<object[]>)s["buffer"]) Post(peer, (object[])e[3]);
                    }
                }
            }
            if (error != NetworkConnectionError.NoError) { Post(peer, "fail", me, (int)error); return; }
            Host.Log("network: player " + index + " connected");
            Broadcast("OnPlayerConnected", new NetworkPlayer(index));
        }

        // State sync: the owner's observed component writes, the others' read (Unity calls it on disabled scripts too).
        static void SendState()
        {
            List<int> others = Others();
            if (others.Count == 0) return;
            foreach (NetworkView v in new List<NetworkView>(Host.All<NetworkView>()))
            {
                if (v == null || !v.enabled || v.observed == null || v.stateSynchronization == NetworkStateSynchronization.Off
                    || v.id.id == 0 || !v.isMine || mutedGroups.Contains(v.group)) continue;
                var stream = new BitStream(new List<object>(), true);
                if (!Serialize(v, stream, playerIndex, Time.time)) continue;
                var msg = new object[] { "sync", playerIndex, v.id.key, stream.values.ConvertAll(Enc).ToArray(), prefix, Time.time };
                foreach (int p in others) Post(p, msg);
            }
        }

        static bool Serialize(NetworkView v, BitStream stream, int sender, float time)
        {
            MethodInfo m = v.observed.GetType().GetMethod("OnSerializeNetworkView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try { m.Invoke(v.observed, new object[] { stream, new NetworkMessageInfo(sender, v, time) }); }
            catch (TargetInvocationException e) { Host.Log("network: OnSerializeNetworkView failed: " + e.InnerException); return false; }
            return true;
        }
    }

    public static partial class Host
    {
        /// <summary>Joins this peer to the run's wire: the Dictionary&lt;string, object&gt; the host put in AppDomain data under key.</summary>
        public static void JoinWire(string key) => Network.Join((Dictionary<string, object>)AppDomain.CurrentDomain.GetData(key));
        static partial void StepNetwork() => Network.Step();
    }
}
