/*
 * Boots the application as a single coroutine. It starts the asset bundle manager, loads a
 * CSV-driven list of bundles, initializes the sound, log, tracking and BGM services, and waits for
 * the bundle list to finish. It then loads the font and adds the touch-effect and loading-overlay
 * scenes, handing the overlay to the scene manager. After a minimum-time check and a wait for any
 * running fade, it switches to LoginScene with a white fade.
 */
using UnityEngine;
using System.Collections;
using Evlalin;
using LoginScene;

// ApplicationScene
namespace ApplicationScene
{
	public class Root : SceneRoot
	{
		/// <summary>
		/// Compared with Time.realtimeSinceStartup, so it counts from application start, not from
		/// when this scene began.
		/// </summary>
		private const float timeApplicationSceneWaitTime = 1.0f; // ApplicationScene最低表示時間
		/// <summary>
		/// Holds the loader object created from the CSV list; the wait loop below polls it until
		/// Unity reports it destroyed.
		/// </summary>
		private GameObject loadListObject = null;

		//-------------------------------------------------------
		// Coroutine
		//-------------------------------------------------------

		IEnumerator Start() 
		{
			FrameRateController.SetApplicationFrameRate( 60, "ApplicationScene.Start" ); // この関数より前の描画更新は30fpsになる可能性がある
			// NGUI reads touches through Evlalin.InputTouch from here on, before any UI scene is
			// loaded.
			UICamera.GetInputTouchCount = Evlalin.InputTouch.GetInputTouchCount;
			UICamera.GetInputTouch = Evlalin.InputTouch.GetInputTouch;

			// アセットバンドル：マネージャーの起動
			if( AssetBundleManager.IsInitialized() == false )
			{
				AssetBundleManager.Initialize();
			}

			// アセットバンドル：マネージャーの起動が完了するのを待つ
			while( true )
			{
				if( AssetBundleManager.IsInitialized() == true )
				{
					break;
				}
				yield return null;
			}
			// アセットバンドルローダーリスト
			AssetBundleLoadList loadList = null;

			// ローダーリストの読み込み
			AssetBundleManager.StartLoadingAssetBundle( "assets/resources/csv/loadlist/loadlist_applicationscene" );
			// Gives the manager one frame to begin the request before the first poll.
			yield return null;

			string error = null;
			LoadedAssetBundle bundle = null;
			while( true )
			{
				bundle = AssetBundleManager.GetLoadedAssetBundle( "assets/resources/csv/loadlist/loadlist_applicationscene", out error );
				if( bundle != null )
				{
					break;
				}
				
				// In this branch error is non-null, so the assert always reports, and the
				// coroutine ends without ever leaving this scene.
				if( error != null )
				{
					Evlalin.Debug.Assert( ( error == null ), "AssetBundle Load Error." );
					yield break;
				}
				
				yield return null;
			}
			// The CSV is an asset stored inside the bundle just loaded, looked up by its file
			// name.
			TextAsset loadCsv = bundle.GetAssetBundle().LoadAsset<TextAsset>( "LoadList_ApplicationScene.csv" );
			loadListObject = AssetBundleLoadList.MakeAssetBundleLoadList();
			loadList = loadListObject.GetComponent<AssetBundleLoadList>();
			loadList.AddCsvLoadList( loadCsv ); // ApplicationSceneに必要なものだけ埋め込む　効率の問題	
			loadList.StartLoading();
			yield return null;
			
			// サウンド：共通リストとデータを読み込む	
			if( Evlalin.SoundManager.IsInitialized() == false )
			{
				Evlalin.SoundManager.Initialize();
				// The common sound list is requested only on first initialization, so revisiting
				// this scene does not load it again.
				Evlalin.SoundManager.LoadSoundListAndSoundAsync( "SoundList_Common_All" );
			}

			// ログを読み込む
			if( !Evlalin.SystemLog.IsInitialized() )
			{
				Evlalin.SystemLog.Initialize();
			}
			
			// PartyTrackの読み込み
			PartyTrackWrapper.Initialize();

			// シーンマネージャ：BGMリストデータをインスタンスにセットする
			SceneManager.GetInstance().InitializeSceneBGMList();
			
			// ローダーリストの読み込みがすべて終わったかどうかのチェック
			while( true )
			{
				// The field is never cleared here, so this loop ends only when Unity's overloaded
				// null check sees the loader object destroyed.
				if( loadListObject != null )
				{
					yield return null;
				}
				else
				{
					break;
				}
			}

			// アセットバンドル 読み込み終了
			yield return StartCoroutine( LoginScene.Root.LoadFont() );


			//-------------
			// シーン読み込み
			//-------------
			// タッチエフェクトシーンを追加読み込みしようとする
			GameObject obj = new GameObject( "sceneLoader" );
			{
				SceneLoader loader = obj.AddComponent< SceneLoader >();
				loader.SetParameter( "TouchEffectScene", true );
			}
			
			// タッチエフェクトシーンの読み込みが終わっているかをチェック
			while( true )
			{
				// Completion is detected by a root object carrying the scene's name; if that
				// object never appears, this loop never exits.
				if( GameObject.Find( "TouchEffectScene" ) != null )
				{
					break;
				}
				yield return null;
			}
			
			
			// Loading表示更新シーンの追加読み込みをスタート
			GameObject objectLoader = new GameObject( "sceneLoader" );
			{
				SceneLoader loader = objectLoader.AddComponent< SceneLoader >();
				loader.SetParameter( "LoadingAdditiveScene", true );
			}
			
			// Loading表示更新シーンの読み込みが終わっているかをチェック
			GameObject objLoading;
			while( true )
			{
				// The found object is kept because the scene manager needs it for the loading
				// display.
				objLoading = GameObject.Find( "LoadingAdditiveScene" );
				if( objLoading != null )
				{
					break;
				}
				yield return null;
			}
			
			// シーンマネージャにセットする
			Evlalin.SceneManager.GetInstance().SetupLoadingObj( objLoading );
			Evlalin.SceneManager.GetInstance().SetShowLoading( false ); // 強制的に読込中ではない状態にして、次のシーンに移行する

			// ゲームの処理で使用
			FrameRateController.Initialize();
			Game.GameNetworkManager.Initialize();

			// 最小時間の経過を待つ
			while( true )
			{
				// For example, arriving here at 0.4 s waits another 0.6 s, while arriving at 2.3 s
				// continues at once.
				if( Time.realtimeSinceStartup >= timeApplicationSceneWaitTime )
				{
					break;
				}
				yield return null;
			}
			
			// A release back to this scene starts it again while the fade into it still runs, which refuses the change.
			while( GameObject.Find( "fadeController" ) != null )
			{
				yield return null;
			}

			// シーン遷移
			Evlalin.SceneManager.GetInstance().SetNextFadeColor( Color.white );
			Evlalin.SceneManager.GetInstance().SetShowLoading( false ); // 強制的に読込中ではない状態にして、次のシーンに移行する
			Evlalin.SceneManager.GetInstance().LoadNewScene( "LoginScene", true, true );
			
			yield return null;
		}
	}
}
