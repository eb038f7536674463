// Stand-in for the game's chat server: a TCP listener on this machine taking one JSON object a line,
// {"type": flag, "data": {params}} with the names of the game's SocketConstants: "chat_join" puts the
// connection in the room "data.room", "chat_message" passes the line to every member of "data.room".
// It keeps nothing but who is in which room.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ChatServer
{
	public class Server : IDisposable
	{
		public const string JOIN = "chat_join";
		public const string MESSAGE = "chat_message";

		private TcpListener listener;
		private readonly Dictionary<string, List<StreamWriter>> rooms = new Dictionary<string, List<StreamWriter>>();
		private readonly List<TcpClient> clients = new List<TcpClient>();

		public int Port { get; private set; }

		public Server(int port)
		{
			Port = port;
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Name = "ChatServer";
			thread.Start();
		}

		private void Listen()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					// the listener was stopped
					return;
				}
				lock (rooms)
				{
					clients.Add(client);
				}
				Thread thread = new Thread(() => Serve(client));
				thread.IsBackground = true;
				thread.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
			writer.AutoFlush = true;
			try
			{
				StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JObject o;
					try
					{
						o = JObject.Parse(line);
					}
					catch (Exception)
					{
						continue;
					}
					string type = (string)o["type"];
					string room = o["data"] == null ? null : (string)o["data"]["room"];
					Console.Error.WriteLine("chat server: " + type + " " + room);
					if (room == null)
					{
						continue;
					}
					lock (rooms)
					{
						List<StreamWriter> members;
						if (!rooms.TryGetValue(room, out members))
						{
							members = rooms[room] = new List<StreamWriter>();
						}
						if (type == JOIN && !members.Contains(writer))
						{
							members.Add(writer);
						}
						else if (type == MESSAGE && members.Contains(writer))
						{
							foreach (StreamWriter member in members.ToArray())
							{
								try
								{
									member.WriteLine(line);
								}
								catch (Exception)
								{
									members.Remove(member);
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// the connection was closed
			}
			lock (rooms)
			{
				foreach (List<StreamWriter> members in rooms.Values)
				{
					members.Remove(writer);
				}
				clients.Remove(client);
			}
			client.Close();
		}

		public void Stop()
		{
			if (listener == null)
			{
				return;
			}
			listener.Stop();
			listener = null;
			lock (rooms)
			{
				foreach (TcpClient client in clients)
				{
					client.Close();
				}
				clients.Clear();
				rooms.Clear();
			}
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
