/*
 * Runs the dungeon result screen as a one-frame-delayed step machine. SetNextStep only stores
 * _stepNext, and Update calls GoNextStep when it differs from _stepNow; GoNextStep runs the new
 * step's entry actions once, and Update then polls that step for an animation end, a fade end or
 * the network status. Button handlers, window closes, animation-finish and network callbacks never
 * act directly: each checks _stepNow and requests a step. Shared state is set up in Setuping
 * (_gameStatus, _exitResult, mission marks, resurrection cap) and read by later steps. Every way
 * out ends in FadeOut, where LeaveScene picks the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;
using Game;
using Game.Prefab;
using Backup;
using Table;
using PlayData;
using Game.Utility;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace DungeonResultScene
{
	/// <summary>
	/// Scene root for the dungeon result. The flow goes through the StepStatus state machine:
	/// SetNextStep only records the request, and Update applies it on the next frame.
	/// A clear or an escape shows gold, missions, gem and the acquired items, then the special
	/// windows and the follow of the helper; a game over offers resurrection, the escape ring or
	/// giving up, and only then sends the dungeon exit.
	/// </summary>
	public class Root : Game.SceneRoot
	{
		// 共通
		public WindowManager					_windowManager;

		public Evlalin.ProgramText				_programText;				// このシーンのテキスト

		/// <summary>
		/// Stays enabled while every other child collider is off during the animations; it is
		/// turned off at Clear_SkipPoint2 and GameOver_AllIn, when the buttons become usable.
		/// </summary>
		public BoxCollider						_colliderSkip;

		public Animator							_animatorBase;

		public UILabel							_labelDungeonName;

		// クリア
		public GameObject						_gameObjectClear;

		public GameObject						_gameObjectClearTitle;

		public GameObject						_gameObjectEscapeTitle;

		public Animator							_animatorClear;

		public GoldIndent						_goldIndent;

		public Animator							_animatorMission;

		public UILabel[]						_labelMissionNames;

		public GameObject[]						_gameObjectMissionNew;

		public GameObject[]						_gameObjectMissionAlready;

		public Animator							_animatorReward;

		public UILabel							_labelGem;

		public Animator							_animatorButton;

		// 獲得アイテム
		public Animator							_animatorAcquisition;

		public UILabel							_labelIngredientNum;

		public UILabel							_labelEquipmentNum;

		public UILabel							_labelCookwareNum;

		// ゲームオーバー
		public GameObject						_gameObjectGameOver;

		public Animator							_animatorGameOver;

		public UILabel							_labelGameOverGold;

		public GameObject						_gameObjectButtonResurrection;

		public GameObject						_gameObjectButtonEscape;

		/// <summary>
		/// The step whose entry actions GoNextStep last ran; Update polls this one every frame.
		/// </summary>
		StepStatus	_stepNow;

		/// <summary>
		/// The requested step; while it differs from _stepNow, the next Update enters it, and
		/// OnClickSkip ignores taps so a pending request is not replaced.
		/// </summary>
		StepStatus	_stepNext;

		/// <summary>
		/// Set in Setuping by ReadGameStatus and changed to Escape when the escape ring is used,
		/// which sends GameOver_Out on to the clear screens after the exit.
		/// </summary>
		GameStatus	_gameStatus;

		/// <summary>
		/// Read only in Network_Setup; End lets Update move on to FadeIn.
		/// </summary>
		NetworkStatus	_networkStatus;

		/// <summary>
		/// The window last shown. GameOver_ResurrectionWindow can show one of two windows, and
		/// WindowCloseReaction uses this to tell which one closed.
		/// </summary>
		WindowType	_windowType;

		/// <summary>
		/// The result the exit request is built from when this scene sends it (game over, give up
		/// or the escape ring).
		/// </summary>
		DungeonResult	_exitResult;

		/// <summary>
		/// One entry per mission slot, filled by SetupMission and read by ShowMissionMark; slots
		/// past the dungeon's mission count stay None.
		/// </summary>
		MissionStatus[]	_missionStatus = new MissionStatus[Defines.DungeonMissionNum];

		/// <summary>
		/// Sum of the gem rewards of missions first cleared in this run; 0 unless the run is a
		/// clear.
		/// </summary>
		int			_missionGem;

		/// <summary>
		/// Maximum resurrections for this dungeon, read from its parameter table entry in Setuping.
		/// </summary>
		int			_resurrectionMax;

		/// <summary>
		/// Reset when Clear_GoldIndent is entered and set by AnimationFinishReaction; Update waits
		/// on it instead of on IsPlayingAnime.
		/// </summary>
		bool		_isAnimationFinished;

		/// <summary>
		/// Only the last animator and state passed to PlayAnime are tracked; the skip points call
		/// Play directly, so they do not change what IsPlayingAnime checks.
		/// </summary>
		Animator	_playingAnimator;

		string		_playingAnimeName;

		/// <summary>
		/// Parallel to _specialWindowParams: entry i of both describes one window.
		/// </summary>
		List<WindowType>	_specialWindows = new List<WindowType>();

		List<int>			_specialWindowParams = new List<int>();

		/// <summary>
		/// Index of the next window to open; OpenSpecialWindow is reached only when it is below the
		/// list count.
		/// </summary>
		int			_specialWindowIndex;

		/// <summary>
		/// Stays null when no helper lookup was sent, and a null value skips the follow
		/// confirmation.
		/// </summary>
		GameNetworkCommand.ResponseUserPlayer	_helperPlayerData;

		/// <summary>
		/// Checked for null when the follow request ends to tell whether a response arrived.
		/// </summary>
		GameNetworkCommand.ResponseUserFollowAdd	_followAdd;

		/// <summary>
		/// Set only when a resurrection is chosen; a non-empty value makes LeaveScene load that
		/// scene before any other choice.
		/// </summary>
		string		_nextSceneName = string.Empty;

		protected override void Awake()
		{
			base.Awake();

			// The window manager is initialized here, before Start, because later steps call
			// ShowWindow on it.
			_windowManager.Initialize(null);
		}

		protected override void Start()
		{
			base.Start();

			// Turns off every child BoxCollider so no button reacts during the intro animations;
			// only the skip collider is turned back on.
			Utility.SetBoxColliderEnableChildrenAll(gameObject, false);
			_colliderSkip.enabled = true;

			// Both fields are set to the same step and GoNextStep is called directly, because
			// Update enters a step only when they differ.
			_stepNow = StepStatus.Setuping;
			_stepNext = StepStatus.Setuping;
			GoNextStep();
		}

		void SetNextStep(StepStatus next)
		{
			// Only records the request; the step is entered on the next Update, and if this is
			// called twice in one frame the last value wins.
			_stepNext = next;
		}

		void PlayAnime(Animator animator, string animeName)
		{
			// Stored so that IsPlayingAnime can poll the same animator and state later.
			_playingAnimator = animator;
			_playingAnimeName = animeName;
			animator.Play(animeName);
		}

		bool IsPlayingAnime()
		{
			return Utility.AnimatorIsPlaying(_playingAnimator, _playingAnimeName);
		}

		public void GoNextStep()
		{
			// Commits the pending step before running its entry actions.
			_stepNow = _stepNext;

			// Backup process info is read fresh each time a step is entered.
			BackupData.DungeonProcessInfo processInfo = BackupData.GetDungeonProcessInfo();
			uint dungeonID = processInfo.floorInfo.GetDungeonID();

			switch(_stepNow)
			{
			case StepStatus.Setuping:
				DungeonResult dungeonResult = DungeonData.GetDungeonResult();
				// Example: saved gameover true with a Clear play result gives GameOver; gameover
				// false with Escape gives Escape.
				_gameStatus = ReadGameStatus(processInfo.gameover, dungeonResult);
				// GiveUp is kept and anything else becomes GameOver. Using the escape ring later
				// overwrites this with Escape.
				_exitResult = (dungeonResult == DungeonResult.GiveUp) ? DungeonResult.GiveUp : DungeonResult.GameOver;

				// The dungeon's parameter ID selects the resurrection cap that GetResurrectionLeft
				// counts down from.
				_resurrectionMax = DungeonParameterTable.GetResurrectionNostrumUseCount(DungeonTable.GetDungeonParamaterID(dungeonID));

				_labelDungeonName.text = DungeonTable.GetName(dungeonID);
				// Exactly one of the two roots is active; a clear and an escape share the clear
				// root.
				_gameObjectClear.SetActive(_gameStatus != GameStatus.GameOver);
				_gameObjectGameOver.SetActive(_gameStatus == GameStatus.GameOver);

				// Runs after _gameStatus is set, because SetupMission marks missions only on a
				// clear.
				SetupMission(dungeonID);

				// Network_Setup is entered on the next Update.
				SetNextStep(StepStatus.Network_Setup);
				break;

			case StepStatus.Network_Setup:
				// Only a player helper not yet followed is asked about; the player's data is needed
				// for the follow window.
				BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo helper = processInfo.charaInfo.helperChara;
				if (!helper.NPCFlag && !helper.followFlag && helper.playerID.value != 0)
				{
					_networkStatus = NetworkStatus.Helper;
					Network.NetworkCommand.RequestUserPlayer request = new Network.NetworkCommand.RequestUserPlayer();
					request.playerID = helper.playerID.value;
					// The response callback stores the helper's data, and EndGameNetworkCallback
					// then marks the network status End.
					GameNetworkRequestSet.GetDesignationUserData(ResponseGetPlayerDataCallback, request, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
				}
				else
				{
					// With no request, the next Update moves straight on to FadeIn.
					_networkStatus = NetworkStatus.End;
				}
				break;

			case StepStatus.Network_Escape:
				// The request is built from _exitResult, which is GameOver, GiveUp or Escape
				// depending on the path taken.
				Network.NetworkCommand.RequestUserDungeonExit requestExit = DungeonExit.CreateRequestUserData(_exitResult);
				// When the request ends, EndGameNetworkCallback moves to GameOver_BaseOut.
				GameNetworkRequestSet.ExitDungeon(ResponseExitDungeonCallback, requestExit, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
				break;

			case StepStatus.FadeIn:
				// Update waits until the fade has finished before starting the first animation.
				SceneManager.GetInstance().SetSceneFadeInStart();
				break;

			case StepStatus.Clear_BaseIn:
				// The roots and titles are set again here because this step is also reached from
				// GameOver_Out after an escape, while the game-over root is still active.
				_gameObjectClear.SetActive(true);
				_gameObjectGameOver.SetActive(false);
				_gameObjectClearTitle.SetActive(_gameStatus == GameStatus.Clear);
				_gameObjectEscapeTitle.SetActive(_gameStatus == GameStatus.Escape);
				PlayAnime(_animatorBase, "Base_In");
				break;

			case StepStatus.Clear_ClearIn:
				// The clear and escape runs use different intro states on the same animator.
				PlayAnime(_animatorClear, (_gameStatus == GameStatus.Clear) ? "Clear_In" : "Escape_In");
				break;

			case StepStatus.Clear_GoldIndent:
				// GoldIndent sends AnimationFinishReaction when its last label is counted.
				_isAnimationFinished = false;
				// Progress is not polled through IsPlayingAnime; it is flagged by
				// AnimationFinishReaction.
				_goldIndent.StartIndent();
				break;

			case StepStatus.Clear_MissionIn:
				PlayAnime(_animatorMission, "Mission_In");
				break;

			case StepStatus.Clear_SkipPoint1:
				// Sets every intro animation to its end by playing it at normalized time 1 on
				// layer 0, then continues with the mission clear animation.
				_goldIndent.SkipFinished();
				_animatorBase.Play("Base_In", 0, 1.0f);
				_animatorClear.Play((_gameStatus == GameStatus.Clear) ? "Clear_In" : "Escape_In", 0, 1.0f);
				_animatorMission.Play("Mission_In", 0, 1.0f);
				SetNextStep(StepStatus.Clear_MissionClear);
				break;

			case StepStatus.Clear_MissionClear:
				// The marks are set before Mission_Clear plays so they appear during it.
				ShowMissionMark();
				PlayAnime(_animatorMission, "Mission_Clear");
				break;

			case StepStatus.Clear_ResardTitleIn:
				PlayAnime(_animatorReward, "RewardTitle_In");
				break;

			case StepStatus.Clear_GemIn:
				// The gem total was computed in SetupMission.
				_labelGem.text = _missionGem.ToString();
				PlayAnime(_animatorReward, "Gem_In");
				break;

			case StepStatus.Clear_GemIn_Escape:
				// 帰還ではミッションは達成されないのでジェムもない
				_labelGem.text = "0";
				PlayAnime(_animatorReward, "Gem_In_Escape");
				break;

			case StepStatus.Clear_ButtonIn:
				PlayAnime(_animatorButton, "Button_In");
				break;

			case StepStatus.Clear_SkipPoint2:
				ShowMissionMark();
				// Repeats the label choice of the two gem steps, because skipping can land here
				// before either of them ran.
				_labelGem.text = (_gameStatus == GameStatus.Clear) ? _missionGem.ToString() : "0";
				_animatorMission.Play("Mission_Clear", 0, 1.0f);
				_animatorReward.Play((_gameStatus == GameStatus.Clear) ? "Gem_In" : "Gem_In_Escape", 0, 1.0f);
				_animatorButton.Play("Button_In", 0, 1.0f);

				// The buttons become usable and the skip collider goes off; the screen then waits
				// in Clear_Wait for OnClickButtonOK.
				Utility.SetBoxColliderEnableChildrenAll(gameObject, true);
				_colliderSkip.enabled = false;
				SetNextStep(StepStatus.Clear_Wait);
				break;

			case StepStatus.Clear_Out:
				// Buttons are disabled again so the OK button cannot be pressed twice while the
				// base slides out.
				Utility.SetBoxColliderEnableChildrenAll(gameObject, false);
				PlayAnime(_animatorBase, "Base_Out");
				break;

			case StepStatus.Acquisition_In:
				BackupData.DungeonProcessInfo.RewardInfo rewardInfo = processInfo.rewardInfo;
				// Counts come from the run's reward info in the backup data.
				_labelIngredientNum.text = rewardInfo.GetRewardIngredientsTotalNum().ToString();
				_labelEquipmentNum.text = rewardInfo.GetRewardEquipmentsTotalNum().ToString();
				_labelCookwareNum.text = rewardInfo.GetRewardCookwareTotalNum().ToString();
				PlayAnime(_animatorAcquisition, "Acquisition_In");
				break;

			case StepStatus.Acquisition_Wait:
				// Only the acquisition panel's buttons are enabled; OnClickButtonOK moves on from
				// Acquisition_Wait.
				Utility.SetBoxColliderEnableChildrenAll(_animatorAcquisition.gameObject, true);
				break;

			case StepStatus.Acquisition_Out:
				Utility.SetBoxColliderEnableChildrenAll(_animatorAcquisition.gameObject, false);
				PlayAnime(_animatorAcquisition, "Acquisition_Out");
				break;

			case StepStatus.SpesialWindow_CheckExist:
				// Example with two entries: CheckExist, Opening (index 0 to 1), window close,
				// CheckExist, Opening (1 to 2), close, then CheckExist goes to the follow window.
				if (_specialWindowIndex < _specialWindows.Count)
				{
					SetNextStep(StepStatus.SpesialWindow_Opening);
				}
				else
				{
					SetNextStep(StepStatus.Follor_ComfirmationWindow);
				}
				break;

			case StepStatus.SpesialWindow_Opening:
				OpenSpecialWindow(_specialWindows[_specialWindowIndex], _specialWindowParams[_specialWindowIndex]);
				// The index advances after the window opens so that the next CheckExist sees only
				// the windows that remain.
				_specialWindowIndex++;
				break;

			case StepStatus.Follor_ComfirmationWindow:
				// Null means no helper lookup was made; a set follow flag means the helper is
				// already followed.
				if (_helperPlayerData == null || _helperPlayerData._followFlag)
				{
					SetNextStep(StepStatus.Follor_AfterWindow);
				}
				else if (MenuData.GetFollowInfo().followNum >= RestaurantRankTable.GetFollowNum(BackupData.restaurantInfo.GetRank()))
				{
					// フォロー数が上限
					SetNextStep(StepStatus.Follor_ErrorWindow);
				}
				else
				{
					BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo helperChara = processInfo.charaInfo.helperChara;
					_windowType = WindowType.Follow;
					WindowFollowRealFriendConfirmation windowFollow = _windowManager.ShowWindow((int)_windowType) as WindowFollowRealFriendConfirmation;
					// The window gets the helper's display data from the backup and the player
					// data fetched in Network_Setup.
					windowFollow.SetInfo(helperChara.playerName, (MinoType.SolcheType)helperChara.solcheType.value, helperChara.restaurantRank.value, Character.CreateFromHelperCharaInfo(helperChara), _helperPlayerData);
				}
				break;

			case StepStatus.Follor_ErrorWindow:
				_windowType = WindowType.FollowError;
				WindowErrorCommon windowError = _windowManager.ShowWindow((int)_windowType) as WindowErrorCommon;
				// An OK-only error window; closing it goes to Follor_AfterWindow.
				windowError.SetWindowParamater(_programText.GetText((uint)ProgramText.Txt16085), _programText.GetText((uint)ProgramText.Txt16087), WindowErrorCommon.WindowType.OK);
				break;

			case StepStatus.Follor_RealFriendReceivedWindow:
				_windowType = WindowType.RealFriendReceived;
				WindowFollowRealFriendReceived windowReceived = _windowManager.ShowWindow((int)_windowType) as WindowFollowRealFriendReceived;
				windowReceived.SetRealFriendName(_helperPlayerData._playerName);
				break;

			case StepStatus.Follor_RealFriendRegisteredWindow:
				_windowType = WindowType.RealFriendRegistered;
				WindowFollowRealFriendRegistered windowRegistered = _windowManager.ShowWindow((int)_windowType) as WindowFollowRealFriendRegistered;
				windowRegistered.SetRealFriendName(_helperPlayerData._playerName);
				break;

			case StepStatus.Follor_RealFriendRegistrationGemEndWindow:
				_windowType = WindowType.RealFriendRegistrationGemEnd;
				WindowFollowRealFriendRegistrationGemEnd windowGemEnd = _windowManager.ShowWindow((int)_windowType) as WindowFollowRealFriendRegistrationGemEnd;
				// The reward count comes from the follow response stored by
				// ResponseRegisterFollowCallback.
				windowGemEnd.SetInfo(_helperPlayerData._playerName, _followAdd._rewardNum.value);
				break;

			case StepStatus.Follor_RealFriendRegistrationGemWindow:
				_windowType = WindowType.RealFriendRegistrationGem;
				WindowFollowRealFriendRegistrationGem windowGem = _windowManager.ShowWindow((int)_windowType) as WindowFollowRealFriendRegistrationGem;
				windowGem.SetInfo(_helperPlayerData._playerName, _followAdd._rewardNum.value);
				break;

			case StepStatus.Follor_AfterWindow:
				// The follow steps end here and the scene leaves through FadeOut.
				SetNextStep(StepStatus.FadeOut);
				break;

			case StepStatus.GameOver_GameOverIn:
				PlayAnime(_animatorGameOver, "GameOver_In");
				break;

			case StepStatus.GameOver_GoldIn:
				// 持ち帰れなかったゴールド
				_labelGameOverGold.text = processInfo.rewardInfo.GetRewardTotalGoldCount().ToString();
				PlayAnime(_animatorGameOver, "Gold_In");
				break;

			case StepStatus.GameOver_ButtonIn:
				// Resurrection is offered while the dungeon's count allows one more; the escape
				// ring only when it was ready at the game over.
				_gameObjectButtonResurrection.SetActive(GetResurrectionLeft() > 0);
				// The escape ring button follows the escapeRingReady flag in the backup.
				_gameObjectButtonEscape.SetActive(processInfo.escapeRingReady);
				PlayAnime(_animatorGameOver, "Button_In");
				break;

			case StepStatus.GameOver_SkipPoint:
				// Repeats what the gold and button steps set, because a skip can come before they
				// ran.
				_labelGameOverGold.text = processInfo.rewardInfo.GetRewardTotalGoldCount().ToString();
				_gameObjectButtonResurrection.SetActive(GetResurrectionLeft() > 0);
				_gameObjectButtonEscape.SetActive(processInfo.escapeRingReady);
				_animatorGameOver.Play("Button_In", 0, 1.0f);
				SetNextStep(StepStatus.GameOver_AllIn);
				break;

			case StepStatus.GameOver_AllIn:
				// Turns all buttons on and the skip collider off at the end of the game-over
				// intro.
				Utility.SetBoxColliderEnableChildrenAll(gameObject, true);
				_colliderSkip.enabled = false;

				// Giving up was already chosen in the dungeon, so the exit is sent at once.
				if (_exitResult == DungeonResult.GiveUp)
				{
					SetNextStep(StepStatus.Network_Escape);
				}
				else
				{
					SetNextStep(StepStatus.GameOver_Wait);
				}
				break;

			case StepStatus.GameOver_ResurrectionWindow:
				// With resurrection items left, the resurrection window shows the cap; with none,
				// the other window offers the shop.
				if (MenuData.userPropertyInfo.GetResurrection() > 0)
				{
					_windowType = WindowType.Resurrection;
					WindowResurrection windowResurrection = _windowManager.ShowWindow((int)_windowType) as WindowResurrection;
					windowResurrection.SetParameter(_resurrectionMax);
				}
				else
				{
					_windowType = WindowType.Resurrection_None;
					WindowResurrectionNone windowResurrectionNone = _windowManager.ShowWindow((int)_windowType) as WindowResurrectionNone;
					windowResurrectionNone.SetParameter(_resurrectionMax);
				}
				break;

			case StepStatus.GameOver_Shop_Start:
				_windowType = WindowType.Shop;
				_windowManager.ShowWindow((int)_windowType);
				// Moves on at once to GameOver_Shop so that WindowCloseReaction knows the shop
				// closed and returns to GameOver_Wait.
				SetNextStep(StepStatus.GameOver_Shop);
				break;

			case StepStatus.GameOver_EscapeWindow:
				_windowType = WindowType.Escape;
				WindowCommon windowEscape = _windowManager.ShowWindow((int)_windowType) as WindowCommon;
				windowEscape.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, _programText.GetText((uint)ProgramText.Txt16000), _programText.GetText((uint)ProgramText.Txt16008));
				break;

			case StepStatus.GameOver_Giveup:
				_windowType = WindowType.GiveUp;
				WindowCommon windowGiveUp = _windowManager.ShowWindow((int)_windowType) as WindowCommon;
				windowGiveUp.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, _programText.GetText((uint)ProgramText.Txt16025), _programText.GetText((uint)ProgramText.Txt16035));
				break;

			case StepStatus.GameOver_BaseOut:
				// Buttons are disabled for the slide-out, and the skip collider is turned back on.
				Utility.SetBoxColliderEnableChildrenAll(gameObject, false);
				_colliderSkip.enabled = true;
				PlayAnime(_animatorGameOver, "Base_Out");
				break;

			case StepStatus.FadeOut:
				// Every path through the scene leaves from here.
				LeaveScene();
				break;
			}
		}

		protected override void Update()
		{
			base.Update();

			//ネクストが入った時にするやつ
			if (_stepNext != _stepNow)
			{
				// The new step's entry actions run before the poll below in the same frame, so a
				// step requested during entry is entered on the following frame.
				GoNextStep();
			}

			switch(_stepNow)
			{
			case StepStatus.Network_Setup:
				// Set by EndGameNetworkCallback, or directly in GoNextStep when no request was
				// needed.
				if (_networkStatus == NetworkStatus.End)
				{
					SetNextStep(StepStatus.FadeIn);
				}
				break;

			case StepStatus.FadeIn:
				if (SceneManager.GetInstance().IsSceneChangeFade())
					break;

				// Picks the intro by the status read in Setuping.
				SetNextStep((_gameStatus == GameStatus.GameOver) ? StepStatus.GameOver_GameOverIn : StepStatus.Clear_BaseIn);
				break;

			case StepStatus.Clear_BaseIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Clear_ClearIn);
				break;

			case StepStatus.Clear_ClearIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Clear_GoldIndent);
				break;

			case StepStatus.Clear_GoldIndent:
				// Waits for GoldIndent's signal rather than an animator state.
				if (_isAnimationFinished) SetNextStep(StepStatus.Clear_MissionIn);
				break;

			case StepStatus.Clear_MissionIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Clear_SkipPoint1);
				break;

			case StepStatus.Clear_MissionClear:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Clear_ResardTitleIn);
				break;

			case StepStatus.Clear_ResardTitleIn:
				if (!IsPlayingAnime()) SetNextStep((_gameStatus == GameStatus.Clear) ? StepStatus.Clear_GemIn : StepStatus.Clear_GemIn_Escape);
				break;

			case StepStatus.Clear_GemIn:
			case StepStatus.Clear_GemIn_Escape:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Clear_ButtonIn);
				break;

			case StepStatus.Clear_ButtonIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Clear_SkipPoint2);
				break;

			case StepStatus.Clear_Out:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Acquisition_In);
				break;

			case StepStatus.Acquisition_In:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.Acquisition_Wait);
				break;

			case StepStatus.Acquisition_Out:
				if (!IsPlayingAnime())
				{
					// The special window list is built when the acquisition panel has closed, and
					// then walked through by the CheckExist and Opening steps.
					SetupSpecialWindow();
					SetNextStep(StepStatus.SpesialWindow_CheckExist);
				}
				break;

			case StepStatus.GameOver_GameOverIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.GameOver_GoldIn);
				break;

			case StepStatus.GameOver_GoldIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.GameOver_ButtonIn);
				break;

			case StepStatus.GameOver_ButtonIn:
				if (!IsPlayingAnime()) SetNextStep(StepStatus.GameOver_SkipPoint);
				break;

			case StepStatus.GameOver_BaseOut:
				// Reached only after the dungeon exit request has ended.
				if (!IsPlayingAnime()) SetNextStep(StepStatus.GameOver_Out);
				break;

			case StepStatus.GameOver_Out:
				// 帰還の印を使ったならクリアと同じく持ち帰った結果を見せる
				SetNextStep((_gameStatus == GameStatus.Escape) ? StepStatus.Clear_BaseIn : StepStatus.Follor_ComfirmationWindow);
				break;
			}
		}

		/// <summary>
		/// A saved game over (also when resumed from the title) wins over the play data, which a
		/// restart leaves at its default; a give up is shown as a game over.
		/// </summary>
		internal static GameStatus ReadGameStatus(bool gameover, DungeonResult dungeonResult)
		{
			// Example: gameover true with Escape gives GameOver; gameover false with Escape gives
			// Escape; gameover false with any other result gives Clear.
			if (gameover || dungeonResult == DungeonResult.GameOver || dungeonResult == DungeonResult.GiveUp)
			{
				return GameStatus.GameOver;
			}
			if (dungeonResult == DungeonResult.Escape)
			{
				return GameStatus.Escape;
			}
			return GameStatus.Clear;
		}

		/// <summary>
		/// Each mission of the dungeon is New when first cleared in this run, Already when it was
		/// cleared before, and None otherwise. An escape or a game over clears none.
		/// </summary>
		void SetupMission(uint dungeonID)
		{
			// Slots from missionNum up to DungeonMissionNum are reset to None and skipped.
			int missionNum = DungeonTable.GetMissionNum(dungeonID);
			_missionGem = 0;
			// The loop covers every slot so that no mark from an earlier setup remains.
			for (int i = 0; i < Defines.DungeonMissionNum; i++)
			{
				_missionStatus[i] = MissionStatus.None;
				if (i >= missionNum)
				{
					continue;
				}

				uint missionID = DungeonTable.GetMissionInfo(dungeonID, i)._missionID.value;
				if (i < _labelMissionNames.Length)
				{
					_labelMissionNames[i].text = MissionTable.GetName(missionID);
				}

				// An escape or game over leaves every shown mission at None.
				if (_gameStatus != GameStatus.Clear)
				{
					continue;
				}
				// The first-clear flag is checked before the clear flag, so a mission cleared for
				// the first time counts as New, not Already.
				if (DungeonData.GetMissionFirstClearFlag((uint)i))
				{
					_missionStatus[i] = MissionStatus.New;

					// 初達成のミッション報酬のジェム
					uint rewardID = MissionTable.GetRewardID(missionID);
					// Only rewards whose target is the gem goods ID are added; for example, two
					// new missions with 5 and 10 gems give 15.
					if (RewardTable.GetTargetID(rewardID) == Defines.GoodsIDGem)
					{
						_missionGem += RewardTable.GetNum(rewardID);
					}
				}
				else if (DungeonData.GetMissionClearFlag((uint)i))
				{
					_missionStatus[i] = MissionStatus.Already;
				}
			}
		}

		void ShowMissionMark()
		{
			// Bounded by the shorter of the two mark arrays; each index also reads _missionStatus.
			for (int i = 0; i < _gameObjectMissionNew.Length && i < _gameObjectMissionAlready.Length; i++)
			{
				_gameObjectMissionNew[i].SetActive(_missionStatus[i] == MissionStatus.New);
				_gameObjectMissionAlready[i].SetActive(_missionStatus[i] == MissionStatus.Already);
			}
		}

		int GetResurrectionLeft()
		{
			// Example: a cap of 3 with a continue count of 1 leaves 2, so the resurrection button
			// is shown; at 3 continues it is hidden.
			return _resurrectionMax - BackupData.GetDungeonProcessInfo().partyInfo.continueCount.value;
		}

		/// <summary>
		/// The windows after the acquired items, in order: first clear rewards, the clear rewards,
		/// the area's first master clear, then one event result per event that gave points.
		/// </summary>
		void SetupSpecialWindow()
		{
			uint dungeonID = BackupData.GetDungeonProcessInfo().floorInfo.GetDungeonID();

			// The lists and the index are reset together so the parallel entries stay aligned.
			_specialWindows.Clear();
			_specialWindowParams.Clear();
			_specialWindowIndex = 0;

			if (_gameStatus == GameStatus.Clear)
			{
				if (DungeonData.GetFirstClearFlag())
				{
					// One window per first-clear reward; the param is that reward's index.
					for (int i = 0; i < DungeonTable.GetFirstClearRewardNum(dungeonID); i++)
					{
						_specialWindows.Add(WindowType.FirstClearReward);
						_specialWindowParams.Add(i);
					}
				}
				if (DungeonTable.GetClearRewardNum(dungeonID) > 0)
				{
					// The ordinary clear reward uses the same window type, with -1 as the param to
					// tell it apart.
					_specialWindows.Add(WindowType.FirstClearReward);
					_specialWindowParams.Add(-1);
				}
				if (DungeonData.GetFirstMasterClearFlag())
				{
					_specialWindows.Add(WindowType.FirstMasterClearReward);
					_specialWindowParams.Add(0);
				}
			}

			// Events are listed for any status, clear or not.
			List<DungeonData.EventData> eventDatas = DungeonData.GetEventData();
			for (int i = 0; i < eventDatas.Count; i++)
			{
				// The param is the event's index, which OpenSpecialWindow uses to read the same
				// list again.
				if (eventDatas[i].getPoint > 0)
				{
					_specialWindows.Add(WindowType.EventResult);
					_specialWindowParams.Add(i);
				}
			}
		}

		void OpenSpecialWindow(WindowType windowType, int param)
		{
			_windowType = windowType;
			switch (windowType)
			{
			case WindowType.FirstClearReward:
				WindowFirstClearReward windowClear = _windowManager.ShowWindow((int)_windowType) as WindowFirstClearReward;
				// A negative param selects the ordinary clear reward, and any other value is a
				// first-clear reward index.
				if (param < 0)
				{
					windowClear.SetWindowParamaterDungeonClear();
				}
				else
				{
					windowClear.SetWindowParamaterFirstDungeonClear(param);
				}
				break;

			case WindowType.FirstMasterClearReward:
				WindowFirstClearReward windowMaster = _windowManager.ShowWindow((int)_windowType) as WindowFirstClearReward;
				windowMaster.SetWindowParamaterFirstMasterClear();
				break;

			case WindowType.EventResult:
				DungeonData.EventData eventData = DungeonData.GetEventData()[param];
				WindowEventDungeonResult windowEvent = _windowManager.ShowWindow((int)_windowType) as WindowEventDungeonResult;
				// Passes the total before this run; for example, a total of 150 with 30 gained
				// shows 120.
				windowEvent.SetInfo(eventData.eventID, eventData.totalPoint - eventData.getPoint);
				break;
			}
		}

		/// <summary>
		/// A resurrection goes back into the dungeon. Otherwise the epilogue is shown when the
		/// server asked for it, and the way leads back to area select, as after the epilogue.
		/// </summary>
		void LeaveScene()
		{
			SceneManager smanager = SceneManager.GetInstance();
			smanager.SetFadeoutSE(true);

			// A resurrection goes first, before any epilogue or area select choice.
			if (_nextSceneName != string.Empty)
			{
				smanager.SetNextLoadingTypeTIPS();
				smanager.ChangeScene(_nextSceneName, true, true);
			}
			else if (DungeonData.GetAreaEpilogueFlag())
			{
				// The prologue scene is told it follows a dungeon.
				MenuData.SetAreaPrologueInfo(new MenuData.AreaPrologueInfo()
				{
					sceneType = MenuData.AreaPrologueInfo.SceneType.DungeonAfter,
				});
				smanager.ChangeScene("DungeonAreaPrologueScene", true, true);
			}
			else if (smanager.IsExistSceneInStack("DungeonAreaSelectScene"))
			{
				// If area select is still in the scene stack, the stack is unwound to it.
				smanager.BackSceneStackByName("DungeonAreaSelectScene");
				smanager.ReleaseRequest(true, true);
			}
			else
			{
				// Otherwise the stack is unwound to the application scene and area select is
				// loaded fresh.
				smanager.BackSceneStackByName("ApplicationScene");
				smanager.ChangeScene("DungeonAreaSelectScene", true, true);
			}
		}

		#region NGUIからの呼び出し

		/// <summary>
		/// A tap during the animations jumps to the next skip point.
		/// </summary>
		public void OnClickSkip()
		{
			// Taps are ignored while a step is pending, so a skip cannot overwrite a request
			// already made.
			if (_stepNow != _stepNext)
			{
				return;
			}

			switch (_stepNow)
			{
			// Each intro step before the mission clear animation skips to the first skip point.
			case StepStatus.Clear_BaseIn:
			case StepStatus.Clear_ClearIn:
			case StepStatus.Clear_GoldIndent:
			case StepStatus.Clear_MissionIn:
				SetNextStep(StepStatus.Clear_SkipPoint1);
				break;
			// Steps after it skip to the second skip point, which finishes the gem and button
			// animations.
			case StepStatus.Clear_MissionClear:
			case StepStatus.Clear_ResardTitleIn:
			case StepStatus.Clear_GemIn:
			case StepStatus.Clear_GemIn_Escape:
			case StepStatus.Clear_ButtonIn:
				SetNextStep(StepStatus.Clear_SkipPoint2);
				break;
			// All game-over intro steps share one skip point.
			case StepStatus.GameOver_GameOverIn:
			case StepStatus.GameOver_GoldIn:
			case StepStatus.GameOver_ButtonIn:
				SetNextStep(StepStatus.GameOver_SkipPoint);
				break;
			}
		}

		public void OnClickButtonOK()
		{
			// OK acts only in the two wait steps; at any other time it does nothing.
			if (_stepNow == StepStatus.Clear_Wait)
			{
				SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
				SetNextStep(StepStatus.Clear_Out);
			}
			else if (_stepNow == StepStatus.Acquisition_Wait)
			{
				SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
				SetNextStep(StepStatus.Acquisition_Out);
			}
		}

		public void OnClickButtonResurrection()
		{
			// Each game-over button acts only in GameOver_Wait, so no window opens over another.
			if (_stepNow != StepStatus.GameOver_Wait)
			{
				return;
			}
			SetNextStep(StepStatus.GameOver_ResurrectionWindow);
		}

		public void OnClickButtonEscape()
		{
			if (_stepNow != StepStatus.GameOver_Wait)
			{
				return;
			}
			SetNextStep(StepStatus.GameOver_EscapeWindow);
		}

		public void OnClickButtonGiveup()
		{
			if (_stepNow != StepStatus.GameOver_Wait)
			{
				return;
			}
			SetNextStep(StepStatus.GameOver_Giveup);
		}

		#endregion

		/// <summary>
		/// Sent by GoldIndent and AnimatorCallback when their animation ends.
		/// </summary>
		public void AnimationFinishReaction()
		{
			_isAnimationFinished = true;
		}

		public void WindowCloseReaction(int buttonIndex)
		{
			switch (_stepNow)
			{
			case StepStatus.SpesialWindow_Opening:
				SetNextStep(StepStatus.SpesialWindow_CheckExist);
				break;

			case StepStatus.Follor_ComfirmationWindow:
				// Yes sends the follow request, and EndGameNetworkCallback picks the next window;
				// any other button ends the follow steps.
				if (buttonIndex == (int)WindowFollowRealFriendConfirmation.ReturnButtonIndex.Yes)
				{
					Network.NetworkCommand.RequestUserFollowAdd request = new Network.NetworkCommand.RequestUserFollowAdd();
					request.playerID = _helperPlayerData._playerID.value;
					// This follow request is sent with the real friend flag false.
					request.realFriendFlag = false;
					GameNetworkRequestSet.RegisterFollow(ResponseRegisterFollowCallback, request, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
				}
				else
				{
					SetNextStep(StepStatus.Follor_AfterWindow);
				}
				break;

			case StepStatus.Follor_ErrorWindow:
			case StepStatus.Follor_RealFriendReceivedWindow:
			case StepStatus.Follor_RealFriendRegisteredWindow:
			case StepStatus.Follor_RealFriendRegistrationGemEndWindow:
			case StepStatus.Follor_RealFriendRegistrationGemWindow:
				SetNextStep(StepStatus.Follor_AfterWindow);
				break;

			case StepStatus.GameOver_ResurrectionWindow:
				// Both resurrection windows share this step, so _windowType tells them apart; any
				// other answer returns to GameOver_Wait.
				if (_windowType == WindowType.Resurrection && buttonIndex == (int)WindowResurrection.ButtonKind.Yes)
				{
					// 復活してダンジョンへ戻る
					_nextSceneName = "DungeonPlayScene";
					SetNextStep(StepStatus.FadeOut);
				}
				else if (_windowType == WindowType.Resurrection_None && buttonIndex == (int)WindowResurrectionNone.ButtonKind.Yes)
				{
					// ショップへ
					SetNextStep(StepStatus.GameOver_Shop_Start);
				}
				else
				{
					SetNextStep(StepStatus.GameOver_Wait);
				}
				break;

			case StepStatus.GameOver_Shop:
				SetNextStep(StepStatus.GameOver_Wait);
				break;

			case StepStatus.GameOver_EscapeWindow:
				if (buttonIndex == (int)WindowCommon.ButtonKind.Yes)
				{
					// 帰還の印で持ち帰る
					Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.ChargedEscapeRing);
					// Both are changed so the exit is sent as Escape and, after it, GameOver_Out
					// goes to the clear screens.
					_gameStatus = GameStatus.Escape;
					_exitResult = DungeonResult.Escape;
					SetNextStep(StepStatus.Network_Escape);
				}
				else
				{
					SetNextStep(StepStatus.GameOver_Wait);
				}
				break;

			case StepStatus.GameOver_Giveup:
				if (buttonIndex == (int)WindowCommon.ButtonKind.Yes)
				{
					// The exit is sent with _exitResult as set in Setuping.
					SetNextStep(StepStatus.Network_Escape);
				}
				else
				{
					SetNextStep(StepStatus.GameOver_Wait);
				}
				break;
			}
		}

		#region ネットワーク

		public void ResponseGetPlayerDataCallback(GameNetworkCommand.ResponseUserPlayer playerData)
		{
			// Stored only; the step moves on when EndGameNetworkCallback runs.
			_helperPlayerData = playerData;
		}

		public void ResponseExitDungeonCallback(GameNetworkCommand.ResponseUserDungeonExit dungeonResult)
		{
			// The saved run is marked as no longer in progress and not game over, then the
			// response is stored.
			BackupData.dungeonProcessInfo.progress = false;
			BackupData.dungeonProcessInfo.gameover = false;
			DungeonExit.SaveResponseData(dungeonResult);
		}

		public void ResponseRegisterFollowCallback(GameNetworkCommand.ResponseUserFollowAdd followAdd)
		{
			// Stored here and examined in EndGameNetworkCallback.
			_followAdd = followAdd;
		}

		// 各リクエスト終了検知
		public void EndGameNetworkCallback()
		{
			// The step that sent the request decides what its end means.
			switch (_stepNow)
			{
			case StepStatus.Network_Setup:
				// Update sees End on the next frame and moves on to FadeIn.
				_networkStatus = NetworkStatus.End;
				break;

			case StepStatus.Network_Escape:
				// The game-over slide-out plays whether the exit was a game over, a give up or an
				// escape.
				SetNextStep(StepStatus.GameOver_BaseOut);
				break;

			case StepStatus.Follor_ComfirmationWindow:
				// A failed follow (null response) ends the follow windows.
				if (_followAdd == null)
				{
					SetNextStep(StepStatus.Follor_AfterWindow);
					break;
				}

				// The follow count is raised by one, saved, and copied into the menu data, so a
				// later limit check sees it.
				BackupData.userInfo.SetFollowNum(BackupData.userInfo.GetFollowNum() + 1);
				BackupData.userInfo.Save();
				MenuData.FollowInfo followInfo = MenuData.GetFollowInfo();
				followInfo.followNum = BackupData.userInfo.GetFollowNum();
				MenuData.SetFollowInfo(followInfo);

				//リアルフレンド申請通知
				if (_followAdd._rewardLimitMax)
				{
					SetNextStep(StepStatus.Follor_RealFriendReceivedWindow);
				}
				else if (_followAdd._registered)
				{
					SetNextStep(StepStatus.Follor_RealFriendRegisteredWindow);
				}
				else if (_followAdd._rewardLimitReaching)
				{
					SetNextStep(StepStatus.Follor_RealFriendRegistrationGemEndWindow);
				}
				else if (_followAdd._rewardGoodsID.value != Defines.InvalidID && _followAdd._rewardNum.value > 0)
				{
					SetNextStep(StepStatus.Follor_RealFriendRegistrationGemWindow);
				}
				else
				{
					SetNextStep(StepStatus.Follor_AfterWindow);
				}
				break;
			}
		}

		#endregion
	}
}
