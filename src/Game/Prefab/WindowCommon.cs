/*
 * A general dialog with a title, a text and one of four button layouts. SetWindowParamater picks
 * which button groups are visible and, for the move layouts, swaps the yes or OK sprite to a move
 * graphic. OnClickButton maps the clicked object's name to a ButtonKind value and closes the
 * window with that value as the result. The Android back key behaves like the back button, but
 * only while that button is active.
 */
using UnityEngine;
namespace Game.Prefab
{
	public class WindowCommon : Evlalin.Window
	{
		/// <summary>
		/// Buttonのセット
		/// </summary>
		public enum ButtonSetType
		{
			YesNo = 0,		//<! Yes, No
			OkOnly,			//<! Okボタンのみ
			MoveNo,			//<! 移動No
			MoveOnly,		//<! 移動のみ
		}

		/// <summary>
		/// Buttonの種類
		/// </summary>
		public enum ButtonKind
		{
			Yes = 0,				// <! Yesが押された
			No,						// <! Noが押された
			Ok,						// <! Okが押された
			Close,					// <! 閉じるボタンが押された
			Max
		}

		public UILabel                              _labelTitle;                // Title欄
		public UILabel                              _labelText;                 // Text欄
		public UnityEngine.GameObject               _gameObjectYesNo;           // YesNoボタンの座標
		public UnityEngine.GameObject               _gameObjectOk;              // Okボタンの座標
		public UnityEngine.GameObject               _gameObjectBack;            // 戻るボタンの座標
		public UISprite                             _spriteYes;                 // YESを移動に変えるときにスプライトが必要になる
		public UISprite                             _spriteOK;                 // Okを移動に変えるときにスプライトが必要になる

		/// <summary>
		/// ウィンドウのパラメーター設定する
		/// 値はGameData.Commnonの定義を使ってください
		/// </summary>
		public void SetWindowParamater(ButtonSetType buttonSetType, string title, string text)
		{
			// Only the two move cases set a sprite name; YesNo and OkOnly leave whatever name the
			// sprites already have.
			switch(buttonSetType)
			{
			case ButtonSetType.YesNo:
                _gameObjectYesNo.SetActive(true);
                _gameObjectOk.SetActive(false);
                _gameObjectBack.SetActive(true);
				break;
			case ButtonSetType.OkOnly:
                _gameObjectYesNo.SetActive(false);
                _gameObjectOk.SetActive(true);
                _gameObjectBack.SetActive(true);
				break;
            case ButtonSetType.MoveNo:
                _gameObjectYesNo.SetActive(true);
                _gameObjectOk.SetActive(false);
                _gameObjectBack.SetActive(true);
                _spriteYes.spriteName = "Btn_Move";
                break;
            case ButtonSetType.MoveOnly:
                _gameObjectYesNo.SetActive(false);
                _gameObjectOk.SetActive(true);
                // MoveOnly is the only layout that hides the back button, which also turns off the
                // Android back key through IsEnableAndroidBackKeyExtention.
                _gameObjectBack.SetActive(false);
                _spriteOK.spriteName = "Btn_Move";
                break;
			}
			_labelTitle.text = title;
			_labelText.text  = text;
		}

		/// <summary>
		/// ボタンを押した時
		/// ロジック以外の定義だから文字列で比較します
		/// </summary>
		public void OnClickButton(string buttonName)
		{
			// A name matching none of the cases leaves -1, and that value is still passed to
			// CloseWindow as the result.
			int buttonKind = -1;
			switch(buttonName)
			{
			case "Btn_Yes":
				buttonKind = (int)ButtonKind.Yes;
				break;
			case "Btn_No":
				buttonKind = (int)ButtonKind.No;
				break;
			case "Btn_OK":
				buttonKind = (int)ButtonKind.Ok;
				break;
			case "Sprite_Btn_Back":
				buttonKind = (int)ButtonKind.Close;
				break;
			}
			_manager.CloseWindow(buttonKind);
		}

        protected override bool IsEnableAndroidBackKeyExtention()
        {
            // The back key is honoured exactly when the back button object is active.
            return _gameObjectBack.activeSelf;
        }

		protected override void OnAndroidBackKey()
		{
			// Reuses the click path, so the key closes the window with ButtonKind.Close, value 3.
			OnClickButton("Sprite_Btn_Back");
		}
	}
}
