// Stand-in for the Unity engine: what no wiring line (Wiring.cs) names. Each null public or [SerializeField]
// field of an engine object type gets a blank placeholder, two levels deep; null arrays and lists become empty
// ones, as the engine's deserializer leaves them; a TextAsset field stays null, as an unassigned one does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int Depth = 2;
		/// <summary>The fields of a component that its wiring names, which keep what the wiring gave them.</summary>
		internal static readonly ConditionalWeakTable<Component, HashSet<string>> s_Wired = new ConditionalWeakTable<Component, HashSet<string>>();

		/// <summary>The fields the engine would serialize on a script: public ones and [SerializeField] ones.</summary>
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) l.Add(f);
				}
			}
			return l;
		}

		internal static void Fill(Component owner, int level)
		{
			HashSet<string> wired;
			s_Wired.TryGetValue(owner, out wired);
			foreach (FieldInfo f in SerializedFields(owner.GetType()))
			{
				if (wired != null && wired.Contains(f.Name)) continue;
				Type ft = f.FieldType;
				object value = f.GetValue(owner);
				if (value != null && !(value is Object && !(Object)value)) continue;
				if (ft.IsArray)
				{
					if (value == null && ft.GetArrayRank() == 1) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
					continue;
				}
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value == null) f.SetValue(owner, Activator.CreateInstance(ft));
					continue;
				}
				if (ft == typeof(string))
				{
					f.SetValue(owner, "");
					continue;
				}
				if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract && ft != typeof(Object) || ft == typeof(TextAsset)) continue;
				f.SetValue(owner, Make(owner, f.Name, ft, level));
			}
		}

		static Object Make(Component owner, string name, Type type, int level)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name);
				go.transform.SetParent(owner.transform, false);
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				if (type == typeof(Transform)) return go.transform;
				Component c = Engine.CreateComponent(go, type);
				if (c == null) return null;
				if (level < Depth) Fill(c, level + 1);
				Engine.Wake(c);
				return c;
			}
			return Assets.Blank(type, name);
		}
	}
}
