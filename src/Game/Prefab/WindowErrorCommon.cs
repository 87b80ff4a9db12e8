/*
 * Generic error dialog. SetWindowParamater sets the title and text and picks which buttons are
 * shown, and OnClickButton maps the pressed button's name to a ButtonKind and closes the window
 * with it.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	public class WindowErrorCommon : Evlalin.Window
	{
		/// <summary>
		/// OK shows only the OK button, and TitleAndRetry shows back-to-title and retry. None hides
		/// all three, so none of these buttons can close the window.
		/// </summary>
		public enum WindowType
		{
			OK = 0,
			TitleAndRetry,
			None,
		}

		public enum ButtonKind
		{
			Ok,
			BackTitle,
			Retry,
			Max,
		}

		public UILabel _labelTitle;
		public UILabel _labelText;
		public GameObject _buttonOK;
		public GameObject _buttonBackTitle;
		public GameObject _buttonRetry;

        public WindowErrorCommon() {
        }

		public void SetWindowParamater(string title, string text, WindowType type = WindowType.OK)
		{
			_labelTitle.text = title;
			_labelText.text = text;
			switch(type)
			{
			case WindowType.OK: 
				_buttonOK.SetActive(true);
				_buttonBackTitle.SetActive(false);
				_buttonRetry.SetActive(false);
				break;
			case WindowType.TitleAndRetry:
				_buttonOK.SetActive(false);
				_buttonBackTitle.SetActive(true);
				_buttonRetry.SetActive(true);
				break;
			case WindowType.None:
				_buttonOK.SetActive(false);
				_buttonBackTitle.SetActive(false);
				_buttonRetry.SetActive(false);
				break;
			}
		}

		public void OnClickButton(string buttonName)
		{
			// An unrecognised button name closes the window with -1.
			int closeType = -1;
			switch (buttonName) {
			case "Btn_OK":
                closeType = (int)WindowErrorCommon.ButtonKind.Ok;
				break;
			
			case "Btn_Title":
                closeType = (int)WindowErrorCommon.ButtonKind.BackTitle;
				break;
			case "Btn_Retry":
                closeType = (int)WindowErrorCommon.ButtonKind.Retry;
				break;
			}
			_manager.CloseWindow( closeType );
		}
	}
}
