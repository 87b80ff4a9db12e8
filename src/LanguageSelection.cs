using UnityEngine;

/// <summary>
/// Language selection screen.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
#region	Private member
	UIPopupList mList;
#endregion

#region	Construct/Distructor
	void Awake() {
		mList = GetComponent<UIPopupList>();
		Refresh();
	}
#endregion

#region	Public method
	/// <summary>
	/// Start listening to changes to the popup's value.
	/// </summary>

	void Start () {
		// Attached in Start, after Awake's Refresh has set the initial value, so that first
		// selection is made before this handler exists.
		EventDelegate.Add(mList.onChange, new EventDelegate.Callback(() => {
			Localization.language = UIPopupList.current.value;
		}));
	}

	/// <summary>
	/// Fill the list with the known languages and select the current one.
	/// </summary>
	
	public void Refresh()
	{
		if( mList != null && Localization.knownLanguages != null )
		{
			int i;
			// Cleared first so repeated Refresh calls do not duplicate entries.
			mList.Clear();
			for( i = 0; i < Localization.knownLanguages.Length; ++i ) {
				mList.items.Add(Localization.knownLanguages[i]);
			}
			
			mList.value = Localization.language;
		}
	}
	#endregion
}
