/*
 * Shows one player's profile, party set, follow state and connection marks from a server player
 * response, and lets the user toggle following. On close it applies the change over the network,
 * then closes with a Relationship value. Initialize hides the marks and sets up the panels, and
 * SetParameter fills everything and sets _sequence to Normal. Once the window is in its Wait
 * state, Update drives _sequence: OnClickButtonClose picks the next step, the follow callbacks
 * record the outcome, NetworkEndCallback updates the saved follow count and closes or shows a
 * notice, and WindowCloseReactionFunction resumes after child windows.
 */
#pragma warning disable 0169
using UnityEngine;
using Evlalin;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowPlayerInfo : Window
	{
		#region 型

		public enum ButtonKind : int
		{
			Close = 0,

			Max
		}

		/// <summary>
		/// Mode selects the title text in SetParameter; Profile also hides the connection marks,
		/// the login time and the follow toggle.
		/// </summary>
		public enum Mode : int
		{
			FoundPlayer = 0,//プレイヤーズアラウンドで見つけた人
			NattiveInfo,    /*ネイティブのプレイヤー情報*/
			Profile,

			Max
		}

		/// <summary>
		/// The integer this window closes with; GetRelationship builds it from the follow, follower
		/// and real-friend flags.
		/// </summary>
		public enum Relationship : int
		{
			None = 0,

			Follow,

			Follower,

			MutualFollow,

			RealFriend,

			Max
		}

		/// <summary>
		/// The values are indices into _balloonManager's windows.
		/// </summary>
		private enum BalloonType : int
		{
			Equipment = 0,
			AutoSkill,

			Max
		}

		private enum InfoMode : int
		{
			Profile = 0,
			PartySet,
			Max
		}

		/// <summary>
		/// The values are indices into _windowManager's windows; _currentWindowType keeps the last
		/// one shown, so WindowCloseReactionFunction can tell which child closed.
		/// </summary>
		private enum WindowType : int
		{
			CharacterInfo = 0,
			ErrorFull,
			RegisterAlreadyGetAllGem,
			RegisterAlreadyGetUserGem,
			RegisterGetGem,
			RegisterGetGemEnd,

			Max
		}

		/// <summary>
		/// Steps of the Update state machine, which only runs while the window is in its Wait
		/// state.
		/// </summary>
		private enum Sequence : int
		{
			Normal = 0,
			StartNetwork,
			WaitNetworkRegist,
			WaitNetworkCancel,
			StartErrorFull,
			StartErrorOther,
			WaitError,
			WaitRealFriend,		/*リアルフレンド申請時の処理待ち*/
			Close,

			Max
		}
		#endregion

		#region メンバ変数

		/// <summary>
		/// Because this starts at Max, no Update case matches until SetParameter sets Normal.
		/// </summary>
		private Sequence _sequence = Sequence.Max;

		/// <summary>
		/// Outcome of the last follow request, written by the response callbacks and read by
		/// NetworkEndCallback.
		/// </summary>
		private bool _bNetworkResult = true;

		private WindowType _currentWindowType = WindowType.Max;

		#endregion

		#region InspecterTuner

		[SerializeField]
		private WindowManager _windowManager;
		[SerializeField]
		private WindowManager _balloonManager;

		[SerializeField]
		private UnityEngine.GameObject _masterCharaIcon;

		[SerializeField]
		private UnityEngine.GameObject _masterEquipmentIcon;    //生成したマスターを保持しておくため

		[SerializeField]
		private UnityEngine.GameObject _masterAutoSkillIcon;

		[SerializeField]
		private ProgramText _textWindow;
		[SerializeField]
		private ProgramText _textDateTime;
		[SerializeField]
		private ProgramText _skillGrowthType;
		[SerializeField]
		private ProgramText _errorCommon;

		//タイトル
		[SerializeField]
		private UILabel _labelTitle;

		//フォローアイコン
		[SerializeField]
		private UIGrid _gridConnectionMark;
		[SerializeField]
		private UnityEngine.GameObject _iconFollow;
		[SerializeField]
		private UnityEngine.GameObject _iconFollower;
		[SerializeField]
		private UnityEngine.GameObject _iconReal;
		[SerializeField]
		private UnityEngine.GameObject _iconMutual;
		[SerializeField]
		private UnityEngine.GameObject _iconGroup;

		//プロフィール
		[SerializeField]
		private UILabel _labelUserName;
		[SerializeField]
		private UnityEngine.GameObject _loginDateTimeBase;
		[SerializeField]
		private UILabel _labelLoginDateTime;
		[SerializeField]
		private UILabel _labelRank;
		[SerializeField]
		private UISprite _solche;

		//フォローを
		[SerializeField]
		private UIToggle _toggleFollow;
		[SerializeField]
		private UILabel _followerNum;

		//編成などのとこ
		[SerializeField]
		private PlayerInfoProfile _profile;
		[SerializeField]
		private PlayerInfoPartySet _partyset;
		#endregion


		#region member variable

		//サーバーから受け取った情報
		private GameNetworkCommand.ResponseUserPlayer _networkResponse;

		//フォロー情報
		private GameNetworkCommand.ResponseUserFollowAdd _followAdd;

		/// <summary>
		/// Changes only when a follow request succeeds, so OnClickButtonClose can compare it with
		/// the toggle to see whether anything needs sending.
		/// </summary>
		private bool _isFollow;                   //フォローしているのかしていないのか？処理直前まで保持しておく。

		//リアルフレンド判定
		private bool _isRealFriend = false;

		//閉じるときのボタン情報
		private int _returnParameter = 0;

		//表示モード
		private InfoMode _infoMode = InfoMode.Max;

		#endregion

		#region member functions

		/// <summary>
		/// RelationshipEnumの取得
		/// </summary>
		private Relationship GetRelationship(bool bFollow, bool bFollower, bool bReal)
		{
			// Real friendship takes precedence over the follow flags. Otherwise the two flags map
			// directly: following and followed gives MutualFollow, and followed only gives
			// Follower.
			if (bReal)
				return Relationship.RealFriend;

			if (bFollow)
			{
				if (bFollower)
					return Relationship.MutualFollow;
				else
					return Relationship.Follow;
			}
			else
			{
				if (bFollower)
					return Relationship.Follower;
				else
					return Relationship.None;
			}
		}

		#endregion

		#region member (unity)


		/// <summary>
		/// Ａｗａｋｅ
		/// </summary>
		protected override void Awake()
		{
			Debug.Assert(_windowManager != null);
			Debug.Assert(_balloonManager != null);
			Debug.Assert(_masterCharaIcon != null);
			Debug.Assert(_masterEquipmentIcon != null);
			Debug.Assert(_masterAutoSkillIcon != null);

			Debug.Assert(_gridConnectionMark != null);
			Debug.Assert(_iconFollow != null);
			Debug.Assert(_iconFollower != null);
			Debug.Assert(_iconReal != null);
			Debug.Assert(_iconMutual != null);
			Debug.Assert(_iconGroup != null);

			Debug.Assert(_labelUserName != null);
			Debug.Assert(_labelLoginDateTime != null);
			Debug.Assert(_labelRank != null);
			Debug.Assert(_solche != null);

			Debug.Assert(_toggleFollow != null);

			Debug.Assert(_profile != null);
			Debug.Assert(_partyset != null);

			// The asserts check the inspector references before the base class's own Awake runs.
			base.Awake();
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

			if (_state == Window.WindowState.Wait)
			{        /* 表示演出が終了している */
				// The relative login time is refreshed every frame, so SetParameter must have
				// stored a response before the window reaches Wait.
				_labelLoginDateTime.text = DateTimeToString.GetPastRelativeString(
					GameNetworkManager.GetNowTime(), _networkResponse._lastLoginTime, _textDateTime);

				switch (_sequence)
				{
					case Sequence.Normal:
						return;

					// The toggle value decides whether to send an add or a delete;
					// OnClickButtonClose only enters this step when the toggle differs from
					// _isFollow.
					case Sequence.StartNetwork:
						_bNetworkResult = true;

						if (_toggleFollow.value)
						{
							{
								Network.NetworkCommand.RequestUserFollowAdd reqParam = new Network.NetworkCommand.RequestUserFollowAdd();
								reqParam.playerID = _networkResponse._playerID.value;
								reqParam.realFriendFlag = false;
								// The wait state is set before the request because the failure
								// path of NetworkEndCallback checks it to know which request
								// ended.
								_sequence = Sequence.WaitNetworkRegist;
								GameNetworkRequestSet.RegisterFollow(
									new GameNetworkHandler.ResponseRegisterFollowCallback(ResponseRegisterFollowCallback)
									, reqParam
									, GameNetworkManager.ConnectingWindowType.Mask
									, new GameNetworkManager.EndGameNetworkCallback(NetworkEndCallback)
								);
							}
						}
						else
						{
							{
								Network.NetworkCommand.RequestUserFollowDelete reqParam = new Network.NetworkCommand.RequestUserFollowDelete();
								reqParam.playerID = _networkResponse._playerID.value;
								_sequence = Sequence.WaitNetworkCancel;
								GameNetworkRequestSet.CancellFollow(
									new GameNetworkHandler.ResponseIsSuccessCallback(CancellFollowResultCallback)
									, reqParam
									, GameNetworkManager.ConnectingWindowType.Mask
									, new GameNetworkManager.EndGameNetworkCallback(NetworkEndCallback)
								);
							}
						}
						break;

					// These steps idle until NetworkEndCallback sets Close or WaitRealFriend.
					case Sequence.WaitNetworkRegist:    /* 処理待ち */
					case Sequence.WaitNetworkCancel:    /* 処理待ち */

						break;

					case Sequence.StartErrorFull:
						_currentWindowType = WindowType.ErrorFull;
						WindowErrorCommon window = (WindowErrorCommon)(_windowManager.ShowWindow((int)_currentWindowType));
						// Text entries 26 and 27 fill the error window;
						// WindowCloseReactionFunction later clears the toggle and returns to
						// Normal.
						window.SetWindowParamater(_errorCommon.GetText(26, false), _errorCommon.GetText(27, false),
							WindowErrorCommon.WindowType.OK);
						_sequence = Sequence.WaitError;
						break;

					case Sequence.StartErrorOther:

						break;

					case Sequence.WaitError:        /* 処理待ち */

						break;
					// Left when WindowCloseReactionFunction sees one of the reward notice windows
					// close.
					case Sequence.WaitRealFriend:        /* 処理待ち */

						break;
					case Sequence.Close:            /* 終了 !! */
						// The return value is rebuilt here because the network callbacks may have
						// changed _isFollow and _isRealFriend since SetParameter. The follower
						// flag still comes from the original response.
						_returnParameter = (int)GetRelationship(_isFollow, _networkResponse._followerFlag, _isRealFriend);
						_manager.CloseWindow(_returnParameter);
						// Resetting to Normal keeps later frames from closing again and re-enables
						// the back key.
						_sequence = Sequence.Normal;
						break;

				}

			}
		}
		#endregion

		#region member function

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize()
		{
			//タイトル
			_iconFollow.SetActive(false);
			// All connection marks start hidden, so SetParameter only needs to turn on the ones
			// that apply.
			_iconFollower.SetActive(false);
			_iconGroup.SetActive(false);
			_iconMutual.SetActive(false);
			_iconReal.SetActive(false);

			//プレイヤー情報
			_profile.Initialize(_masterEquipmentIcon, _masterAutoSkillIcon, this.gameObject);

			//パーティセット
			_partyset.Initialize(_masterCharaIcon, _masterEquipmentIcon, this.gameObject);

			//ピルアップマネージャーの表示位置を決める
			InitializePileUpManager(_windowManager);

			//バルーンマネージャーの初期化
			_balloonManager.Initialize(null);

			//プロフィール
			_profile.gameObject.SetActive(false);

			//パーティーセット
			_partyset.gameObject.SetActive(false);
		}

		/// <summary>
		/// 表示情報の設定
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="networkResponse"></param>
		public void SetParameter(Mode mode, GameNetworkCommand.ResponseUserPlayer networkResponse)
		{
			//情報保存
			_networkResponse = networkResponse;
			// _isFollow and _isRealFriend start from the response and later change only through
			// the follow callbacks.
			_isFollow = _networkResponse._followFlag;
			_isRealFriend = _networkResponse._realFriendFlag;

			_returnParameter = (int)GetRelationship(_isFollow, _networkResponse._followerFlag, _isRealFriend);

			// Title text index 2 is used for a found player, 0 for native info, and 1 for a
			// profile or any other mode.
			switch (mode)
			{
				case Mode.FoundPlayer:
					_labelTitle.text = _textWindow.GetText(2, false);
					break;
				case Mode.NattiveInfo:
					_labelTitle.text = _textWindow.GetText(0, false);
					break;
				case Mode.Profile://プロフィール表示
				default:
					_labelTitle.text = _textWindow.GetText(1, false);
					break;
			}

			//プロフィール
			_labelUserName.text = _networkResponse._playerName;
			_labelLoginDateTime.text = DateTimeToString.GetPastRelativeString(
				GameNetworkManager.GetNowTime(), _networkResponse._lastLoginTime, _textDateTime);
			_labelRank.text = _networkResponse._restaurantRank.value.ToString();
			_followerNum.text = _textWindow.GetText(3, false, _networkResponse._followerNum.value);
			// The response's numeric type is cast to MinoType.SolcheType to pick the sprite.
			_solche.spriteName = GetSolcheSpriteName((MinoType.SolcheType)_networkResponse._solcheType.value);

			if (mode == Mode.Profile)
			{
				_gridConnectionMark.gameObject.SetActive(false);
				_loginDateTimeBase.SetActive(false);
			}
			else
			{
				//条件でフォローアイコンの設定
				if (_isRealFriend)
				{
					// The two checks are independent. A real friend gets the real mark instead of
					// the follow mark. A follower gets the mutual mark if also followed, otherwise
					// the follower mark. For example, following both ways without real friendship
					// shows both the follow and the mutual marks.
					_iconReal.SetActive(true);
				}
				else if (_isFollow)
				{
					_iconFollow.SetActive(true);
				}
				if (_isFollow && _networkResponse._followerFlag)
				{
					_iconMutual.SetActive(true);
				}
				else if (_networkResponse._followerFlag)
				{
					_iconFollower.SetActive(true);
				}
				_iconGroup.SetActive(_networkResponse._groupFlag);
				// Reposition lays out the grid again after marks were switched on or off.
				_gridConnectionMark.Reposition();
				_loginDateTimeBase.SetActive(true);
			}

			if (mode == Mode.Profile)
			{
				// Profile mode hides the toggle. Otherwise the toggle is set to the current follow
				// state, and OnValueChangeCallback only answers a toggle change with a sound while
				// the window is in Wait.
				_toggleFollow.gameObject.SetActive(false);
			}
			else
			{
				//フォローボタン
				_toggleFollow.Set(_isFollow);

			}

			// Both panels are filled from the response up front, so OnClickButtonSwitch only needs
			// to swap which one is active; the window opens on the profile panel.
			_profile.gameObject.SetActive(true);
			_profile.Set(_networkResponse, _skillGrowthType);

			_partyset.gameObject.SetActive(true);
			_partyset.Set(_networkResponse, _textWindow);

			//表示モード
			_infoMode = InfoMode.Profile;
			_profile.gameObject.SetActive(true);
			_partyset.gameObject.SetActive(false);

			// Normal lets Update proceed and enables the back key.
			_sequence = Sequence.Normal;
		}

		/// <summary>
        /// ソルシェタイプから使用するスプライト名作成
        /// </summary>
        /// <param name="type">タイプ</param>
        /// <returns>アイコンのスプライト名</returns>
        private string GetSolcheSpriteName(MinoType.SolcheType type)
        {
            // The sprite name is the prefix plus the enum member's name.
            return "Solche_" + type.ToString();
        }

		#endregion

		#region member (ui callback)

		/// <summary>
		/// チェックボックスに処理を加える。
		/// </summary>
		public void OnValueChangeCallback()
		{
			if (_state != Window.WindowState.Wait)
			{        /* 表示演出が終了している */
				return;
			}

			// Only a sound plays here; the follow change is sent when the window closes.
			if (_toggleFollow.value)
			{
				SoundManager.PlaySE("SE_UICOMMON_SELECT_01");
			}
			else
			{
				SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
			}

		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClickButtonClose()
		{
			// A request is needed only when the toggle differs from the stored state. Following
			// checks the rank's limit first: with a limit of 20 and 20 already followed, 21 > 20
			// starts the full error. Unfollowing skips that check, and no difference closes
			// directly.
			if (_isFollow != _toggleFollow.value)
			{
				if (_toggleFollow.value)
				{
					int restaurantRank = Backup.BackupData.restaurantInfo.GetRank();
					int followNum = Backup.BackupData.userInfo.GetFollowNum();
					int followMax = Table.RestaurantRankTable.GetFollowNum(restaurantRank);

					if (followNum + 1 > followMax)
					{
						_sequence = Sequence.StartErrorFull;
					}
					else
					{
						_sequence = Sequence.StartNetwork;
					}
				}
				else
				{
					_sequence = Sequence.StartNetwork;
				}
			}
			else
			{
				_sequence = Sequence.Close;
			}
		}

		/// <summary>
		/// プロフィールとパーティーセット画面の切り替え
		/// </summary>
		public void OnClickButtonSwitch()
		{
			// Max, or any other value, falls to the default and shows the profile panel.
			switch (_infoMode)
			{
				case InfoMode.Profile://プロフィール
					_infoMode = InfoMode.PartySet;
					_profile.gameObject.SetActive(false);
					_partyset.gameObject.SetActive(true);
					break;
				case InfoMode.PartySet:// パーティーセット
				default:
					_infoMode = InfoMode.Profile;
					_profile.gameObject.SetActive(true);
					_partyset.gameObject.SetActive(false);
					break;
			}
		}


		/// <summary>
		/// バルーンアクションコールバック
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void BalloonReactionFunction(int buttonIndex)
		{
			Debug.Log("call BalloonReactionFunction : buttonIndex" + buttonIndex);

		}

		/// <summary>
		/// バルーンクローズ後コールバック
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void BalloonCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call BalloonCloseReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// ウィンドウアクションコールバック
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void WindowReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowReactionFunction : buttonIndex" + buttonIndex);
		}

		/// <summary>
		/// ウィンドウクローズ後コールバック
		/// </summary>
		/// <param name="buttonIndex"></param>
		public void WindowCloseReactionFunction(int buttonIndex)
		{
			Debug.Log("call WindowCloseReactionFunction : buttonIndex" + buttonIndex);
			// The full error only arises when trying to follow while not following. Clearing the
			// toggle therefore makes it match _isFollow again, and the next close goes straight to
			// Close. Closing a character info window changes nothing.
			if (_currentWindowType == WindowType.ErrorFull)
			{
				//上限超えエラーからのコールバック
				_toggleFollow.value = false;
				_sequence = Sequence.Normal;

			}
			else if (_currentWindowType == WindowType.RegisterAlreadyGetAllGem ||
					_currentWindowType == WindowType.RegisterAlreadyGetUserGem ||
					_currentWindowType == WindowType.RegisterGetGem ||
					_currentWindowType == WindowType.RegisterGetGemEnd)
			{
				//リアルフレンド通知ウィンドウからのコールバック
				_sequence = Sequence.Close;
			}
		}


		/// <summary>
		/// ボタン長押し状態解除時に呼ばれる
		/// </summary>
		private void LongPressReleaseReaction()
		{
		}
		#endregion

		#region member (callback)

		public void OpenWindowProfileCharaInfo()
		{
			_currentWindowType = WindowType.CharacterInfo;
			CharaInfoController window = (CharaInfoController)(_windowManager.ShowWindow((int)_currentWindowType));
			window.SetWindowCharaInfo(_profile.character, false, false, false, false);
		}

		/// <summary>
		/// アイコンのコールバックをうけて処理する
		/// </summary>
		/// <param name="param"></param>
		private void OpenWindowCharaInfo(IconBase.ParameterForBalloon param)
		{
			// Icons with an invalid table ID open nothing. Otherwise every character on the party
			// set page is collected, with invalid ones left as null. The window receives the whole
			// page plus the star rate read from option 0.
			if (param._tableID != Defines.InvalidID)
			{
				int starRate = IconChara.Options.GetUserOption(param._options, 0);
				PartySetPageBase page = _partyset.masterPartySetPage;
				int num = page.GetPageCharaNum();
				Character[] chara = new Character[num];
				for (int i = 0; i < num; i++)
				{
					chara[i] = page.GetPageChara(i).gameCharacter;
					if (chara[i].charaID == Defines.InvalidID)
					{
						chara[i] = null;
					}
				}
				_currentWindowType = WindowType.CharacterInfo;
				CharaInfoController window = (CharaInfoController)(_windowManager.ShowWindow((int)_currentWindowType));
				window.SetWindowCharaInfo(chara, starRate, false, null, false);
			}
		}

		/// <summary>
		/// 装備アイコンのコールバックをうけて処理する
		/// </summary>
		/// <param name="param"></param>
		private void OpenBalloonEquipment(IconBase.ParameterForBalloon param)
		{
			Window window;
			BalloonEquipment controller;

			// 固有オプション取得
			int quality = IconEquipment.Options.GetQualityValue(param._options);

			// バルーンを表示
			window = _balloonManager.ShowWindow((int)BalloonType.Equipment);
			controller = window.GetComponent<BalloonEquipment>();
			// The balloon is placed at the icon's world coordinates, then filled from its table ID
			// and the quality read from its options.
			controller.SetPosition(param._worldPosX, param._worldPosY);

			// タグがアイコン個体ID、テーブルID、固有オプションで渡されているので、アイコンの方で展開してもらう
			controller.SetParameter(param._tableID, quality);
		}


		/// <summary>
		/// 装備アイコンバルーンを閉じる
		/// </summary>
		private void CloseBalloonEquipment()
		{
			_balloonManager.CloseWindow((int)BalloonType.Equipment);
		}

		/// <summary>
		/// スキルアイコンのコールバックをうけて処理する
		/// </summary>
		/// <param name="param"></param>
		private void OpenBalloonAutoSkill(IconBase.ParameterForBalloon param)
		{
			Window window;
			BalloonCharaAutoSkill controller;

			// 固有オプション取得
			int level = IconCharaAutoSkill.Options.GetLevel(param._options);

			// バルーンを表示
			window = _balloonManager.ShowWindow((int)BalloonType.AutoSkill);
			controller = window.GetComponent<BalloonCharaAutoSkill>();
			// Works like the equipment balloon, except that the option value read is a level.
			controller.SetPosition(param._worldPosX, param._worldPosY);

			// IDがテーブルID、レベルが固有オプションで渡されているので、アイコンの方で展開してもらう
			controller.SetParameter(param._tableID, level);
		}

		/// <summary>
		/// スキルアイコンバルーンを閉じる
		/// </summary>
		private void CloseBalloonAutoSkill()
		{
			_balloonManager.CloseWindow((int)BalloonType.AutoSkill);
		}

		#endregion

		#region member コールバック用

		//--------------------------------
		public void ResponseRegisterFollowCallback(GameNetworkCommand.ResponseUserFollowAdd followAdd)
		{
			// A null response means the follow failed, and _bNetworkResult is cleared.
			_followAdd = followAdd;
			//失敗時にnullが返ってくるから。
			if (_followAdd != null)
			{
				// Setting _isFollow here makes NetworkEndCallback count the new follow and check
				// for a reward notice, and makes Close return the new relationship. _followAdd is
				// kept for its reward flags.
				_bNetworkResult = true;     /* 成功 */
				_isFollow = true;
			}
			else
			{
				_bNetworkResult = false;
			}
		}

		public void CancellFollowResultCallback(bool bSuccess)
		{
			// A successful unfollow also drops real friendship; a failure leaves both flags as
			// they were.
			_bNetworkResult = bSuccess;     /* 成功 */
			if (_bNetworkResult)
			{
				_isFollow = false;
				_isRealFriend = false;
			}
		}
		//--------------------------------
		public void NetworkEndCallback()
		{
			// On failure the flags are left unchanged and either wait state goes to Close, so the
			// window closes with the relationship it opened with.
			if (_bNetworkResult)
			{
				// The saved follow count moves by one in the direction of the new state, never
				// below zero, and is saved at once.
				int n = Backup.BackupData.userInfo.GetFollowNum();
				if (_isFollow)
				{
					n++;
				}
				else if (n > 0)
				{
					n--;
				}
				Backup.BackupData.userInfo.SetFollowNum(n);
				Backup.BackupData.userInfo.Save();


				//リアルフレンド申請通知
				if (_isFollow)
				{
					//超えた判定
					if (_followAdd._rewardLimitMax)
					{
						// The notices are checked in order: reward limit already reached, already
						// registered, limit being reached, then a valid reward item with a
						// positive amount. Each of these marks the player a real friend and waits
						// for its window to close. If none applies, the window closes.
						_currentWindowType = WindowType.RegisterAlreadyGetAllGem;
						WindowFollowRealFriendReceived windowReceived = (WindowFollowRealFriendReceived)(_windowManager.ShowWindow((int)_currentWindowType));
						windowReceived.SetRealFriendName(_networkResponse._playerName);
						_isRealFriend = true;
						_sequence = Sequence.WaitRealFriend;
					}
					//申請済み
					else if (_followAdd._registered)
					{
						_currentWindowType = WindowType.RegisterAlreadyGetUserGem;
						WindowFollowRealFriendRegistered windowRegisterd = (WindowFollowRealFriendRegistered)(_windowManager.ShowWindow((int)_currentWindowType));
						windowRegisterd.SetRealFriendName(_networkResponse._playerName);
						_isRealFriend = true;
						_sequence = Sequence.WaitRealFriend;
					}
					//ギリギリ判定
					else if (_followAdd._rewardLimitReaching)
					{
						_currentWindowType = WindowType.RegisterGetGemEnd;
						WindowFollowRealFriendRegistrationGemEnd windowGemEnd = (WindowFollowRealFriendRegistrationGemEnd)(_windowManager.ShowWindow((int)_currentWindowType));
						windowGemEnd.SetInfo(_networkResponse._playerName, _followAdd._rewardNum.value);
						_isRealFriend = true;
						_sequence = Sequence.WaitRealFriend;
					}
					//通常ジェム
					else if (_followAdd._rewardGoodsID.value != Defines.InvalidID &&
							_followAdd._rewardNum.value > 0)
					{
						_currentWindowType = WindowType.RegisterGetGem;
						WindowFollowRealFriendRegistrationGem windowRegistered = (WindowFollowRealFriendRegistrationGem)(_windowManager.ShowWindow((int)_currentWindowType));
						windowRegistered.SetInfo(_networkResponse._playerName, _followAdd._rewardNum.value);
						_isRealFriend = true;
						_sequence = Sequence.WaitRealFriend;
					}
					else
					{
						_sequence = Sequence.Close;
					}
				}
				else
				{
					_sequence = Sequence.Close;
				}
			}
			else
			{
				//フォロー追加でエラー発生
				if (_sequence == Sequence.WaitNetworkRegist)
				{
					//現状失敗したら成功状態に戻るだけの処理を組む
					_sequence = Sequence.Close;
				}
				//フォロー削除でエラー発生
				if (_sequence == Sequence.WaitNetworkCancel)
				{
					//現状失敗したら成功状態に戻るだけの処理を組む
					_sequence = Sequence.Close;
				}

			}
		}
		//--------------------------------


		/// <summary>
		/// 戻るボタンが有効か
		/// </summary>
		/// <returns>有効状態</returns>
		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// The back key works only while idle, not during requests, errors or notices.
			if (_sequence == Sequence.Normal)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 戻るボタンアクション
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			// Back acts like the close button, so an unsent follow change is still sent.
			OnClickButtonClose();
		}

		#endregion


	}
}
