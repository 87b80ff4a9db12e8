/*
 * Runs the real-friend location search: the device location is obtained, registered with the
 * server and used to search for nearby players. The search button starts a coroutine that checks
 * the follow limit and the location service and then hands over to Update. Update steps through
 * CheckConfirm_GPS, GetPos_Wait, Regist_Wait and Search_Wait, each waiting on a timer or a network
 * callback flag. A non-empty search result is stored in MenuData and the list scene is loaded,
 * while failures show error windows and return to Polling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Game.GameNetworkCommand;
using RequestUserFollowLocationRegist = Network.NetworkCommand.RequestUserFollowLocationRegist;
using RequestUserFollowLocationSearch = Network.NetworkCommand.RequestUserFollowLocationSearch;
using Game.Prefab;
using Game;
using Evlalin;
using PlayData;
using Debug = Evlalin.Debug;

namespace FollowSearchRealFriendTopScene
{
	public class Root : RootMenuSceneRoot
	{
		private enum SceneState
		{
			Boot = 0,
			Polling,
			Error_DisableGPS,
			Error_FollowNumMax,
			Error_NotBeingPlayerNear,
			CheckConfirm_GPS,
			GetPos_Wait,
			Regist_Wait,
			Search_Wait,
			ChangeScene,
			End,
		}

		private enum WindowType
		{
			None = -1,
			Search,
			FollowMax,
			DisableGPS,
			Error_Common,
			
			Max,
		}

		[Header("●Object Property")]
		[Tooltip("")][SerializeField] private WindowManager _windowManager;
		[SerializeField][Tooltip("")]		private Evlalin.ProgramText _programTextCommonError;

		/// <summary>
		/// Not initialized, so it starts at Boot, the enum's zero value.
		/// </summary>
		[NonSerialized] private SceneState _sceneState;
		[NonSerialized] private WindowType _windowType = WindowType.None;

		[NonSerialized] private GameObject _objUiRootMenu = null;
		[NonSerialized] private RootMenuAddtiveScene.Root _componentRootMenu;

		[NonSerialized] private LocationInfo _locationInfo;

		[NonSerialized] private bool _isComplateRegistLocation	= false;
		[NonSerialized] private bool _isSuccessRegistLocation	= false;
		[NonSerialized] private bool _isComplateSearchFriend	= false;
		[NonSerialized] private bool _isSuccessSearchFriend		= false;

		[NonSerialized] private uint _checkCountGPS;

		/// <summary>
		/// Set while the search coroutine runs and cleared on each of its exits, so repeated
		/// presses cannot start a second one.
		/// </summary>
		[NonSerialized] bool _isRunnableCoroutines = false;
		
		/// <summary>
		/// Start of each timed wait in Update, first the location read and then the registration
		/// wait.
		/// </summary>
		[NonSerialized] DateTime _searchStartTime = new DateTime();

		public void ResponseIsSuccessRegistCallback( bool success )
		{
			_isSuccessRegistLocation = success;

			_isComplateRegistLocation = true;
		}

		/// <summary>
		/// Success means at least one player was found, and only then is the result stored in
		/// MenuData for the list scene to read; an empty result still sets the completion flag so
		/// Search_Wait can move on.
		/// </summary>
		private void ResponseSearchGPSCallback( ResponseUserFollowLocationSearch searchResult  )
		{
			_isSuccessSearchFriend = searchResult._userDatas.Length > 0;

			if ( _isSuccessSearchFriend )
			{
				MenuData.SearchResultRealFriend realFriend = MenuData.GetSearchResultRealFriendInfo();
				realFriend.searchResult = searchResult;
				MenuData.SetSearchResultRealFriendInfo( realFriend );

				_isComplateSearchFriend = true;
			}
			else
			{
				// リクエスト送ったところから戻された状態と同じことをする

				_isComplateSearchFriend = true;
			}
		}

		/// <summary>
		/// Stops the location service before leaving, then trims the scene stack back to MainScene
		/// and opens the follow list scene.
		/// </summary>
		public void PushRootMenuBackButtonCallback()
		{
			this._sceneState = SceneState.End;

			Input.location.Stop();

			// 遷移元シーンに戻す　その前に1つもどすのねー注意ーであります
			SceneManager.GetInstance().BackSceneStackByName( "MainScene" );
			SceneManager.GetInstance().ChangeScene( "FollowListTopScene", true, true );
		}

		public void CloseWindowCallback(int buttonIndex)
		{
			switch (this._windowType)
			{
				// Button 1 cancels the search; on -1 the success flag from the search callback
				// decides between the list scene and the not-found error.
				case WindowType.Search:
					if ( buttonIndex == 1 /* "キャンセル" ボタンが押された */ )
					{
						this.OpenWindowErrorCancelSearch();

						this._sceneState = SceneState.Error_NotBeingPlayerNear;
					}
					else if ( buttonIndex == -1 /* ウィンドウの消滅アニメーションが終了した */ )
					{
						if ( this._isSuccessSearchFriend )
						{
							this._sceneState = SceneState.ChangeScene;
						}
						else
						{
							this.OpenWindowErrorNotBeingPlayerNear();

							this._sceneState = SceneState.Error_NotBeingPlayerNear;
						}

						this._isComplateSearchFriend = false;	//	接続完了フラグをリセット
					}
					break;

					// Buttons 0 and 2 keep the user here; any other button leaves for the follow
					// list scene.
					case WindowType.FollowMax:
						if (buttonIndex == 0 || buttonIndex == 2)	//	0はOK, 2は閉じるボタン押しています
							{
								this._sceneState = SceneState.Polling;
							}
							else
							{
								SceneManager.GetInstance().BackSceneStackByName( "MainScene" );
								SceneManager.GetInstance().ChangeScene( "FollowListTopScene", true, true );
								this._sceneState = SceneState.End;
							}
							break;

					case WindowType.DisableGPS:
						// Retry: the state is set to Polling first because the coroutine exits at
						// once unless the scene is in Polling.
						if ( buttonIndex == 0 )
						{
							this._sceneState = SceneState.Polling;
							PushButtonSearchStartCallback();
						}
						else
						{
							Input.location.Stop();
							this._sceneState = SceneState.Polling;
						}
						break;
			}
		}

		public void RegistStart()
		{
			RequestUserFollowLocationRegist request = new RequestUserFollowLocationRegist();
			request.latitude = _locationInfo.latitude;
			request.longitude = _locationInfo.longitude;

			GameNetworkHandler.ResponseIsSuccessCallback callback = ResponseIsSuccessRegistCallback;

			// 位置情報を登録します
			GameNetworkRequestSet.EntryGPS(
				callback
				, request
				, GameNetworkManager.ConnectingWindowType.Mask);

			_sceneState = SceneState.Regist_Wait;
		}

		public void SearchStart()
		{
			RequestUserFollowLocationSearch request = new RequestUserFollowLocationSearch();
			request.latitude = _locationInfo.latitude;
			request.longitude = _locationInfo.longitude;

			GameNetworkHandler.ResponseSearchGPSCallback callback = ResponseSearchGPSCallback;

			// リアルフレンド一覧を取得します
			GameNetworkRequestSet.SearchGPS(
				callback
				, request
				, GameNetworkManager.ConnectingWindowType.Mask);

			_sceneState = SceneState.Search_Wait;
		}

		public void OpenWindowSearch()
		{
			_windowType = WindowType.Search;
			_windowManager.ShowWindow((int)_windowType);
		}

		public void OpenWindowFollowMax()
		{
			_windowType = WindowType.FollowMax;
			_windowManager.ShowWindow((int)_windowType);
		}

		public void OpenWindowDisableGPS()
		{
			_windowType = WindowType.DisableGPS;
			_windowManager.ShowWindow((int)_windowType);
		}

		public void OpenWindowErrorCancelSearch()
		{
			_windowType = WindowType.Error_Common;

			WindowErrorCommon window 
			= this._windowManager.ShowWindow( (int)this._windowType ) as WindowErrorCommon;

			window.SetWindowParamater(
				this._programTextCommonError.GetText(5)	//	"リアルフレンド検索からの離脱"
				,this._programTextCommonError.GetText(6)//	"リアルフレンド検索を終了させるかい？"
				,WindowErrorCommon.WindowType.OK );

		}

		public void OpenWindowErrorNotBeingPlayerNear()
		{
			_windowType = WindowType.Error_Common;
			
			WindowErrorCommon window
				= this._windowManager.ShowWindow( (int)this._windowType ) as WindowErrorCommon;

			window.SetWindowParamater(
				this._programTextCommonError.GetText(7)	//	"リアルフレンド検索"
				, this._programTextCommonError.GetText(8)//	"近くにリアルフレンドが見当たらぬようじゃ。"
				,WindowErrorCommon.WindowType.OK );
		}

		/// <summary>
		/// Refuses to run twice or outside Polling, then checks the follow count against the rank
		/// table's limit, asks for location permission and starts the location service.
		/// </summary>
		private IEnumerator CoroutinesSearchStart()
		{
			if ( _isRunnableCoroutines )
			{
				yield break;
			}

			if ( _sceneState != SceneState.Polling )
			{
				yield break;
			}

			_isRunnableCoroutines = true;

			// フォロー数チェック start -------->
			if ( MenuData.GetFollowInfo().followNum >= Table.RestaurantRankTable.GetFollowNum( Backup.BackupData.restaurantInfo.rank.value ) )
			{
				this.OpenWindowFollowMax();

				_isRunnableCoroutines = false;

				yield break;
			}
			// <--------- フォロー数チェック end

			Game.Utility.Plugin.RequestLocationPermission();

			yield return null;
			
			// GPSを有効化する
			Input.location.Start();
			_searchStartTime = System.DateTime.Now;
			// Polls every 0.1 seconds while the service is Initializing, up to 60 times, which is
			// about six seconds; if maxWait reaches 0 the service is treated as unavailable.
			int maxWait = 60;
			while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
			{
				yield return new WaitForSeconds(0.1f);
				maxWait--;
			}

			if (maxWait < 1)
			{
				this.OpenWindowDisableGPS();

				_sceneState = SceneState.Error_DisableGPS;

				_isRunnableCoroutines = false;

				yield break;
			}

			if (Input.location.status == LocationServiceStatus.Failed){
				this.OpenWindowDisableGPS();

				this._sceneState = SceneState.Error_DisableGPS;

				_isRunnableCoroutines = false;

				yield break;
			}

			// On success the service is stopped and started again after the state moves to
			// CheckConfirm_GPS, and the flag is cleared before the final Start so the coroutine
			// counts as finished.
			Input.location.Stop();

			this._sceneState = SceneState.CheckConfirm_GPS;

			_isRunnableCoroutines = false;

			Input.location.Start();
		}

		public void PushButtonSearchStartCallback()
		{
			if ( !_isRunnableCoroutines )
			{
				// StartCoroutine by name looks the method up by its string, so renaming
				// CoroutinesSearchStart requires changing this string too.
				base.StartCoroutine( "CoroutinesSearchStart" );
			}
		}

		protected override void Awake()
		{
			base.Awake();

			{
				Debug.Assert(this._windowManager != null);
			}
			this._windowManager.Initialize(null);
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();

			switch ( this._sceneState )
			{
				// The back-button handler is registered only once the root menu is ready, then the
				// scene fades in and goes idle.
				case SceneState.Boot:
					if (null == this._objUiRootMenu)
					{
						this._objUiRootMenu = RootMenu.GetInstance().GetRootMenuObject() as GameObject;
					}
					else if (null != this._objUiRootMenu)
					{
						this._componentRootMenu = this._objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();
					}

					if (null != this._componentRootMenu && this._componentRootMenu.IsSceneSettingAvailable())
					{
						this._componentRootMenu.SetDelegateBackButtonAction(this.PushRootMenuBackButtonCallback);

						this._sceneState = SceneState.Polling;

						SceneManager.GetInstance().SetSceneFadeInStart();
					}
					break;

				case SceneState.Polling:
				{
				}
				break;

				// Error windows return the scene to Polling as soon as the window manager reports
				// the window closed.
				case SceneState.Error_DisableGPS:
				case SceneState.Error_FollowNumMax:
				case SceneState.Error_NotBeingPlayerNear:
					if ( this._windowManager.IsCloseWindow() )
					{
						this._sceneState = SceneState.Polling;
					}
					break;

				// Runs for one frame: opens the search window and restarts the timer used by
				// GetPos_Wait.
				case SceneState.CheckConfirm_GPS:
				{
					_checkCountGPS = 0;

					this.OpenWindowSearch();

					this._sceneState = SceneState.GetPos_Wait;

					_searchStartTime = System.DateTime.Now;
				}
				break;

				case SceneState.GetPos_Wait:
					// The last location is read every frame, so the value sent is the most recent
					// one when the wait ends.
					this._locationInfo = Input.location.lastData;

					TimeSpan ts = System.DateTime.Now - _searchStartTime;

					// Seconds is the seconds component of the span: at 3.9 seconds it is 3 and the
					// wait continues, and at 4.0 it is 4 and registration starts.
					if ( ts.Seconds > 3 )
					{
						// 念のためもう一回止めておく
						Input.location.Stop();

						RegistStart();

						_searchStartTime = System.DateTime.Now;
					}

				break;

				case SceneState.Regist_Wait:
				{
					// Even if the registration response arrives early, the search waits until the
					// same more-than-3-seconds check passes since the request was sent.
					ts = System.DateTime.Now - _searchStartTime;
					if ( ts.Seconds <= 3 )
					{
						break;
					}

					if ( _isComplateRegistLocation )
					{
						if ( _isSuccessRegistLocation )
						{
							SearchStart();
						}
						else
						{
							OpenWindowErrorNotBeingPlayerNear();
							_sceneState = SceneState.Error_NotBeingPlayerNear;
						}

						_isComplateRegistLocation = false;
					}
				}
				break;

				// The search window is closed with -1 and the state returns to Polling, while the
				// success flag stays set for CloseWindowCallback.
				case SceneState.Search_Wait:
					if ( _isComplateSearchFriend )
					{
						_windowManager.CloseWindow( -1 );
						_sceneState = SceneState.Polling;
					}
					break;

				// Waits for the search window to finish closing before loading the list scene,
				// which reads the search result stored in MenuData.
				case SceneState.ChangeScene:
					if (this._windowManager.IsCloseWindow())
					{
						Evlalin.SceneManager.GetInstance().LoadNewScene("FollowSearchRealFriendListScene", true, true);
						this._sceneState = SceneState.End;
					}
					break;

				case SceneState.End:
					break;
			}
		}
	}
}
