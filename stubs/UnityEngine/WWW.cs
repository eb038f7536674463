// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request (GET, or POST of form bytes) run on a background task, which a coroutine waits for with `yield return www`.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		/** The fields as application/x-www-form-urlencoded UTF-8 bytes. */
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static int inFlight;

		/** How many requests have not finished yet. */
		public static int InFlight
		{
			get { return Volatile.Read(ref inFlight); }
		}

		/** Called with a description of each request (method, url and posted body) when it starts; null prints nothing. */
		public static Action<string> OnRequest;

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public string url { get; private set; }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public AssetBundle assetBundle { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (OnRequest != null)
			{
				OnRequest((postData == null ? "GET " : "POST ") + url + (postData == null ? "" : " " + Encoding.UTF8.GetString(postData)));
			}
			Interlocked.Increment(ref inFlight);
			Task.Run(() => Send(postData, headers));
		}

		/** A finished request with no network use: what a cached asset bundle download gives. */
		WWW(string url, AssetBundle bundle)
		{
			this.url = url;
			assetBundle = bundle;
			done = true;
		}

		async Task Send(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				string contentType = "application/x-www-form-urlencoded";
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							contentType = h.Value;
						}
						else
						{
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
				}
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					Dictionary<string, string> h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> p in response.Headers)
					{
						h[p.Key.ToUpperInvariant()] = string.Join(", ", p.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> p in response.Content.Headers)
					{
						h[p.Key.ToUpperInvariant()] = string.Join(", ", p.Value);
					}
					responseHeaders = h;
					m_bytes = body;
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_error = cancel.IsCancellationRequested ? "Request aborted" : e.GetBaseException().Message;
			}
			finally
			{
				done = true;
				Interlocked.Decrement(ref inFlight);
			}
		}

		public override bool keepWaiting
		{
			get { return !done; }
		}

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		/** Null on success; the failure, or the status of a non-2xx answer, otherwise. */
		public string error
		{
			get { return done ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return done ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/** Aborts the request if it is still running. */
		public void Dispose()
		{
			if (!done)
			{
				cancel.Cancel();
			}
		}

		/** An asset bundle download: the bundle is blank (its loads give placeholders) and the version counts as cached afterwards. */
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			if (OnRequest != null)
			{
				OnRequest("BUNDLE " + url + " v" + version);
			}
			Caching.Remember(url, version);
			string name = url;
			int cut = Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\'));
			name = name.Substring(cut + 1);
			return new WWW(url, new AssetBundle(name));
		}
	}
}
