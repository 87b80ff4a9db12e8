// Stand-in for the Unity engine: the Android Java bridge. There is no Java side here: calls do nothing and
// return the type's default value, except the device's free storage, which the game checks before it
// writes data (GetStrageAvailableSize answers the free bytes of the drive that holds the given path).
using System;

namespace UnityEngine
{
	public class AndroidJavaException : Exception { }

	public class AndroidJavaObject : IDisposable
	{
		protected AndroidJavaObject() { }
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "GetStrageAvailableSize" && args.Length == 1 && typeof(ReturnType) == typeof(long))
			{
				string path = System.IO.Path.GetFullPath((string)args[0]);
				while (!System.IO.Directory.Exists(path)) path = System.IO.Path.GetDirectoryName(path);
				return (ReturnType)(object)new System.IO.DriveInfo(path).AvailableFreeSpace;
			}
			return default(ReturnType);
		}
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
