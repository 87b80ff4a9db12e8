// Stand-in for the Unity engine: assets (TextAsset, Resources, AssetBundle) read from the repo's Assets folder.
// A prefab is built from its wiring file (Wiring.cs); other asset types (textures, clips) are blank placeholders:
// the art is not part of the repo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	internal static class Assets
	{
		/// <summary>The file in a folder whose name, or name without extension, is the given one (any case).</summary>
		internal static string FindFile(string folder, string name)
		{
			if (folder == null || name == null || !Directory.Exists(folder)) return null;
			string dir = folder;
			string file = name.Replace('\\', '/');
			int slash = file.LastIndexOf('/');
			if (slash >= 0)
			{
				string sub = Path.Combine(folder, file.Substring(0, slash));
				file = file.Substring(slash + 1);
				if (Directory.Exists(sub) && FindIn(sub, file) != null) return FindIn(sub, file);
			}
			return FindIn(dir, file);
		}
		static string FindIn(string dir, string file)
		{
			string byStem = null;
			foreach (string f in Directory.GetFiles(dir))
			{
				string n = Path.GetFileName(f);
				if (string.Equals(n, file, StringComparison.OrdinalIgnoreCase)) return f;
				if (byStem == null && string.Equals(Path.GetFileNameWithoutExtension(n), file, StringComparison.OrdinalIgnoreCase)) byStem = f;
			}
			return byStem;
		}

		/// <summary>A blank placeholder of an asset type; a prefab is a GameObject outside every scene.</summary>
		internal static Object Blank(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				GameObject go = new GameObject(name, true);
				return Engine.CreateComponent(go, type);
			}
			if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		internal static Object Load(string folder, string name, Type type)
		{
			if (type == typeof(TextAsset))
			{
				string f = FindFile(folder, name);
				return f == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f));
			}
			string prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? FindFile(folder, name.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) ? name : name + ".prefab") : null;
			GameObject wired = prefab == null ? null : Wiring.LoadPrefab(prefab);
			if (wired != null) return type == typeof(GameObject) ? wired : wired.GetComponent(type);
			string shortName = name.Replace('\\', '/');
			shortName = Path.GetFileNameWithoutExtension(shortName.Substring(shortName.LastIndexOf('/') + 1));
			return Blank(type, shortName);
		}
	}

	public sealed class Resources
	{
		static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path, Type systemTypeInstance) { return Assets.Load(Folder, path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> l = new List<T>();
			string dir = Path.Combine(Folder, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
				{
					T t = (T)Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T));
					if (t != null) l.Add(t);
				}
			return l.ToArray();
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class ResourceRequest : AsyncOperation
	{
		readonly Object m_Asset;
		internal ResourceRequest(Object asset) { m_Asset = asset; }
		public Object asset { get { return m_Asset; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object m_Asset;
		internal AssetBundleRequest(Object asset) { m_Asset = asset; }
		public Object asset { get { return m_Asset; } }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle m_Bundle;
		internal AssetBundleCreateRequest(AssetBundle bundle) { m_Bundle = bundle; }
		public AssetBundle assetBundle { get { return m_Bundle; } }
	}

	/// <summary>An asset bundle is a folder under StreamingAssets named by the bundle's path, holding its assets as files.</summary>
	public class AssetBundle : Object
	{
		internal string m_Folder;

		public AssetBundle() { }
		internal AssetBundle(string folder, string name) { m_Folder = folder; this.name = name; }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest(m_Folder);
			return Assets.Load(m_Folder, name, type);
		}
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }
		public string[] GetAllAssetNames()
		{
			if (m_Folder == null || !Directory.Exists(m_Folder)) return new string[0];
			string[] files = Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories);
			for (int i = 0; i < files.Length; i++) files[i] = Path.GetRelativePath(m_Folder, files[i]).Replace('\\', '/').ToLowerInvariant();
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest(MemoryBundle.Load(binary)); }
	}

	/// <summary>
	/// The manifest is the text asset "AssetBundleManifest" in the manifest bundle's folder: a line a bundle,
	/// "name" or "name: dependency, dependency". Without that file it names the folders holding files beside
	/// the manifest bundle, by their paths.
	/// </summary>
	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, string[]> m_Bundles = new Dictionary<string, string[]>();

		public AssetBundleManifest() { }
		internal AssetBundleManifest(string folder)
		{
			string file = Assets.FindFile(folder, "AssetBundleManifest");
			if (file != null)
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Split(':');
					string bundle = parts[0].Trim();
					if (bundle.Length == 0) continue;
					m_Bundles[bundle] = parts.Length < 2 ? new string[0] : parts[1].Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			else if (folder != null && Directory.Exists(folder))
			{
				string top = Path.GetDirectoryName(Path.GetFullPath(folder).TrimEnd('/', '\\'));
				foreach (string d in Directory.GetDirectories(top, "*", SearchOption.AllDirectories))
					if (Directory.GetFiles(d).Length > 0 && Path.GetFullPath(d) != Path.GetFullPath(folder))
						m_Bundles[Path.GetRelativePath(top, d).Replace('\\', '/')] = new string[0];
			}
		}
		public string[] GetAllAssetBundles()
		{
			string[] names = new string[m_Bundles.Count];
			m_Bundles.Keys.CopyTo(names, 0);
			Array.Sort(names, StringComparer.Ordinal);
			return names;
		}
		public string[] GetAllAssetBundlesWithVariant() { return Array.FindAll(GetAllAssetBundles(), n => n.Contains(".")); }
		public string[] GetAllDependencies(string assetBundleName)
		{
			List<string> all = new List<string>();
			Collect(assetBundleName, all);
			all.Remove(assetBundleName);
			return all.ToArray();
		}
		void Collect(string name, List<string> all)
		{
			string[] deps;
			if (!m_Bundles.TryGetValue(name, out deps)) return;
			foreach (string d in deps)
				if (!all.Contains(d)) { all.Add(d); Collect(d, all); }
		}
	}

	/// <summary>
	/// What the stand-in caches is the bundles loaded from memory (their folders in the temporary cache, see
	/// MemoryBundle); a bundle read from StreamingAssets or downloaded is read again each time, so no version is cached.
	/// </summary>
	public sealed class Caching
	{
		public static bool ready { get { return true; } }
		/// <summary>Deletes the cached bundles; one still loaded stays, and the answer is then false (the cache is in use).</summary>
		public static bool CleanCache() { return MemoryBundle.Clean(); }
		public static bool IsVersionCached(string url, int version) { return false; }
	}
}
