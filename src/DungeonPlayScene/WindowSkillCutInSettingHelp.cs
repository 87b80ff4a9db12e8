/*
 * Help window with a single Close button. Pressing Close or the Android back key closes it with
 * code 0 through the window manager.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class WindowSkillCutInSettingHelp : Evlalin.Window 
	{
		public enum ButtonKind
		{
			Close,

			Max
		};

		public void ReactionButton(string buttonName)
		{
			int reaction = -1;
			switch ( buttonName )
			{
			case "Btn_Close":
				reaction = (int)ButtonKind.Close;
				_manager.CloseWindow(reaction);
				break;
			}
		}

		protected override void OnAndroidBackKey()
		{
			ReactionButton("Btn_Close");
		}
	}
}
