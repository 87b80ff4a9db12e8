/*
 * Keeps a rolling list of text lines capped at _logMax. Add drops the oldest lines first, while
 * Set replaces the whole contents without applying the cap.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlalin
{
	/// <summary>
	/// テキストログクラス
	/// </summary>
	public class TextLogger
	{
		public void Set(string[] texts)
		{
			this._logs.Clear();
			this._logs.AddRange(texts);
		}

		public void Add(string log)
		{
			while(this._logs.Count >= this._logMax)
			{
				this._logs.RemoveAt(0);
			}
			this._logs.Add(log);
		}

		public void Clear()
		{
			this._logs.Clear();
		}

		public string GetAll()
		{
			string ret = "";
			foreach(string log in this._logs)
			{
				// A newline comes before each line, so the result starts with one; logs a and b
				// give a newline, a, a newline, b.
				ret += "\n";
				ret += log;
			}
			return ret;
		}

		public string[] GetTexts()
		{
			return this._logs.ToArray();
		}


		//--------------------------------------------------
		// コンストラクタ
		//--------------------------------------------------
		public TextLogger(int logMax)
		{
			this._logMax = logMax;
		}

		protected int _logMax = 100;
		protected List<string> _logs = new List<string>();
	}
}
