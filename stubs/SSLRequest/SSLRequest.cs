// Stand-in for the SSLRequest native plug-in (certificate-pinned HTTPS): a real HTTP request made with System.Net.Http on a background task, polled by connection id.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class SSLRequest
{
	class Connection
	{
		public readonly CancellationTokenSource cancel = new CancellationTokenSource();
		public volatile bool finished;
		public string content = string.Empty;
	}

	static readonly HttpClient client = new HttpClient();
	static readonly Dictionary<long, Connection> connections = new Dictionary<long, Connection>();
	static long lastId;

	/** Starts a POST of the form bytes (a GET when there are none) to the url; gives the connection's id. */
	public static long StartRequest(string url, byte[] postData)
	{
		Connection connection = new Connection();
		long id;
		lock (connections)
		{
			id = ++lastId;
			connections[id] = connection;
		}
		Task.Run(() => Send(connection, url, postData));
		return id;
	}

	static async Task Send(Connection connection, string url, byte[] postData)
	{
		try
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			using (HttpResponseMessage response = await client.SendAsync(request, connection.cancel.Token))
			{
				if (response.IsSuccessStatusCode)
				{
					connection.content = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync(connection.cancel.Token));
				}
			}
		}
		catch (Exception)
		{
			// a failed or aborted request answers an empty text
		}
		finally
		{
			connection.finished = true;
		}
	}

	/** Whether the request has its answer (or has failed); true for an unknown id. */
	public static bool IsSSLRequestFinished(long connId)
	{
		Connection connection = Find(connId);
		return connection == null || connection.finished;
	}

	/** The answer's body; empty while running, after a failure or a non-2xx status, or for an unknown id. */
	public static string GetSSLResponseContent(long connId)
	{
		Connection connection = Find(connId);
		return connection != null && connection.finished ? connection.content : string.Empty;
	}

	/** Forgets the connection, aborting its request if it is still running. */
	public static void CloseSSLConnection(long connId)
	{
		Connection connection = Find(connId);
		lock (connections)
		{
			connections.Remove(connId);
		}
		if (connection != null && !connection.finished)
		{
			connection.cancel.Cancel();
		}
	}

	static Connection Find(long connId)
	{
		lock (connections)
		{
			Connection connection;
			connections.TryGetValue(connId, out connection);
			return connection;
		}
	}
}
