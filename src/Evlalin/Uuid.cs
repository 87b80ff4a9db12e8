/*
 * Holds a UUID string that starts empty and is set through Set and read through GetString; Save,
 * Load and Delete all return false.
 */
using UnityEngine;

namespace Evlalin
{
	/// <summary>
	/// UUIDクラス
	/// </summary>
	public class Uuid
	{
		private string _strUuid = string.Empty;

		public void Set(string str)
		{
			this._strUuid = str;
		}
		public string GetString()
		{
			return this._strUuid;
		}


		public bool Save()
		{
			return false;
		}

		public bool Load()
		{
			return false;
		}

		public bool Delete()
		{
			return false;
		}

		public Uuid(){}
	}
}
