// Stand-in for the Unity engine's master server and ping API (MasterServer, HostData, Ping): the host list lives on the run's in-memory wire; addresses are loopback only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Hosts are rows in Network.Hosts rather than entries on a remote master server, and a
    /// host-list request is only visible to PollHostList after Deliver runs in the next network
    /// step.
    /// </summary>
    public sealed class HostData
    {
        public bool useNat;
        public string gameName;
        public int connectedPlayers;
        public int playerLimit;
        public string[] ip;
        public int port;
        public bool passwordProtected;
        public string comment;
        public string guid;
    }

    public static class MasterServer
    {
        static HostData[] hostList = new HostData[0];
        static List<HostData> received; // answer to the last request, read in the next network step

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer) { Host.Log("network: RegisterHost needs an initialized server"); return; }
            lock (Network.W)
            {
                UnregisterHost();
                Network.Hosts.Add(new object[] { gameTypeName, gameName, comment, Network.me, Network.port, Network.nat, Network.incomingPassword != "" });
            }
        }

        public static void UnregisterHost() { lock (Network.W) Network.Hosts.RemoveAll(h => (int)h[3] == Network.me); }

        public static void RequestHostList(string gameTypeName)
        {
            var list = new List<HostData>();
            lock (Network.W)
            {
                Network.Hosts.RemoveAll(h => !Network.Servers.ContainsKey((int)h[3])); // its server is gone
                foreach (object[] h in Network.Hosts)
                {
                    if ((string)h[0] != gameTypeName) continue;
                    int peer = (int)h[3];
                    Dictionary<string, object> server = Network.Servers[peer];
                    list.Add(new HostData
                    {
                        gameName = (string)h[1], comment = (string)h[2], guid = "peer" + peer, ip = new[] { "127.0.0." + peer },
                        port = (int)h[4], useNat = (bool)h[5], passwordProtected = (bool)h[6],
                        connectedPlayers = 1 + Network.Members(server).Count, playerLimit = (int)server["limit"] + 1
                    });
                }
            }
            received = list;
        }

        public static HostData[] PollHostList() => hostList;
        public static void ClearHostList() => hostList = new HostData[0];
        internal static void Deliver() { if (received != null) { hostList = received.ToArray(); received = null; } }
    }

    public sealed class Ping
    {
        public Ping(string address) { Network.Probe(address, this); }
        public bool isDone { get; private set; }
        public int time { get; private set; } = -1;
        internal void Done(int ms) { time = ms; isDone = true; }
    }
}
