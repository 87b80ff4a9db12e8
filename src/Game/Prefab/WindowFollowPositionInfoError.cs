using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	/// <summary>
	/// フォロー位置情報エラー
	/// </summary>
	public class WindowFollowPositionInfoError : Window
	{
		/// <summary>
		/// ボタンの添字定数
		/// </summary>
		public enum ReturnButtonIndex
		{
			/// <summary>
			/// 再開
			/// </summary>
			ReStart,
			/// <summary>
			/// キャンセル、もしくは×
			/// </summary>
			CancelOrClose,

			/// <summary>
			/// The member order is the result code given to CloseWindow.
			/// </summary>
			Max
		}

		public void PushButtonCancelOrClose()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.CancelOrClose);
		}

		public void PushButtonReStart()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.ReStart);
		}

        protected override void OnAndroidBackKey()
        {
            // The back key returns CancelOrClose, never ReStart.
            PushButtonCancelOrClose();
        }

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update ()
		{
			base.Update();
		}
	}
}
