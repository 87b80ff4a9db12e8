// Stand-in for the Unity engine: WWW. file:// (or a plain path) reads the file, or gives an AssetBundle over a
// bundle folder; http(s):// goes to the local server stand-in only: the URL's scheme and host are replaced by
// http:// and GAME_SERVER_ADDRESS (default 127.0.0.1:8900).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		static readonly List<Task> s_InFlight = new List<Task>();
		readonly string m_Url;
		Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Start(postData, headers);
		}

		/// <summary>
		/// version and crc are ignored and nothing is cached here, unlike Unity, which keeps the
		/// download.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		public bool isDone { get { return m_Task == null || m_Task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		/// <summary>
		/// Only 0 or 1 here; Unity reports partial progress while downloading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_ResponseHeaders : new Dictionary<string, string>(); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && m_Error == null) m_Bundle = new AssetBundle(null, Path.GetFileName(m_Url));
				return m_Bundle;
			}
		}
		/// <summary>
		/// Does nothing here; Unity frees the request and its data.
		/// </summary>
		public void Dispose() { }

		void Start(byte[] postData, Dictionary<string, string> headers)
		{
			string lower = m_Url.ToLowerInvariant();
			if (lower.StartsWith("http://") || lower.StartsWith("https://"))
			{
				m_Task = Request(postData, headers);
				lock (s_InFlight) s_InFlight.Add(m_Task);
				return;
			}
			string path = m_Url;
			if (lower.StartsWith("file://")) path = Uri.UnescapeDataString(m_Url.Substring(7));
			else if (lower.StartsWith("jar:file://")) path = Uri.UnescapeDataString(m_Url.Substring(11));
			if (Directory.Exists(path))
				m_Bundle = new AssetBundle(path, Path.GetFileName(path.TrimEnd('/', '\\')));
			else if (File.Exists(path))
				m_Bytes = File.ReadAllBytes(path);
			else
				m_Error = "Couldn't open file " + path;
		}

		/// <summary>
		/// Waits (up to 30 s) for the requests under way, so that a reply arrives on the next frame
		/// whatever the server's speed, and runs repeat.
		/// </summary>
		internal static void WaitInFlight()
		{
			Task[] tasks;
			lock (s_InFlight)
			{
				tasks = s_InFlight.ToArray();
				s_InFlight.Clear();
			}
			if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(30));
		}

		static string LocalUrl(string url)
		{
			string address = Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS");
			if (string.IsNullOrEmpty(address)) address = "127.0.0.1:8900";
			int scheme = url.IndexOf("://", StringComparison.Ordinal) + 3;
			int path = url.IndexOf('/', scheme);
			return "http://" + address + (path < 0 ? "/" : url.Substring(path));
		}

		async Task Request(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, LocalUrl(m_Url));
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (req.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
						if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
						req.Content.Headers.Remove(h.Key);
						req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				if (postData != null && req.Content.Headers.ContentType == null)
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				using (HttpResponseMessage res = await s_Client.SendAsync(req).ConfigureAwait(false))
				{
					byte[] body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> rh = new Dictionary<string, string>();
					rh["STATUS"] = "HTTP/" + res.Version.ToString(2) + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_ResponseHeaders = rh;
					m_Bytes = body;
					if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}
	}
}
