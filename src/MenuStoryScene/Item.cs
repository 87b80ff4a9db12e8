/*
 * Story-list entry: one Set fills it from an area ID with the area's table name and the epilogue
 * button state, the other from an event ID and a given title.
 */
using UnityEngine;

namespace MenuStoryScene
{
	// ストーリー項目
	public class Item : MonoBehaviour 
	{
		public uint _areaID;

		[SerializeField] private UILabel _title = null;
		[SerializeField] private GameObject _goEpilogueBtn = null;

		// ストーリー項目名前設定
		public void Set( uint areaID, bool _bOpenEpilogue )
		{
			_areaID = areaID;
			_title.text = Table.AreaTable.GetName( areaID );
			_goEpilogueBtn.SetActive( _bOpenEpilogue );
		}

		// ストーリー項目名前設定(イベントのプロローグ: 名前を指定)
		public void Set( uint eventID, string title )
		{
			// The event ID goes into the same _areaID field, and the epilogue button is left as it
			// was.
			_areaID = eventID;
			_title.text = title;
		}
	}
}
