/*
 * Shows a player name and closes with result 0 when OK is pressed.
 */
using UnityEngine;
using Evlalin;


namespace Game.Prefab
{
	public class WindowMenuChangeName : Window
	{
		public UILabel _labelPlayerName;
		
		
		public void SetPlayerName( string text )
		{
			_labelPlayerName.text = text;
		}

		public void OnButtonReactionOK()
		{
			_manager.CloseWindow( 0 );
		}
	}
}
