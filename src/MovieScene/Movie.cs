/*
 * Plays the opening movie, then leaves for the title or the main scene. On first run
 * LoadMovieCoroutine extracts the movie bytes from an asset bundle into the temporary cache as an
 * .mp4 file; later runs find the file and skip loading. Update's State machine starts that
 * coroutine, waits on the flags it sets and fades in. It then plays the file with
 * PlayMovieCoroutine, or shows an error window if the file could not be written. Playback, a read
 * error or closing the error window all set _bPlayEnd, which triggers the scene change.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Evlalin;
using Game;
using Game.Prefab;
using Game.Utility;

namespace MovieScene
{
	internal static class Volume
	{
		/// <summary>
		/// Static, so a value set here lasts across scenes; it is applied to AudioListener only
		/// while the movie plays and defaults to 1.
		/// </summary>
		static private float _volume = 1;

		static public void SetVolume(float volume)
		{
			_volume = volume;
		}

		static public float GetVolume()
		{
			return _volume;
		}
	}

	public class Root : Game.SceneRoot
	{
		private enum State
		{
			Setup,				// 初期化
			Loading,			// 読み込み中
			FadeIn,				// フェードイン
			Main,				// メイン
			ChangeScene,		// シーン切り替え
			Exit,				// 終了
		}

		private enum NextScene
		{
			Title,				// タイトルに戻る
			Main,				// メイン画面への遷移
			None,
		}

		private enum WindowType
		{
			ErrorFileWrite,
			None,
		}

		private State				_state			= State.Setup;
		private NextScene			_nextScene		= NextScene.None;
		/// <summary>
		/// Written by the coroutines and read by Update. A read error ends loading before _bLoadEnd
		/// is set, while a write error still lets loading finish so the fade-in runs before the
		/// error window.
		/// </summary>
		private bool				_bLoadEnd		= false;
		private bool				_bPlayEnd		= false;
		private bool				_bWriteError	= false;
		private bool				_bReadError		= false;

		private string PlayMp4FileBase = "grandmarchejop";	//＠ハードコーディング．Assets/AssetBundles/Movie/Resources
		private string PlayMp4ReadFileExt = ".bytes";
		private string PlayMp4WriteFileExt = ".mp4";	//＠要注意：Android ではこのファイルであっても再生できないため、プレーヤを使って Play するようにしてる

		[SerializeField]
		private WindowManager	_windowManager;
		[SerializeField]
		private ProgramText		_programText;
		private WindowType			_openWindowType = WindowType.None;

		protected override void Awake()
		{
			base.Awake();
		}
		protected override void Start()
		{
			base.Start();
			_windowManager.Initialize();
		}

		protected override void Update()
		{
			base.Update();

			switch (_state) {
			case State.Setup:
				StartCoroutine(LoadMovieCoroutine());
				_state	= State.Loading;
				break;
			case State.Loading:
				if (_bLoadEnd) {
					SceneManager.GetInstance().SetSceneFadeInStart();
					Plugin.SetStatusBar(false);
					_state = State.FadeIn;
				}
				// A read error skips the fade-in and playback; setting _bPlayEnd sends Main
				// straight on to the scene change.
				if (_bReadError) {
					_bPlayEnd = true;
					_state = State.Main;
				}
				break;
			case State.FadeIn:
				if (!SceneManager.GetInstance().IsSceneChangeFade()) {
					if (_bWriteError) {
						_openWindowType			= WindowType.ErrorFileWrite;
						Window			window	= _windowManager.ShowWindow((int)_openWindowType);
						WindowErrorCommon	winErrorCommon	= window.GetComponent<WindowErrorCommon>();
						winErrorCommon.SetWindowParamater(_programText.GetText(0), _programText.GetText(1), WindowErrorCommon.WindowType.OK);
					}
					else {
						StartCoroutine(PlayMovieCoroutine());
					}
					_state = State.Main;
				}
				break;
			case State.Main:
				if (_bPlayEnd) {
					// The login status picks the destination: Title releases the scene through
					// ReleaseRequest, otherwise MainScene is loaded.
					_nextScene		= PlayData.MenuData.GetLoginStatusInfo().isMovieReturnTitle ? NextScene.Title : NextScene.Main;
					_state			= State.ChangeScene;
				}
				break;
			case State.ChangeScene:
				ChangeScene();
				// Shows the status bar again after it was hidden when loading finished.
				Plugin.SetStatusBar(true);
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}
		private void ChangeScene()
		{
			switch (_nextScene) {
			case NextScene.Title:
				SceneManager.GetInstance().ReleaseRequest();
				break;
			case NextScene.Main:
				SceneManager.GetInstance().ChangeScene("MainScene");
				break;
			case NextScene.None:
				Evlalin.Debug.Assert(false);
				break;
			}
		}
		public void CloseReactionWindow(int value)
		{
			WindowType	type	= _openWindowType;
			switch (type) {
			case WindowType.ErrorFileWrite:
				_bPlayEnd		= true;
				break;
			}
		}

		IEnumerator LoadMovieCoroutine()
		{
			// 動画の保存
			string	strOutputFilePath		= Application.temporaryCachePath + "/" + PlayMp4FileBase + PlayMp4WriteFileExt;

			// The extracted file stays in the cache, so the bundle is loaded only when the file is
			// missing.
			if (!File.Exists(strOutputFilePath))
			{
				string strMP4AssetBundleName	= "assets/resources/movie/" + PlayMp4FileBase;

				//　アセットバンドルの非同期読み込み開始
				AssetBundleManager.StartLoadingAssetBundle(strMP4AssetBundleName);
				yield return null;

				// アセットバンドルのロードが完了するまで待つ
				LoadedAssetBundle	loadedAssetBundle	= null;
				string				strErrorMsg			= null;

				while (null == (loadedAssetBundle = AssetBundleManager.GetLoadedAssetBundle(strMP4AssetBundleName, out strErrorMsg))) {
					if (null != strErrorMsg) {
						Evlalin.Debug.Log("AssetBundleError:" + strErrorMsg);
						_bReadError	= true;
						yield break;
					}
					yield return null;
				}

				//　指定したアセットをロードしてくる
				TextAsset	assetStage				= loadedAssetBundle.LoadAsset<TextAsset>(PlayMp4FileBase + PlayMp4ReadFileExt);

				if (null == assetStage) {
					Evlalin.Debug.Log("LoadAssetError:TextAsset==null");
					_bReadError = true;
					yield break;
				}

				Evlalin.Debug.Log("TextSize = " + assetStage.bytes.Length);
				// Requires 65536 bytes of free space beyond the movie size, so a 10,000,000-byte
				// asset needs 10,065,536 bytes. When that fails, nothing is written and
				// PlayMovieCoroutine is never started.
				if (!StorageChecker.IsAvailable((long)assetStage.bytes.Length + 65536)) {
					_bWriteError	= true;
				}
				else {
					File.WriteAllBytes(strOutputFilePath, assetStage.bytes);
					yield return new WaitForSeconds(0.2f);
				}
				yield return null;

				// アセットバンドルのアンロード
				AssetBundleManager.UnloadAssetBundle(strMP4AssetBundleName, false);
			}

			_bLoadEnd		= true;
		}

		IEnumerator PlayMovieCoroutine()
		{
			// SE を演出に合わせるために少し待つ
			yield return new WaitForSeconds(0.2f);
			AudioListener.volume	= Volume.GetVolume();
			Screen.orientation = ScreenOrientation.LandscapeRight;
			yield return new WaitForSeconds(1.0f);//@Android ではこの sleep がないと無音になって終わってしまう

			Evlalin.Debug.Log("PlayMovieBefore");
			string			strPlayFileName		= PlayMp4FileBase + PlayMp4WriteFileExt;
			string			strOutputFilePath	= Application.temporaryCachePath + "/" + strPlayFileName;

			// 動画の再生
			Handheld.PlayFullScreenMovie(strOutputFilePath, Color.black,
											 FullScreenMovieControlMode.Full);
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Evlalin.Debug.Log("PlayMovieAfter");
			// Volume returns to full and orientation to portrait whatever Volume value was used
			// during playback.
			AudioListener.volume		= 1.0f; 
			Screen.orientation = ScreenOrientation.Portrait;//@画面の回転を元に戻す
			yield return new WaitForSeconds(1.0f);//@Android ではこの sleep がないとボタン操作が誤ってしまう

			_bPlayEnd					= true;
		}
	}
}
