/*
 * Shows the points gained from a sale and closes on OK. An item-get sound plays once, on the first
 * Update after Initialize in which the window is in its Wait state.
 */
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowSellCompletion : Evlalin.Window
	{
		public enum ButtonKind
		{
			OK = 0,

			Max,
		}

		[SerializeField] private UILabel _getPP = null;

		private bool _bPlaySE = false;

		public void Initialize(int getNum)
		{
			this._getPP.text = getNum.ToString();
			this._bPlaySE = true;
		}

		public void OnClickButtonOK()
		{
			this._manager.CloseWindow((int)ButtonKind.OK);
		}

		protected override void Update()
		{
			base.Update();
			if (this._state == Evlalin.Window.WindowState.Wait && this._bPlaySE == true)
			{
				Evlalin.SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET");
				this._bPlaySE = false;
			}
		}
	}
}
