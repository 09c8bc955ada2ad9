// Stand-in for the Unity engine (not the engine itself): Unity 3 networking as a plain in-process
// stand-in, no sockets. This device's side is Network / NetworkView; the other side is played by
// the start or a test through NetworkPeer. Network messages (OnServerInitialized,
// OnConnectedToServer, OnFailedToConnect, OnDisconnectedFromServer, OnPlayerConnected,
// OnPlayerDisconnected) and incoming RPCs are queued and delivered at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }
	internal enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum NetworkConnectionError
	{
		NoError = 0, RSAPublicKeyMismatch = 21, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18,
		ConnectionBanned = 22, AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2, IncorrectParameters = -3, EmptyConnectTarget = -4,
		InternalDirectConnectFailed = -5, NATTargetNotConnected = 69, NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
	}

	/// <summary>A player in the session: the server is index 0, clients 1, 2, ...</summary>
	public struct NetworkPlayer
	{
		int m_index;
		string m_ip;
		int m_port;

		internal NetworkPlayer(int index, string ip, int port) { m_index = index; m_ip = ip; m_port = port; }

		public string ipAddress { get { return m_ip ?? string.Empty; } }
		public int port { get { return m_port; } }
		internal int index { get { return m_index; } }

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.m_index == b.m_index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.m_index != b.m_index; }
		public override bool Equals(object o) { return o is NetworkPlayer && this == (NetworkPlayer)o; }
		public override int GetHashCode() { return m_index.GetHashCode(); }
		public override string ToString() { return m_index.ToString(); }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public sealed class RPC : Attribute { }

	public sealed class NetworkView : Behaviour
	{
		/// <summary>Sends the RPC to the other side (recorded in NetworkPeer.SentRPCs); All and AllBuffered also call it here.</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (!Network.Connected) { Debug.LogError("Can't send RPC function since no connection was started."); return; }
			args = args ?? new object[0];
			bool local = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
			bool remote = !(mode == RPCMode.Server && Network.isServer);
			if (remote) NetworkPeer.SentRPCs.Add(new NetworkPeer.SentRPC(name, mode, null, (object[])args.Clone()));
			if (local) Network.Invoke(this, name, args);
		}

		/// <summary>Sends the RPC to one player (to this device's own player: called here).</summary>
		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (!Network.Connected) { Debug.LogError("Can't send RPC function since no connection was started."); return; }
			args = args ?? new object[0];
			if (target == Network.player) { Network.Invoke(this, name, args); return; }
			NetworkPeer.SentRPCs.Add(new NetworkPeer.SentRPC(name, null, target, (object[])args.Clone()));
		}

	}

	public static class Network
	{
		internal static NetworkPeerType s_peerType;
		internal static NetworkPlayer s_player;
		internal static readonly List<NetworkPlayer> s_connections = new List<NetworkPlayer>();
		internal static int s_maxConnections;
		internal static int s_attempt;
		internal static readonly List<Action> s_queue = new List<Action>();

		public static bool isServer { get { return s_peerType == NetworkPeerType.Server; } }
		internal static bool isClient { get { return s_peerType == NetworkPeerType.Client; } }
		internal static bool Connected { get { return s_peerType == NetworkPeerType.Server || s_peerType == NetworkPeerType.Client; } }

		/// <summary>This device's player (its address is NetworkPeer.LocalAddress).</summary>
		public static NetworkPlayer player
		{
			get { return Connected ? s_player : new NetworkPlayer(-1, NetworkPeer.LocalAddress, 0); }
		}

		/// <summary>Starts a server here; OnServerInitialized follows at the next frame.</summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (s_peerType != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			s_peerType = NetworkPeerType.Server;
			s_player = new NetworkPlayer(0, NetworkPeer.LocalAddress, listenPort);
			s_maxConnections = connections;
			s_connections.Clear();
			NetworkPeer.s_nextClient = 1;
			Queue(() => Engine.Broadcast("OnServerInitialized", null, false, false));
			return NetworkConnectionError.NoError;
		}

		/// <summary>
		/// Connects to a server that the peer declared (NetworkPeer.AddServer): OnConnectedToServer at the
		/// next frame; with no server there, OnFailedToConnect(ConnectionFailed).
		/// </summary>
		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			if (s_peerType != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to connect: already connected to a server.");
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			if (string.IsNullOrEmpty(IP)) return NetworkConnectionError.EmptyConnectTarget;
			s_peerType = NetworkPeerType.Connecting;
			int attempt = ++s_attempt;
			Queue(() =>
			{
				if (attempt != s_attempt || s_peerType != NetworkPeerType.Connecting) return;
				NetworkPeer.RemoteServer server;
				if (NetworkPeer.s_servers.TryGetValue(NetworkPeer.Key(IP, remotePort), out server) && server.clients < server.maxClients)
				{
					server.clients++;
					s_peerType = NetworkPeerType.Client;
					s_player = new NetworkPlayer(server.clients, NetworkPeer.LocalAddress, 50000 + server.clients);
					s_connections.Clear();
					s_connections.Add(new NetworkPlayer(0, IP, remotePort));
					Engine.Broadcast("OnConnectedToServer", null, false, false);
				}
				else
				{
					s_peerType = NetworkPeerType.Disconnected;
					Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed, true, false);
				}
			});
			return NetworkConnectionError.NoError;
		}

		/// <summary>Closes the connection (server or client); OnDisconnectedFromServer(Disconnected) follows at the next frame.</summary>
		public static void Disconnect()
		{
			if (s_peerType == NetworkPeerType.Disconnected) return;
			bool wasConnected = Connected;
			if (s_peerType == NetworkPeerType.Client)
			{
				NetworkPeer.RemoteServer server;
				if (s_connections.Count > 0 && NetworkPeer.s_servers.TryGetValue(NetworkPeer.Key(s_connections[0].ipAddress, s_connections[0].port), out server) && server.clients > 0)
					server.clients--;
			}
			s_peerType = NetworkPeerType.Disconnected;
			s_connections.Clear();
			s_attempt++;
			if (wasConnected) Queue(() => Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true, false));
		}

		internal static void Queue(Action a) { s_queue.Add(a); }

		internal static void ProcessQueue()
		{
			if (s_queue.Count == 0) return;
			Action[] now = s_queue.ToArray();
			s_queue.Clear();
			foreach (Action a in now) a();
		}

		/// <summary>Calls the [RPC] method of that name on the behaviours of the view's GameObject.</summary>
		internal static bool Invoke(NetworkView view, string name, object[] args)
		{
			bool found = false;
			foreach (Component c in view.gameObject.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_destroyed) continue;
				for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo x in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (x.Name == name && x.IsDefined(typeof(RPC), true)) { m = x; break; }
					if (m == null) continue;
					found = true;
					ParameterInfo[] ps = m.GetParameters();
					object[] call = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
						call[i] = i < args.Length ? Engine.ConvertArg(args[i], ps[i].ParameterType) : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
					try { m.Invoke(b, call); }
					catch (TargetInvocationException e) { Engine.LogException(e); }
					catch (ArgumentException e) { Debug.LogError("RPC " + name + " failed: " + e.Message); }
					break;
				}
			}
			return found;
		}

		internal static void Reset()
		{
			s_peerType = NetworkPeerType.Disconnected;
			s_player = new NetworkPlayer();
			s_connections.Clear();
			s_maxConnections = 0;
			s_attempt++;
			s_queue.Clear();
		}
	}

	/// <summary>
	/// Driver API: plays the other device(s) of a multiplayer session. Everything it makes happen
	/// reaches the scripts at the start of the next frame, as network traffic would.
	/// </summary>
	public static class NetworkPeer
	{
		/// <summary>One RPC this device sent: by mode (Mode set) or to one player (Target set).</summary>
		public sealed class SentRPC
		{
			public readonly string Method;
			public readonly RPCMode? Mode;
			public readonly NetworkPlayer? Target;
			public readonly object[] Args;

			internal SentRPC(string method, RPCMode? mode, NetworkPlayer? target, object[] args)
			{
				Method = method; Mode = mode; Target = target; Args = args;
			}

			public override string ToString()
			{
				string[] a = new string[Args.Length];
				for (int i = 0; i < Args.Length; i++)
					a[i] = Args[i] is string ? "\"" + Args[i] + "\"" : Convert.ToString(Args[i], System.Globalization.CultureInfo.InvariantCulture);
				return Method + "(" + string.Join(", ", a) + ") -> " + (Mode.HasValue ? Mode.Value.ToString() : "player " + Target.Value);
			}
		}

		internal sealed class RemoteServer { public int clients; public int maxClients = 31; }
		internal static readonly Dictionary<string, RemoteServer> s_servers = new Dictionary<string, RemoteServer>();
		internal static int s_nextClient = 1;
		internal static string Key(string ip, int port) { return (ip ?? "") + ":" + port; }

		/// <summary>The RPCs this device sent, oldest first (cleared by UnityPlayer.Reset).</summary>
		public static readonly List<SentRPC> SentRPCs = new List<SentRPC>();

		/// <summary>This device's IP address (Network.player.ipAddress).</summary>
		public static string LocalAddress = "192.168.1.2";

		/// <summary>A remote server listens at ip:port, so Network.Connect to it succeeds.</summary>
		public static void AddServer(string ip, int port) { s_servers[Key(ip, port)] = new RemoteServer(); }

		/// <summary>
		/// While this device is a server: a client at that address joins. Returns its player; the
		/// scripts get OnPlayerConnected(player) (not when the server is full).
		/// </summary>
		public static NetworkPlayer ConnectClient(string ip = "192.168.1.3")
		{
			if (!Network.isServer) throw new InvalidOperationException("NetworkPeer.ConnectClient: this device is not a server");
			NetworkPlayer p = new NetworkPlayer(s_nextClient, ip, 50000 + s_nextClient);
			s_nextClient++;
			if (Network.s_connections.Count >= Network.s_maxConnections) return p;
			Network.s_connections.Add(p);
			Network.Queue(() => { if (Network.isServer) Engine.Broadcast("OnPlayerConnected", p, true, false); });
			return p;
		}

		/// <summary>While this device is a server: that client leaves; the scripts get OnPlayerDisconnected(player).</summary>
		public static void DisconnectClient(NetworkPlayer player)
		{
			if (!Network.isServer) throw new InvalidOperationException("NetworkPeer.DisconnectClient: this device is not a server");
			if (!Network.s_connections.Remove(player)) return;
			Network.Queue(() => Engine.Broadcast("OnPlayerDisconnected", player, true, false));
		}

		/// <summary>While this device is a client: the server goes away; the scripts get OnDisconnectedFromServer(LostConnection).</summary>
		public static void DropConnection()
		{
			if (!Network.isClient) throw new InvalidOperationException("NetworkPeer.DropConnection: this device is not a client");
			Network.s_peerType = NetworkPeerType.Disconnected;
			Network.s_connections.Clear();
			Network.Queue(() => Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection, true, false));
		}

		/// <summary>
		/// The other side calls an RPC on this device: the [RPC] method of that name on the scripts of
		/// every NetworkView's GameObject (args converted to the parameter types).
		/// </summary>
		public static void SendRPC(string method, params object[] args)
		{
			if (!Network.Connected) throw new InvalidOperationException("NetworkPeer.SendRPC: no connection");
			object[] a = args == null ? new object[0] : (object[])args.Clone();
			Network.Queue(() =>
			{
				if (!Network.Connected) return;
				bool found = false;
				foreach (GameObject go in Engine.Objects.ToArray())
				{
					if (go.m_destroyed) continue;
					foreach (Component c in go.m_components.ToArray())
						if (c is NetworkView && !c.m_destroyed && Network.Invoke((NetworkView)c, method, a)) found = true;
				}
				if (!found) Debug.LogError("RPC call failed because the function '" + method + "' does not exist in any script attached to a NetworkView");
			});
		}

		internal static void Reset()
		{
			SentRPCs.Clear();
			s_servers.Clear();
			s_nextClient = 1;
			LocalAddress = "192.168.1.2";
		}
	}
}
