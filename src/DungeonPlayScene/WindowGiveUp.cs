/*
 * A dungeon give-up dialog. Start decides whether the escape-ring option can be used and switches
 * its collider, texts and mask to match. Yes reports to the window manager without closing the
 * dialog, while No and Close close it. The ring button opens a separate escape-ring window, and
 * when that window reports Use, WindowButtonReaction sends Escape to the manager.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// ダンジョン撤退ウィンドウ
	/// </summary>
	public class WindowGiveUp : Evlalin.Window
	{
		public enum ButtonKind
		{
			Yes = 0,
			No,
			Close,
			Escape,
			Max,
		}

		public enum WindowType
		{
			EscapeRing = 0,
			Max,
		}

		/// <summary>
		/// A separately assigned manager used only to open the escape-ring window; it is not the
		/// pile-up manager set up in Start.
		/// </summary>
		public Evlalin.WindowManager _windowManager;
		public GameObject _buttonEscapeRing;
		public GameObject _escapeRingUseText;
		public GameObject _escapeRingNotUseText;
		public GameObject _escapeRingMask;
		
		/// <summary>
		/// セットアップ
		/// </summary>
		protected override void Start()
		{
			uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();

			InitializePileUpManager(GetComponent<Evlalin.WindowManager>());
			// 脱出の輪が使用可能か
			bool escapeRingUse = PlayData.MenuData.GetMainInfo().IsUseEscapeRing() && (Table.DungeonTable.GetDungeonType(dungeonID) != MinoType.DungeonType.Trial);
			// 「脱出の輪」アイコンの活性を切り替る
			_buttonEscapeRing.GetComponent<BoxCollider>().enabled = escapeRingUse;
			// The ring is usable only when the main menu info allows it and the dungeon is not a
			// Trial. When it is unusable, the collider is disabled, so taps are ignored, and the
			// mask and alternate text are shown.
			_escapeRingUseText.SetActive(escapeRingUse);
			_escapeRingNotUseText.SetActive(!escapeRingUse);
			_escapeRingMask.SetActive(!escapeRingUse);

			// base.Start runs after the ring state has been applied.
			base.Start();
		}

		/// <summary>
		/// ボタン反応
		/// </summary>
		/// <param name="buttonName"></param>
		public void ReactionButton(string buttonName)
		{
			// Stays -1 for unmatched names; the ring case opens a window without reporting any
			// index.
			int buttonIndex = -1;
			switch (buttonName)
			{
				case "Btn_Yes":
					buttonIndex = (int)ButtonKind.Yes;
					// Yes is reported with ReactionWindow rather than CloseWindow, so this dialog
					// does not close itself here.
					_manager.ReactionWindow((int)buttonIndex);
					break;

				case "Btn_No":
					buttonIndex = (int)ButtonKind.No;
					_manager.CloseWindow((int)buttonIndex);
					break;

				case "Btn_Close":
					buttonIndex = (int)ButtonKind.Close;
					_manager.CloseWindow((int)buttonIndex);
					break;

					// 脱出の輪
				case "Btn_Ring":
					// ウィンドウマネージャからの移動
					if (_windowManager != null)
					{
						_windowManager.ShowWindow((int)WindowType.EscapeRing);
					}
					break;
			}
		}

		/// <summary>
		/// ポップアップウィンドウのボタン反応
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void WindowButtonReaction(int buttonIndex)
		{
			// 「脱出の輪」使用
			if(buttonIndex == (int)PlayData.MenuData.EscapeRingUseButton.Use)
			{
				// ダンジョン撤退ウィンドウのボタン反応から使用を行う
				_manager.ReactionWindow((int)ButtonKind.Escape);
			}
		}

		/// <summary>
		/// アンドロイドバックキー押下
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			// The back key behaves like the Close button.
			ReactionButton("Btn_Close");
		}
	}
}
