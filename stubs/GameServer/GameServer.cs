// Stand-in for the game's HTTP server: answers each request's `action` with the file <dataDir>/<action>.json (<action>.<field>=<value>.json, else
// <action>.<field>.json, when the request carries that field with a value and the file is there: the last such field), or a NO_SUCH_ACTION failure; "{F}" in an answer is the request's field F;
// a request with no action is the CDN's (the data's "{server}/" names this server): it gets the file at its path under <dataDir>, or 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		// ServerErrorCode.NO_SUCH_ACTION in the game
		public const int NoSuchActionCode = 15;

		private const int MaxLoggedValue = 60;

		private readonly string dataDir;
		private int port;
		private HttpListener listener;
		private Thread thread;
		private int busy;
		private readonly object busyLock = new object();

		public Server(string dataDir, int port = 0)
		{
			this.dataDir = Path.GetFullPath(dataDir);
			this.port = port;
		}

		public string Url
		{
			get { return "http://127.0.0.1:" + port + "/"; }
		}

		public void Start()
		{
			if (listener != null)
			{
				return;
			}
			bool pick = port == 0;
			for (int attempt = 0; ; attempt++)
			{
				if (pick)
				{
					port = FreePort();
				}
				HttpListener l = new HttpListener();
				l.Prefixes.Add(Url);
				try
				{
					l.Start();
					listener = l;
					break;
				}
				catch (HttpListenerException)
				{
					l.Close();
					// someone took the picked port in between: try another one
					if (!pick || attempt >= 5)
					{
						throw;
					}
				}
			}
			thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Name = "GameServer";
			thread.Start(listener);
		}

		public void Stop()
		{
			HttpListener l = listener;
			if (l == null)
			{
				return;
			}
			listener = null;
			try
			{
				l.Stop();
			}
			catch (ObjectDisposedException)
			{
			}
			l.Close();
			if (thread != null && thread != Thread.CurrentThread)
			{
				thread.Join(5000);
			}
			thread = null;
			// let the requests in progress finish
			lock (busyLock)
			{
				DateTime until = DateTime.UtcNow.AddSeconds(5);
				while (busy > 0 && DateTime.UtcNow < until)
				{
					Monitor.Wait(busyLock, 100);
				}
			}
		}

		public void Dispose()
		{
			Stop();
		}

		private static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int free = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return free;
		}

		private void Listen(object state)
		{
			HttpListener l = (HttpListener)state;
			while (l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = l.GetContext();
				}
				catch (Exception)
				{
					// the listener was stopped
					break;
				}
				lock (busyLock)
				{
					busy++;
				}
				ThreadPool.QueueUserWorkItem(Serve, context);
			}
		}

		private void Serve(object state)
		{
			HttpListenerContext context = (HttpListenerContext)state;
			try
			{
				Handle(context);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("server: error " + e.GetType().Name + ": " + e.Message);
				try
				{
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				lock (busyLock)
				{
					busy--;
					Monitor.PulseAll(busyLock);
				}
			}
		}

		private void Handle(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
			string query = request.Url.Query;
			if (query.StartsWith("?"))
			{
				query = query.Substring(1);
			}
			ParseUrlEncoded(query, fields);
			if (request.HasEntityBody)
			{
				byte[] body;
				using (MemoryStream buffer = new MemoryStream())
				{
					request.InputStream.CopyTo(buffer);
					body = buffer.ToArray();
				}
				string text = Encoding.UTF8.GetString(body);
				string type = request.ContentType ?? string.Empty;
				if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				{
					ParseMultipart(text, type, fields);
				}
				else
				{
					ParseUrlEncoded(text, fields);
				}
			}

			// a body field wins over a query field of the same name
			string action = null;
			foreach (KeyValuePair<string, string> field in fields)
			{
				if (field.Key == "action")
				{
					action = field.Value;
				}
			}
			Log(action ?? request.Url.AbsolutePath, fields);

			byte[] answer = null;
			string file = action == null ? CdnFileFor(request.Url.AbsolutePath) : FileFor(action);
			foreach (KeyValuePair<string, string> field in fields)
			{
				// a request that carries a field with an answer of its own (a rival's versus, by its "player") gets that one, or the one of the field's value
				// (the ten draws, by "batch=1"); an empty field picks none
				string own = action == null || field.Value.Length == 0 ? null : FileFor(action + "." + field.Key);
				string valued = own == null ? null : FileFor(action + "." + field.Key + "=" + field.Value);
				if (valued != null && File.Exists(valued))
				{
					file = valued;
				}
				else if (own != null && File.Exists(own))
				{
					file = own;
				}
			}
			if (action == null && (file == null || !File.Exists(file)))
			{
				context.Response.StatusCode = 404;
				context.Response.Close();
				return;
			}
			if (file != null && File.Exists(file))
			{
				answer = File.ReadAllBytes(file);
				if (answer.Length >= 3 && answer[0] == 0xEF && answer[1] == 0xBB && answer[2] == 0xBF)
				{
					byte[] trimmed = new byte[answer.Length - 3];
					Array.Copy(answer, 3, trimmed, 0, trimmed.Length);
					answer = trimmed;
				}
			}
			if (answer == null)
			{
				string name = Quote(action ?? string.Empty);
				string msg = Quote("no such action: " + (action ?? string.Empty));
				answer = Encoding.UTF8.GetBytes("{\"success\":false,\"code\":" + NoSuchActionCode + ",\"action\":" + name + ",\"msg\":" + msg + "}");
			}

			if (action != null)
			{
				string text = Encoding.UTF8.GetString(answer).Replace("{server}/", Url);
				// "{F}" stands for the request's field F, as a JSON string's text (a body field wins, as for the action)
				for (int i = fields.Count - 1; i >= 0; i--)
				{
					string value = Quote(fields[i].Value);
					text = text.Replace("{" + fields[i].Key + "}", value.Substring(1, value.Length - 2));
				}
				answer = Encoding.UTF8.GetBytes(text);
			}

			HttpListenerResponse response = context.Response;
			response.StatusCode = 200;
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = answer.Length;
			response.OutputStream.Write(answer, 0, answer.Length);
			response.Close();
		}

		// The answer file of an action, or null when the name could leave the data folder.
		private string FileFor(string action)
		{
			if (string.IsNullOrEmpty(action) || action.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
				|| action.Contains("/") || action.Contains("\\") || action.StartsWith("."))
			{
				return null;
			}
			return Path.Combine(dataDir, action + ".json");
		}

		// The file of a CDN path under the data folder, or null when the path would leave it.
		private string CdnFileFor(string path)
		{
			string file = Path.GetFullPath(Path.Combine(dataDir, Uri.UnescapeDataString(path).TrimStart('/')));
			return file.StartsWith(dataDir + Path.DirectorySeparatorChar) ? file : null;
		}

		private static void ParseUrlEncoded(string text, List<KeyValuePair<string, string>> fields)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
			}
		}

		private static void ParseMultipart(string text, string contentType, List<KeyValuePair<string, string>> fields)
		{
			string boundary = null;
			foreach (string part in contentType.Split(';'))
			{
				string p = part.Trim();
				if (p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
				{
					boundary = p.Substring("boundary=".Length).Trim('"');
				}
			}
			if (string.IsNullOrEmpty(boundary))
			{
				return;
			}
			foreach (string section in text.Split(new string[] { "--" + boundary }, StringSplitOptions.None))
			{
				int split = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0)
				{
					continue;
				}
				string headers = section.Substring(0, split);
				string value = section.Substring(split + 4);
				if (value.EndsWith("\r\n"))
				{
					value = value.Substring(0, value.Length - 2);
				}
				string name = null;
				foreach (string line in headers.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
				{
					if (!line.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					foreach (string item in line.Split(';'))
					{
						string i = item.Trim();
						if (i.StartsWith("name=", StringComparison.OrdinalIgnoreCase))
						{
							name = i.Substring("name=".Length).Trim('"');
						}
					}
				}
				if (name != null)
				{
					fields.Add(new KeyValuePair<string, string>(name, value));
				}
			}
		}

		private static void Log(string action, List<KeyValuePair<string, string>> fields)
		{
			StringBuilder line = new StringBuilder("server: ");
			line.Append(action ?? "(none)");
			line.Append(' ');
			bool first = true;
			foreach (KeyValuePair<string, string> field in fields)
			{
				if (field.Key == "action")
				{
					continue;
				}
				if (!first)
				{
					line.Append('&');
				}
				first = false;
				string value = field.Value.Replace("\r", "\\r").Replace("\n", "\\n");
				if (value.Length > MaxLoggedValue)
				{
					value = value.Substring(0, MaxLoggedValue) + "...";
				}
				line.Append(field.Key).Append('=').Append(value);
			}
			Console.Error.WriteLine(line.ToString());
		}

		private static string Quote(string s)
		{
			StringBuilder json = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': json.Append("\\\""); break;
					case '\\': json.Append("\\\\"); break;
					case '\n': json.Append("\\n"); break;
					case '\r': json.Append("\\r"); break;
					case '\t': json.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							json.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							json.Append(c);
						}
						break;
				}
			}
			return json.Append('"').ToString();
		}
	}
}
