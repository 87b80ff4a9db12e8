/*
 * Reads the Revision/Revision text resource once at construction, keeping "---" when it is
 * missing, and returns that string unchanged.
 */
using UnityEngine;

namespace Game
{
	public class RevisionInfo
	{
		private string _numberString;

		public RevisionInfo()
		{
			TextAsset textAsset = Resources.Load<TextAsset>("Revision/Revision");
			if (textAsset == null)
			{
				this._numberString = "---";
			}
			else
			{
				// Newlines are removed from the string.
				this._numberString = textAsset.text.Replace("\n", string.Empty);
			}
		}

		public string GetRevisionString()
		{
			return this._numberString;
		}
	}
}
