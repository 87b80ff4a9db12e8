// Stand-in for the game's server (a game's server is not rebuilt): a small HTTP server on 127.0.0.1 that answers
// the commands of src/Network from its data files (NewPlayer*.json: a new player's state, one file an area of the
// game) and keeps the changes the client's own requests make in a state file beside the client's saved data. Bodies
// go through the client's own codec (Network.Ninja over the native stand-ins); the session key is sent as KeyConvert
// reads it. A command whose answer is worked out from the request and the state is a [Command] method of an area's
// partial class file (Server.<Area>.cs); it returns the body (null: the entry's own; {"errorCode": …}: the request
// is refused with status 400) and may change the state.
//
// Each data file maps each command's path (after /app/api/v1/) to its answer:
//   "status": the HTTP status the client expects, "body": the JSON that the command's Response* class parses,
//   "store": the path whose body takes the request's fields (e.g. the name typed goes to "user/info"),
//   "then": { path: status } statuses set once the command has run (e.g. the account exists after create).
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Network;

namespace GameServer
{
	public partial class Server
	{
		public const string DefaultAddress = "127.0.0.1:8900";
		const string ApiPath = "/app/api/v1/";

		readonly HttpListener m_Listener = new HttpListener();
		readonly object m_Lock = new object();
		JsonObject m_State;
		string m_SessionKey;
		string m_SessionId;

		public string Address { get; private set; }
		public string StatePath { get; private set; }

		/// <summary>Listens on ADDRESS (host:port); the state is read from GAME_SERVER_STATE, else server.json in the
		/// client's persistent data folder, else the data files NewPlayer*.json.</summary>
		public static Server Start(string address)
		{
			Server server = new Server();
			server.Address = address;
			string state = Environment.GetEnvironmentVariable("GAME_SERVER_STATE");
			server.StatePath = string.IsNullOrEmpty(state) ? Path.Combine(UnityEngine.Application.persistentDataPath, "server.json") : state;
			if (File.Exists(server.StatePath))
				server.m_State = JsonNode.Parse(File.ReadAllText(server.StatePath)).AsObject();
			else
			{
				server.m_State = new JsonObject();
				foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "NewPlayer*.json"))
					foreach (var entry in JsonNode.Parse(File.ReadAllText(file)).AsObject()) server.m_State[entry.Key] = entry.Value.DeepClone();
			}
			server.m_Listener.Prefixes.Add("http://" + address + "/");
			server.m_Listener.Start();
			Thread thread = new Thread(server.Serve);
			thread.IsBackground = true;
			thread.Start();
			return server;
		}

		public void Stop()
		{
			m_Listener.Close();
		}

		void Serve()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext context;
				try { context = m_Listener.GetContext(); }
				catch (Exception) { return; }
				try
				{
					lock (m_Lock) Answer(context.Request, context.Response);
				}
				catch (Exception e)
				{
					Console.WriteLine("[server] " + context.Request.Url.AbsolutePath + ": " + (e.InnerException ?? e).Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		void Answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			string path = request.Url.AbsolutePath;
			path = path.StartsWith(ApiPath) ? path.Substring(ApiPath.Length) : path.TrimStart('/');
			// The session steps and the service commands go out before a session key exists.
			bool sessionKey = !(path.StartsWith("service/") || path.StartsWith("session/") || path == "asset/version");
			string key = sessionKey ? m_SessionKey : null;

			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			// service/info's body goes out as plain JSON under an octet-stream type (the client encrypts no body before the session).
			if (request.ContentType != null && request.ContentType.Contains("application/octet-stream") && body.Length > 1 && path != "service/info")
				body = Ninja.DecryptBody(body, key);
			Console.WriteLine("[server] " + path + (body.Length > 1 ? " " + body : ""));

			JsonObject entry = m_State[path] as JsonObject;
			if (entry == null)
			{
				Reply(response, request, 404, "{\"errorCode\":\"L0004\"}", null);
				return;
			}
			JsonNode answer = entry["body"] != null ? entry["body"].DeepClone() : null;
			if (path == "session/create")
				answer = new JsonObject { ["nativeToken"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)) };
			else if (path == "session/gateway")
			{
				m_SessionId = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
				m_SessionKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
				answer = new JsonObject { ["nativeSessionId"] = m_SessionId, ["ssKey"] = SendKey(m_SessionKey) };
			}
			else if (path == "session/update")
				response.AppendHeader("Set-Cookie", "session=" + m_SessionId);
			MethodInfo command = Array.Find(typeof(Server).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic), m => m.GetCustomAttribute<CommandAttribute>()?.Path == path);
			if (command != null)
			{
				JsonObject fields = body.Length > 1 ? JsonNode.Parse(body).AsObject() : new JsonObject();
				answer = (JsonNode)command.Invoke(this, new object[] { fields }) ?? answer;
				File.WriteAllText(StatePath, m_State.ToJsonString());
				// A command that refuses the request answers {"errorCode": …}: nothing is stored.
				if (answer is JsonObject refused && refused["errorCode"] != null)
				{
					Reply(response, request, 400, answer.ToJsonString(), null);
					return;
				}
			}

			if (entry["store"] != null && body.Length > 1)
			{
				JsonObject target = (JsonObject)m_State[(string)entry["store"]]["body"];
				foreach (var field in JsonNode.Parse(body).AsObject()) target[field.Key] = field.Value == null ? null : field.Value.DeepClone();
			}
			if (entry["then"] is JsonObject then)
				foreach (var next in then) ((JsonObject)m_State[next.Key])["status"] = next.Value.DeepClone();
			if (entry["store"] != null || entry["then"] != null)
				File.WriteAllText(StatePath, m_State.ToJsonString());

			Reply(response, request, (int)entry["status"], answer == null ? null : answer.ToJsonString(), key);
		}

		/// <summary>The state's answer body of a command path.</summary>
		JsonObject Body(string path) { return (JsonObject)m_State[path]["body"]; }

		static void Reply(HttpListenerResponse response, HttpListenerRequest request, int status, string json, string key)
		{
			response.StatusCode = status;
			response.AppendHeader("DateTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
			if (json == null || status == 204) return;
			string accept = request.Headers["Accept"] ?? "";
			string text = json;
			if (accept.Contains("application/octet-stream"))
			{
				response.ContentType = "application/octet-stream";
				text = Ninja.EncryptBody(json, key);
			}
			else
				response.ContentType = "application/json";
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>The session key as KeyConvert reads it back (the layout the native stand-in IdzPlugin sets out).</summary>
		static string SendKey(string plain)
		{
			byte[] data = Encoding.UTF8.GetBytes(plain);
			byte[] head = RandomNumberGenerator.GetBytes(5), lengthRandom = RandomNumberGenerator.GetBytes(2), dataRandom = RandomNumberGenerator.GetBytes(data.Length * 2);
			byte[] length = { (byte)data.Length };
			Hash(head, lengthRandom, length);
			Hash(head, dataRandom, data);
			MemoryStream all = new MemoryStream();
			foreach (byte[] part in new[] { head, length, lengthRandom, data, dataRandom }) all.Write(part, 0, part.Length);
			byte[] text = Encoding.ASCII.GetBytes(Convert.ToBase64String(all.ToArray()));
			IntPtr info = Marshal.AllocHGlobal(66);
			GetKeyInfo(info, 66);
			byte[] keyInfo = Encoding.ASCII.GetBytes(Marshal.PtrToStringAnsi(info));
			Marshal.FreeHGlobal(info);
			Transform(text, text.Length, keyInfo);
			return Encoding.ASCII.GetString(text);
		}

		[DllImport("IdzPlugin", EntryPoint = "PMPrOJxUBiOG5igp5hT5SJcmUfvIlUFb")]
		static extern bool GetKeyInfo(IntPtr info, int size);
		[DllImport("IdzPlugin", EntryPoint = "gniWaSHRAwb3rpC54bOaKrUroGDILeVY")]
		static extern void Hash(byte[] array1, int array1Length, byte[] array2, int array2Length, byte[] hash, int hashSize);
		[DllImport("IdzPlugin", EntryPoint = "lfqg8xJWcj1A3rPhBYvcmfFmWybnrxuJ")]
		static extern bool Transform(byte[] array1, int array1Length, byte[] array2);

		static void Hash(byte[] array1, byte[] array2, byte[] hash) { Hash(array1, array1.Length, array2, array2.Length, hash, hash.Length); }
	}

	/// <summary>Marks a method JsonNode M(JsonObject request) that answers the command of that path.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	class CommandAttribute : Attribute
	{
		public readonly string Path;
		public CommandAttribute(string path) { Path = path; }
	}
}
