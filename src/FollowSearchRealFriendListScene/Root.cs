/*
 * Shows the nearby players found by the last location search and lets the user follow one of them
 * as a real friend. Start builds one row per search result from MenuData. Update then runs a chain
 * of states: it fetches the follow list, requests each player's profile one at a time in row
 * order, and waits for the root menu before fading in. A row's register button opens a
 * confirmation window, whose close callback checks the follow limit and sends the follow request.
 * The follow response picks a result window, disables the row and updates the locally kept follow
 * count.
 */
using UnityEngine;
using System;
using Evlalin;
using PlayData;
using Network;
using RequestUserFollowAdd = Network.NetworkCommand.RequestUserFollowAdd;
using RequestUserPlayer = Network.NetworkCommand.RequestUserPlayer;
using Game;
using Game.GameNetworkCommand;
using Game.Prefab;
using MinoType;
using Debug = Evlalin.Debug;

namespace FollowSearchRealFriendListScene
{
	public class Root : RootMenuSceneRoot
	{
		/// <summary>
		/// Update's load sequence: GetFollowList and GetPlayerInfo enter the two wait states, Boot
		/// follows once every profile has arrived, and Polling is the idle state while the list is
		/// shown.
		/// </summary>
		private enum SceneState
		{
			Wait_GetFollowList = 0,
			Wait_GetPlayerInfo,
			Boot,
			Polling,
			SceneChange,
			End,
		}
		/// <summary>
		/// Values are passed to the window manager as window indices, so their order must match its
		/// windows; _windowType records which window is open so CloseWindowCallback knows how to
		/// read the button index.
		/// </summary>
		private enum WindowType
		{
			None					=  -1,

			ConfirmRegister			=   0,
			RegisterAlreadyGetAllGem		,	//	すでに交換済みの該当ユーザーから紅茶を受け取っているか
			RegisterAlreadyGetUserGem		,	//	すでに交換進行中の該当ユーザー
			RegisterGetGem					,   //	初めて交換した時
			RegisterGetGemEnd				,   //	限界回数に達していて紅茶を受け取れない状態だが登録はできる
			CommonError				,

			Max						,
		}

		public struct FindUserInfo
		{
			public ulong playerID;								// プレイヤーID
			public string userName;								// ユーザ名前
			public DateTime lastLoginTime;						// 最終ログイン日時
			public bool isRealFriend;							// リアルフレンドか
			public bool isRegisteredRealFriend;					// リアルフレンドに登録しているか
			public SolcheType solcheType;						// プレイヤーのソルチェ属性
			public Character character;							// 表示用キャラクター情報
			public int restaurantRank;							// 表示用レストランランク
			public ResponseUserPlayer userInfo;					// ユーザーのコスチューム情報
		};

		[Header("●Object Property")]
		[SerializeField][Tooltip("")]		private WindowManager _windowManager;
		[SerializeField][Tooltip("")]		private UITable _componentGrid;
		[SerializeField][Tooltip("")]		private GameObject _objectOriginalList;
		[SerializeField][Tooltip("")]		private ProgramText _programText;

		[NonSerialized] private SceneState _sceneState = SceneState.Polling;
		[NonSerialized] private WindowType _windowType = WindowType.None;

		[NonSerialized] GameObject _objUiRootMenu = null;
		[NonSerialized] RootMenuAddtiveScene.Root _componentRootMenu;

		/// <summary>
		/// Parallel arrays indexed by row: _userInfo[i] is the data shown in _componentUserList[i].
		/// </summary>
		[NonSerialized] private FindUserInfo[] _userInfo = null;
		[NonSerialized] private ListHelper[] _componentUserList;

		/// <summary>
		/// Row whose register button was last pressed; the confirmation and follow-add callbacks
		/// both read it, so it must stay unchanged until the response arrives.
		/// </summary>
		[NonSerialized] private int _referenceUserInfoIndex = -1;
		[NonSerialized] private bool _isFollowMax = false;
		/// <summary>
		/// Row whose profile request is in flight; ResponseGetPlayerDataCallback writes to this
		/// row, which works because requests are sent one at a time and Update advances the index
		/// only after each response.
		/// </summary>
		[NonSerialized] private int _playerInfoGetIndex = 0;
		[NonSerialized] private bool _isComplateGetUserInfo = false;
		[NonSerialized] private bool _isComplateGetFollowList = false;
		[NonSerialized] private bool _canGetGem = true;
		[NonSerialized] private ResponseUserFollowList _followList;

		/// <summary>
		/// The stored follow list is compared against every profile that arrives, so it must be
		/// received before any profile is requested.
		/// </summary>
		private void ResponseGetFollowListCallback( ResponseUserFollowList followList )
		{
			_followList = followList;
			_isComplateGetFollowList = true;
		}

		private void ResponseGetPlayerDataCallback( ResponseUserPlayer playerData )
		{
			_userInfo[_playerInfoGetIndex].userInfo = playerData;
			_userInfo[_playerInfoGetIndex].character = Character.CreateFromPlayerInfoProfileChara( playerData._profileCharaData );

			// A row counts as already followed when its player ID appears anywhere in the follow
			// list; an empty list leaves every row unfollowed.
			bool isFollow = false;

			for ( int i = 0; i < _followList._userDatas.Length; i++ )
			{
				if ( _followList._userDatas[i]._playerID.value == playerData._playerID.value )
				{
					isFollow = true;
					break;
				}
			}

			_componentUserList[_playerInfoGetIndex].SetInfo( _userInfo[_playerInfoGetIndex], isFollow );

			_isComplateGetUserInfo = true;
		}

		/// <summary>
		/// Chooses the result window from the reward flags: _rewardLimitMax shows
		/// RegisterAlreadyGetAllGem; otherwise _registered shows RegisterAlreadyGetUserGem,
		/// _rewardLimitReaching shows RegisterGetGemEnd with the reward amount, and the remaining
		/// case shows RegisterGetGem with the reward amount. In every case the follow is then
		/// recorded on the row.
		/// </summary>
		private void ResponseRegisterFollowCallback( Game.GameNetworkCommand.ResponseUserFollowAdd followAdd )
		{
			Debug.Assert( null != followAdd );

			_canGetGem = followAdd._rewardLimitMax ? false : true;

			if (_canGetGem)
			{
				if (followAdd._registered)
				{
					this._windowType = WindowType.RegisterAlreadyGetUserGem; //	すでに交換済み

					WindowFollowRealFriendRegistered window
					= this._windowManager.ShowWindow((int)this._windowType) as WindowFollowRealFriendRegistered;

					window.SetRealFriendName(_userInfo[_referenceUserInfoIndex].userName);
				}
				else
				{
					bool gemEnd = followAdd._rewardLimitReaching;
					if (gemEnd)
					{
						this._windowType = WindowType.RegisterGetGemEnd;

						WindowFollowRealFriendRegistrationGemEnd window
						= this._windowManager.ShowWindow((int)this._windowType) as WindowFollowRealFriendRegistrationGemEnd;

						window.SetInfo(_userInfo[_referenceUserInfoIndex].userName, followAdd._rewardNum.value);
					}
					else
					{
						this._windowType = WindowType.RegisterGetGem; //	登録成功

						WindowFollowRealFriendRegistrationGem window
						= this._windowManager.ShowWindow((int)this._windowType) as WindowFollowRealFriendRegistrationGem;

						window.SetInfo(_userInfo[_referenceUserInfoIndex].userName, followAdd._rewardNum.value);
					}
				}
			}
			else
			{
				this._windowType = WindowType.RegisterAlreadyGetAllGem; //	もらえないよ

				WindowFollowRealFriendReceived window
				= this._windowManager.ShowWindow((int)this._windowType) as WindowFollowRealFriendReceived;

				window.SetRealFriendName(_userInfo[_referenceUserInfoIndex].userName);
			}

			// The button is disabled in every branch, so the same row cannot be registered twice.
			_componentUserList[_referenceUserInfoIndex].SetButtonEnable(false);

			// IsFollow must be read before SetFollow below; with the order swapped the local
			// follow count would never grow.
			if (!_componentUserList[_referenceUserInfoIndex].IsFollow())
			{
				//	新規フォローだったら
				Debug.Log("[FollowSearchRealFriendList] Add Follow Num");

				//	フォロー数 ローカル++
				Backup.BackupData.userInfo.SetFollowNum( Backup.BackupData.userInfo.GetFollowNum() + 1 );
				// The count is saved and copied into MenuData so the limit check in
				// CloseWindowCallback sees it on the next registration.
				Backup.BackupData.userInfo.Save();

				MenuData.FollowInfo followInfo = MenuData.GetFollowInfo();
				followInfo.followNum = Backup.BackupData.userInfo.GetFollowNum();
				MenuData.SetFollowInfo( followInfo );
			}

			_componentUserList[_referenceUserInfoIndex].SetFollow();
		}

		public void CloseWindowCallback(int buttonIndex)
		{
			switch (this._windowType)
			{
				// Button 0 confirms the registration; any other button returns to Polling without
				// sending a request.
				case WindowType.ConfirmRegister:
					if (buttonIndex == 0)
					{
						// The limit only blocks new follows: with a rank limit of 20 and 20
						// follows, pressing an unfollowed row shows the error, while a row already
						// followed still sends the request.
						if ( MenuData.GetFollowInfo().followNum >= Table.RestaurantRankTable.GetFollowNum( Backup.BackupData.restaurantInfo.rank.value ) && !_componentUserList[_referenceUserInfoIndex].IsFollow() )
						{
							_isFollowMax = true;
						}
						else
						{
							_isFollowMax = false;
						}

						if ( _isFollowMax )
						{
							this._windowType = WindowType.CommonError;

							WindowErrorCommon window
							= this._windowManager.ShowWindow((int)this._windowType) as WindowErrorCommon;

							window.SetWindowParamater(
								this._programText.GetText(26)
								,this._programText.GetText(27)
								,WindowErrorCommon.WindowType.OK);

							window._openSELabelName = "SE_UICOMMON_WINDOW_OPEN";
						}
						else
						{
							RequestUserFollowAdd request = new RequestUserFollowAdd();
							request.playerID = _componentUserList[_referenceUserInfoIndex]._userInfo.playerID;

							//	リアルフレンド機能が開放されているかどうか
							request.realFriendFlag = true;

							GameNetworkHandler.ResponseRegisterFollowCallback callback = ResponseRegisterFollowCallback;

							GameNetworkRequestSet.RegisterFollow(
								callback
								, request
								, GameNetworkManager.ConnectingWindowType.Mask);
						}
					}
					else
					{
						this._sceneState = SceneState.Polling;
					}
					break;

					case WindowType.RegisterAlreadyGetAllGem:
					case WindowType.RegisterAlreadyGetUserGem:
					case WindowType.RegisterGetGem:
					case WindowType.RegisterGetGemEnd:
					case WindowType.CommonError:
						this._sceneState = SceneState.Polling;
						break;
			}
		}

		/// <summary>
		/// Called by a row's register button with its row index; the stored index and window type
		/// tell CloseWindowCallback and the follow response which row and window they deal with.
		/// </summary>
		public void ProcessPushButtonRegisterCallback(int index)
		{
			Debug.Log(index.ToString());

			_referenceUserInfoIndex = index;

			var userInfo = _componentUserList[index]._userInfo;

			WindowFollowRealFriendConfirmation window = this._windowManager.ShowWindow( (int)WindowType.ConfirmRegister ) as WindowFollowRealFriendConfirmation;
			window.SetInfo(userInfo.userName, userInfo.solcheType, userInfo.restaurantRank, userInfo.character, userInfo.userInfo);
			_windowType = WindowType.ConfirmRegister;
		}

		public void GetFollowList()
		{
			// フォロワー取得開始
			_isComplateGetFollowList = false;

			// フォローリスト取得時の処理を登録します
			GameNetworkHandler.ResponseGetFollowListCallback callback = ResponseGetFollowListCallback;

			// フォロワー取得リクエスト
			GameNetworkRequestSet.GetFollowList(
				callback
				, GameNetworkManager.ConnectingWindowType.Mask);

			_sceneState = SceneState.Wait_GetFollowList;
		}

		/// <summary>
		/// Requests the profile for the row at _playerInfoGetIndex and leaves Update waiting in
		/// Wait_GetPlayerInfo until its callback sets the completion flag.
		/// </summary>
		public void GetPlayerInfo()
		{
			_isComplateGetUserInfo = false;

			RequestUserPlayer request = new RequestUserPlayer();
			request.playerID = _componentUserList[_playerInfoGetIndex]._userInfo.playerID;

			GameNetworkHandler.ResponseGetPlayerDataCallback callback = ResponseGetPlayerDataCallback;

			GameNetworkRequestSet.GetDesignationUserData(
				callback
				, request
				, GameNetworkManager.ConnectingWindowType.Mask);

			_sceneState = SceneState.Wait_GetPlayerInfo;
		}

		protected override void Awake()
		{
			base.Awake();

			// ●オブジェクトのアサート
			{
				Debug.Assert( _objectOriginalList );
			}
		}

		/// <summary>
		/// Reads the stored search result, creates the rows, shows them as unfollowed until
		/// profiles arrive, and starts the follow-list request that drives Update.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			_windowManager.Initialize(null);

			MenuData.SearchResultRealFriend realFriends = MenuData.GetSearchResultRealFriendInfo();
			int userNum = realFriends.searchResult._userDatas.Length;
			// The arrays have one entry per search result; an empty result gives zero rows, and
			// Update then skips the profile requests and goes straight to Boot.
			_userInfo = new FindUserInfo[ userNum ];
			_componentUserList = new ListHelper[ userNum ];

			for ( int i = 0; i < userNum; i++ )
			{
				ResponseUserFollowLocationSearchUserData data = realFriends.searchResult._userDatas[ i ];
				_userInfo[ i ] = new FindUserInfo();
				_userInfo[ i ].playerID = data._playerID.value;
				_userInfo[ i ].character = Character.CreateFromTable( data._charaID.value );
				_userInfo[ i ].character.level = data._level.value;
				_userInfo[ i ].userName = data._name;
				_userInfo[ i ].isRealFriend = false;
				_userInfo[ i ].isRegisteredRealFriend = false;
				_userInfo[ i ].solcheType = (SolcheType)data._solcheType.value;
				_userInfo[ i ].restaurantRank = 1;	//	仕様では全てのレストランランクを表示する必要はないのでテキトーに入れちゃっていい

				GameObject instance = null;
				// The first row reuses the template object itself; later rows are clones placed
				// under the same parent, keeping their local layout because worldPositionStays is
				// false.
				if ( i > 0 )
				{
					instance = Instantiate( _objectOriginalList );
					instance.transform.SetParent( _objectOriginalList.transform.parent, false );
				}
				else
				{
					instance = _objectOriginalList;
				}

				// Sibling order is set to the array index so the grid shows rows in search-result
				// order.
				instance.transform.SetSiblingIndex(i);
				_componentUserList[ i ] = instance.GetComponent<ListHelper>();
			}

			for ( int i = 0; i < realFriends.searchResult._userDatas.Length; i++ )
			{
				_componentUserList[i].SetInfo( _userInfo[ i ], false );
			}

			_componentGrid.Reposition();

			GetFollowList();
		}

		protected override void Update()
		{
			base.Update();

			switch ( _sceneState )
			{
				// With three rows, this requests row 0; Wait_GetPlayerInfo then requests rows 1
				// and 2 and moves to Boot once the index reaches 3.
				case SceneState.Wait_GetFollowList:
					if ( _isComplateGetFollowList )
					{
						if ( _componentUserList.Length > 0 )
						{
							GetPlayerInfo();
						}
						else
						{
							_sceneState = SceneState.Boot;
						}
					}
					break;

				case SceneState.Wait_GetPlayerInfo:
					if ( _isComplateGetUserInfo )
					{
						_playerInfoGetIndex++;
						if ( _playerInfoGetIndex < _componentUserList.Length )
						{
							GetPlayerInfo();
						}
						else
						{
							_sceneState = SceneState.Boot;
						}
					}
					break;

				// Finds the root menu object on one frame and its component on a later frame, then
				// waits until the root menu reports it is ready before starting the fade-in.
				case SceneState.Boot:
					if ( null == _objUiRootMenu )
					{
						_objUiRootMenu	= RootMenu.GetInstance().GetRootMenuObject();
					}
					else if ( _objUiRootMenu != null )
					{
						_componentRootMenu	= _objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();
					}

					if ( _componentRootMenu != null && _componentRootMenu.IsSceneSettingAvailable() )
					{
						this._sceneState = SceneState.Polling;
						
						Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					}
					break;

				case SceneState.Polling:
					break;
			}
		}
	}
}
