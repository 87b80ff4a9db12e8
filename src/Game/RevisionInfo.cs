using UnityEngine;

namespace Game
{
	public class RevisionInfo
	{
		private string _numberString;

		public RevisionInfo()
		{
			// Loads the revision text from Resources; "---" is shown when that asset is not
			// present.
			TextAsset textAsset = Resources.Load<TextAsset>("Revision/Revision");
			if (textAsset == null)
			{
				this._numberString = "---";
			}
			else
			{
				// Newlines become NUL characters rather than being removed, so the string length
				// is unchanged.
				this._numberString = textAsset.text.Replace('\n', '\0');
			}
		}

		public string GetRevisionString()
		{
			return this._numberString;
		}
	}
}
