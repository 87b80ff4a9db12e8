// Stand-in for the Unity engine: GameObject, with its components, active flags and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal int m_Scene;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Scene = Engine.SceneForNewObject();
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which only accepts layers 0 to
		/// 31 and logs an error otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken as the tag in this stub, unlike Unity, which gives an error for a
		/// tag that is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = Engine.CreateComponent(this, componentType);
			if (c != null) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, true, false)); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = Collect(type, true, includeInactive, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive, false)); }

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		internal List<Component> Collect(Type type, bool children, bool includeInactive, bool first)
		{
			List<Component> l = new List<Component>();
			CollectInto(l, type, children, includeInactive, first);
			return l;
		}
		void CollectInto(List<Component> l, Type type, bool children, bool includeInactive, bool first)
		{
			if (m_Destroyed) return;
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in m_Components)
				{
					if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
					l.Add(c);
					if (first) return;
				}
			}
			if (!children) return;
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				child.m_GameObject.CollectInto(l, type, true, includeInactive, first);
				if (first && l.Count > 0) return;
			}
		}
		static T[] Cast<T>(List<Component> l)
		{
			T[] r = new T[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.Objects())
				{
					if (go.m_Transform.m_Parent != null || go.name != first || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.Objects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	/// <summary>Finds and calls a named method on every script of a GameObject, as SendMessage does.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The method of that name a message would call: the most derived one, any visibility, with no parameter or one.</summary>
		internal static MethodInfo Find(Type type, string name, int maxParams = 1)
		{
			MethodInfo[] found;
			if (!s_Cache.TryGetValue((type, name), out found))
			{
				MethodInfo zero = null, one = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n == 0 && zero == null) zero = m;
						else if (n == 1 && one == null) one = m;
					}
					if (zero != null && one != null) break;
				}
				found = new MethodInfo[] { zero, one };
				s_Cache[(type, name)] = found;
			}
			if (found[0] != null) return found[0];
			return maxParams >= 1 ? found[1] : null;
		}

		internal static bool Send(GameObject go, string methodName, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = FindFor(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				Call(c, m, value);
			}
			return any;
		}

		static MethodInfo FindFor(Type type, string name, object value)
		{
			MethodInfo m = Find(type, name);
			if (m == null) return null;
			if (value != null && m.GetParameters().Length == 0)
			{
				MethodInfo[] both;
				s_Cache.TryGetValue((type, name), out both);
				if (both[1] != null && both[1].GetParameters()[0].ParameterType.IsInstanceOfType(value)) return both[1];
			}
			return m;
		}

		internal static object Call(object target, MethodInfo m, object value)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) return m.Invoke(target, null);
				object arg = value;
				if (arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
				return m.Invoke(target, new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
