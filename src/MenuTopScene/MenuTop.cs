/*
 * Handles the top menu's buttons, where each ButtonInfo set up in the scene names either a scene
 * to load or a window to open. OnClickButton routes the click. ShowWindow opens the window whose
 * WindowManager index equals the WindowType value and configures it for that type.
 * WindowCloseReactionFunction chains follow-up windows for the rollback flow, so _windowType must
 * hold the window that is open when it closes.
 */
using UnityEngine;
using Evlalin;
using Game;
using Game.Prefab;
using Game.Utility;

namespace MenuTopScene
{
	public class ButtonInfo : MonoBehaviour
	{
		[SerializeField]
		private string	_nextSceneName	= string.Empty;
		[SerializeField]
		private Root.WindowType	_windowType	= Root.WindowType.Max;

		public string	nextSceneName
		{
			get { return _nextSceneName; }
		}
		public Root.WindowType	windowType
		{
			get { return _windowType; }
		}
	}

	public class Root : RootMenuSceneRoot
	{
		#region Member
		public enum WindowType
		{
			StaffCredit,
			SupportWebView,
			RightsWebView,
			TermsWebView,
			RollbackWebView,
			PurchaseWebView,
			PlayerInfo,

			// バックアップシステムに関係するウィンドウタイプ
			RollbackCheck,
			RollbackComplete,
			Max,
		};

		[SerializeField]
		private WindowManager	_windowManager;
		private WindowType		_windowType	= WindowType.Max;
		#endregion // Member

		#region MonoBehaviour
		protected override void Start()
		{
			base.Start();
			_windowManager.Initialize();
		}
		#endregion // MonoBehaviour

		#region Event
		public void OnClickButton(ButtonInfo info)
		{
			if (info.windowType == WindowType.Max) {
				// A button with an empty scene name and no window does nothing.
				if (info.nextSceneName.Length > 0) {
					SceneManager.GetInstance().LoadNewScene(info.nextSceneName, true, true);
				}
			}
			else if (info.windowType == WindowType.RollbackWebView) {
				bool	bRegistedBridge	= PlayData.MenuData.userPropertyInfo._isRegistedBridge;
				// When the bridge is not registered and its reward has not been received, the
				// confirmation window RollbackCheck is shown first, and the web view opens only
				// after confirming.
				if (!bRegistedBridge && !Backup.BackupData.userInfo.IsReceivedRegistBridgeReward()) {
					ShowWindow(WindowType.RollbackCheck);
				}
				else {
					ShowWindow(WindowType.RollbackWebView);
				}
			}
			else if (info.windowType < WindowType.Max) {
				ShowWindow(info.windowType);
			}
		}
		private void ShowWindow(WindowType type)
		{
			_windowType = type;
			switch (_windowType) {
				case WindowType.StaffCredit:
					_windowManager.ShowWindow((int)_windowType);
					break;
				case WindowType.SupportWebView:
					{
						var	window = (WindowMenuSupportWebView)_windowManager.ShowWindow((int)_windowType);
						// The support ID is zero-padded to ten digits, so 42 becomes 0000000042.
						window.SetParameter(Backup.BackupData.userInfo.GetSupportID().ToString("0000000000"));
					}
					break;
				case WindowType.RightsWebView:
					_windowManager.ShowWindow((int)_windowType);
					break;
				case WindowType.TermsWebView:
					{
						var	window = (WindowTitleCommonL)_windowManager.ShowWindow((int)_windowType);
						window.SetWindowType(WindowTitleCommonL.PrefabType.TERMS);
						window.UseMask();
					}
					break;
				case WindowType.RollbackWebView:
					{
						var	window = (WindowTitleCommonL)_windowManager.ShowWindow((int)_windowType);
						window.SetWindowType(WindowTitleCommonL.PrefabType.ROLLBACK);
						window.UseMask();
					}
					break;
				case WindowType.PurchaseWebView:
					_windowManager.ShowWindow((int)_windowType);
					break;
				case WindowType.PlayerInfo:
					{
						var	window = (WindowPlayerInfoConnect)_windowManager.ShowWindow((int)_windowType);
						window.SetParameter(WindowPlayerInfoConnect.Mode.Profile, Backup.BackupData.userInfo.playerID.value);
					}
					break;
				case WindowType.RollbackCheck:
					{
						var window = (WindowTitleCommonM)_windowManager.ShowWindow((int)_windowType);
						window.SetWindowType(WindowTitleCommonM.PrefabType.BACKUP_ROLLBACK_CHECK);
						window.UseMask();
					}
					break;
				case WindowType.RollbackComplete:
					{
						var window = (WindowTitleCommonS)_windowManager.ShowWindow((int)_windowType);
						window.SetWindowType(WindowTitleCommonS.PrefabType.BACKUP_ROLLBACK_COMPLETE);
						window.UseMask();
					}
					break;
				default:
					// Reached only for Max or a value outside the enum, which are recorded as no
					// open window.
					_windowType = WindowType.Max;
					break;
			}
		}

		public void WindowReactionFunction(int buttonIdx)
		{
		}

		public void WindowCloseReactionFunction(int buttonIdx)
		{
			WindowType	type		= _windowType;
			// Cleared before the switch so that a ShowWindow call below can record the next window
			// in its place.
			_windowType				= WindowType.Max;
			switch (type) {
				case WindowType.RollbackCheck:
					{
						// Button 0 of the check window goes on to the rollback web view.
						if (buttonIdx == 0) {
							ShowWindow(WindowType.RollbackWebView);
						}
					}
					break;
				case WindowType.RollbackWebView:
					// Only button index 6 from the web view leads to the completion window.
					if (buttonIdx == 6) {
						ShowWindow(WindowType.RollbackComplete);
					}
					break;
			}
		}
		#endregion // Event
	}
}
