// Stand-in for the Unity engine: an asset bundle loaded from memory (AssetBundle.LoadFromMemoryAsync).
// The bytes hold the bundle in the stand-in's packed form, which the build makes (Assets/Tables/TablePack.c):
// for each asset a line "LENGTH NAME\n", then LENGTH bytes. A bundle of the stand-in is a folder, so the
// assets are written into a folder of the temporary cache named after the bytes' hash, and the bundle is
// that folder. Bytes of another form give no bundle (null), as in Unity. These folders are what the stand-in caches
// (Caching.CleanCache deletes them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	internal static class MemoryBundle
	{
		internal static AssetBundle Load(byte[] binary)
		{
			List<KeyValuePair<string, ArraySegment<byte>>> assets = Read(binary);
			if (assets == null) return null;
			string folder = Path.Combine(Application.temporaryCachePath, "bundles", Convert.ToHexString(SHA256.HashData(binary)).Substring(0, 32));
			if (!Directory.Exists(folder))
			{
				string temp = folder + "." + Environment.ProcessId + ".tmp";
				if (Directory.Exists(temp)) Directory.Delete(temp, true);
				foreach (KeyValuePair<string, ArraySegment<byte>> asset in assets)
				{
					string file = Path.Combine(temp, asset.Key);
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					File.WriteAllBytes(file, asset.Value.ToArray());
				}
				Directory.CreateDirectory(temp);
				try { Directory.Move(temp, folder); }
				catch (IOException) { Directory.Delete(temp, true); }	// another process wrote the same bundle first
			}
			AssetBundle bundle = new AssetBundle(folder, "");
			s_Loaded.Add(bundle);
			return bundle;
		}

		static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

		/// <summary>Caching.CleanCache: deletes the bundle folders but those of bundles still loaded; false when some were.</summary>
		internal static bool Clean()
		{
			string root = Path.Combine(Application.temporaryCachePath, "bundles");
			s_Loaded.RemoveAll(b => b.m_Destroyed);
			if (!Directory.Exists(root)) return true;
			bool inUse = false;
			foreach (string folder in Directory.GetDirectories(root))
			{
				if (s_Loaded.Exists(b => b.m_Folder == folder)) inUse = true;
				else Directory.Delete(folder, true);
			}
			return !inUse;
		}

		/// <summary>The assets by name, or null when the bytes are not a packed bundle.</summary>
		static List<KeyValuePair<string, ArraySegment<byte>>> Read(byte[] binary)
		{
			List<KeyValuePair<string, ArraySegment<byte>>> assets = new List<KeyValuePair<string, ArraySegment<byte>>>();
			int at = 0;
			while (at < binary.Length)
			{
				int eol = Array.IndexOf(binary, (byte)'\n', at);
				if (eol < 0) return null;
				string head = Encoding.UTF8.GetString(binary, at, eol - at);
				int space = head.IndexOf(' ');
				int length;
				if (space <= 0 || !int.TryParse(head.Substring(0, space), out length) || length < 0 || length > binary.Length - eol - 1) return null;
				string name = head.Substring(space + 1);
				if (name.Length == 0 || Path.IsPathRooted(name) || Array.IndexOf(name.Split('/', '\\'), "..") >= 0) return null;
				assets.Add(new KeyValuePair<string, ArraySegment<byte>>(name, new ArraySegment<byte>(binary, eol + 1, length)));
				at = eol + 1 + length;
			}
			return assets;
		}
	}
}
