/*
 * Holds a URL set in the inspector and exposes it read-only; it stays empty unless set.
 */
using UnityEngine;

namespace MenuOfficialInfoScene
{
	// ボタン情報
	public class ButtonInfo : MonoBehaviour 
	{
		[SerializeField]
		private string _url = string.Empty;

		// URL
		public string url
		{
			get { return _url; }
		}
	}
}
