// Stand-in for NGUI (Tasharen Entertainment): Localization (key -> text per language, read from CSV: a header row
// "KEY,Language1,Language2..." then a row a key) and UILocalize, which puts a key's text on its label.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static public class Localization
{
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = null;
	static int mLanguageIndex = -1;
	static string mLanguage;

	static public string[] knownLanguages { get { return mLanguages; } }

	/// <summary>The language in use (English until set); setting it refreshes the UILocalize labels.</summary>
	static public string language
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
			{
				mLanguage = "English";
				mLanguageIndex = -1;
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage != value)
			{
				mLanguage = value;
				mLanguageIndex = -1;
				UILocalize.LocalizeAll();
			}
		}
	}

	/// <summary>The key's text in the current language (the first language when that one is not loaded), else the key.</summary>
	static public string Get (string key)
	{
		if (mLanguages == null || key == null) return key;
		string lang = language;
		if (mLanguageIndex == -1)
		{
			for (int i = 0; i < mLanguages.Length; ++i)
			{
				if (mLanguages[i] == lang)
				{
					mLanguageIndex = i;
					break;
				}
			}
		}
		if (mLanguageIndex == -1)
		{
			mLanguageIndex = 0;
			mLanguage = mLanguages[0];
			Debug.LogWarning("Language not found: " + lang);
		}
		string[] vals;
		if (mDictionary.TryGetValue(key, out vals) && mLanguageIndex < vals.Length && vals[mLanguageIndex] != null) return vals[mLanguageIndex];
		return key;
	}

	static public bool Exists (string key) { return mDictionary.ContainsKey(key); }

	/// <summary>Loads a CSV; with merge its keys and languages are added to those loaded, else they replace them.</summary>
	static public bool LoadCSV (TextAsset asset, bool merge = false)
	{
		if (asset == null) return false;
		List<List<string>> rows = ReadCSV(asset.text);
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		List<string> header = rows[0];
		if (!merge || mLanguages == null)
		{
			mDictionary.Clear();
			mLanguages = new string[0];
		}
		int[] indices = new int[header.Count - 1];
		List<string> langs = new List<string>(mLanguages);
		for (int i = 1; i < header.Count; ++i)
		{
			int index = langs.IndexOf(header[i]);
			if (index == -1)
			{
				index = langs.Count;
				langs.Add(header[i]);
			}
			indices[i - 1] = index;
		}
		mLanguages = langs.ToArray();
		mLanguageIndex = -1;
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
			string[] vals;
			if (!mDictionary.TryGetValue(row[0], out vals)) vals = new string[mLanguages.Length];
			else if (vals.Length < mLanguages.Length) System.Array.Resize(ref vals, mLanguages.Length);
			for (int i = 1; i < row.Count && i - 1 < indices.Length; ++i) vals[indices[i - 1]] = row[i];
			mDictionary[row[0]] = vals;
		}
		return true;
	}

	// Rows of comma-separated fields; a quoted field may hold commas, newlines and doubled quotes; "\n" in text is a newline.
	static List<List<string>> ReadCSV (string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
					else quoted = false;
				}
				else field.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(field.ToString().Replace("\\n", "\n")); field.Length = 0; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				row.Add(field.ToString().Replace("\\n", "\n"));
				field.Length = 0;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString().Replace("\\n", "\n"));
			rows.Add(row);
		}
		return rows;
	}
}

public class UILocalize : MonoBehaviour
{
	static List<UILocalize> mList = new List<UILocalize>();

	public string key;

	bool mStarted = false;

	static public void LocalizeAll ()
	{
		for (int i = 0; i < mList.Count; ++i) if (mList[i] != null && mList[i].mStarted) mList[i].OnLocalize();
	}

	void OnEnable ()
	{
		mList.Add(this);
		if (mStarted) OnLocalize();
	}

	void OnDisable () { mList.Remove(this); }

	void Start ()
	{
		mStarted = true;
		OnLocalize();
	}

	/// <summary>Puts the key's text on the label.</summary>
	void OnLocalize ()
	{
		if (string.IsNullOrEmpty(key)) return;
		UILabel lbl = GetComponent<UILabel>();
		if (lbl != null) lbl.text = Localization.Get(key);
	}
}
