/*
 * Confirmation window for using an escape ring: a tapped button's name becomes a result number for
 * the window manager, where Yes triggers a reaction and No or Close closes the window, and the
 * Android back key acts as Close.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// エスケープリング使用の確認画面.
	/// </summary>
	public class WindowEscapeRing : Evlalin.Window
	{
		public enum ButtonKind
		{
			Yes = 0,
			No,
			Close,

			Max
		}		
		
		private static Dictionary<string, int> sn = new Dictionary<string, int>(){
			{"Btn_Yes",		(int)ButtonKind.Yes },
			{"Btn_No",		(int)ButtonKind.No },
			{"Btn_Close",	(int)ButtonKind.Close }
		}; 
		
		
		public void ReactionButton(string buttonName)
		{
			//親クラスへの設定.
			int buttonNumber = -1;
			// Names not listed here fall through and do nothing.
			switch(buttonName)
			{
			case "Btn_Yes":
				buttonNumber = (int)ButtonKind.Yes;
				_manager.ReactionWindow(buttonNumber);
				break;
				
			case "Btn_No":
			case "Btn_Close":
				// Close reports the No value, so the manager sees only Yes or No.
				buttonNumber = (int)ButtonKind.No;
				_manager.CloseWindow(buttonNumber);
				break;
			}
		}
		
		protected override void OnAndroidBackKey()
		{
			ReactionButton("Btn_Close");
		}
	}
}
