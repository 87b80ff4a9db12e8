// Stand-in for the Unity engine: Instantiate. A GameObject is cloned with its children, its components and their
// serialized field values (references inside the clone point at the clone); then, as for a scene root, null
// serialized references get blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null)
			{
				// An Object that is neither a GameObject nor a component is copied shallowly here,
				// so its arrays, lists and nested objects stay shared with the original. Unity's
				// Instantiate instead gives the copy its own copy of the serialized data.
				MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
				Object copy = (Object)mc.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Value is MonoBehaviour) Placeholders.Fill((Component)kv.Value, 1);
			WakeTree(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[st] = t;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = Engine.CreateComponent(go, c.GetType());
				if (copy == null) continue;
				if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
				HashSet<string> wired;
				if (Placeholders.s_Wired.TryGetValue(c, out wired)) Placeholders.s_Wired.AddOrUpdate(copy, wired);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = t;
				t.m_Children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			IEnumerable<FieldInfo> fields = from.GetType().Assembly == typeof(Object).Assembly
				? from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				: Placeholders.SerializedFields(from.GetType());
			foreach (FieldInfo f in fields)
			{
				if (f.IsInitOnly) continue;
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				if (a.Rank == 1 && (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || Placeholders.Nested(a.GetType().GetElementType())))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value != null && Placeholders.Nested(value.GetType()))
			{
				// A [Serializable] class or struct is copied with the script, its references remapped.
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				foreach (FieldInfo f in Placeholders.SerializedFields(value.GetType()))
					if (!f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			Type type = value == null ? null : value.GetType();
			if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly && !(value is Delegate))
			{
				// A [Serializable] class without a constructor of no arguments (NGUI's EventDelegate): its serialized
				// fields, so that a cloned button calls the clone's script.
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				foreach (FieldInfo f in Placeholders.SerializedFields(type)) f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray()) Engine.Wake(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) WakeTree(child.gameObject);
		}
	}
}
