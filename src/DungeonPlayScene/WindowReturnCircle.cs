/*
 * Confirmation window that closes with Yes, No or Close as its result code; an unrecognised name
 * closes it with Max. The Android back key acts as Close, except during the dungeon tutorial, when
 * it is ignored.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class WindowReturnCircle : Evlalin.Window 
	{
		public enum ButtonType
		{
			Yes,
			No,
			Close,

			Max
		};

		public void ReactionButton(string buttonName)
		{
			ButtonType reaction = ButtonType.Max;
			switch ( buttonName )
			{
			case "Btn_Yes":
				reaction = ButtonType.Yes;
				break;
			case "Btn_No":
				reaction = ButtonType.No;
				break;
			case "Btn_Close":
				reaction = ButtonType.Close;
				break;
			}
			_manager.CloseWindow( (int)reaction );
		}

		protected override void OnAndroidBackKey()
		{
			// ダンジョン攻略中チュートリアルだった場合
			if(DungeonCore.Instance.IsTutorial())
			{
				return;
			}

			ReactionButton("Btn_Close");
		}
	}
}
