/*
 * Runs the title screen as a step machine polled once per frame. SetNextStep only records a
 * requested step. On the next Update the step is committed and GoNextStep runs its one-time entry
 * action, such as opening a window or sending a request. The Update switch then polls the current
 * step for animations, downloads or restores to finish. Steps with no Update case wait until
 * WindowCloseReaction, EndGameNetworkCallback or another response callback picks the next step.
 * Public click handlers start each flow: new game, continue, take-over, delete, recommend and
 * movie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using Game;
using Game.Prefab;
using Backup;
using Table;
using PlayData;
using Game.Utility;
using static Network.NetworkCommand;

namespace TitleScene
{
	/// <summary>
	/// Title scene root. All flow state lives in _stepNow and _stepNext, and the callbacks below
	/// read _stepNow to decide what a button index or a finished request means.
	/// </summary>
	public class Root : Game.SceneRoot
	{
		/// <summary>
		/// Threshold for the saved dungeon error count. Counts of 0 and 1 show the continue message
		/// (common text 3). A count of 2 or more shows text 5 instead.
		/// </summary>
		const int								dungeonContinueNetworkErrorCountBorder = 2;

		public UILabel							_labelVer;

		/// <summary>
		/// Left empty on a first start. Otherwise it shows the player ID as nine digits, both in
		/// Start and again after name registration in NewGame_Step3_WindowMain_Setdown.
		/// </summary>
		public UILabel							_labelUserID;

		/// <summary> 初回プレイ時にいるゲームスタートマスク. </summary>
		public Animator							_animatorMaskCommon;

		/// <summary> 各ステップでのゲームスタートマスク. </summary>
		public Animator							_animatorMaskSteps;
		
		/// <summary>
		/// Start activates _gameObjectFirstPlay or _gameObjectContinuePlay, never both. Later steps
		/// switch from the first-play set to the continue set once no download confirmation is
		/// needed.
		/// </summary>
		public GameObject						_gameObjectFirstPlay;

		public GameObject						_gameObjectFirstStart;

		/// <summary>
		/// Hidden in Start only for a returning user whose tutorial progress is still below
		/// NameRegistaration. In that case the first-start button is also moved onto the
		/// continue-start position.
		/// </summary>
		public GameObject						_gameObjectTakeOverContinue;

		public GameObject						_gameObjectContinuePlay;

		public GameObject						_gameObjectContinueStart;
		
		/// <summary>
		/// Deactivated in Start while the First tutorial is not yet marked as ended.
		/// </summary>
		public GameObject						_gameObjectMovieButton;
		
		/// <summary>
		/// The three step panels of the new-game flow. Their child colliders are enabled only while
		/// the matching _Wait step is active, so taps are ignored during slide and fade animations.
		/// </summary>
		public GameObject						_gameObjectStep1;

		public GameObject						_gameObjectStep2;

		public GameObject						_gameObjectStep3;

		/// <summary>
		/// Each step animator plays named states, and the Update cases poll those state names with
		/// Utility.AnimatorIsPlaying before moving on.
		/// </summary>
		public Animator							_AnimatorStep1;

		public Animator							_AnimatorStep2;

		public Animator							_AnimatorStep3;

		/// <summary>
		/// Its colliders are switched together with the first and continue button groups whenever
		/// title input is blocked or restored.
		/// </summary>
		public UIButton							_buttonRecommend;

		public GameObject						_gameObjectButtonGroupContinue;
		public GameObject						_gameObjectButtonGroupFirst;

		/// <summary>
		/// The year and month labels start with scene texts 3 and 4. Their current text is what the
		/// birth confirmation window receives in NewGame_Step2_WindowCheck.
		/// </summary>
		public UILabel							_labelStep2Year;

		public UILabel							_labelStep2Month;

		public UIInput							_inputStep2Year;		

		public UIInput							_inputStep2Month;

		/// <summary>
		/// The entered player name. UpdateStep3OKButton reads its length, and it is cut to
		/// Defines.PlayerNameLengthMax characters when input ends.
		/// </summary>
		public UILabel							_labelStep3Name;

		public UIInput							_inputStep3Name;		

		/// <summary>
		/// _buttonStep3OK and _buttonStep3OFF form a pair, and UpdateStep3OKButton keeps exactly
		/// one of them active.
		/// </summary>
		public UIButton							_buttonStep3OK;

		public UIButton							_buttonStep3OFF;

		/// <summary>
		/// Restore helper that the NewGame_BackupRestore_Wait step starts and then advances by
		/// calling Update each frame.
		/// </summary>
		RestoreBackup							_restoreBackup = new RestoreBackup(true);

		/// <summary>
		/// Initialized in Start before any window is shown. ShowWindow is passed a WindowType value
		/// cast to int.
		/// </summary>
		public WindowManager					_windowManager;

		/// <summary>
		/// Prepared in the FadeIn step via StartSetup. Several steps wait for IsSetuped before they
		/// read IsNeedDownload or the total download size.
		/// </summary>
		public AssetDownLoad					_assetDownload;

		/// <summary>
		/// Text tables read by index. _programTextScene is also handed to the download and deleting
		/// windows.
		/// </summary>
		public Evlalin.ProgramText 			_programTextScene;

		public Evlalin.ProgramText				_programTextWindowCommon;

		public Evlalin.ProgramText				_programTextWindowErrorCommon;

		/// <summary>
		/// _stepNow is the step being run. _stepNext is the requested step, and Update commits it
		/// when the two differ. Both start at the enum's first member, FadeIn, so the first Update
		/// polls FadeIn without running GoNextStep.
		/// </summary>
		StepStatus	_stepNow;

		StepStatus	_stepNext;

		/// <summary>
		/// True while the name input is selected. Comparing it with isSelected each frame plays the
		/// up and down animations once per focus change instead of every frame.
		/// </summary>
		bool		_isInputNow;

		/// <summary>
		/// Set once in Start. Later it decides whether a needed download asks for confirmation
		/// after backup restore, and whether the download window fade swaps in the continue layout.
		/// </summary>
		bool		_isFirstStart;

		/// <summary>
		/// Copied from the user property info when the take-over button is pressed, then tested
		/// together with the bridge reward flag.
		/// </summary>
		bool		_isRegistedBridge;

		/// <summary>
		/// Makes Main_Wait schedule the title call sound only once. It is cleared only in Start.
		/// </summary>
		bool		_isTitleCall;

		/// <summary>
		/// Records that the full restore already failed and a character-only restore is running, so
		/// the fallback happens at most once per restore.
		/// </summary>
		bool		_isRestoreCharaOnly;
		
		/// <summary>
		/// The ordinal of each member is the int passed to ShowWindow (SizeS is 0, ErrorCommon is
		/// 8), so reordering members changes which index is requested.
		/// </summary>
		enum WindowType
		{
			SizeS,
			SizeM,
			SizeL,
			ConfirmationBirth,
			DALTALORApp,
			Deleting,
			Commmon,
			ErrorNameNG,
			ErrorCommon,
		}

		/// <summary>
		/// Steps are grouped by flow: start and download, continue, the three new-game pages,
		/// backup restore, registration, delete and recommend.
		/// </summary>
		enum StepStatus
		{
			FadeIn,
			RegisterNotification,
			Main_Wait,									//meinなので必ずnext(計算して決めるやつ以外)が入る！

			Start_DLAssetSetuping,
			Start_NWStart,
			/// <summary>
			/// Alias with the same value as Start_NWStart, so either name selects the same switch
			/// cases. The members after it continue numbering from that value.
			/// </summary>
			Start_NWRestaurantInfos = Start_NWStart,
			Start_LoadAssetBundle,
			Start_GoNext,
			Start_NW_TutorialProgress,
			Start_NW_TutorialEnd,

			/// <summary>
			/// These steps are reached through a window or download callback, and
			/// WindowCloseReaction reads them to interpret the pressed button.
			/// </summary>
			Start_WindowDungeonContinue,
			Start_WindowDungeonGiveup,
			EndApplication_Check,
			DLAsset_Check,
			DLAsset_StorageError,
			DLAsset_Loading,

			Continue_WindowBridge,
			Continue_WindowCheck,

			NewGame_Step1_WindowMain_Setup,
			NewGame_Step1_WindowMain_In,
			NewGame_Step1_WindowMain_Wait,
			NewGame_Step1_WindowMain_NW_EntryUser,
			NewGame_Step1_WindowMain_NW_SetTutorialProgress,
			NewGame_Step1_WindowMain_SlideLeft,
			NewGame_Step1_WindowMain_Out,
			NewGame_Step1_WindowMain_Setdown,
			NewGame_Step1_WindowMain_FadeOut,
			NewGame_Step1_WindowDetail,
			NewGame_Step1_WindowNo,

			NewGame_Step2_WindowMain_Setup,
			NewGame_Step2_WindowMain_Setup_Resumption,
			NewGame_Step2_WindowMain_In,
			NewGame_Step2_WindowMain_Wait,
			NewGame_Step2_WindowMain_SlideLeft,
			NewGame_Step2_WindowMain_Out,
			NewGame_Step2_WindowCheck,
			NewGame_Step2_WindowError,
			NewGame_Step2_WindowCompleted,
			NewGame_Step2_WindowKidsSupport,

			NewGame_Step3_WindowMain_Setup,
			NewGame_Step3_WindowMain_Setup_Resumption,
			NewGame_Step3_WindowMain_In,
			NewGame_Step3_WindowMain_Wait,
			NewGame_Step3_WindowMain_Setdown,
			NewGame_Step3_WindowMain_FadeOut,
			NewGame_Step3_WindowCheck,
			NewGame_Step3_WindowError_OverLength,
			NewGame_Step3_WindowError_NGCode,
			
			NewGame_BackupRestore_Wait,
			NewGame_BackupRestore_NW_SetTutorialProgress,
			NewGame_BackupRestore_CheckNeedAssetDL,


			Registration_WindowCheck,
			Registration_WindowBridge,
			Registration_WindowComplete,

			Delete_Check,
			Delete_Deleting,
			Delete_Completed,

			Recommend_Check,

			/*------<ここから下はnextを直接いれる欄だよ>------*/
			SceneFadeOut,
		};

		/// <summary>
		/// Only forwards to the base class.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}

		// Use this for initialization
		protected override void Start()
		{
			base.Start();

			//ネットワーク系キャッシュデータの削除
			GameNetworkManager.ClearAllCacheData();

			// Initializes the window manager first, because later steps open windows through it.
			_windowManager.Initialize();

			//初回起動チェック.
			if (PlayData.MenuData.GetLoginStatusInfo().IsFirstStart() ||
				Backup.BackupData.userInfo.GetTutorialProgress() < MinoType.TutorialProgress.NameRegistaration)
			{
				// First-start branch. It is taken when the login status is a first start, or when
				// tutorial progress is still below NameRegistaration (registration started but
				// unfinished).
				_isFirstStart = true;
				_gameObjectFirstPlay.SetActive(true);
				_gameObjectContinuePlay.SetActive(false);

				// A returning user who has not finished registration gets the first-play layout
				// with the take-over option removed.
				if(!PlayData.MenuData.GetLoginStatusInfo().IsFirstStart())
				{
					//アレンジチュートリアルのために1st起動の表示をここで出しちゃう
					_gameObjectTakeOverContinue.SetActive(false);	
					_gameObjectFirstStart.transform.position = _gameObjectContinueStart.transform.position;
				}

				_labelUserID.text = string.Empty;
			}
			else
			{
				_isFirstStart = false;
				_gameObjectFirstPlay.SetActive(false);
				_gameObjectContinuePlay.SetActive(true);

				// Only the low 9 digits are shown. Example: 1234567890123 % 1000000000
				// = 567890123, shown as "567890123".
				ulong id = BackupData.GetUserInfo().GetPlayerID() % 1000000000;
				// D9 zero-pads to nine digits. For example, an ID remainder of 42 is shown as
				// "000000042" inside scene text 6.
				_labelUserID.text = string.Format(_programTextScene.GetText(6), id.ToString("D9"));
			}

			// The download type stays First until the initial download is recorded as finished,
			// and is Update after that. DLAsset_Check uses it to pick the window layout.
			if(!Backup.BackupData.assetbundleInfo.IsInitialDownloadEnd())
			{
				_assetDownload.SetDLType(AssetDownLoad.DLType.First);
			}
			else
			{
				_assetDownload.SetDLType(AssetDownLoad.DLType.Update);
			}

			//テスト
			if(Backup.BackupData.userInfo.GetTutorialProgress() == MinoType.TutorialProgress.NameRegistaration)
			{
				// When progress is exactly NameRegistaration, every collider in the scene is
				// disabled. FadeIn then routes to the backup restore, and RegisterNotification
				// re-enables the button groups afterwards.
				Utility.SetBoxColliderEnableChildrenAll(this.gameObject, false);
			}

			if(!Backup.BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.First))
			{
				_gameObjectMovieButton.SetActive(false);
			}

			//とりあえずは出しておいて、以下のコールバックは呼ばれていないぜ
			_assetDownload.gameObject.SetActive(true);
			// The download object is active from the start, but its colliders are off so it takes
			// no taps.
			Utility.SetBoxColliderEnableChildrenAll(_assetDownload.gameObject, false);


			// Birth labels are filled with their placeholder texts, and the version label gets the
			// client version through scene text 5.
			_labelStep2Year.text	= _programTextScene.GetText(3);
			_labelStep2Month.text	= _programTextScene.GetText(4);
			//バージョン表記
			_labelVer.text = string.Format(_programTextScene.GetText(5), Game.Setting.GetClientVersion());

			_isTitleCall = false;
		}
		
		/// <summary>
		/// Per-frame driver. It commits a pending step, then polls the current one. A step
		/// requested inside this switch is committed on the next frame.
		/// </summary>
		protected override void Update()
		{
			base.Update ();

			//ネクストが入った時にするやつ
			if (_stepNext != _stepNow)
			{
				// This runs before the switch, so a new step's entry action and its first poll
				// happen in the same frame.
				GoNextStep();
			}


			// Steps without a case here do nothing per frame and wait for a window, download or
			// network callback to request the next step.
			switch(_stepNow)
			{
			case StepStatus.FadeIn:
				// Nothing starts until the scene-change fade has finished.
				if (SceneManager.GetInstance().IsSceneChangeFade())
					break;
				
				//モーションアセットをダウンロード
				_assetDownload.StartSetup();

				// An unfinished name registration goes straight to restoring the backup. Every
				// other state goes to notification registration.
				if(Backup.BackupData.userInfo.GetTutorialProgress() == MinoType.TutorialProgress.NameRegistaration)
				{
					//名前入力で終わってなかった場合はリストア
					SetNextStep(StepStatus.NewGame_BackupRestore_Wait);
				}
				else
				{
					SetNextStep(StepStatus.RegisterNotification);
				}
				break;

			case StepStatus.RegisterNotification:
				// At SetupAssetBundle progress or later, GoNextStep has asked for notification
				// permission and disabled the buttons, so this step waits for the plugin to report
				// the request as done.
				if(Backup.BackupData.userInfo.GetTutorialProgress() >= MinoType.TutorialProgress.SetupAssetBundle)
				{
					//	ゲームスタートフロー（1stStart）で到達した最初のタイトル画面で最初に表示されたときのみ
					//	通知設定問い合わせの端末ポップアップウィンドウ表示処理が済んでいなければ今はまだ次のステップには進まない
					if(Game.Utility.Plugin.IsEndRegisterNotification() == false)
					{
						break;
					}
				}

				//ネットからかえってきた時にするやつ
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupFirst, true);
				// Re-enables the title buttons that the notification entry step disabled, then
				// settles in Main_Wait.
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupContinue, true);
				Utility.SetBoxColliderEnableChildrenAll(_buttonRecommend.gameObject, true);
				SetNextStep(StepStatus.Main_Wait);
				break;

			case StepStatus.Main_Wait:
				// Back key quits only when no scene fade is running, no window is open and the
				// tutorial is not overriding control. Any one of these blocks the quit prompt.
				if(IsPushedAndroidBackKey())
				{
					bool endflag = true;

					//入力できない状態にある場合はFALSE
					if (SceneManager.GetInstance().IsSceneChangeFade())
					{
						endflag = false;
					}
					//ウィンドウが空いてる場合はFALSE
					if (WindowManager.GetOpenWindowCount() != 0)
					{
						endflag = false;
					}
					//チュートリアル中
					if (TutorialRoot.IsOverRideControll())
					{
						endflag = false;
					}

					if (endflag)
					{
						SetNextStep(StepStatus.EndApplication_Check);
					}
				}

				if(!_isTitleCall)
				{
					// Plays the title call once, half a second after the first Main_Wait frame.
					Invoke("TitleCallPlay", 0.5f);
					_isTitleCall = true;
				}

			break;

			case StepStatus.Start_DLAssetSetuping:
				// Polls until download setup ends. If files are needed, the flow goes through the
				// download confirmation. Otherwise it goes straight to the start-up requests.
				if(_assetDownload.IsSetuped())
				{
					if(_assetDownload.IsNeedDownload())
					{
						SetNextStep(StepStatus.DLAsset_Check);
					}
					else
					{
						SetNextStep(StepStatus.Start_NWStart);
					}
				}
				break;

			// Reached after the atlas bundles are loaded. An interrupted dungeon takes priority,
			// then an unfinished first tutorial, then the main scene.
			case StepStatus.Start_GoNext:
				//ダンジョンの途中状態なら
				if (Backup.BackupData.dungeonProcessInfo.progress)
				{
					// The dungeon prompt is a Yes/No common window titled with text 2. Its answer
					// is handled under Start_WindowDungeonContinue.
					WindowCommon window = (WindowCommon)_windowManager.ShowWindow((int)WindowType.Commmon);
					string mess;

					//指定回数未満ならまだ続けられる(はず)
					if(Backup.BackupData.userInfo.GetDungeonErrorCount() < dungeonContinueNetworkErrorCountBorder)
					{
						mess = _programTextWindowCommon.GetText(3);
					}
					else
					{
						//続けられない時
						mess = _programTextWindowCommon.GetText(5);						
					}
					window.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, _programTextWindowCommon.GetText(2), mess);
					SetNextStep(StepStatus.Start_WindowDungeonContinue);
					break;
				}

				//チュートリアル途中なら
				if(!Backup.BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.First))
				{
					//データセットアップ（必要なやつ）
					MenuData.SelectAreaDungeonInfo selectArea = MenuData.GetSelectAreaDungeon();
					
					// Each saved tutorial progress value selects the scene where that tutorial
					// resumes. Some cases first rewrite the progress to the value that the scene
					// expects.
					switch(Backup.BackupData.userInfo.GetTutorialProgress())
					{
					case MinoType.TutorialProgress.RestoreSaveData:
						//ネット
						RequestUserTutorialProgressUpdate param2 = new RequestUserTutorialProgressUpdate();
						param2.tutorialProgress	= (int)MinoType.TutorialProgress.RestoreSaveData;
						GameNetworkRequestSet.SetTutorialProgress(ResponseIsSuccessCallback, param2, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
						SetNextStep(StepStatus.Start_NW_TutorialProgress);
						// return instead of break skips storing the area and the SceneFadeOut
						// request, because this path continues in EndGameNetworkCallback once the
						// request ends.
						return;

					case MinoType.TutorialProgress.TitleStart:
						//アバンシーンに
						ChangeScene("AvantScene");
						break;

					case MinoType.TutorialProgress.SolcheSelect:
						//シーン指定
						ChangeScene("DungeonAreaSelectScene");
						break;

					// Both progress values resume at stage select. The area is set to the starting
					// normal area, with no dungeon chosen.
					case MinoType.TutorialProgress.GetArea:
					case MinoType.TutorialProgress.GetDungeon:
						//シーンセットアップ（必要なやつ）
						selectArea.SetAreaID(Defines.AreaIDNormalAreaStart);
						selectArea.SetDungeonID(Defines.InvalidID);
						selectArea.UpdateBackgroundTexture();
						PlayData.DungeonData.SetAreaID(selectArea.areaID);
						
						//進行度更新
						BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.GetDungeon);
						
						//シーン指定
						ChangeScene("DungeonStageSelectScene");
						break;
						
					// Resumes member selection with the first tutorial dungeon selected and the
					// area name preset in the menu text.
					case MinoType.TutorialProgress.GetParty:
						//シーンセットアップ（必要なやつ）
						selectArea.SetAreaID(Defines.AreaIDNormalAreaStart);
						selectArea.SetDungeonID(Defines.DungeonIDFirstTutorial);
						selectArea.UpdateBackgroundTexture();
						PlayData.DungeonData.SetAreaID(selectArea.areaID);
						PlayData.DungeonData.SetDungeonID(selectArea.dungeonID);
						
						//進行度更新
						BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.GetParty);
						
						//メニューテキストを先にいれておく
						RootMenu.GetInstance().SetMainText(AreaTable.GetName(Defines.AreaIDNormalAreaStart));
						
						//シーン指定
						ChangeScene("DungeonMemberSelectScene");
						break;
						
					// All four in-dungeon progress values fall back to helper selection, and
					// progress is rewound to GetHelper.
					case MinoType.TutorialProgress.GetHelper:
					case MinoType.TutorialProgress.SendDungeonStartData:
					case MinoType.TutorialProgress.GetDungeonStartData:
					case MinoType.TutorialProgress.DungeonFloar2Start:
						//シーンセットアップ（必要なやつ）
						selectArea.SetAreaID(Defines.AreaIDNormalAreaStart);
						selectArea.SetDungeonID(Defines.DungeonIDFirstTutorial);
						selectArea.UpdateBackgroundTexture();
						PlayData.DungeonData.SetAreaID(selectArea.areaID);
						PlayData.DungeonData.SetDungeonID(selectArea.dungeonID);
						
						//進行度更新
						BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.GetHelper);
						
						//メニューテキストを先にいれておく
						RootMenu.GetInstance().SetMainText(AreaTable.GetName(Defines.AreaIDNormalAreaStart));
						
						//シーン指定
						ChangeScene("DungeonHelperSelectScene");
						break;
						
					case MinoType.TutorialProgress.SendDungeonResult:
					// Having more characters than Defines.FirstCharaNum counts as the gacha having
					// already given characters. Progress is then advanced on the server, and
					// EndGameNetworkCallback ends the tutorial.
					case MinoType.TutorialProgress.GetGathaList:
						//キャラゲットは別判定、いても始まりのメンバー２人だけだったり、結局キャラ少なく返ってくることがあった場合どっちにしても空にしちゃう
						if (BackupData.myCharaInfo.GetMyCharaNum() > Defines.FirstCharaNum)
						{
							//ネット
							RequestUserTutorialProgressUpdate param4 = new RequestUserTutorialProgressUpdate();
							param4.tutorialProgress	= (int)MinoType.TutorialProgress.GetGatchaCharaTime;
							GameNetworkRequestSet.SetTutorialProgress(ResponseSetTutorialProgressIsSuccessCallback, param4, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
							SetNextStep(StepStatus.Start_NW_TutorialProgress);
							return;
						}
						else
						{
							//進行度更新
							BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.GetGathaList);
							// Otherwise progress is pinned to GetGathaList and saved locally
							// before returning to area select.
							BackupData.userInfo.Save();

							//シーン指定
							ChangeScene("DungeonAreaSelectScene");
						}
						break;
					// Marks the First tutorial as ended locally, then sends the whole end bit
					// flag. UpdateTutorialEndflagCallback runs when the update answers.
					case MinoType.TutorialProgress.PlayGatha:
						//色々進行度更新
						BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.First, true);
						RequestUserTutorialEndflagUpdate param5 = new RequestUserTutorialEndflagUpdate();
						param5.tutorialEndFlag	= Backup.BackupData.userInfo.GetTutorialEndBitFlag();
						GameNetworkRequestSet.UpdateTutorialEndflag(UpdateTutorialEndflagCallback, param5, GameNetworkManager.ConnectingWindowType.Mask, null);
						SetNextStep(StepStatus.Start_NW_TutorialEnd);
						break;

					// Any other progress value is treated as reaching the first menu, saved, and
					// sent to area select.
					default:
						//進行度更新
						BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.FirstMenu);
						BackupData.userInfo.Save();
						
						//シーン指定
						ChangeScene("DungeonAreaSelectScene");
						break;
					}
					
					// Stores the area selection that the cases above prepared, so the target scene
					// reads it.
					PlayData.MenuData.SetSelectAreaDungeonInfo(selectArea);
					
					SetNextStep(StepStatus.SceneFadeOut);

				} else
				//	チュートリアル終了済みの場合でもメインチュートリアルが完了していない場合
				if (!Backup.BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.MainFirstFinish))
				{
					//	店舗生産シーンへ
					ChangeScene("MainScene");
					
					SetNextStep(StepStatus.SceneFadeOut);
				}
				else
				{
					//メインシーンに
					ChangeScene("MainScene");
					
					SetNextStep(StepStatus.SceneFadeOut);
				}
				break;

			// Step 1 opens from the title, so the shared mask fades in together with the window.
			case StepStatus.NewGame_Step1_WindowMain_Setup:
				_animatorMaskCommon.Play("Mask_in");
				_AnimatorStep1.Play("Window_Step_in");
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_In);
				break;
			case StepStatus.NewGame_Step1_WindowMain_In:
				// Polls until the in animation ends, then enables input and waits for a button.
				if (Utility.AnimatorIsPlaying(_AnimatorStep1, "Window_Step_in"))
					break;
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep1, true);
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_Wait);
				break;
			case StepStatus.NewGame_Step1_WindowMain_Wait:
				if(IsPushedAndroidBackKey())
				{
					// On Android the back key acts as the close sprite and returns to the title.
					OnClickStepCommon("Sprite_Close");
				}
				break;
			// Slide-left disables input at once and hands over to step 2 after the animation ends.
			case StepStatus.NewGame_Step1_WindowMain_SlideLeft:
				_AnimatorStep1.Play("Window_Step_Fadeout_toLeft");
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep1, false);
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_Out);
				break;
			case StepStatus.NewGame_Step1_WindowMain_Out:
				if (Utility.AnimatorIsPlaying(_AnimatorStep1, "Window_Step_Fadeout_toLeft"))
					break;
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_Setup);
				break;
			// Closing step 1 fades both the window and the mask out. After the animation, the
			// first-start buttons and recommend button are enabled again.
			case StepStatus.NewGame_Step1_WindowMain_Setdown:
				_AnimatorStep1.Play("Window_Step_out");
				_animatorMaskCommon.Play("Mask_out");
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep1, false);
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_FadeOut);
				break;
			case StepStatus.NewGame_Step1_WindowMain_FadeOut:
				if (Utility.AnimatorIsPlaying(_AnimatorStep1, "Window_Step_out"))
					break;
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupFirst, true);
				Utility.SetBoxColliderEnableChildrenAll(_buttonRecommend.gameObject, true);
				SetNextStep(StepStatus.Main_Wait);
				break;

			// The normal entry slides in from the right after step 1. The _Resumption variant
			// below opens directly from the title with the mask, for users resuming an unfinished
			// registration.
			case StepStatus.NewGame_Step2_WindowMain_Setup:
				_AnimatorStep2.Play("Window_Step_Fadein_fromRight");
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_In);
				break;

			case StepStatus.NewGame_Step2_WindowMain_Setup_Resumption:
				_animatorMaskCommon.Play("Mask_in");
				_AnimatorStep2.Play("Window_Step_in");
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_In);
				break;

			case StepStatus.NewGame_Step2_WindowMain_In:
				// Either animation can be playing, depending on which setup step started it.
				if (Utility.AnimatorIsPlaying(_AnimatorStep2, "Window_Step_Fadein_fromRight") ||
					Utility.AnimatorIsPlaying(_AnimatorStep2, "Window_Step_in"))
					break;
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep2, true);
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_Wait);
				break;
			// Idle. OnClickStepCommon moves on to the birth confirmation.
			case StepStatus.NewGame_Step2_WindowMain_Wait:
				break;
			case StepStatus.NewGame_Step2_WindowMain_SlideLeft:
				_AnimatorStep2.Play("Window_Step_Fadeout_toLeft");
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep2, false);
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_Out);
				break;
			case StepStatus.NewGame_Step2_WindowMain_Out:
				if (Utility.AnimatorIsPlaying(_AnimatorStep2, "Window_Step_Fadeout_toLeft"))
					break;
				SetNextStep(StepStatus.NewGame_Step3_WindowMain_Setup);
				break;

			case StepStatus.NewGame_Step3_WindowMain_Setup:
				// Updates the OK/OFF pair before the window appears, so a resumed name shows the
				// right button.
				UpdateStep3OKButton();
				_AnimatorStep3.Play("Window_Step_Fadein_fromRight");
				SetNextStep(StepStatus.NewGame_Step3_WindowMain_In);
				break;
			case StepStatus.NewGame_Step3_WindowMain_Setup_Resumption:
				UpdateStep3OKButton();
				_animatorMaskCommon.Play("Mask_in");
				_AnimatorStep3.Play("Window_Step_in");
				SetNextStep(StepStatus.NewGame_Step3_WindowMain_In);
				break;
			case StepStatus.NewGame_Step3_WindowMain_In:
				if (Utility.AnimatorIsPlaying(_AnimatorStep3, "Window_Step_Fadein_fromRight") ||
					Utility.AnimatorIsPlaying(_AnimatorStep3, "Window_Step_in"))
					break;
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep3, true);
				SetNextStep(StepStatus.NewGame_Step3_WindowMain_Wait);
				break;
			case StepStatus.NewGame_Step3_WindowMain_Wait:
				// Detects changes in input focus. Losing focus plays the down animation and trims
				// the name to the maximum length. For example, with a maximum of 8, a 10-character
				// name keeps its first 8 characters.
				if (!_isInputNow)
				{
					if (_inputStep3Name.isSelected)
					{
						_isInputNow = true;
						_AnimatorStep3.Play("Window_Step_input_up");
					}
				}
				else
				{
					if (!_inputStep3Name.isSelected)
					{
						_isInputNow = false;
						_AnimatorStep3.Play("Window_Step_input_down");

						if(_labelStep3Name.text.Length > Defines.PlayerNameLengthMax)
						{
							_labelStep3Name.text	= _labelStep3Name.text.Substring(0, Defines.PlayerNameLengthMax);
						}
					}
				}

				// Runs every frame, so the OK button follows the text as it is typed.
				UpdateStep3OKButton();
				break;
			case StepStatus.NewGame_Step3_WindowMain_Setdown:
				// Held here until the asset download setup finishes, because IsNeedDownload is
				// read below.
				if (!_assetDownload.IsSetuped()) {
					break;
				}
				_AnimatorStep3.Play("Window_Step_out");
				_animatorMaskCommon.Play("Mask_out");
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectStep3, false);
				// The player is now registered, so the ID label is filled the same way as in
				// Start.
				ulong id = BackupData.GetUserInfo().GetPlayerID() % 1000000000;
				_labelUserID.text = string.Format(_programTextScene.GetText(6), id.ToString("D9"));

				//DL確認ウィンドウが出ないように
				if (!_assetDownload.IsNeedDownload())
				{
					_gameObjectFirstPlay.SetActive(false);
					_gameObjectContinuePlay.SetActive(true);
				}

				SetNextStep(StepStatus.NewGame_Step3_WindowMain_FadeOut);
				break;
			case StepStatus.NewGame_Step3_WindowMain_FadeOut:
				if (Utility.AnimatorIsPlaying(_AnimatorStep3, "Window_Step_out"))
					break;
				SetNextStep(StepStatus.NewGame_BackupRestore_Wait);
				break;

			// Advances the restore one frame at a time. If the full restore fails, one
			// character-only restore is tried. When that one ends, the flow proceeds whatever the
			// result.
			case StepStatus.NewGame_BackupRestore_Wait:
				//復元処理がおわんのを待つ
				_restoreBackup.Update();
				if (!_restoreBackup.isEnd())
					break;

				//複合しなかった場合はキャラだけ復活させることを試みる
				if (!_restoreBackup.isSuccess() && !_isRestoreCharaOnly)
				{
					_isRestoreCharaOnly = true;
					_restoreBackup.Start(new RestoreBackup.Section[] { RestoreBackup.Section.Chara });
				}
				else
				{
					SetNextStep(StepStatus.NewGame_BackupRestore_NW_SetTutorialProgress);
					break;
				}
				break;

			// After restore, the download confirmation appears only for a first start that needs
			// files. Users who have played before go straight to notification registration.
			case StepStatus.NewGame_BackupRestore_CheckNeedAssetDL:
				if (_assetDownload.IsSetuped())
				{
					if (_assetDownload.IsNeedDownload())
					{
						if (_isFirstStart)
						{
							SetNextStep(StepStatus.DLAsset_Check);
						}
						else
						{
							//１回でも遊んだことがある奴はDL確認をださないように
							SetNextStep(StepStatus.RegisterNotification);
						}
					}
					else
					{
						SetNextStep(StepStatus.RegisterNotification);
					}
				}
				break;
			}
		}

		/// <summary>
		/// An empty name shows the OFF button. One or more characters show the OK button.
		/// </summary>
		private void UpdateStep3OKButton()
		{
			if (_labelStep3Name.text.Length > 0)
			{
				_buttonStep3OK.gameObject.SetActive(true);
				_buttonStep3OFF.gameObject.SetActive(false);
			}
			else
			{
				_buttonStep3OK.gameObject.SetActive(false);
				_buttonStep3OFF.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Only records the request. If it is called several times before the next Update, the last
		/// call wins.
		/// </summary>
		void SetNextStep(StepStatus next)
		{
			_stepNext = next;
		}

		/// <summary>
		/// Starts loading the dynamic asset bundles, selects the tips loading layout, then requests
		/// the scene change. The layout must be set before ChangeScene.
		/// </summary>
		void ChangeScene(string scene)
		{
			Game.Utility.DynamicInitializeAssetBundleLoad.LoadAssetBundles();
			
			// シーンの移動
			SceneManager.GetInstance().SetNextLoadingTypeTIPS();	// 読み込みレイアウトはTipsで.
			SceneManager.GetInstance().ChangeScene(scene);
		}

		/// <summary>
		/// Commits _stepNext and runs that step's one-time entry action. Steps without a case here
		/// have only per-frame work in Update, or none.
		/// </summary>
		public void GoNextStep()
		{
			_stepNow = _stepNext;
						
			switch(_stepNow)
			{
			// Notification registration is requested only at SetupAssetBundle progress or later.
			// The buttons stay disabled until the Update case sees the plugin finish.
			case StepStatus.RegisterNotification:
				//最初だけ通知登録をかける
				if(Backup.BackupData.userInfo.GetTutorialProgress() >= MinoType.TutorialProgress.SetupAssetBundle)
				{
					Game.Utility.Plugin.RegisterNotification();

					//停止しておく
					Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupFirst, false);
					Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupContinue, false);
					Utility.SetBoxColliderEnableChildrenAll(_buttonRecommend.gameObject, false);
				}
				break;

			case StepStatus.EndApplication_Check:
				// Quit prompt using common texts 0 and 1. WindowCloseReaction quits on button 0.
				WindowCommon window = _windowManager.ShowWindow((int)WindowType.Commmon) as WindowCommon;
				window.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, _programTextWindowCommon.GetText(0), _programTextWindowCommon.GetText(1));
				break;

			case StepStatus.DLAsset_Check:
				// Fades the mask in only if it is hidden or fading out, so a mask already shown is
				// not replayed.
				if (Utility.AnimatorIsStatus(_animatorMaskCommon, "Mask_hidden") ||
					Utility.AnimatorIsStatus(_animatorMaskCommon, "Mask_out"))
				{
					_animatorMaskCommon.Play("Mask_in");
				}

				// The size M window shows the first-download or update layout, with the total
				// download size.
				WindowTitleCommonM window2 = _windowManager.ShowWindow((int)WindowType.SizeM) as WindowTitleCommonM;
				if (window2)
				{
					if (_assetDownload.GetDLType() == AssetDownLoad.DLType.First)
					{
						window2.SetWindowType(WindowTitleCommonM.MethodType.Menu_First, _animatorMaskCommon);
					}
					else
					{
						window2.SetWindowType(WindowTitleCommonM.MethodType.Menu_Update, _animatorMaskCommon);
					}
					window2.SetProgramText(_programTextScene);
					window2.SetDLFileSizeTotal(_assetDownload.GetTotalDownloadSize());
				}
				break;

			// Storage error with an OK button. Closing it returns to DLAsset_Check, so the user
			// can retry after freeing space.
			case StepStatus.DLAsset_StorageError:
				WindowErrorCommon window3 = (WindowErrorCommon)_windowManager.ShowWindow((int)WindowType.ErrorCommon);
				window3.SetWindowParamater(_programTextWindowErrorCommon.GetText(0), _programTextWindowErrorCommon.GetText(1), WindowErrorCommon.WindowType.OK);
				break;

			// Start-up request chain: harvest ingredient list, then restaurant data, then the end
			// callback moves to Start_LoadAssetBundle, whose coroutine ends in Start_GoNext.
			case StepStatus.Start_NWStart:
				GameNetworkRequestSet.GetHarvestIngredientList(ResponseGetHarvestIngredientListCallback, GameNetworkManager.ConnectingWindowType.Mask, null);
				break;

			case StepStatus.Start_LoadAssetBundle:
				this.StartCoroutine(LoadAtlasAssetBundles());
				break;

			// Closing the download window calls WindowCloseReaction under DLAsset_Loading. The
			// fade callback swaps the layout on a first start.
			case StepStatus.DLAsset_Loading:
				_assetDownload.SetFinishedCallBack(WindowCloseReaction);
				_assetDownload.SetStartFadeoutCallBack(AssetDLWindowFadeoutReaction);
				_assetDownload.StartDownload();
				break;

			case StepStatus.Continue_WindowBridge:
				WindowTitleCommonL window4 = _windowManager.ShowWindow((int)WindowType.SizeL) as WindowTitleCommonL;
				if (window4)
				{
					// Opens the large bridge window. Its close result is checked against the
					// user's bridge registration flag in WindowCloseReaction.
					window4.SetWindowType(WindowTitleCommonL.MethodType.DALTALORBridge, _animatorMaskCommon);
				}
				break;

			case StepStatus.Continue_WindowCheck:
				WindowTitleCommonS window5 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window5)
				{
					window5.SetWindowType(WindowTitleCommonS.MethodType.Copy, _animatorMaskSteps);
				}
				break;

			case StepStatus.NewGame_Step1_WindowDetail:
				WindowTitleCommonL window6 = _windowManager.ShowWindow((int)WindowType.SizeL) as WindowTitleCommonL;
				if (window6)
				{
					// The detail and disagreement windows use the step mask. Both return to
					// NewGame_Step1_WindowMain_Wait on close.
					window6.SetWindowType(WindowTitleCommonL.MethodType.OneLine, _animatorMaskSteps);
				}
				_animatorMaskSteps.Play("Mask_in");
				break;
			case StepStatus.NewGame_Step1_WindowNo:
				WindowTitleCommonS window7 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window7)
				{
					window7.SetWindowType(WindowTitleCommonS.MethodType.NewGame_Agreement_Error, _animatorMaskSteps);
				}
				_animatorMaskSteps.Play("Mask_in");
				break;

			case StepStatus.NewGame_Step1_WindowMain_NW_EntryUser:
				// ResponseLoginCallback clears the first-start flag and then sends the tutorial
				// progress.
				GameNetworkRequestSet.EntryUser(ResponseLoginCallback, GameNetworkManager.ConnectingWindowType.Mask);
				break;
			// Sends AgeRegistaration progress to the server. When the request ends,
			// EndGameNetworkCallback updates local progress and slides to step 2.
			case StepStatus.NewGame_Step1_WindowMain_NW_SetTutorialProgress:
				RequestUserTutorialProgressUpdate param = new RequestUserTutorialProgressUpdate();
				param.tutorialProgress	= (int)MinoType.TutorialProgress.AgeRegistaration;
				GameNetworkRequestSet.SetTutorialProgress(ResponseIsSuccessCallback, param, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
				break;

			case StepStatus.NewGame_Step2_WindowCheck:
				WindowTitleConfirmationBirth window8 = _windowManager.ShowWindow((int)WindowType.ConfirmationBirth) as WindowTitleConfirmationBirth;
				// The confirmation window receives the current label texts, including the
				// placeholder texts if nothing was entered.
				window8.SetBirthDay(_labelStep2Year.text, _labelStep2Month.text, _animatorMaskSteps);
				_animatorMaskSteps.Play("Mask_in");
				break;
			case StepStatus.NewGame_Step2_WindowError:
				WindowTitleCommonS window9 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window9)
				{
					window9.SetWindowType(WindowTitleCommonS.MethodType.Birth_Error, _animatorMaskSteps);
				}
				break;
			case StepStatus.NewGame_Step2_WindowCompleted:
				WindowTitleCommonS window10 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window10)
				{
					//ケータイ回線経由なら1回押させる
					if (PlayData.MenuData.userPropertyInfo.IsKeds())
					{
						window10.SetWindowType(WindowTitleCommonS.MethodType.Birth_Complete, null);
					}
					else
					{
						window10.SetWindowType(WindowTitleCommonS.MethodType.Birth_Complete, _animatorMaskSteps);
					}
				}
				break;
			case StepStatus.NewGame_Step2_WindowKidsSupport:
				WindowTitleCommonS window11 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window11)
				{
					window11.SetWindowType(WindowTitleCommonS.MethodType.Kids, _animatorMaskSteps);
				}
				break;

			case StepStatus.NewGame_Step3_WindowCheck:
				WindowTitleCommonS window12 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				// Passes the name with false. Closing this window returns a button index that
				// selects confirm, re-edit or an error window.
				window12.SetPlayerName(_labelStep3Name.text, false, _animatorMaskSteps); // EditPlayerNameから確認ウィンドウを出すときにはitemtableの参照は不要
				_animatorMaskSteps.Play("Mask_in");
				break;
			case StepStatus.NewGame_Step3_WindowError_OverLength:
				WindowTitleCommonS window13 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window13)
				{
					window13.SetWindowType(WindowTitleCommonS.MethodType.Name_Long_Error, _animatorMaskSteps);
				}
				break;
			case StepStatus.NewGame_Step3_WindowError_NGCode:
				// The name rejection window needs no extra parameters.
				_windowManager.ShowWindow((int)WindowType.ErrorNameNG);
				break;

			// Entering the restore always starts with a full restore and clears the character-only
			// flag. The Update case then drives it.
			case StepStatus.NewGame_BackupRestore_Wait:
				RestoreBackup.Section[] section = { RestoreBackup.Section.All };
				_isRestoreCharaOnly = false;
				_restoreBackup.Start(section);
				break;
			// Sends SetupAssetBundle progress. When the request ends, EndGameNetworkCallback adds
			// AgeRegistaration locally and checks for a download.
			case StepStatus.NewGame_BackupRestore_NW_SetTutorialProgress:
				RequestUserTutorialProgressUpdate param3 = new RequestUserTutorialProgressUpdate();
				param3.tutorialProgress	= (int)MinoType.TutorialProgress.SetupAssetBundle;
				GameNetworkRequestSet.SetTutorialProgress(ResponseIsSuccessCallback, param3, GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
				break;

			case StepStatus.Registration_WindowCheck:
				WindowTitleCommonM window14 = _windowManager.ShowWindow((int)WindowType.SizeM) as WindowTitleCommonM;
				// Shown when the bridge is not registered and the reward has not been received.
				// Button 0 continues to the bridge window.
				if (window14)
				{
					window14.SetWindowType(WindowTitleCommonM.MethodType.TakeOver_Error, _animatorMaskCommon);
				}
				_animatorMaskCommon.Play("Mask_in");
				break;
			case StepStatus.Registration_WindowBridge:
				WindowTitleCommonL window15 = _windowManager.ShowWindow((int)WindowType.SizeL) as WindowTitleCommonL;
				if (window15)
				{
					window15.SetWindowType(WindowTitleCommonL.MethodType.DALTALORBridge_TakeOver, _animatorMaskCommon);
				}
				break;
			case StepStatus.Registration_WindowComplete:
				WindowTitleCommonS window16 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window16)
				{
					window16.SetWindowType(WindowTitleCommonS.MethodType.TakeOver_Complete, _animatorMaskCommon);
				}
				break;

			case StepStatus.Delete_Check:
				WindowTitleCommonL window17 = _windowManager.ShowWindow((int)WindowType.SizeL) as WindowTitleCommonL;
				if (window17)
				{
					window17.SetWindowType(WindowTitleCommonL.MethodType.Delete_Check, _animatorMaskCommon);
				}
				_animatorMaskCommon.Play("Mask_in");
				break;
			case StepStatus.Delete_Deleting:
				// A direct cast throws if the window has another type, unlike the as casts used
				// elsewhere, which give null.
				WindowTitleDeleting window18 = (WindowTitleDeleting)_windowManager.ShowWindow((int)WindowType.Deleting);
				if (window18)
				{
					window18.SetProgramText(_programTextScene);
				}
				break;
			case StepStatus.Delete_Completed:
				WindowTitleCommonS window19 = _windowManager.ShowWindow((int)WindowType.SizeS) as WindowTitleCommonS;
				if (window19)
				{
					window19.SetWindowType(WindowTitleCommonS.MethodType.Delete_Complete, _animatorMaskCommon);
				}
				_animatorMaskCommon.Play("Mask_in");
				break;
			case StepStatus.Recommend_Check:
				_windowManager.ShowWindow((int)WindowType.DALTALORApp);
				break;
			}
		}

		/// <summary>
		/// Download window fade callback. On a first start it swaps in the continue layout as the
		/// window fades. The button index is not read.
		/// </summary>
		public void AssetDLWindowFadeoutReaction(int buttonIndex)
		{
			if(_isFirstStart)
			{
				_gameObjectFirstPlay.SetActive(false);
				_gameObjectContinuePlay.SetActive(true);
			}
		}

		/// <summary>
		/// Shared close handler. The same button index means different things depending on
		/// _stepNow, which still holds the step that opened the window.
		/// </summary>
		public void WindowCloseReaction(int buttonIndex)
		{
			switch (_stepNow)
			{
			case StepStatus.EndApplication_Check:
				// Button 0 quits the application. Any other button returns to the title wait.
				if (buttonIndex == 0)	// AppEnd yes
				{
					UnityEngine.Application.Quit();
				}
				else
				{
					//はい以外は終了ね
					SetNextStep(StepStatus.Main_Wait);
				}
				break;

			case StepStatus.Start_WindowDungeonContinue:
				// Resuming rebuilds the area and dungeon selection from the saved dungeon process,
				// copies each of the Defines.DungeonMissionNum mission flags, and reloads the
				// Solche request backup before changing scene.
				if (buttonIndex == 0)	// 再開
				{
					//ダンジョンデータ
					MenuData.SelectAreaDungeonInfo selectArea = MenuData.GetSelectAreaDungeon();
					selectArea.SetAreaID(BackupData.GetDungeonProcessInfo().floorInfo.areaID.value);
					selectArea.SetDungeonID(BackupData.GetDungeonProcessInfo().floorInfo.dungeonID.value);


					selectArea.UpdateBackgroundTexture();
					MenuData.SetSelectAreaDungeonInfo(selectArea);
					
					//初期化関数がないのでコードで用意
					PlayData.DungeonData.SetAreaID(selectArea.areaID);
					PlayData.DungeonData.SetDungeonID(selectArea.dungeonID);
					
					//ミッション関係(ついでにリストアしちゃう
					for (int i = 0; i < Defines.DungeonMissionNum; i++)
					{
						PlayData.DungeonData.SetMissionClearFlag((uint)i, Backup.BackupData.dungeonProcessInfo.floorInfo.GetMissionClearFlag(i));
					}
					
					//ゾルけ
					PlayData.SolcheRequestData.LoadBackup();
					
					//ゲームオーバーからかどうかで遷移先シーンを変更
					if (!Backup.BackupData.dungeonProcessInfo.gameover)
					{
						ChangeScene("DungeonPlayScene");
					}
					else
					{
						ChangeScene("DungeonResultScene");
					}
					SetNextStep(StepStatus.SceneFadeOut);
				}
				else if (buttonIndex == 1)	// 完全に諦める
				{
					//本当に？
					WindowCommon window = (WindowCommon)_windowManager.ShowWindow((int)WindowType.Commmon);
					window.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, _programTextWindowCommon.GetText(2), _programTextWindowCommon.GetText(4));
					SetNextStep(StepStatus.Start_WindowDungeonGiveup);
				}
				else
				{
					//はい以外は終了ね
					Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupFirst, true);
					Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupContinue, true);
					Utility.SetBoxColliderEnableChildrenAll(_buttonRecommend.gameObject, true);
					SetNextStep(StepStatus.Main_Wait);
				}
				break;

			case StepStatus.Start_WindowDungeonGiveup:
				//DENGEONプロセス消しちゃう
				if (buttonIndex == 0)	// 再開
				{
					BackupData.DungeonProcessInfo info = BackupData.GetDungeonProcessInfo();
					info.progress = false;
					BackupData.SetDungeonProcessInfo(info);
					BackupData.dungeonProcessInfo.Save();
					BackupData.userInfo.SetDungeonErrorCount(0);
					BackupData.userInfo.Save();
					SetNextStep(StepStatus.Start_NWStart);
				}
				else if (buttonIndex == 1)	// 完全に諦める
				{
					// Button 1 restarts the requests without clearing the saved progress, so
					// Start_GoNext finds the dungeon in progress and asks again.
					SetNextStep(StepStatus.Start_NWStart);
				}
				else
				{
					//はい以外は戻してね
					Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupFirst, true);
					Utility.SetBoxColliderEnableChildrenAll(_gameObjectButtonGroupContinue, true);
					Utility.SetBoxColliderEnableChildrenAll(_buttonRecommend.gameObject, true);
					SetNextStep(StepStatus.Main_Wait);
				}
				break;

			case StepStatus.DLAsset_Check:
				// The total download size is cast to int and checked as megabytes of free storage.
				if (StorageChecker.IsAvailableMB((int)_assetDownload.GetTotalDownloadSize()))
				{
					SetNextStep(StepStatus.DLAsset_Loading);
				}
				else
				{
					SetNextStep(StepStatus.DLAsset_StorageError);
				}
				break;

			case StepStatus.DLAsset_StorageError:
				SetNextStep(StepStatus.DLAsset_Check);
				break;

			case StepStatus.DLAsset_Loading:
				// Download finished. Input is restored, the plugin's register-notification state
				// is cleared, and the flow goes through notification registration again.
				Utility.SetBoxColliderEnableChildrenAll(_gameObjectContinuePlay, true);
				Utility.SetBoxColliderEnableChildrenAll(_buttonRecommend.gameObject, true);
				Game.Utility.Plugin.ClearEndRegisterNotification();
				SetNextStep(StepStatus.RegisterNotification);
				break;

			case StepStatus.Continue_WindowBridge:
				// The continue bridge leads to the copy check only when the user property shows
				// the bridge registered.
				if (MenuData.userPropertyInfo._isRegistedBridge)
				{
					SetNextStep(StepStatus.Continue_WindowCheck);
				}
				else
				{
					SetNextStep(StepStatus.Main_Wait);
				}
				break;

			case StepStatus.NewGame_Step1_WindowDetail:
			case StepStatus.NewGame_Step1_WindowNo:
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_Wait);
				break;

			case StepStatus.NewGame_Step2_WindowCheck:
				// Button 0 returns to editing. Buttons 1 and 2 both complete the birth step. Any
				// other index shows the birth error.
				if (buttonIndex == 0)
				{
					SetNextStep(StepStatus.NewGame_Step2_WindowMain_Wait);
				}
				else if (buttonIndex == 2)
				{
					//誕生日は聞かないっぽいので今から一年前
					SetNextStep(StepStatus.NewGame_Step2_WindowCompleted);
				}
				else if (buttonIndex == 1)
				{
					SetNextStep(StepStatus.NewGame_Step2_WindowCompleted);
				}
				else
				{
					SetNextStep(StepStatus.NewGame_Step2_WindowError);
				}
				break;
			case StepStatus.NewGame_Step2_WindowError:
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_Wait);
				break;
			case StepStatus.NewGame_Step2_WindowCompleted:
				// Users for whom IsKeds is true see the kids support window before step 2 slides
				// out.
				if (PlayData.MenuData.userPropertyInfo.IsKeds())
				{
					SetNextStep(StepStatus.NewGame_Step2_WindowKidsSupport);
				}
				else
				{
					SetNextStep(StepStatus.NewGame_Step2_WindowMain_SlideLeft);
				}
				break;
			case StepStatus.NewGame_Step2_WindowKidsSupport:
				SetNextStep(StepStatus.NewGame_Step2_WindowMain_SlideLeft);
				break;

			case StepStatus.NewGame_Step3_WindowCheck:
				// 0 confirms the name, 1 and 5 return to editing, 3 and 4 open the length and
				// rejected-name errors. Any other index leaves the step unchanged.
				switch (buttonIndex)
				{
				case 0:
					SetNextStep(StepStatus.NewGame_Step3_WindowMain_Setdown);
					break;
				case 1:
					SetNextStep(StepStatus.NewGame_Step3_WindowMain_Wait);
					break;
				case 3:
					SetNextStep(StepStatus.NewGame_Step3_WindowError_OverLength);
					break;
				case 4:
					SetNextStep(StepStatus.NewGame_Step3_WindowError_NGCode);
					break;
				case 5:
					SetNextStep(StepStatus.NewGame_Step3_WindowMain_Wait);
					break;
				}
				break;

			case StepStatus.NewGame_Step3_WindowError_OverLength:
			case StepStatus.NewGame_Step3_WindowError_NGCode:
				SetNextStep(StepStatus.NewGame_Step3_WindowMain_Wait);
				break;

			case StepStatus.Registration_WindowCheck:
				if (buttonIndex == 0)
				{
					SetNextStep(StepStatus.Registration_WindowBridge);
				}
				else
				{
					SetNextStep(StepStatus.Main_Wait);
				}
				break;
			case StepStatus.Registration_WindowBridge:
				// Only index 6 counts as finishing the bridge take-over and shows the completion
				// window. Everything else returns to the title.
				if (buttonIndex == 6)		//ウィンドウ終了ボタンが押されたら
				{
					SetNextStep(StepStatus.Registration_WindowComplete);
				}
				else
				{
					SetNextStep(StepStatus.Main_Wait);
				}
				break;
			case StepStatus.Registration_WindowComplete:
				SetNextStep(StepStatus.Main_Wait);
				break;

			case StepStatus.Delete_Check:
				// Button 0 starts deletion. Closing the deleting window moves to the completion
				// window.
				if (buttonIndex == 0)
				{
					SetNextStep(StepStatus.Delete_Deleting);
				}
				else
				{
					SetNextStep(StepStatus.Main_Wait);
				}
				break;
			case StepStatus.Delete_Deleting:
				SetNextStep(StepStatus.Delete_Completed);
				break;
			case StepStatus.Delete_Completed:
				break;

			case StepStatus.Recommend_Check:
				// Button 0 opens the external recommendation page in the browser. Every button
				// then returns to Main_Wait.
				if (buttonIndex == 0)
				{
					UnityEngine.Application.OpenURL("http://portal.example/?utm_source=title&utm_medium=app");
				}
				SetNextStep(StepStatus.Main_Wait);
				break;

			}
		}

		/// <summary>
		/// Handler for buttons inside the step windows. It acts only in the three _Wait steps, so
		/// clicks during animations or other steps are ignored.
		/// </summary>
		public void OnClickStepCommon(string buttonName)
		{
			switch (_stepNow)
			{
			case StepStatus.NewGame_Step1_WindowMain_Wait:
				switch (buttonName)
				{
				case "Btn_Disagree":
					SetNextStep(StepStatus.NewGame_Step1_WindowNo);
					break;
				case "Sprite_Close":
					SetNextStep(StepStatus.NewGame_Step1_WindowMain_Setdown);
					break;
				case "Btn_Service":
					SetNextStep(StepStatus.NewGame_Step1_WindowDetail);
					break;
				// Any button name not listed, including the agree button, registers the user.
				default:
					SetNextStep(StepStatus.NewGame_Step1_WindowMain_NW_EntryUser);
					break;
				}
				break;
			case StepStatus.NewGame_Step2_WindowMain_Wait:
				SetNextStep(StepStatus.NewGame_Step2_WindowCheck);
				break;
			case StepStatus.NewGame_Step3_WindowMain_Wait:
				SetNextStep(StepStatus.NewGame_Step3_WindowCheck);
				break;
			}	
		}

		//開始前の取ってくる
		void ResponseGetHarvestIngredientListCallback(Game.GameNetworkCommand.ResponseUserIngredientHarvestUpdate ingredientList)
		{
			// Second link of the start-up chain. The restaurant end callback, not the data
			// callback, advances the step.
			GameNetworkRequestSet.GetRestaurantData(ResponseGetRestaurantEarningsCallback, GameNetworkManager.ConnectingWindowType.Mask, ResponseGetRestaurantEarningsEndCallback);
		}
		
		void ResponseGetRestaurantEarningsCallback(Game.GameNetworkCommand.ResponseUserRestaurantUpdate resutaurantData)
		{
		}

		/// <summary>
		/// Called when the restaurant request ends, and starts the atlas loading step.
		/// </summary>
		void ResponseGetRestaurantEarningsEndCallback()
		{
			SetNextStep(StepStatus.Start_LoadAssetBundle);
		}

		/// <summary>
		/// Clears the stored first-start flag, then sends the step 1 tutorial progress.
		/// </summary>
		public void ResponseLoginCallback(GameNetworkManager.LoginStatus status)
		{
			PlayData.MenuData.LoginStatusInfo loginStatus = PlayData.MenuData.GetLoginStatusInfo();
			loginStatus.firstStartFlag = false;
			PlayData.MenuData.SetLoginStatusInfo(loginStatus);
			
			SetNextStep(StepStatus.NewGame_Step1_WindowMain_NW_SetTutorialProgress);
		}

		public void ResponseIsSuccessCallback(bool success)
		{

		}

		// （追加）各リクエスト終了検知
		public void EndGameNetworkCallback()
		{
			// Runs when a request ends, and decides from _stepNow which request it was.
			switch (_stepNow)
			{
			case StepStatus.Start_NW_TutorialProgress:
				switch(Backup.BackupData.userInfo.GetTutorialProgress())
				{
				// The restore-data progress reply moves local progress to TitleStart and restarts
				// the start-up requests, which return to Start_GoNext with the new value.
				case MinoType.TutorialProgress.RestoreSaveData:
					BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.TitleStart);
					BackupData.userInfo.Save();
					SetNextStep(StepStatus.Start_NWStart);
					break;
				// The gacha branch saves GetGatchaCharaTime, then marks the First tutorial as
				// ended and sends the end flags, as in the PlayGatha case.
				case MinoType.TutorialProgress.SendDungeonResult:
				case MinoType.TutorialProgress.GetGathaList:
					//ここにきたということはフラグが切れていないので終わらせる。
					BackupData.userInfo.SetTutorialProgress(MinoType.TutorialProgress.GetGatchaCharaTime);
					BackupData.userInfo.Save();
					
					//色々進行度更新
					BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.First, true);
					RequestUserTutorialEndflagUpdate param = new RequestUserTutorialEndflagUpdate();
					param.tutorialEndFlag	= Backup.BackupData.userInfo.GetTutorialEndBitFlag();
					GameNetworkRequestSet.UpdateTutorialEndflag(UpdateTutorialEndflagCallback, param, GameNetworkManager.ConnectingWindowType.Mask, null);
					SetNextStep(StepStatus.Start_NW_TutorialEnd);
					break;
				}
				break;
			case StepStatus.NewGame_Step1_WindowMain_NW_SetTutorialProgress:

				// The agreement is added to the local progress and saved before the step 2 slide
				// begins; the birth month and the name each add one more.
				BackupData.userInfo.AddTutorialProgress(MinoType.TutorialProgress.Agreement);
				BackupData.userInfo.Save();
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_SlideLeft);

				break;

			case StepStatus.NewGame_BackupRestore_NW_SetTutorialProgress:
				// Backup restore done on the server side. Age registration is added to local
				// progress before the download check.
				BackupData.userInfo.AddTutorialProgress(MinoType.TutorialProgress.AgeRegistaration);
				BackupData.userInfo.Save();
				SetNextStep(StepStatus.NewGame_BackupRestore_CheckNeedAssetDL);
				break;
			}
		}

		//色々現在位置更新で起こること
		public void UpdateTutorialEndflagCallback(bool success)
		{
			//進行度更新
			BackupData.userInfo.Save();
			
			//通知系。起こそうとしても無視される予定
			Game.Utility.Plugin.RemoveLocalNotification(MinoType.LocalNotificationType.UnPlayedGacha);
			// Clears the unplayed-gacha notification and schedules the party and new-dungeon
			// reminders. The start-up chain is then run again.
			Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnFormedParty);
			Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnStartedNewDungeon);
			
			//ネット操作が終わると動くね
			SetNextStep(StepStatus.Start_NWStart);
		}
		
		public void ResponseSetTutorialProgressIsSuccessCallback(bool success)
		{
			
		}

		/// <summary>
		/// Blocks all title input, then begins the start flow with the download setup check.
		/// </summary>
		public void OnClickButtonStart()
		{
			Utility.SetBoxColliderEnableChildrenAll(this.gameObject, false);
			SetNextStep(StepStatus.Start_DLAssetSetuping);
		}

		/// <summary>
		/// Resumes the registration page that matches saved progress. Agreement without a birth
		/// month opens step 2. Agreement with a birth month, or AgeRegistaration, opens step 3.
		/// Anything else starts at step 1.
		/// </summary>
		public void OnClickButtonNewGame()
		{
			Utility.SetBoxColliderEnableChildrenAll(this.gameObject, false);
			
			//続けて遊ぶスタートの場合は前回途中で切れてる可能性があるので、途中ページから開始
			switch(BackupData.userInfo.GetTutorialProgress())
			{
			case MinoType.TutorialProgress.Agreement:
				// Compared with string.Empty, so only an empty string counts as no birth month.
				if (PlayData.MenuData.userPropertyInfo.birthYearMonth == string.Empty)
				{
					SetNextStep(StepStatus.NewGame_Step2_WindowMain_Setup_Resumption);
				}
				else
				{
					SetNextStep(StepStatus.NewGame_Step3_WindowMain_Setup_Resumption);
				}
				break;

			case MinoType.TutorialProgress.AgeRegistaration:
				SetNextStep(StepStatus.NewGame_Step3_WindowMain_Setup_Resumption);
				break;
				
			case MinoType.TutorialProgress.GameStart:
			default:
				SetNextStep(StepStatus.NewGame_Step1_WindowMain_Setup);
				break;
			}
		}

		public void OnClickButtonContinue()
		{
			SetNextStep(StepStatus.Continue_WindowBridge);
		}
		
		public void OnClickButtonRecommend()
		{
			SetNextStep(StepStatus.Recommend_Check);
		}

		/// <summary>
		/// A user with no bridge and no received reward is first asked to register. Otherwise the
		/// bridge take-over window opens directly.
		/// </summary>
		public void OnClickButtonTakeOver()
		{
			_isRegistedBridge	= PlayData.MenuData.userPropertyInfo._isRegistedBridge;
			
			//ブリッジかつ引き継ぎ登録されてないならば
			if (!_isRegistedBridge && !BackupData.userInfo.IsReceivedRegistBridgeReward())
			{
				SetNextStep(StepStatus.Registration_WindowCheck);
			}
			else
			{
				SetNextStep(StepStatus.Registration_WindowBridge);
			}
		}
		
		public void OnClickButtonDelete()
		{
			SetNextStep(StepStatus.Delete_Check);
		}
		
		public void OnClickButtonMovie()
		{
			//復活ムービーから帰ってくるために値だけ更新しておく
			MenuData.LoginStatusInfo	loginStatus	= MenuData.GetLoginStatusInfo();
			// Sets a flag in the login status before loading the movie scene, so the title knows
			// the player is returning from the movie.
			loginStatus.isMovieReturnTitle		= true;
			MenuData.SetLoginStatusInfo(loginStatus);

			//ムービーシーンへ
			SceneManager.GetInstance().LoadNewScene("MovieScene");
		}
	
		/// <summary>
		/// Treats Escape on Android as the back key. It returns false on other platforms, and
		/// whenever the window manager reports an open window.
		/// </summary>
		public bool IsPushedAndroidBackKey()
		{
			if(Application.platform != RuntimePlatform.Android )
				return false;
			
			if (!Input.GetKeyDown(KeyCode.Escape))
				return false;
			
			//ウィンドウが空いてる場合はFALSE
			if (_windowManager.IsCloseWindow() == false)
				return false;
			
			return true;
		}

		/// <summary>
		/// Loads each atlas bundle in turn, waiting frame by frame until it is loaded or reports an
		/// error. It then moves to Start_GoNext.
		/// </summary>
		IEnumerator LoadAtlasAssetBundles()
		{
			// Waits one frame before checking the first bundle.
			yield return null;

			string[] loadResource = { "assets/resources/atlas/food", 
									  "assets/resources/atlas/foodicon", 
									  "assets/resources/atlas/ingredient",
									  "assets/resources/atlas/charaface", 
									  "assets/resources/atlas/charafaces", 
									  "assets/resources/atlas/equipment", 
									  "assets/resources/atlas/cookingware",
									  "assets/resources/atlas/dish" };

			foreach (string res in loadResource) {
				string errorTxt = null;
				
				//ロード済みなら逐次処理に移る
				if (Evlalin.AssetBundleManager.GetLoadedAssetBundle(res, out errorTxt) != null)
				{
					// A bundle already loaded is skipped without waiting.
					continue;
				}
				
				AssetBundleManager.StartLoadingAssetBundle(res);
				yield return null;
				while (true)
				{
					//ロードが終わるまで者たち
					if (Evlalin.AssetBundleManager.GetLoadedAssetBundle(res, out errorTxt) == null && errorTxt == null)
					{
						// No bundle and no error means it is still loading, so the coroutine
						// yields and checks again next frame.
						yield return null;
						continue;
					}
					//エラーがある場合は確認
					else if (errorTxt != null)
					{
						// An error only asserts, and the loop moves on to the next bundle.
						Evlalin.Debug.Assert(false, errorTxt);
					}
					break;
				}
			}

			//ロード機能は旧バージョンを動かしつつ数日保留しておく予定なのでここは残すぜ
			Game.Utility.Asset.ShowLoadingAssetBundleAllDetaile();

			// Requested only after every bundle is loaded or has failed.
			SetNextStep(StepStatus.Start_GoNext);
		}

		void TitleCallPlay()
		{
			// Random.Range with int arguments excludes the upper bound, so values run from 0 to
			// 999. Of these, 334 give remainder 0 and 333 each give 1 and 2, so the three calls
			// are close to equally likely.
			int random = UnityEngine.Random.Range(0, 1000);
			if(random % 3 == 0)
			{
				SoundManager.PlaySETitleCall("SE_TITLE_CALL_01");
			}
			else if(random % 3 == 1)
			{
				SoundManager.PlaySETitleCall("SE_TITLE_CALL_02");
			}
			else
			{
				SoundManager.PlaySETitleCall("SE_TITLE_CALL_03");
			}
		}
		
		void OnGUI()
		{

		}
	}
}
