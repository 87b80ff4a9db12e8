/*
 * Confirms a sale by showing how many items will be sold and how many points will be gained. Yes
 * is reported through ReactionWindow, which does not close the window here, while No and Close do
 * close it.
 */
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowSellConfirmation : Evlalin.Window
	{
		public delegate bool IsEnableAndroidBackKeyCallback();

		public enum ButtonKind
		{
			Yes = 0,
			No,
			Close,

			Max,
		}

		[SerializeField] private UILabel _sellNum = null;
		[SerializeField] private UILabel _getablePP = null;

		private IsEnableAndroidBackKeyCallback _callbackIsEnableAndroidBackKey = null;

		public void Initialize(int sellNum, int getable, IsEnableAndroidBackKeyCallback callback)
		{
			this._sellNum.text = sellNum.ToString();
			this._getablePP.text = getable.ToString();
			this._callbackIsEnableAndroidBackKey = callback;
		}

		public void OnClickButtonClose()
		{
			this._manager.CloseWindow((int)ButtonKind.Close);
		}

		public void OnClickButtonYes()
		{
			this._manager.ReactionWindow((int)ButtonKind.Yes);
		}

		public void OnClickButtonNo()
		{
			this._manager.CloseWindow((int)ButtonKind.No);
		}

		/// <summary>
		/// A null callback leaves the back key always enabled; otherwise the caller decides on each
		/// press. When enabled, the back key acts as Close, not No.
		/// </summary>
		protected override bool IsEnableAndroidBackKeyExtention()
		{
			return this._callbackIsEnableAndroidBackKey == null ? true : this._callbackIsEnableAndroidBackKey.Invoke();
		}

		protected override void OnAndroidBackKey()
		{
			this.OnClickButtonClose();
		}
	}
}
