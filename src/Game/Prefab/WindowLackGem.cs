using UnityEngine;

namespace Game.Prefab
{
	/// <summary>
	/// Dialog shown when the player has too little gem currency. The index passed to CloseWindow
	/// tells the caller which button closed it.
	/// </summary>
	public class WindowLackGem : Evlalin.Window
	{
		/// <summary>
		/// The numeric values are the close codes sent to the manager; keep them in this order.
		/// </summary>
		public enum ReturnButtonIndex : int
		{
			Close = 0,
			Move,

			Max
		}

		/// <summary>
		/// 必要数を表示するラベル
		/// </summary>
		public UILabel _labelNeedGem = null;

		/// <summary>
		/// 保有数を表示するラベル
		/// </summary>
		public UILabel _labelHaveGem = null;

		/// <summary>
		/// 必要数と保有数を表示する
		/// </summary>
		/// <param name="need"></param>
		/// <param name="have"></param>
		public void SetParameter( int need, int have )
		{
			_labelNeedGem.text = need.ToString();
			_labelHaveGem.text = have.ToString();
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void OnClickCloseButton()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.Close);
		}

		/// <summary>
		/// バックキーで閉じる
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			OnClickCloseButton();
		}

		/// <summary>
		/// 移動するへ進む
		/// </summary>
		public void OnClickMoveButton()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.Move);
		}
	}
}
