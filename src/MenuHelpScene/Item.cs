/*
 * Help-list entry: Set stores the help ID in a public field and shows that ID's title from the
 * help table.
 */
using UnityEngine;

namespace MenuHelpScene
{
	// 主項目
	public class Item : MonoBehaviour 
	{
		[SerializeField] private UILabel _text = null;
		
		// ヘルプID
		public uint _helpID = Game.Defines.InvalidID;

		// 主項目名前設定
		public void Set( uint helpID )
		{
			_helpID = helpID;
			_text.text = Table.HelpTable.GetTitle( helpID );
		}
	}
}
