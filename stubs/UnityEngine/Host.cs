// Stand-in for the Unity engine: the host side that the Player program drives (not part of the engine's API).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		/// <summary>Scene names whose root class sits in a namespace spelled otherwise; null: no root class (an empty GameObject).</summary>
		public static readonly Dictionary<string, string> SceneNamespaces = new Dictionary<string, string>();
		/// <summary>A scene loaded once in place of another (the Player's --boot: the named scene comes where the application's start goes on).</summary>
		public static readonly Dictionary<string, string> SceneInPlaceOf = new Dictionary<string, string>();
		/// <summary>Assemblies searched for scene root classes.</summary>
		public static readonly List<Assembly> Assemblies = new List<Assembly>();

		internal static Type RootType(string sceneName)
		{
			string ns;
			if (!SceneNamespaces.TryGetValue(sceneName, out ns)) ns = sceneName;
			if (ns == null) return null;
			List<Assembly> all = new List<Assembly>(Assemblies);
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) if (!all.Contains(a)) all.Add(a);
			foreach (Assembly a in all)
			{
				Type t = a.GetType(ns + ".Root", false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			Debug.LogError("Scene '" + sceneName + "' has no root class " + ns + ".Root in the build");
			return null;
		}

		/// <summary>Loads a scene at once (the first one, before any frame).</summary>
		public static void LoadScene(string sceneName) { SceneManager.Load(sceneName, LoadSceneMode.Single, true, true); }
		/// <summary>Runs one frame.</summary>
		public static void RunFrame() { Engine.Frame(); }
		public static int FrameCount { get { return Time.frameCount; } }
		public static bool QuitRequested { get { return Application.s_QuitRequested; } }
		/// <summary>The Player's touch as Input reports it: Began puts it down, Moved moves it, Ended lifts it.</summary>
		public static void Touch(TouchPhase phase) { Input.Touched(phase, new Vector2(0f, 8f)); }
		/// <summary>The Player's touch moved by that many units.</summary>
		public static void Touch(TouchPhase phase, Vector2 move) { Input.Touched(phase, move); }
		/// <summary>A key pressed and let go: Input reports it down on the next frame alone (Escape: Android's back key).</summary>
		public static void Key(KeyCode key) { Input.KeyPressed(key); }
		public static void SendApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }
		/// <summary>The active GameObject of that name, if any.</summary>
		public static GameObject FindActive(string name) { return GameObject.Find(name); }
		/// <summary>Every active GameObject, in creation order.</summary>
		public static List<GameObject> ActiveObjects()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.Objects()) if (go.activeInHierarchy) l.Add(go);
			return l;
		}
		/// <summary>The path of a GameObject from its root.</summary>
		public static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}
	}
}
