// Stand-in for the Unity engine: Debug, one line a message on standard output with the frame number.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			text = text.Replace("\r", "").Replace("\n", " | ");
			Console.Out.WriteLine("[frame " + Time.frameCount + "] " + kind + text);
			Console.Out.Flush();
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogException(Exception exception)
		{
			// Where it was thrown, and the first place in the game's code if that is elsewhere.
			string where = "";
			if (exception.StackTrace != null)
			{
				foreach (string line in exception.StackTrace.Split('\n'))
				{
					string l = line.Trim();
					if (l.Length == 0) continue;
					bool engine = l.StartsWith("at UnityEngine.", StringComparison.Ordinal) || l.StartsWith("at System.", StringComparison.Ordinal);
					if (where.Length == 0) where = " " + l;
					if (!engine) { if (!where.EndsWith(l, StringComparison.Ordinal)) where += " / " + l; break; }
				}
			}
			Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }
	}
}
