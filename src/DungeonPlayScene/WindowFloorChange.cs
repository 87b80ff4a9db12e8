/*
 * A yes/no floor-change dialog that maps a pressed button's object name to a ButtonType and closes
 * with that index through the window manager. The back key acts as Close, except during the
 * tutorial.
 */
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	/// <summary>
	/// 階層変化ウィンドウ
	/// </summary>
	public class WindowFloorChange : Window
	{
		// ボタン定義
		public enum ButtonType
		{
			Yes = 0,	//!< はい
			No,			//!< いいえ
			Close,		//!< 閉じる
			Max,
		}

		/// <summary>
		/// ボタン反応
		/// </summary>
		/// <param name="buttonName"></param>
		public void ReactionButton(string buttonName)
		{
			// An unrecognised name leaves Max, so the window still closes, reporting Max.
			ButtonType buttonType = ButtonType.Max;
			switch (buttonName)
			{
				case "Btn_Yes":
				{
					buttonType = ButtonType.Yes;
				}
				break;
				
				case "Btn_No":
				{ 
					buttonType = ButtonType.No;
				}
				break;
				
				case "Btn_Close":
				{
					buttonType = ButtonType.Close;
				}
				break;
			}
			_manager.CloseWindow((int)buttonType);
		}

		/// <summary>
		/// アンドロイドバックキー押下
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			// The back key is ignored during the tutorial, so the dialog cannot be dismissed that
			// way.
			if (DungeonCore.Instance.IsTutorial())
			{
				return;
			}

			ReactionButton("Btn_Close");
		}
	}
}
