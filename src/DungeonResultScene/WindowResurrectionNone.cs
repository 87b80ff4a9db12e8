/*
 * Shows how many continues remain, which is the limit from SetParameter minus the saved continue
 * count. The window then closes with a code for the button that was pressed.
 */
using Backup;

namespace DungeonResultScene
{

	public class WindowResurrectionNone : Evlalin.Window
	{

		public enum ButtonKind
		{
			Yes = 0,
			No,
			Close,

			Max,
		}

		public UILabel _labelHaveTime = null;
		private bool _isButtonSelected = false;
		private int _resurrectionMax = 0;

		protected override void Start()
		{
			base.Start();

			int haveTime = this._resurrectionMax - BackupData.GetDungeonProcessInfo().partyInfo.continueCount.value;
			this._labelHaveTime.text = haveTime.ToString();
		}

		public void OnClickButton(string buttonName)
		{
			if (this._isButtonSelected)
			{
				return;
			}
			this._isButtonSelected = true;

			// Btn_Move returns 0, Btn_No returns 1, and Sprite_Btn_Back (also used by the back
			// key) returns 2. Any other name closes with -1. Only the first press counts.
			int returnValue = -1;
			switch (buttonName)
			{
				case "Btn_Move":
					returnValue = 0;
					break;
				case "Btn_No":
					returnValue = 1;
					break;
				case "Sprite_Btn_Back":
					returnValue = 2;
					break;
			}
			this._manager.CloseWindow(returnValue);
		}

		protected override void OnAndroidBackKey()
		{
			this.OnClickButton("Sprite_Btn_Back");
		}

		public void SetParameter(int resurrectionMax)
		{
			this._resurrectionMax = resurrectionMax;
		}
	}

}
