// Stand-in for the Unity engine: scenes. Loading a scene builds it from its wiring file (Wiring.cs); a scene
// without one is a GameObject named after it holding the scene's root component (the class Root in the namespace
// of that name, or the one the Player's table names), with blank placeholders in its serialized reference fields.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal int m_Handle;
		internal Scene(int handle) { m_Handle = handle; }

		public string name { get { string n; return SceneManager.s_Names.TryGetValue(m_Handle, out n) ? n : null; } }
		public bool isLoaded { get { return SceneManager.s_Names.ContainsKey(m_Handle); } }
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.Objects())
				if (go.transform.parent == null && go.m_Scene == m_Handle && !go.m_Destroyed) l.Add(go);
			return l.ToArray();
		}
		public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
		public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
		public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
		public override int GetHashCode() { return m_Handle; }
	}

	public class SceneManager
	{
		internal static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
		internal static int s_Active = 1;
		static int s_NextHandle = 2;
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
		static int s_Loaded;	// the level number OnLevelWasLoaded passes

		static SceneManager() { s_Names[1] = ""; }

		public static Scene GetActiveScene() { return new Scene(s_Active); }
		public static Scene GetSceneByName(string name)
		{
			foreach (KeyValuePair<int, string> kv in s_Names) if (kv.Value == name) return new Scene(kv.Key);
			return new Scene(0);
		}

		/// <summary>
		/// The scene is loaded at the end of this frame. For Single, the objects there are now (all but
		/// DontDestroyOnLoad ones) go at the end of this frame; objects made after this call stay, as the
		/// callers expect (Evlalin.SceneChangeFade loads EmptyScene, then makes the next scene's loader).
		/// </summary>
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in Engine.Objects())
					if (go.transform.parent == null && go.m_Scene != Engine.DontDestroyScene) Object.Destroy(go);
			}
			s_Pending.Add((sceneName, mode, null));
		}
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Done = () => !s_Pending.Exists(p => p.op == op);
			s_Pending.Add((sceneName, mode, op));
			return op;
		}
		public static bool UnloadScene(string sceneName)
		{
			Scene s = GetSceneByName(sceneName);
			if (!s.isLoaded) return false;
			Engine.DestroyScene(s.m_Handle);
			s_Names.Remove(s.m_Handle);
			if (s_Active == s.m_Handle)
			{
				foreach (int h in s_Names.Keys) { s_Active = h; break; }
			}
			return true;
		}

		internal static void RunPendingLoads()
		{
			List<int> loaded = new List<int>();
			while (s_Pending.Count > 0)
			{
				var p = s_Pending[0];
				// Loads asked for in one frame come in turn: a Single one unloads the scenes loaded before it.
				if (p.mode == LoadSceneMode.Single) foreach (int h in loaded) Engine.DestroyScene(h);
				Load(p.name, p.mode, false, p.op != null);
				loaded.Add(s_NextHandle - 1);
				s_Pending.RemoveAt(0);
			}
		}

		/// <summary>Loads a scene now: for Single (async), every object but DontDestroyOnLoad ones goes first.</summary>
		internal static void Load(string sceneName, LoadSceneMode mode, bool first, bool clear)
		{
			string instead;
			if (StandIn.Host.SceneInPlaceOf.TryGetValue(sceneName, out instead))
			{
				StandIn.Host.SceneInPlaceOf.Remove(sceneName);
				sceneName = instead;
			}
			if (mode == LoadSceneMode.Single)
			{
				if (clear) Engine.DestroyScene(0);
				s_Names.Clear();
			}
			int handle = s_NextHandle++;
			s_Names[handle] = sceneName;
			if (mode == LoadSceneMode.Single) s_Active = handle;
			Engine.s_LoadingScene = handle;
			try
			{
				string wiring = Wiring.SceneFile(sceneName);
				if (wiring != null) Wiring.BuildScene(wiring);
				else
				{
					GameObject root = new GameObject(sceneName);
					Type rootType = StandIn.Host.RootType(sceneName);
					if (rootType != null)
					{
						Component c = Engine.CreateComponent(root, rootType);
						if (c != null)
						{
							Placeholders.Fill(c, 1);
							Engine.Wake(c);
						}
					}
				}
			}
			finally
			{
				Engine.s_LoadingScene = 0;
			}
			if (!first) Engine.SendToAll("OnLevelWasLoaded", ++s_Loaded);
		}
	}
}
