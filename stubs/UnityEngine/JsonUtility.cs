// Stand-in for the Unity engine: JsonUtility over System.Text.Json, with fields as the engine serializes them.
using System;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	/// <summary>
	/// Serializes to and from JSON through System.Text.Json, keeping fields only, so private
	/// [SerializeField] fields are skipped and public [NonSerialized] ones are written, unlike
	/// Unity.
	/// </summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = Options(false);
		static readonly JsonSerializerOptions s_Pretty = Options(true);

		static JsonSerializerOptions Options(bool indented)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(info =>
			{
				if (info.Kind != JsonTypeInfoKind.Object) return;
				for (int i = info.Properties.Count - 1; i >= 0; i--)
					if (!(info.Properties[i].AttributeProvider is System.Reflection.FieldInfo)) info.Properties.RemoveAt(i);
			});
			return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			return JsonSerializer.Deserialize(json, type, s_Options);
		}
	}
}
