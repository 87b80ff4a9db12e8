// Stand-in for the Unity engine: the object registry, the script lifecycle and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const int DontDestroyScene = -1;
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
		internal static int s_LoadingScene;	// scene that new objects go into while a scene loads (0: the active one)

		internal static IEnumerable<GameObject> Objects() { return s_Objects.ToArray(); }
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static int SceneForNewObject() { return s_LoadingScene != 0 ? s_LoadingScene : SceneManagement.SceneManager.s_Active; }

		//------------------------------------------------------------------
		// Messages the engine sends to scripts
		//------------------------------------------------------------------
		internal static object Message(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = Messages.Find(b.GetType(), name, withArg ? 1 : 0);
			if (m == null) return null;
			if (m.GetParameters().Length == 1 && !withArg) return null;
			return Messages.Call(b, m, arg);
		}

		internal static Component CreateComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour && !go.m_IsAsset) s_Behaviours.Add((MonoBehaviour)c);
			return c;
		}

		/// <summary>Awake, then OnEnable, for a script whose GameObject is active.</summary>
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.m_Awoken || !c.gameObject.activeInHierarchy) return;
			b.m_Awoken = true;
			Message(b, "Awake");
			if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		/// <summary>Called after a GameObject's own flag or parent changed: sends Awake/OnEnable or OnDisable below it.</summary>
		internal static void ActiveChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before == after) return;
			Propagate(go, after);
		}
		static void Propagate(GameObject go, bool active)
		{
			if (!go.m_ActiveSelf || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.m_Destroyed) continue;
				if (active)
				{
					if (!b.m_Awoken) Wake(b);
					else if (b.m_Enabled) Message(b, "OnEnable");
				}
				else
				{
					if (b.m_Awoken && b.m_Enabled) Message(b, "OnDisable");
					Coroutines.Stop(b, r => true);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) Propagate(child.m_GameObject, active);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			Message(mb, b.m_Enabled ? "OnEnable" : "OnDisable");
		}

		//------------------------------------------------------------------
		// Destroy
		//------------------------------------------------------------------
		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj.m_DestroyPending) return;
			if (delay <= 0f) obj.m_DestroyPending = true;
			s_Destroys.Add((obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			for (int i = 0; i < s_Destroys.Count; i++)
			{
				var d = s_Destroys[i];
				if (d.at > Time.time) continue;
				s_Destroys.RemoveAt(i--);
				if (!d.obj.m_Destroyed) DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go, true); return; }
			Component c = obj as Component;
			if (c != null)
			{
				// Destroying a Transform destroys its whole GameObject in this stub, unlike Unity,
				// which refuses to destroy a Transform and logs an error.
				if (c is Transform) { DestroyGameObject(c.gameObject, true); return; }
				DestroyComponent(c);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go, bool detach)
		{
			if (go.m_Destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (Transform child in go.transform.m_Children.ToArray()) DestroyGameObject(child.m_GameObject, false);
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_Destroyed)
				{
					if (active && b.m_Awoken && b.m_Enabled) Message(b, "OnDisable");
					Coroutines.Stop(b, r => true);
					if (b.m_Awoken) Message(b, "OnDestroy");
					s_Behaviours.Remove(b);
				}
				c.m_Destroyed = true;
			}
			if (detach && go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.m_Awoken && b.m_Enabled && b.gameObject.activeInHierarchy) Message(b, "OnDisable");
				Coroutines.Stop(b, r => true);
				if (b.m_Awoken) Message(b, "OnDestroy");
				s_Behaviours.Remove(b);
			}
			c.m_Destroyed = true;
			if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
		}

		/// <summary>Destroys at once every object of a scene (all but DontDestroyOnLoad ones when scene is 0).</summary>
		internal static void DestroyScene(int scene)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.m_Destroyed || go.transform.m_Parent != null) continue;
				if (scene == 0 ? go.m_Scene != DontDestroyScene : go.m_Scene == scene) DestroyGameObject(go, true);
			}
		}

		//------------------------------------------------------------------
		// Invoke
		//------------------------------------------------------------------
		class Invocation { public MonoBehaviour target; public string method; public float at; }
		static readonly List<Invocation> s_Invokes = new List<Invocation>();

		internal static void AddInvoke(MonoBehaviour b, string method, float delay)
		{
			s_Invokes.Add(new Invocation { target = b, method = method, at = Time.time + delay });
		}
		static void RunInvokes()
		{
			foreach (Invocation i in s_Invokes.ToArray())
			{
				if (i.at > Time.time) continue;
				if (i.target.m_Destroyed) { s_Invokes.Remove(i); continue; }
				s_Invokes.Remove(i);
				if (!i.target.isActiveAndEnabled) continue;
				MethodInfo m = Messages.Find(i.target.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Messages.Call(i.target, m, null);
			}
		}

		//------------------------------------------------------------------
		// The frame
		//------------------------------------------------------------------
		static bool Live(MonoBehaviour b) { return !b.m_Destroyed && b.m_Enabled && b.m_Awoken && b.gameObject.activeInHierarchy; }

		internal static void Frame()
		{
			WWW.WaitInFlight();
			Time.Advance();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started || !Live(b)) continue;
				b.m_Started = true;
				object r = Message(b, "Start");
				IEnumerator e = r as IEnumerator;
				if (e != null) b.StartCoroutine(e);
			}
			MonoBehaviour[] all = s_Behaviours.ToArray();
			// FixedUpdate runs exactly once a frame in this stub, unlike Unity, which runs it zero
			// or more times a frame by its fixed time step.
			foreach (MonoBehaviour b in all) if (b.m_Started && Live(b)) Message(b, "FixedUpdate");
			Coroutines.Step(Coroutines.Phase.FixedUpdate);
			Animator.SendEvents();
			foreach (MonoBehaviour b in all) if (b.m_Started && Live(b)) Message(b, "Update");
			Coroutines.Step(Coroutines.Phase.Update);
			RunInvokes();
			foreach (MonoBehaviour b in all) if (b.m_Started && Live(b)) Message(b, "LateUpdate");
			Coroutines.Step(Coroutines.Phase.EndOfFrame);
			// Pending destroys run after the WaitForEndOfFrame routines here, whereas Unity
			// carries them out before rendering and so before those routines resume.
			RunDestroys();
			SceneManagement.SceneManager.RunPendingLoads();
			Input.EndFrame();
		}

		internal static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy) Message(b, message, arg, true);
		}
	}
}
