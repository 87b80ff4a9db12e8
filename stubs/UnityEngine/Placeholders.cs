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
			Fill(owner, owner, "", wired, level);
		}

		/// <summary>The fields of a script, or of a [Serializable] class or struct held in one (named "field.sub" in
		/// the wiring), which the deserializer always makes.</summary>
		static void Fill(object target, Component owner, string prefix, HashSet<string> wired, int level)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (wired != null && wired.Contains(prefix + f.Name)) continue;
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (Nested(ft) && level < Depth)
				{
					if (value == null) value = Activator.CreateInstance(ft);
					Fill(value, owner, prefix + f.Name + ".", wired, level + 1);
					f.SetValue(target, value);
					continue;
				}
				if (value != null && !(value is Object && !(Object)value)) continue;
				if (ft.IsArray)
				{
					if (value == null && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					continue;
				}
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value == null) f.SetValue(target, Activator.CreateInstance(ft));
					continue;
				}
				if (ft == typeof(string))
				{
					f.SetValue(target, "");
					continue;
				}
				if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract && ft != typeof(Object) || ft == typeof(TextAsset)) continue;
				f.SetValue(target, Make(owner, f.Name, ft, level));
			}
		}

		/// <summary>A [Serializable] class or struct of the game's own, which the deserializer makes in place.</summary>
		internal static bool Nested(Type t)
		{
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsGenericType) return false;
			if (typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly || t.Assembly == typeof(object).Assembly) return false;
			return t.IsValueType || !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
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
