using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// #2821 Debug用トップページをPanerlで表示するように変更

/// <summary>
/// デバッグトップ.
/// </summary>
namespace DebugTopMenuScene
{
	/// <summary>
	/// Debug top menu scene with two pages of buttons. Each handler resets tutorial flags, jumps to
	/// a scene, clears data or picks a frame rate.
	/// </summary>
	public class Root : Evlalin.SceneRoot
	{
		/// <summary>
		/// CheckBox Sexのグループ番号.
		/// </summary>
		private const int CheckBoxSexGroup = 1;
		
		/// <summary>
		/// ウィンドウマネージャ.
		/// </summary>
		public Evlalin.WindowManager _windowManager = null;
		
		/// <summary>
		/// FrameRateNoneのチェックボックス.
		/// </summary>
		private GameObject _uiToggleFrameRateNone = null;
		
		/// <summary>
		/// FrameRate60のチェックボックス.
		/// </summary>
		private GameObject _uiToggleFrameRate60 = null;
		
		/// <summary>
		/// FrameRate30のチェックボックス.
		/// </summary>
		private GameObject _uiToggleFrameRate30 = null;
		
		/// <summary>
		/// FrameRate20のチェックボックス.
		/// </summary>
		private GameObject _uiToggleFrameRate20 = null;
		
		/// <summary>
		/// FrameRate用の値.
		/// </summary>
		private int _frameRateValue = 0;
		
		/// <summary>
		/// #2821 Debug用トップページをPanerlで表示するように変更 Page_0 ページ 1
		/// </summary>
		private GameObject _page1 = null;

		/// <summary>
		/// #2821 Debug用トップページをPanerlで表示するように変更 Page_1 ページ 2
		/// </summary>
		private GameObject _page2 = null;
		
		/// <summary>
		/// <para> 現在のバージョンのラベル </para>
		/// </summary>
		private GameObject _labelRevision = null;

		/// <summary>
		/// #3750 シーン遷移時間表示
		/// </summary>
		private GameObject _labelSceneChangeTime = null;
		
		/// <summary>
		/// #3750 シーン遷移時間表示
		/// </summary>
		private bool _isShowSceneChangeTime = false;

		/// <summary>
		/// #9490 クライアント側キャッシュ削除デバック機能追加 リセット文言
		/// </summary>
		private GameObject _labelReboot = null;
		
		/// <summary>
		/// <para> Awake </para>
		/// </summary>
		private void Awake()
		{
			// Frame Rateのチェックボックスを見つける.
			_uiToggleFrameRateNone = GameObject.Find("CheckBox_None");
			_uiToggleFrameRate60   = GameObject.Find("CheckBox_60");
			_uiToggleFrameRate30   = GameObject.Find("CheckBox_30");
			_uiToggleFrameRate20   = GameObject.Find("CheckBox_20");
			_labelRevision = GameObject.Find("Label_Scene");
			_labelSceneChangeTime = GameObject.Find("Label_TimeShow");
			_labelReboot = GameObject.Find("Label_Reboot");
			
			// #2821 Debug用トップページをPanerlで表示するように変更 page設定
			_page1 = GameObject.Find("Page1");
			// Awake looks up every object by name, so renaming one in the scene leaves that field
			// null and breaks its handler.
			_page2 = GameObject.Find("Page2");
			// Page2 starts hidden so that exactly one page is active. ButtonReactionPageChange
			// relies on this when it reads _page1.activeSelf.
			_page2.SetActive(false);
		}
		
		/// <summary>
		/// シーン開始直後の初期化
		/// </summary>
		void Start()
		{
			// The window manager must be initialized before any ShowWindow call in the Bridge
			// handlers.
			_windowManager.Initialize(null);

			// #2821 Debug用トップページをPanerlで表示するように変更 Label_RevisionにRevisionを設定
			Game.RevisionInfo revisionInfo = new Game.RevisionInfo();
			_labelRevision.GetComponent<UILabel>().text = "Debug Top Menu.  rev." + revisionInfo.GetRevisionString();
		}
		
		/// <summary>
		/// 更新関数.
		/// </summary>
		void Update()
		{
		}
		
		/// <summary>
		/// <para> WebViewの呼び出し </para>
		/// </summary>
		/// <returns></returns>
		public IEnumerator delegateTestMethod()
		{
			Debug.Log("1");
			yield return new WaitForSeconds(3);
			Debug.Log("2");
		}
		
		/// <summary>
		/// <para> 戻るボタン </para>
		/// </summary>
		public void ButtonReactionBack()
		{
			// The root menu release is reserved and all asset bundles are unloaded before leaving
			// for the title scene.
			Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
			Evlalin.AssetBundleManager.UnloadAssetBundleAll();
			Evlalin.SceneManager.GetInstance().ChangeScene("TitleScene");
			
			// ローカルの反映
			SettingBackupData();
		}
		
		/// <summary>
		/// <para> #2821 Debug用トップページをPanerlで表示するように変更 右上のボタン押下で表示検証Pageを切り替える </para>
		/// </summary>
		public void ButtonReactionPageChange()
		{
			// This toggles between the two pages. The global root menu is shown only with page 1
			// and hidden while page 2 is up.
			if (_page1.activeSelf)
			{
				_page1.SetActive(false);
				_page2.SetActive(true);
				Game.RootMenu.GetInstance().SetActive(false);
			}
			else
			{
				_page1.SetActive(true);
				_page2.SetActive(false);
				Game.RootMenu.GetInstance().SetActive(true);
			}
		}
		
		
		/// <summary>
		/// <para> 序章から </para>
		/// </summary>
		public void ButtonReactionOpening()
		{
			MinoType.TutorialType type;
			// Progress goes back to GameStart and every tutorial flag is cleared, so the game replays
			// from the opening.
			Backup.BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.GameStart);
			// The loop walks every tutorial type from First up to, but not including, Max. This
			// relies on the enum values being contiguous.
			for (type = MinoType.TutorialType.First; type != MinoType.TutorialType.Max; ++type) {
				Backup.BackupData.userInfo.SetTutorialEnd(type, false);
			}
			// The flags are saved before the scene change so the next scene reads the reset state.
			Backup.BackupData.userInfo.Save();

			// アセットのロード開始
			Game.Utility.DynamicInitializeAssetBundleLoad.LoadAssetBundles();
			Evlalin.SceneManager.GetInstance().ChangeScene("AvantScene");
		}
		
		/// <summary>
		/// <para> チャプター1終了後から </para>
		/// </summary>
		public void ButtonReactionFirstDungeonAfter()
		{
			MinoType.TutorialType type;
			// Progress goes to SendDungeonResult while every end flag is still cleared, which is
			// the state after the first dungeon.
			Backup.BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.SendDungeonResult);
			for (type = MinoType.TutorialType.First; type != MinoType.TutorialType.Max; ++type) {
				Backup.BackupData.userInfo.SetTutorialEnd(type, false);
			}
			Backup.BackupData.userInfo.Save();
			
			// アセットのロード開始
			Game.Utility.DynamicInitializeAssetBundleLoad.LoadAssetBundles();
			Evlalin.SceneManager.GetInstance().ChangeScene("DungeonAreaSelectScene");
		}
		
		/// <summary>
		/// <para> ローカル・冒険の途中まで・チュートリアルのみ完了 </para>
		/// </summary>
		public void ButtonReactionSkipFirstTutorialMain()
		{
			MinoType.TutorialType type;
			Backup.BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.PlayGatha);
			for (type = MinoType.TutorialType.First; type != MinoType.TutorialType.Max; ++type) {
				Backup.BackupData.userInfo.SetTutorialEnd(type, false);
			}
			// After all flags are cleared, only the First tutorial is marked done.
			Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.First, true);
			Backup.BackupData.userInfo.Save();
			Game.Utility.DynamicInitializeAssetBundleLoad.LoadAssetBundles();
			Evlalin.SceneManager.GetInstance().ChangeScene("MainScene");
		}
		
		/// <summary>
		/// <para> ローカル・最後まで </para>
		/// </summary>
		public void ButtonReactionSkipAllTutorialMain()
		{
			MinoType.TutorialType type;
			Backup.BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.PlayGatha);
			for (type = MinoType.TutorialType.First; type != MinoType.TutorialType.Max; ++type) {
				// Every tutorial is marked done, so the main scene starts with no tutorial left.
				Backup.BackupData.userInfo.SetTutorialEnd(type, true);
			}
			Backup.BackupData.userInfo.Save();
			Game.Utility.DynamicInitializeAssetBundleLoad.LoadAssetBundles();
			Evlalin.SceneManager.GetInstance().ChangeScene("MainScene");
		}
		
		/// <summary>
		/// <para> バックアップ復旧 </para>
		/// </summary>
		public void ButtonReactionBackupRestore()
		{
			PlayData.MenuData.LoginStatusInfo loginStatusInfo = PlayData.MenuData.GetLoginStatusInfo();
			// This sets a flag for the login scene to restore the backup. The info is written back
			// because GetLoginStatusInfo may return a copy.
			loginStatusInfo.SetLoginSceneRestoreBackup(true);
			PlayData.MenuData.SetLoginStatusInfo(loginStatusInfo);

			Evlalin.SceneManager.GetInstance().BackToLoginScene();
		}

		/// <summary>
		/// <para> ローカル・続けるパネル </para>
		/// </summary>
		public void ButtonReactionBridgeContinue()
		{
			Game.Prefab.WindowTitleCommonL _windowCommonL =
				_windowManager.ShowWindow(0)
					as Game.Prefab.WindowTitleCommonL;
			// The cast yields null if window 0 is not a WindowTitleCommonL, and the type is then
			// left unset.
			if (_windowCommonL)
			{
				_windowCommonL.SetWindowType(Game.Prefab.WindowTitleCommonL.WindowType.Continue, null);
			}
		}
		
		/// <summary>
		/// <para> ローカル・始めるパネル </para>
		/// </summary>
		public void ButtonReactionBridgeRegistration()
		{
			Game.Prefab.WindowTitleCommonL _windowCommonL =
				_windowManager.ShowWindow(0)
					as Game.Prefab.WindowTitleCommonL;
			if (_windowCommonL)
			{
				_windowCommonL.SetWindowType(Game.Prefab.WindowTitleCommonL.WindowType.Registration, null);
			}
		}

		/// <summary>
		/// <para> シーン遷移時間の表示 </para>
		/// </summary>
		public void ButtonReactionShowSceneChangeTime()
		{
			// Only the flag and its label change here; nothing in this class reads
			// _isShowSceneChangeTime.
			if (_isShowSceneChangeTime)
			{
				_isShowSceneChangeTime = false;
				_labelSceneChangeTime.GetComponent<UILabel>().text = "OFF";
			}
			else
			{
				_isShowSceneChangeTime = true;
				_labelSceneChangeTime.GetComponent<UILabel>().text = "ON";
			}
		}
		
		/// <summary>
		/// <para> データキャッシュクリア処理 </para>
		/// </summary>
		public void ButtonReactionCleanCache()
		{
			// データキャッシュクリア処理
			Caching.CleanCache();
			// The stored asset versions are cleared with the cache so bundles are treated as not
			// downloaded.
			Backup.BackupData.assetbundleInfo.ClearAssetVersion();
			Backup.BackupData.assetbundleInfo.Save();
		}

		/// <summary>
		/// <para> バックアップ削除 </para>
		/// </summary>
		public void ButtonReactionClearBackup()
		{
			// The label tells the user to restart after the backup data is deleted.
			Backup.BackupData.Delete();
			_labelReboot.SetActive(true);
		}

		/// <summary>
		/// <para> フレームレートのチェックボックスを押した際の反応 </para>
		/// </summary>
		public void CheckBoxReactionFrameRate()
		{
			// Only the first checked toggle counts. Its collider is disabled so the selected box
			// cannot be clicked off, leaving one always chosen.
			if(_uiToggleFrameRateNone.GetComponent<UIToggle>().value)
			{
				_uiToggleFrameRateNone.GetComponent<BoxCollider>().enabled = false;
				_uiToggleFrameRate60.GetComponent<BoxCollider>().enabled   = true;
				_uiToggleFrameRate30.GetComponent<BoxCollider>().enabled   = true;
				_uiToggleFrameRate20.GetComponent<BoxCollider>().enabled   = true;
				// A value of 0 stands for no frame rate limit.
				_frameRateValue = 0;
			}
			else if(_uiToggleFrameRate60.GetComponent<UIToggle>().value)
			{
				_uiToggleFrameRateNone.GetComponent<BoxCollider>().enabled = true;
				_uiToggleFrameRate60.GetComponent<BoxCollider>().enabled   = false;
				_uiToggleFrameRate30.GetComponent<BoxCollider>().enabled   = true;
				_uiToggleFrameRate20.GetComponent<BoxCollider>().enabled   = true;
				_frameRateValue = 60;
			}
			else if(_uiToggleFrameRate30.GetComponent<UIToggle>().value)
			{
				_uiToggleFrameRateNone.GetComponent<BoxCollider>().enabled = true;
				_uiToggleFrameRate60.GetComponent<BoxCollider>().enabled   = true;
				_uiToggleFrameRate30.GetComponent<BoxCollider>().enabled   = false;
				_uiToggleFrameRate20.GetComponent<BoxCollider>().enabled   = true;
				_frameRateValue = 30;
			}
			else if(_uiToggleFrameRate20.GetComponent<UIToggle>().value)
			{
				_uiToggleFrameRateNone.GetComponent<BoxCollider>().enabled = true;
				_uiToggleFrameRate60.GetComponent<BoxCollider>().enabled   = true;
				_uiToggleFrameRate30.GetComponent<BoxCollider>().enabled   = true;
				_uiToggleFrameRate20.GetComponent<BoxCollider>().enabled   = false;
				_frameRateValue = 20;
			}
		}
		
		/// <summary>
		/// <para> シーンを抜ける直前に一度だけ実行する処理 </para>
		/// </summary>
		private void SettingBackupData()
		{
		}
	}
}
