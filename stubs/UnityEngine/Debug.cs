// Stand-in for the Unity engine: Debug, one line a message on standard output with the frame number.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			text = text.Replace("\r", "").Replace("\n", " | ");
			Console.Out.WriteLine("[frame " + Time.frameCount + "] " + kind + text);
			Console.Out.Flush();
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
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
	}
}
