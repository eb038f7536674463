using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using JsonFx.Json;
using PrivetorLab.Core;
using PrivetorLab.Util;
using PureMVC.Patterns;

/**
 * The chat connection: MainMediator registers it once the tutorial is over, and closes it when the game quits.
 * It connects to the chat server that the server's answers name (ApplicationVO.chatInfo.serverInfo), joins the
 * world's room, sends the lines typed and keeps those that arrive until the chat views read them
 * ("chat_message_received", one a message). A line each way is {"type": flag, "data": {params}} with the names
 * of SocketConstants. While a boss fight's chat pop-up has the world chat off, the lines go to the player's
 * guild's room ("world:alliance_id"), joined then.
 */
public class KBChatProxy : Proxy
{
	public new const string NAME = "KBChatProxy";

	private TcpClient client;
	private StreamWriter writer;
	/// <summary>
	/// Filled by the reader thread and emptied by readMessages. Every access holds its lock.
	/// </summary>
	private readonly Queue<ChatMessageVO> received = new Queue<ChatMessageVO>();

	/** the world's room: the world's id */
	public string worldRoom;
	/** the player's guild's room, once joined */
	public string guildRoom;

	public KBChatProxy() : base(NAME)
	{
	}

	public bool connected
	{
		get
		{
			// TcpClient.Connected reflects the last I/O, so a dropped link can still read true
			// until a write fails.
			return client != null && client.Connected;
		}
	}

	public override void OnRegister()
	{
		base.OnRegister();
		connect();
	}

	public void connect()
	{
		ChatInfoVO info = ApplicationVO.chatInfo;
		// No-op when already connected or when no chat server is named.
		if (connected || info == null || info.serverInfo == null || string.IsNullOrEmpty(info.serverInfo.host))
		{
			return;
		}
		try
		{
			// This constructor connects synchronously and blocks the caller until it succeeds or
			// fails.
			client = new TcpClient(info.serverInfo.host, info.serverInfo.port);
		}
		catch (SocketException e)
		{
			KDebug.Log("chat connect failed: {0}", e.Message);
			client = null;
			return;
		}
		// No BOM, so the first line sent does not start with byte-order-mark bytes.
		writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
		// Each WriteLine goes out at once.
		writer.AutoFlush = true;
		Thread reader = new Thread(readLines);
		// A background thread does not keep the process alive at quit. It gets this client as
		// state, so it keeps reading the connection it started with.
		reader.IsBackground = true;
		reader.Start(client);
		worldRoom = ApplicationVO.world;
		// A new connection has not joined a guild room, so joinGuildRoom may join again.
		guildRoom = null;
		Dictionary<string, object> join = new Dictionary<string, object>();
		join[SocketConstants.ROOM_PARAM] = worldRoom;
		join[SocketConstants.PLAYER_ID_PARAM] = ApplicationVO.uid;
		send(SocketConstants.JOIN_ROOM_NOTIFICATION_FLAG, join);
	}

	/** joins the player's guild's room, the guild's id from the guild answer */
	public void joinGuildRoom()
	{
		// At most one guild room join per connection.
		if (!connected || guildRoom != null)
		{
			return;
		}
		(Facade.RetrieveProxy(GuildProxy.NAME) as GuildProxy).getGuild(delegate(GuildVO vo)
		{
			// Checked again, since the answer may arrive after the connection closed. Only an
			// answer with status 1 and a guild joins.
			if (vo == null || vo.status != 1 || vo.guildInfo == null || !connected)
			{
				return;
			}
			guildRoom = worldRoom + SocketConstants.ALLIANCE_ROOM_FLAG + vo.guildInfo.id;
			Dictionary<string, object> join = new Dictionary<string, object>();
			join[SocketConstants.ROOM_PARAM] = guildRoom;
			join[SocketConstants.PLAYER_ID_PARAM] = ApplicationVO.uid;
			join[SocketConstants.ALLIANCE_ID_PARAM] = vo.guildInfo.id;
			send(SocketConstants.JOIN_ROOM_NOTIFICATION_FLAG, join);
		});
	}

	/** sends a line to the world's room (or the guild's, once joined, when toGuild), signed with the player's name and level */
	public void sendMessage(string text, bool toGuild)
	{
		PlayerInfo me = PlayerInfoProxy.GetPlayerInfo();
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Asking for the guild room before it is joined falls back to the world's room.
		data[SocketConstants.ROOM_PARAM] = toGuild && guildRoom != null ? guildRoom : worldRoom;
		data[SocketConstants.MESSAGE_PARAM] = text;
		data[SocketConstants.PLAYER_ID_PARAM] = me.uid;
		data[SocketConstants.SENDER_NAME_PARAM] = me.name;
		data[SocketConstants.SENDER_LEVEL_PARAM] = me.level;
		data[SocketConstants.TIME_PARAM] = PrideRo.Utils.getUnixTime_UTC_NOW();
		send(SocketConstants.MESSAGE_NOTIFICATION_FLAG, data);
	}

	private void send(string flag, Dictionary<string, object> data)
	{
		Dictionary<string, object> line = new Dictionary<string, object>();
		line[ChatConstants.TYPE] = flag;
		line[ChatConstants.DATA] = data;
		try
		{
			// A failed write closes the connection. The line is dropped, not retried.
			writer.WriteLine(JsonWriter.Serialize(line));
		}
		catch (Exception e)
		{
			KDebug.Log("chat send failed: {0}", e.Message);
			closeConnect();
		}
	}

	/** the connection's thread: keeps each message that arrives */
	private void readLines(object state)
	{
		try
		{
			StreamReader reader = new StreamReader(((TcpClient)state).GetStream(), Encoding.UTF8);
			string line;
			// ReadLine returns null at the end of the stream, which ends the thread. A read on a
			// closed client throws into the outer catch.
			while ((line = reader.ReadLine()) != null)
			{
				// A line that fails to parse is skipped, and reading goes on.
				try
				{
					ChatLineVO vo = JsonReader.Deserialize<ChatLineVO>(line);
					// Only message lines are kept. Other line types are ignored.
					if (vo != null && vo.type == SocketConstants.MESSAGE_NOTIFICATION_FLAG && vo.data != null)
					{
						ChatMessageVO message = toMessage(vo.data);
						lock (received)
						{
							received.Enqueue(message);
						}
					}
				}
				catch (Exception e)
				{
					KDebug.Log("chat line skipped: {0}", e.Message);
				}
			}
		}
		catch (Exception)
		{
			// the connection was closed
		}
	}

	private ChatMessageVO toMessage(Dictionary<string, object> data)
	{
		ChatMessageVO message = new ChatMessageVO();
		message.Type = ChatMessageType.TYPE_CHAT_MESSAGE;
		message.body = Convert.ToString(Get(data, SocketConstants.MESSAGE_PARAM));
		message.uid = Convert.ToString(Get(data, SocketConstants.PLAYER_ID_PARAM));
		message.ts = Convert.ToInt64(Get(data, SocketConstants.TIME_PARAM));
		// Runs on the reader thread. A line from any room other than worldRoom counts as
		// non-global.
		message.isGlobalMessage = Convert.ToString(Get(data, SocketConstants.ROOM_PARAM)) == worldRoom;
		// The sender is built from the line's fields, not looked up.
		message.ext = new PlayerInfo();
		message.ext.uid = message.uid;
		message.ext.name = Convert.ToString(Get(data, SocketConstants.SENDER_NAME_PARAM));
		message.ext.level = Convert.ToInt32(Get(data, SocketConstants.SENDER_LEVEL_PARAM));
		message.fixData();
		return message;
	}

	private static object Get(Dictionary<string, object> data, string key)
	{
		object value;
		// A missing key gives null. Convert then yields "" for strings and 0 for numbers.
		return data.TryGetValue(key, out value) ? value : null;
	}

	/** hands the messages that arrived to the chat views, in the order they came */
	public void readMessages()
	{
		while (true)
		{
			ChatMessageVO message;
			// One message per lock. The notification is sent outside the lock, so handlers never
			// hold it while the reader waits.
			lock (received)
			{
				if (received.Count == 0)
				{
					return;
				}
				message = received.Dequeue();
			}
			SendNotification(ChatConstants.CHAT_MESSAGE_RECEIVED, message);
		}
	}

	public void closeConnect()
	{
		if (client != null)
		{
			// Closing ends the reader thread's blocked read. The writer is kept.
			client.Close();
			client = null;
		}
	}

	/** a line of the chat server */
	public class ChatLineVO
	{
		public string type;
		public Dictionary<string, object> data;
	}
}
