// Stand-in for the Unity engine: the Android Java bridge. There is no Java side here: calls do nothing and
// return the type's default value, except the device's free storage, which the game checks before it
// writes data (GetStrageAvailableSize answers the free bytes of the drive that holds the given path), the push
// registration, which ends at once with no registration ID (IsRegisted answers true, GetRegistID null), and the
// current activity's shared preferences (SharedPreferences* calls), kept in a file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaException : Exception { }

	public class AndroidJavaObject : IDisposable
	{
		protected AndroidJavaObject() { }
		public virtual void Call(string methodName, params object[] args) { }
		public virtual ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "GetStrageAvailableSize" && args.Length == 1 && typeof(ReturnType) == typeof(long))
			{
				string path = System.IO.Path.GetFullPath((string)args[0]);
				while (!System.IO.Directory.Exists(path)) path = System.IO.Path.GetDirectoryName(path);
				return (ReturnType)(object)new System.IO.DriveInfo(path).AvailableFreeSpace;
			}
			if (methodName == "IsRegisted" && typeof(ReturnType) == typeof(bool)) return (ReturnType)(object)true;
			return default(ReturnType);
		}
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new Activity();
			return default(FieldType);
		}
		public void Dispose() { }
	}

	/// <summary>The player's current activity: its shared preferences; edits are kept once committed.</summary>
	sealed class Activity : AndroidJavaObject
	{
		static readonly Dictionary<string, string> s_Edits = new Dictionary<string, string>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "shared_prefs.json"); } }

		static Dictionary<string, string> Read()
		{
			return System.IO.File.Exists(File) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
		}

		public override void Call(string methodName, params object[] args)
		{
			if (methodName == "SharedPreferencesWriteString") s_Edits[(string)args[0]] = (string)args[1];
			else if (methodName == "SharedPreferencesRemove") s_Edits[(string)args[0]] = null;
		}

		public override ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object result = null;
			if (methodName == "SharedPreferencesOpen") result = true;
			else if (methodName == "SharedPreferencesReadString")
			{
				string value;
				result = Read().TryGetValue((string)args[0], out value) ? value : args[1];
			}
			else if (methodName == "SharedPreferencesCommit")
			{
				Dictionary<string, string> prefs = Read();
				foreach (KeyValuePair<string, string> e in s_Edits)
				{
					if (e.Value == null) prefs.Remove(e.Key);
					else prefs[e.Key] = e.Value;
				}
				s_Edits.Clear();
				Directory.CreateDirectory(Application.persistentDataPath);
				System.IO.File.WriteAllText(File, System.Text.Json.JsonSerializer.Serialize(prefs));
				result = true;
			}
			return result is ReturnType ? (ReturnType)result : default(ReturnType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
