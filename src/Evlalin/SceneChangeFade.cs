/*
 * Runs one scene change as a coroutine started from Start. It blocks input, fades out, swaps sound
 * and asset bundle data, loads an empty scene to drop the old objects and lets SceneManager start
 * the next scene, then fades in and destroys itself. The object is kept across loads so the
 * coroutine keeps running. Progress is coordinated through SceneManager flags and timings, the
 * loading class's window and input blocker, SoundManager's loading state and the
 * AssetBundleLoadList this component creates.
 */
using System;
using System.Collections;

namespace Evlalin {
	using UnityEngine;
	using System.Collections.Generic;

	public class SceneChangeFade : MonoBehaviour {

		const int depthBorderRootMenu = 5;
		const int depthBorderConnecting = 15;

		private const string EmptySceneName = "EmptyScene";
		
		public FadeController _fadeController;
		public string _targetSceneName;
		public Color _fadeColor;
		public bool _isDispTIPS;

		private AssetBundleLoadList _loadList;

		// フェードを行うか
		public bool _bFade;
		
		#region  monobehaviour methods.

		void Start() {
			StartCoroutine(Initialize());
		}
		#endregion  monobehaviour methods
		
		protected IEnumerator Initialize() {
			bool isConnectingWindow = false;
			// Read once here; it decides whether the loading display is shown and later closed,
			// and whether the additive information is shown around the fades.
			bool isShowLoading = SceneManager.GetInstance().IsShowLoading();
			
			if(FrameRateController.IsInitialize()) {
				// The frame rate is forced to 60 for the whole transition; the end of Initialize
				// releases it unless SceneManager asks to skip that.
				FrameRateController.EnableForceFrameRate(true, 60);
			}
			
			if(isShowLoading) {
				if( _isDispTIPS ) {
					SceneManager.GetInstance().GetLoadingClass().ShowLoading(LoadingAdditiveScene.DispType.Tips);
				} else {
					SceneManager.GetInstance().GetLoadingClass().ShowLoading(LoadingAdditiveScene.DispType.Mask);
				}
			}

			
			// AssetBundle
			yield return StartCoroutine(AssetBundleLoad());

			// サウンドロード
			SoundManager.LoadSoundLoadInfoList("SoundList_" + _targetSceneName);
			
			// このオブジェクトを削除しないように
			Object.DontDestroyOnLoad(gameObject);

			//  ローディング中か確認
			isConnectingWindow  = SceneManager.GetInstance().GetLoadingClass().IsShowWindow();

			// フェードの管理をしてもらう
			SceneManager.GetInstance().SetSceneChangeFade(true);

			// フェードの描画カメラを設定
			if( _bFade ) {
				UpdateFadeTargetDepth( isConnectingWindow );
			}
			
			// ゲーム全体の入力を無効にする
			SceneManager.GetInstance().GetLoadingClass().SetSystemCollider(true);

			// フェードアウト開始
			if( _bFade ) {
				if(isShowLoading) {
					bool bUseGemReward = (_fadeColor == Color.black) ? true : false;
					SceneManager.GetInstance().GetLoadingClass().AdditiveInformationIn(bUseGemReward);
				}

				// A fade-out time set on SceneManager is used once and then cleared; zero means
				// the default of 0.2 seconds.
				if(SceneManager.GetInstance().GetNextFadeOutTime() != 0.0f) {
					_fadeController.Fade(FadeController.Type.Out, _fadeColor, SceneManager.GetInstance().GetNextFadeOutTime());
					SceneManager.GetInstance().ClearFadeOutTime();
				}else{
					_fadeController.Fade(FadeController.Type.Out, _fadeColor, 0.2f);
				}
			}

			// 使用しなくなったAssetBundleのアンロード
			yield return StartCoroutine(AssetBundleUnload());

			// フェードアウト終わりまで待機
			if( _bFade ) {
				while(true) {
					// While waiting, the loading state is polled each frame and the fade camera
					// chosen again, so a loading window that opens mid-fade gets the fade drawn at
					// its depth.
					isConnectingWindow  = SceneManager.GetInstance().IsShowLoading();

					UpdateFadeTargetDepth( isConnectingWindow );

					if(_fadeController.IsFade()) {
						yield return null;
					} else {
						break;
					}
				}
			}
			
			SceneManager.GetInstance().DestroyRservedDisposeFade();
			
			// フェードが完了したので、予約破棄が有効ならここで破棄する
			if(SceneManager.GetInstance().IsRootMenuReleaseReserve()) {
				// A root menu release reserved earlier is carried out only now, after the fade out
				// has finished, and the fade target is then chosen again.
				Destroy(Game.RootMenu.GetInstance().GetRootMenuObject());

				Game.RootMenu.GetInstance().ClearRootMenu();

				SceneManager.GetInstance().SetRootMenuReleaseReserve(false);

				// フェードターゲットを再設定
				UpdateFadeTargetDepth( isConnectingWindow );
			}
			
			//　画像の削除
			Game.TextureLoader<Game.IconTextureLoader>.Clear();
			// Icon textures are cleared, and the coroutine waits until the loader reports it is
			// done before going on to sound data.
			while (true) {
				if (!Game.TextureLoader<Game.IconTextureLoader>.IsCleared()) {
					yield return null;
				} else {
					break;
				}
			}
			
			// サウンドのロードと開放
			SoundLoadInfoList soundLoadList;
	        // ロードするサウンド情報リストの読み込みを待つ
			while (true) {
				// The sound list requested before the fade out is taken once its loading ends. Its
				// data is then loaded, the release list's data is unloaded, and the list is handed
				// to SceneManager.
				if (!SoundManager.IsLoadingSoundLoadInfoList()) {
			        soundLoadList = SoundManager.GetSoundLoadInfoList();
					break;
				}
		    	yield return null;
			}
        	SoundManager.LoadSoundData(soundLoadList);
			// 解放するサウンドのアンロード
            SoundManager.UnLoadSoundData(SceneManager.GetInstance().GetSoundLoadInfoList4Release());

	        // ロードしたサウンド情報をシーン破棄に引き継ぐ
    	    SceneManager.GetInstance().SetSoundLoadInfoList4Load(soundLoadList);

			// 最優先のサウンドがロードされるのを待つ
			while(true) {
				// With no load list (no bundle for the target scene, or a failed load) this wait
				// is skipped; otherwise it lasts until the list's current loading priority reaches
				// HIGH.
				if ( _loadList == null ) break;
				if ( _loadList.GetCurrentLoadingPriority() < AssetBundleLoadList.PRIORITY.HIGH ) {
					yield return null;
				} else {
					break;
				}
			}
			if(AssetBundleLoadList.DEBUG_LOG_FLAG) {
					Debug.Log("Sound Load Priority 3 End.");
			}
			
			// 最優先のサウンドがロードされているか念のため確認する
			while (true) {
				if (!SoundManager.IsLoadingPriorityHight()) {
					break;
				}
				yield return null;
			}
			if( AssetBundleLoadList.DEBUG_LOG_FLAG ) {
				Debug.Log("Sound Load Priority All End.");
			}
			

			// ルートメニューがあればリフレッシュ
			if(Game.RootMenu.GetInstance().IsExist()) {
				Game.RootMenu.GetInstance().RefreshRootMenu();
			}

			SceneManager.GetInstance().ScenePreDestroy();
			if(AssetBundleLoadList.DEBUG_LOG_FLAG) {
				Debug.Log("Call Scene PreDestroy.");
			}
			
			// このコンポーネント以外のOBJを削除
			UnityEngine.SceneManagement.SceneManager.LoadScene(EmptySceneName);
			// Loading the empty scene drops the old scene's objects, leaving only those kept
			// across loads, such as this one and the load lists. The collect, unload unused
			// assets, wait for finalizers and collect again sequence frees what they held,
			// including anything released by finalizers.
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			if(AssetBundleLoadList.DEBUG_LOG_FLAG) {
				Debug.Log("Gabage Collect End.");
			}

			// SceneManager then starts the move to the next scene; the fade target is reset and
			// one frame yielded before IsLoadLevelEnd is polled.
			SceneManager.GetInstance().SceneChangeInternal();

			if(AssetBundleLoadList.DEBUG_LOG_FLAG) {
				Debug.Log("Call Scene Change Internal.");
			}

			UpdateFadeTargetDepth( isConnectingWindow );
			
			yield return null;
			
			// Loadが終わるまで待つ
			while (SceneManager.GetInstance().IsLoadLevelEnd() != true) {
				yield return null;
			}
			
			
			UpdateFadeTargetDepth( isConnectingWindow );
		
			// フェードイン開始の許可を待つ
			while (true) {
				isConnectingWindow  = SceneManager.GetInstance().IsShowLoading();
				UpdateFadeTargetDepth(isConnectingWindow);
				if (SceneManager.GetInstance().IsSceneFadeInStart()) {
					break;
				}
				yield return null;
			}
		
			// ルートメニューのロードを待つ
			if ( Game.RootMenu.GetInstance().IsLoading() ) {
				while ( Game.RootMenu.GetInstance().IsLoading() ) {
					yield return null;
				}
			}
		
		
			// FadeInまで操作できないようにする			
			SceneManager.GetInstance().GetLoadingClass().SetSystemCollider(true);

			// フェードイン開始
			if( _bFade ) {
				if(isShowLoading) {
					SceneManager.GetInstance().GetLoadingClass().AdditiveInformationOut();
				}
			
				if(SceneManager.GetInstance().GetNextFadeInTime() != 0.0f) {
					_fadeController.Fade(FadeController.Type.In, _fadeColor, SceneManager.GetInstance().GetNextFadeInTime());
					SceneManager.GetInstance().ClearFadeInTime();
				}else{
					_fadeController.Fade(FadeController.Type.In, _fadeColor, 0.2f);
				}
			}
			if(AssetBundleLoadList.DEBUG_LOG_FLAG) {
				Debug.Log("Fade In Start.");
			}

			// BGMを自動で再生する
			if( SceneManager.GetInstance().IsChangeBGMAuto()
			 && SoundManager.IsPlayBGM( SceneManager.GetInstance().GetSceneBGM( null ) ) == false ) {
			 	// The scene's BGM is started only when automatic BGM change is on and that track
			 	// isn't already playing, so a track shared by both scenes keeps going.
			 	SoundManager.PlayBGM( SceneManager.GetInstance().GetSceneBGM( null ), 0.0f );
			}

			// フェードイン終わりまで待機
			if( _bFade ) {
				while (true) {
					if (_fadeController.IsFade()) {
						yield return null;
					} else {
						break;
					}
				}
			}

			// ローディング終了
			if(isShowLoading) {
				if( _isDispTIPS ) {
					SceneManager.GetInstance().GetLoadingClass().CloseLoading(LoadingAdditiveScene.DispType.Tips);
				} else {
					SceneManager.GetInstance().GetLoadingClass().CloseLoading(LoadingAdditiveScene.DispType.Mask);
				}
			}
			_fadeColor = Color.black;
		
			// 操作可能に戻す
			SceneManager.GetInstance().GetLoadingClass().SetSystemCollider(false);

			// フェードの管理を解除
			SceneManager.GetInstance().SetSceneChangeFade(false);

			// The forced frame rate is released unless SceneManager set the skip flag, which is
			// cleared here either way, so it affects one change only.
			if(!SceneManager.GetInstance().IsSkipDisableForceFrameRate() && FrameRateController.IsInitialize()) {
				FrameRateController.EnableForceFrameRate(false, 0);
			}
			SceneManager.GetInstance().SetSkipDisableForceFrameRate(false);
			
			// このオブジェクトを破棄
			Object.Destroy(gameObject);
		}

		/// <summary>
		/// Assetbundle専用	読み込み等
		/// </summary>
		private IEnumerator AssetBundleLoad() {
			//シーン遷移先のBundleを読み込み
			string targetPath = "assets/resources/csv/loadlist/loadlist_" + _targetSceneName.ToLower();
			// The bundle path uses the lower-cased scene name, while the CSV asset inside keeps
			// the original case: target "Town" gives path loadlist_town and asset LoadList_Town.
			if(AssetBundleManager.ContainsAssetBundle(targetPath)) {
				_loadList = null;
				AssetBundleManager.StartLoadingAssetBundle(targetPath);
				yield return null;

				string error = null;
				LoadedAssetBundle bundle = null;
				// Polls every frame until the bundle is available. An error ends this loading step
				// early, leaving _loadList null so the later priority wait is skipped.
				while (true) {
					bundle = AssetBundleManager.GetLoadedAssetBundle(targetPath, out error);
					if (bundle != null) {
						break;
					}

					if (error != null) {
						Debug.Assert(error != null, "AssetBundle Load Error.");
						yield break;
					}

					yield return null;
				}
				TextAsset loadCsv = bundle.GetAssetBundle().LoadAsset<TextAsset>("LoadList_" + _targetSceneName);

				//リストアセットのロード
				GameObject gameObj = AssetBundleLoadList.MakeAssetBundleLoadList();
				// The list object is kept across scene loads so its loading continues through the
				// empty scene; the CSV bundle is unloaded once the CSV has been given to the list.
				Object.DontDestroyOnLoad(gameObj);
				_loadList = gameObj.GetComponent< AssetBundleLoadList>();

				_loadList.AddCsvLoadList(loadCsv);
				_loadList.StartLoading();

				AssetBundleManager.UnloadAssetBundle(targetPath ,false);
				yield return null;
			}
		}

		/// <summary>
		/// フェードターゲットを設定
		/// </summary>
		private void UpdateFadeTargetDepth( bool isConnectingWindow ) {
			if(isConnectingWindow) {
				//最前面に出ているカメラを取得
				Camera[] obj = UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[];
				
				// Picks the greatest depth among enabled cameras that is above 0 and below
				// depthBorderConnecting: with enabled cameras at 0, 3, 10.5 and 20 it picks 10.5,
				// which is passed on as 10.
				float before = 0;
				foreach(Camera cam in obj) {
					if(cam.enabled == true) {
						if(cam.depth > before && cam.depth < depthBorderConnecting) {
							before = cam.depth;
						}
					}
				}

				_fadeController.SetFadeDepth((int)before);
				_fadeController.SetMode(FadeController.Mode.ByDepth);
			}else{
				_fadeController.SetMode(FadeController.Mode.MainCamera	);
			}
		}

		/// <summary>
		/// Assetbundle専用	解放等
		/// </summary>
		private IEnumerator AssetBundleUnload() {
			// The unload list is keyed by the scene still active at this point, the one being
			// left, since this runs before the empty scene is loaded.
			string targetPath = "assets/resources/csv/unloadlist/unloadlist_" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower();
			if(AssetBundleManager.ContainsAssetBundle(targetPath)) {
				AssetBundleUnloadList unloadList = null;

				AssetBundleManager.StartLoadingAssetBundle(targetPath);
				yield return null;


				string error = null;
				LoadedAssetBundle bundle = null;
				while (true) {
					bundle = AssetBundleManager.GetLoadedAssetBundle(targetPath, out error);
					if (bundle != null) {
						break;
					}

					if (error != null) {
						Debug.Assert(error != null, "AssetBundle Load Error.");
						yield break;
					}

					yield return null;
				}
				TextAsset unloadCsv = bundle.GetAssetBundle().LoadAsset<TextAsset>("UnloadList_" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

				// UnloadListのロード
				GameObject gameObj = AssetBundleUnloadList.MakeAssetBundleUnloadList();
				Object.DontDestroyOnLoad(gameObj);
				unloadList = gameObj.GetComponent< AssetBundleUnloadList>();

				unloadList.AddCsvUnloadList(unloadCsv);
				unloadList.StartUnload();

				AssetBundleManager.UnloadAssetBundle(targetPath ,false);
				yield return null;
			}
		}
	
		
	}
	
}
