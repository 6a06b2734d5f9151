// Stand-in only, not part of Photon: a small relay in place of the Photon Cloud's master and game servers, over TCP with
// the PhotonWire format. A client authenticates ("auth": its user id is the "username" of its authentication
// parameters, else a new id; the token is not checked) and is then on the master server. It can join a lobby, which
// lists the open rooms and is told when they change; join a random open room that has space, create a room (a null name
// gets a new unique one) or join a room by name. In a room every player has an actor number (1, 2, ... in the order they
// joined) and custom properties; the server relays property changes, events and view updates to the room's other players
// and tells them when someone joins or leaves (a closed connection leaves). Values are passed on as they came.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Photon.StandIn
{
	public class PhotonRelayServer
	{
		class Client
		{
			public StreamWriter writer;
			public string userId;
			public string nick;
			public int actor;
			public JObject props = new JObject();
			public RelayRoom room;
			public bool inLobby;
		}

		class RelayRoom
		{
			public string name;
			public int maxPlayers;
			public bool isOpen = true;
			public bool publishUserId;
			public int lastActor;
			public readonly List<Client> players = new List<Client>();
		}

		readonly TcpListener listener;
		readonly List<Client> clients = new List<Client>();
		readonly Dictionary<string, RelayRoom> rooms = new Dictionary<string, RelayRoom>();

		public PhotonRelayServer(string host, int port)
		{
			IPAddress address = Dns.GetHostAddresses(host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
			listener = new TcpListener(address, port);
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient tcp = listener.AcceptTcpClient();
						new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
					}
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
				{
					// stopped
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
		}

		void Serve(TcpClient tcp)
		{
			Client client = new Client { writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true } };
			lock (clients)
				clients.Add(client);
			try
			{
				using (StreamReader reader = new StreamReader(tcp.GetStream()))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						lock (clients)
							Handle(client, JObject.Parse(line));
					}
				}
			}
			catch (IOException)
			{
				// the connection dropped
			}
			lock (clients)
			{
				Leave(client);
				clients.Remove(client);
			}
			tcp.Close();
		}

		void Handle(Client client, JObject message)
		{
			switch ((string)message["op"])
			{
				case "auth":
					client.userId = (string)message["user"] ?? Guid.NewGuid().ToString();
					client.nick = (string)message["nick"];
					Send(client, new JObject { ["op"] = "master", ["user"] = client.userId });
					break;
				case "nick":
					client.nick = (string)message["nick"];
					break;
				case "lobby":
					client.inLobby = true;
					Send(client, RoomList());
					break;
				case "joinRandom":
					RelayRoom open = rooms.Values.FirstOrDefault(r => r.isOpen && (r.maxPlayers == 0 || r.players.Count < r.maxPlayers));
					if (open == null)
						Send(client, new JObject { ["op"] = "randomFailed" });
					else
						Join(client, open, message);
					break;
				case "create":
					string name = (string)message["name"] ?? Guid.NewGuid().ToString();
					if (rooms.ContainsKey(name))
					{
						Send(client, new JObject { ["op"] = "createFailed" });
						break;
					}
					RelayRoom created = new RelayRoom { name = name, maxPlayers = (int)message["max"], publishUserId = (bool)message["publishUserId"] };
					rooms[name] = created;
					Join(client, created, message);
					break;
				case "join":
					RelayRoom named;
					if (rooms.TryGetValue((string)message["name"], out named) && named.isOpen && (named.maxPlayers == 0 || named.players.Count < named.maxPlayers))
						Join(client, named, message);
					else
						Send(client, new JObject { ["op"] = "joinFailed" });
					break;
				case "leave":
					Leave(client);
					break;
				case "open":
					if (client.room != null)
					{
						client.room.isOpen = (bool)message["value"];
						SendLobbies();
					}
					break;
				case "props":
					if (client.room != null)
					{
						Client target = client.room.players.FirstOrDefault(p => p.actor == (int)message["actor"]);
						if (target != null)
							target.props.Merge(message["props"]);
						SendOthers(client, message);
					}
					break;
				case "event":
				case "view":
					if (client.room != null)
					{
						message["sender"] = client.actor;
						SendOthers(client, message);
					}
					break;
			}
		}

		void Join(Client client, RelayRoom room, JObject message)
		{
			Leave(client);
			client.inLobby = false;
			client.room = room;
			client.actor = ++room.lastActor;
			client.props = message["props"] as JObject ?? new JObject();
			room.players.Add(client);
			Send(client, new JObject
			{
				["op"] = "joined",
				["name"] = room.name,
				["open"] = room.isOpen,
				["actor"] = client.actor,
				["players"] = new JArray(room.players.Select(p => Describe(p, room)))
			});
			SendOthers(client, new JObject { ["op"] = "entered", ["player"] = Describe(client, room) });
			SendLobbies();
		}

		void Leave(Client client)
		{
			RelayRoom room = client.room;
			if (room == null)
				return;
			SendOthers(client, new JObject { ["op"] = "left", ["actor"] = client.actor });
			room.players.Remove(client);
			client.room = null;
			if (room.players.Count == 0)
				rooms.Remove(room.name);
			SendLobbies();
		}

		JObject Describe(Client player, RelayRoom room)
		{
			return new JObject
			{
				["actor"] = player.actor,
				["nick"] = player.nick,
				["user"] = room.publishUserId ? player.userId : null,
				["props"] = player.props
			};
		}

		JObject RoomList()
		{
			return new JObject
			{
				["op"] = "rooms",
				["rooms"] = new JArray(rooms.Values.Select(r => new JObject { ["name"] = r.name, ["open"] = r.isOpen }))
			};
		}

		void SendLobbies()
		{
			JObject list = RoomList();
			foreach (Client inLobby in clients.Where(c => c.inLobby))
				Send(inLobby, list);
		}

		void SendOthers(Client sender, JObject message)
		{
			foreach (Client other in sender.room.players.Where(p => p != sender))
				Send(other, message);
		}

		static void Send(Client client, JObject message)
		{
			try
			{
				client.writer.WriteLine(message.ToString(Formatting.None));
			}
			catch (IOException)
			{
				// its reader ends the connection
			}
			catch (ObjectDisposedException)
			{
			}
		}
	}
}
