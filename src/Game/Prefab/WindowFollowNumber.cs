/*
 * A follow-count dialog with three buttons, each closing the window through the manager with a
 * ReturnButtonIndex result code (OK 0, Back 1, Close 2). The Android back key counts as OK, not
 * Back.
 */
using UnityEngine;
using Evlalin;
using Game.Utility;

namespace Game.Prefab
{
	/// <summary>
	/// フォロー人数表示ウインドウ
	/// </summary>
	public class WindowFollowNumber : Window
	{
		/// <summary>
		/// ボタンの添字定数
		/// </summary>
		public enum ReturnButtonIndex
		{
			OK,
			Back,
			Close,

			Max
		}

		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.Close);
		}

		public void PushButtonBackCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.Back);
		}

		public void PushButtonOKCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.OK);
		}

        protected override void OnAndroidBackKey()
        {
            PushButtonOKCallback();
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
