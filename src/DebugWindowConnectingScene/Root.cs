using UnityEngine;
using Evlalin;
using Game;
using Game.Prefab;

// #3756 モーダル通信ウィンドウを無効にした際のメンテナンスウィンドウ確認用

namespace DebugWindowConnectingScene
{ 
	/// <summary>
	/// <para> WindowConnectingSceneのSceneRoot </para>
	/// </summary>
	public class Root : Game.SceneRoot
	{
		/// <summary>
		/// <para> ウィンドウマネージャ </para>
		/// </summary>
		[SerializeField]
		Evlalin.WindowManager _windowManager = null;

		/// <summary>
		/// <para> #2836 WindowConnectingSceneからテストウィンドウを表示するためのParam - 表示するウィンドウのID </para>
		/// </summary>
		public int openTestWindowID = 0;

		/// <summary>
		/// <para> #2836 WindowConnectingSceneからテストウィンドウを表示するためのParam - 再度押下して閉じるか </para>
		/// </summary>
		public bool isWindowClickClose = true;

		/// <summary>
		/// <para> 初期化 </para>
		/// </summary>
		protected override void Start()
		{
			_windowManager.Initialize(null);
		}

		/// <summary>
		/// <para> Windowマネージャーを操作するOnClick. </para>
		/// </summary>
		void OnClick()
		{
			// A window opens only when none is open or closing. A second click closes it only if
			// isWindowClickClose is set and it is not already closing.
			if (_windowManager.IsOpenWindow() == false)
			{
				if (_windowManager.IsCloseWindow())
				{
					Evlalin.Window window = _windowManager.ShowWindow(this.openTestWindowID);

					// Tips are set only when the opened window is a connecting plane.
					if (window as WindowConnectingPlane)
					{
						WindowConnectingPlane connectingPlane = (WindowConnectingPlane) window;
						connectingPlane.SetTipsInfo();
					}
				}
			}
			else if(isWindowClickClose)
			{
				if (_windowManager.IsCloseWindow() == false)
				{
					_windowManager.CloseWindow(this.openTestWindowID);
				}
			}
		}
	}
}
