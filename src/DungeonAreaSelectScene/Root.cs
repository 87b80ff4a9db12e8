/*
 * Drives the dungeon area select screen. Awake requests the user's area list, and
 * ResponseGetAreaListCallback stores it and moves _stepStatus to Initialize_ObjectSetting, so the
 * next Update runs SettingObjects. SettingObjects walks the area icons from the normal or hard
 * start area and marks each one newly opened, open or closed. It then sizes the scroll panels,
 * picks the area to focus and chooses the next step: an open animation, a tutorial, or Main.
 * Update is a state machine on _stepStatus that waits on fades, open animations and the
 * mode-change mask before returning to Main. Button and drag handlers either scroll between points
 * or record the selection in PlayData and load the next scene.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;

namespace DungeonAreaSelectScene
{
	public class Root : RootMenuSceneRoot
	{
		/// <summary>
		/// Up to this many open areas, SettingObjects pins the scroll at offset 0 instead of
		/// focusing an area.
		/// </summary>
		private const int noScrollArea = 2;

		/// <summary>
		/// Phases of Update. SettingObjects, the network callbacks and the button handlers jump
		/// between them, and Update only advances the phases it has a case for.
		/// </summary>
		private enum StepStatus
		{
			Network_Wait,
			Initialize_ObjectSetting,
			Tutorial_Setup,
			Tutorial_FadeIn,
			Tutorial_SendProgress,
			Open_FadeIn,
			Open_OpenAreaIcon,
			Main,
			ChangeMode_Start,
			ChangeMode_Fadeout,
			ChangeMode_Fadein,
			ChangeMode_OpenFadeIn,
			ChangeMode_OpenAreaIcon,
			Fadeout
		};

		/// <summary>
		/// Display state passed to each AreaIcon; SettingObjects assigns Close, NewOpen or Open.
		/// </summary>
		public enum AreaStatus
		{
			Close,
			NewOpen,
			Open,
			CloseAndDisplayArea2
		};

		/// <summary>
		/// Badge for an area icon. SettingObjects picks the strongest flag the area has, in the
		/// order MASTER, CLEAR, NEW.
		/// </summary>
		public enum AreaMark
		{
			NONE,
			NEW,
			CLEAR,
			MASTER
		};

		public UICamera _cameraRoot = default(UICamera);
		public UIScrollView _scrollView = default(UIScrollView);
		public UIPanel _panelScrollPanel = default(UIPanel);
		public UIPanel _panelAreaPanel = default(UIPanel);
		public UIPanel _panelScrollView = default(UIPanel);
		public BoxCollider _boxColliderScrollView = default(BoxCollider);
		public AreaIcon[] _gameObjectAreaIcons = default(AreaIcon[]);
		public GameObject _gameObjectCloud = default(GameObject);
		public GameObject[] _gameObjectTweenClouds = default(GameObject[]);
		public UICenterOnChild _centerOnChild = default(UICenterOnChild);
		public GameObject[] _scrollPoints = default(GameObject[]);
		public UIButton _buttonCursorUp = default(UIButton);
		public BoxCollider _boxColliderCursorUp = default(BoxCollider);
		public GameObject _gameObjectCursorUpSprite = default(GameObject);
		public UIButton _buttonCursorDown = default(UIButton);
		public BoxCollider _boxColliderCursorDown = default(BoxCollider);
		public GameObject _gameObjectCursorDownSprite = default(GameObject);

		public GameObject _gameObjectEventButton = default(GameObject);
		public GameObject _gameObjectCallengeButton = default(GameObject);
		public UISprite _spriteDailyButton = default(UISprite);
		public GameObject[] _gameObjectButtonModeChanges = default(GameObject[]);
		public Animator _animatorMask = default(Animator);
		public BoxCollider _colliderMaskBarrier = default(BoxCollider);
		public Tutorial _tutorialContloller = default(Tutorial);
		public EventBanner _eventBanner = default(EventBanner);
		/// <summary>
		/// Cloud tweens, which SettingObjects rebuilds and plays only while some area is still
		/// closed.
		/// </summary>
		Evlalin.BundleTween[] _bundleTweenClouds = default(Evlalin.BundleTween[]);

		/// <summary>
		/// _floatScrollHitArea is the slack the cursor buttons use to skip a scroll point the view
		/// already sits on. _floatCursorEndMargin is how close the offset must be to either end
		/// before that end's cursor hides.
		/// </summary>
		public float _floatScrollHitArea = 50.0f;
		public float _floatCursorEndMargin = 10.0f;

		/// <summary>
		/// SettingObjects replaces this with the area icon count. The area loop and the focus
		/// lookup use it as their bound.
		/// </summary>
		int _areaMax = 13;

		/// <summary>
		/// Both flags are set once in Awake from the event table. SettingObjects reads them to
		/// decide what decorates the second and fourth area icons.
		/// </summary>
		bool _isAvailEventGetGem;
		bool _isAvailEventCollaboWorking;


		public GameObject _rootGameObjectEventGetGem;
		public GameObject _gameObjectSilhouetteEventGetGem;

		public GameObject _gameObjectCampaignChallengeDungeon;



		public GameObject _gameObjectEffectButtonChallengeDungeon01;
		public GameObject _gameObjectEffectButtonChallengeDungeon02;



		/// <summary>
		/// Serializable so the sprites can be assigned in the inspector. SettingObjects toggles
		/// them on the second area icon while the collaboration event runs.
		/// </summary>
		[Serializable]
		public struct CollaboWorkingArea2
		{
			public UISprite spriteSilhouette;
			public UISprite spriteBalloonGet;
			public UISprite spriteBalloonCampaign;
			public UISprite spriteIconCharacter;
		}

		public CollaboWorkingArea2 _collaboWorkingArea2Infoes;

		public GameObject _rootCollaboWorkingArea4Close;
		public GameObject _rootCollaboWorkingArea4Open;


		/// <summary>
		/// Pairs a daily button sprite with its area ID; the static helpers map a weekday to an
		/// index in TableDailyDungeones.
		/// </summary>
		private struct DailyDungeonInfo
		{
			public string spriteName;
			public uint areaID;
			public DailyDungeonInfo(string spriteName, uint areaID)
			{
				this.spriteName = spriteName;
				this.areaID = areaID;
			}

			/// <summary>
			/// Treats WeekType values as starting at 1, so WeekType 1 gives index 0.
			/// </summary>
			public static int ConvertToReferIndexFromMinoType(MinoType.WeekType enumType)
			{
				return (int)enumType - 1;
			}

			public static int ConvertToReferIndexFromSystemDayOfWeek(DayOfWeek dayOfWeek)
			{
				MinoType.WeekType weekTypeEnum = ConvertToMinoTypeFromSystemDayOfWeek(dayOfWeek);
				return ConvertToReferIndexFromMinoType(weekTypeEnum);
			}

			/// <summary>
			/// Shifts DayOfWeek up by one, so Sunday (0) becomes WeekType 1.
			/// ConvertToReferIndexFromMinoType turns that back into index 0, which matches the
			/// Sunday-first order of the table.
			/// </summary>
			public static MinoType.WeekType ConvertToMinoTypeFromSystemDayOfWeek(DayOfWeek dayOfWeek)
			{
				return (MinoType.WeekType)((int)dayOfWeek + 1);
			}
		};

		/// <summary>
		/// Ordered Sunday to Saturday, so an index from the converters above selects the entry for
		/// that day.
		/// </summary>
		static DailyDungeonInfo[] TableDailyDungeones = new DailyDungeonInfo[]
		{
			new DailyDungeonInfo("area_select_btn_dungeon_sunday", Table.ConvertID.ToValue("ARA60001")),
			new DailyDungeonInfo("area_select_btn_dungeon_monday", Table.ConvertID.ToValue("ARA60002")),
			new DailyDungeonInfo("area_select_btn_dungeon_tuesday", Table.ConvertID.ToValue("ARA60003")),
			new DailyDungeonInfo("area_select_btn_dungeon_wednesday", Table.ConvertID.ToValue("ARA60004")),
			new DailyDungeonInfo("area_select_btn_dungeon_thursday", Table.ConvertID.ToValue("ARA60005")),
			new DailyDungeonInfo("area_select_btn_dungeon_friday", Table.ConvertID.ToValue("ARA60006")),
			new DailyDungeonInfo("area_select_btn_dungeon_saturday", Table.ConvertID.ToValue("ARA60007")),
		};

		/// <summary>
		/// Entry i is the top anchor used when i + 1 areas are open. Its difference from entry 0 is
		/// the scroll offset that shows area i; for example, focusing index 4 scrolls to 1450 - 667
		/// = 783.
		/// </summary>
		int[] _scrollValues = new int[]
		{
			667,//1
			704,//2
			950,//3
			1200,//4
			1450,//5
			1700,//6
			1950,//7
			2200,//8
			2450,//9
			2700,//10
			2950,//11
			3430,//12
			3600//13
		};

		/// <summary>
		/// Starts by waiting for the area list; Update does nothing until the network response
		/// arrives.
		/// </summary>
		StepStatus _stepStatus = StepStatus.Network_Wait;

		/// <summary>
		/// Makes Main show the date change window only once per scene.
		/// </summary>
		bool _isCheckedDateChange = false;
		bool _enableEvent = false;

		uint _openAreaNum = (uint)0;
		/// <summary>
		/// Index of the icon that opened on this visit; the open-animation steps in Update play
		/// this icon's animation and wait on it.
		/// </summary>
		uint _newOpenAreaIndex = (uint)0;
		/// <summary>
		/// Scrollable height: the scroll panel's clip height minus the view's. Offsets are clamped
		/// to the range 0 to this value.
		/// </summary>
		float _scrollMax = 0;
		uint _nextAreaID;
		/// <summary>
		/// Target clip offset of a cursor-button scroll, or -1 when no such scroll is in progress.
		/// </summary>
		float _AutoScrollPointY;
		bool _isAutoScrollMoving = false;
		PlayData.MenuData.SelectAreaDungeonInfo _selectinfo;

		/// <summary>
		/// Max means no tutorial. Only JudgeTutorialMode changes this value, and nothing resets it.
		/// </summary>
		Tutorial.Mode _tutorialMode = Tutorial.Mode.Max;

		Game.GameNetworkCommand.ResponseUserAreaList _networkAreaList = null;

		/// <summary>
		/// Keeps the tutorial scene from loading twice when SettingObjects runs again after a mode
		/// change.
		/// </summary>
		bool _isLoadedTutorial = false;

		int _indexReferDailyDungeonInfo = 0;



		private bool IsTutorial()
		{
			return _tutorialMode != Tutorial.Mode.Max;
		}

		private bool IsTutorialAnnounceChallengeDungeon()
		{
			return _tutorialMode == Tutorial.Mode.AnnounceChallengeDungeon;
		}

		/// <summary>
		/// Hooks the scroll stop handler, loads the saved selection and starts the area list
		/// request. The rest of setup waits for ResponseGetAreaListCallback, so everything below
		/// only prepares flags and buttons that do not need the list.
		/// </summary>
		protected void Awake()
		{
			base.Awake();

			_scrollView.onStoppedMoving = OnStoppedMovingScrollView;

			_selectinfo = PlayData.MenuData.GetSelectAreaDungeon();

			_stepStatus = StepStatus.Network_Wait;
			GameNetworkRequestSet.GetAreaData(
					  new GameNetworkHandler.ResponseGetAreaListCallback(ResponseGetAreaListCallback)
					, GameNetworkManager.ConnectingWindowType.Mask
					, new GameNetworkManager.EndGameNetworkCallback(EndGameNetworkGetAreaCallback)
				);

			//イベントくれるイベントを表示するかどうか
			//ここから
			if(Table.EventTable.IsOpenEvent(Defines.EventIDGemRewardVer107, GameNetworkManager.GetNowTime()))
			{
				// The gem event shows only while the event is open and at least one of its score
				// rewards is still unclaimed.
				_isAvailEventGetGem = ! PlayData.EventData.IsReachScoreRewardAllAcquired(Defines.EventIDGemRewardVer107);
			}
			else
			{
				_isAvailEventGetGem = false;
			}
			//ここまで


			//コラボイベントを表示するかどうか
			//ここから
			_isAvailEventCollaboWorking = Table.EventTable.IsOpenEvent(Defines.EventIDCollaboVer113Chara1, GameNetworkManager.GetNowTime()) && Table.EventTable.IsOpenEvent(Defines.EventIDCollaboVer113Chara2, GameNetworkManager.GetNowTime());
			//ここまで



			_indexReferDailyDungeonInfo = DailyDungeonInfo.ConvertToReferIndexFromMinoType(GameNetworkManager.GetNowWeekType());
			// The index comes from the network manager's current week type rather than the device
			// clock.
			_spriteDailyButton.spriteName = TableDailyDungeones[_indexReferDailyDungeonInfo].spriteName;
			// Once the daily dungeon has been played, every sibling of the daily sprite under its
			// parent is hidden, while the sprite itself stays visible.
			if(PlayData.MenuData.GetSelectAreaDungeon().IsOncedayDungeonPlay())
			{
				GameObject parentGameObject = _spriteDailyButton.transform.parent.gameObject;
				for(int i = 0; i < parentGameObject.transform.childCount; ++i)
				{
					Transform child = parentGameObject.transform.GetChild(i);
					if(child == null)
					{
						continue;
					}
					if(_spriteDailyButton.transform == child)
					{
						continue;
					}
					child.gameObject.SetActive(false);
				}
			}

			//チャレンジダンジョンに初めて進入するとき
			bool isFirstEntry = Backup.BackupData.rankingInfo.nowScoreChallengeDungeon.value == 0 && Backup.BackupData.GetRankingInfo().IsGroupEntry() == true;

			// Both effects show only on a first challenge dungeon entry, meaning a zero challenge
			// score while the ranking info reports a group entry. Each effect is optional and is
			// skipped when unassigned.
			if(_gameObjectEffectButtonChallengeDungeon01 != null)
			{
				_gameObjectEffectButtonChallengeDungeon01.SetActive(isFirstEntry);
			}

			if(_gameObjectEffectButtonChallengeDungeon02 != null)
			{
				_gameObjectEffectButtonChallengeDungeon02.SetActive(isFirstEntry);
			}
		}

		/// <summary>
		/// Sets _tutorialMode from saved tutorial state and from the area list, so it must run
		/// after the list arrives.
		/// </summary>
		private void JudgeTutorialMode()
		{
			Game.GameNetworkCommand.ResponseUserAreaListAreaData areaDataChangeDungeon = GetAreaDataByAreaID(Defines.AreaIDCharange);
			Evlalin.Debug.Log("[AreaSelect] challenge dungeon area is new = " + (areaDataChangeDungeon != null && areaDataChangeDungeon._newMark));

			// Before the first tutorial ends, the saved progress picks DungeonBefore or
			// DungeonAfter; any other progress value leaves the mode unchanged.
			if( Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.First) == false )
			{
				MinoType.TutorialProgress progress = Backup.BackupData.GetUserInfo().GetTutorialProgress();
				if( progress == MinoType.TutorialProgress.SolcheSelect )
				{
					_tutorialMode = Tutorial.Mode.DungeonBefore;
				}
				if( progress == MinoType.TutorialProgress.SendDungeonResult )
				{
					_tutorialMode = Tutorial.Mode.DungeonAfter;
				}
			}
			else if(areaDataChangeDungeon != null
				 && Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.ChallengeDungeon) == false
				 && Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.DungeonCombo) == true)
			{
				// Without the new mark, the announcement is skipped for good: the tutorial is
				// marked finished and saved.
				if(areaDataChangeDungeon._newMark)
				{
					_tutorialMode = Tutorial.Mode.AnnounceChallengeDungeon;
				}
				else
				{
					Backup.BackupData.GetUserInfo().SetTutorialEnd(MinoType.TutorialType.ChallengeDungeon, true);
					Backup.BackupData.GetUserInfo().Save();
				}
			}

			// The tutorial scene loads only once, even though SettingObjects can call this method
			// again.
			if( IsTutorial() && ! _isLoadedTutorial )
			{
				_tutorialContloller.LoadScene( true, (int)_tutorialMode );
				_isLoadedTutorial = true;
			}

			// Forces the selection to the normal start area and marks both start areas' open
			// animation as played, so this tutorial visit shows no open animation.
			if( _tutorialMode == Tutorial.Mode.DungeonBefore )
			{
				_tutorialContloller.SetCallbackAdvancedStep( AdvancedTutorialStepReaction );
				_selectinfo.SetAreaID(Defines.AreaIDNormalAreaStart);
				_selectinfo.SetDungeonID(Defines.InvalidID);
				_selectinfo.UpdateBackgroundTexture();

				Backup.BackupData.areaInfo.SetIsFinishedOpenAnime(Defines.AreaIDNormalAreaStart, true);
				Backup.BackupData.areaInfo.SetIsFinishedOpenAnime(Defines.AreaIDHardAreaStart, true);
				Backup.BackupData.areaInfo.Save();

				Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.UnStartedDungeon );
			}

			if( _tutorialMode == Tutorial.Mode.DungeonAfter )
			{
				Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.UnPlayedGacha );
			}
		}

		/// <summary>
		/// Builds the screen from the area list and saved data. Update calls it once after the
		/// network response and again on each mode change, and it always ends by setting
		/// _stepStatus.
		/// </summary>
		private void SettingObjects()
		{
			JudgeTutorialMode();

			bool existNewOpen = false;

			uint openAreaIndex = 0;
			uint closeAreaIndex = 0;
			{
				// The saved hard flag picks the start area and which of the two mode buttons is
				// shown.
				bool isMode = Backup.BackupData.userInfo.isHardLastAreaSelect;

				_areaMax = _gameObjectAreaIcons.Length;
				uint areaID;
				if (isMode == false)
				{
					areaID = Defines.AreaIDNormalAreaStart;
					_gameObjectButtonModeChanges[0].SetActive(true);
					_gameObjectButtonModeChanges[1].SetActive(false);
				}
				else
				{
					areaID = Defines.AreaIDHardAreaStart;
					_gameObjectButtonModeChanges[0].SetActive(false);
					_gameObjectButtonModeChanges[1].SetActive(true);
				}

				// Without a valid saved selection, it falls back to the area from saved dungeon
				// progress, then to the mode's start area.
				if (Table.ConvertID.IsValid(_selectinfo.areaID) == false)
				{
					if (Table.ConvertID.IsValid(Backup.BackupData.dungeonProcessInfo.floorInfo.GetAreaID()))
					{
						_selectinfo.SetAreaID(Backup.BackupData.dungeonProcessInfo.floorInfo.GetAreaID());
					}
					else
					{
						_selectinfo.SetAreaID(areaID);
					}
					_selectinfo.SetDungeonID(Defines.InvalidID);
					_selectinfo.UpdateBackgroundTexture();
				}
				

				// areaIDTemp advances only past open areas. After the first closed area, every
				// remaining icon gets that same ID, finds no data again and also stays closed. As
				// a result, _openAreaNum ends as the count of leading open areas.
				uint areaIDTemp = areaID;

				//return area index to set selectinfo.areaID default
				closeAreaIndex = 0;

				//イベントくれるイベントをしているとき
				//2-2クリア前に入っていたら初期化でマスクをかける
				//ここから
				_rootGameObjectEventGetGem.SetActive(false);
				//ここまで

				//コラボイベント用の3-1關係
				//ここから
				//areaCloseになっていてエリアアイコンのシルエット
				_collaboWorkingArea2Infoes.spriteSilhouette.gameObject.SetActive(false);

				//イベントガチャの〇の立ち絵
				_collaboWorkingArea2Infoes.spriteIconCharacter.gameObject.SetActive(false);

				//吹き出しのキャンペーン表示
				_collaboWorkingArea2Infoes.spriteBalloonCampaign.gameObject.SetActive(false);

				//吹き出しのゲット表示
				_collaboWorkingArea2Infoes.spriteBalloonGet.gameObject.SetActive(false);

				//エリア表示の樓閣
				_rootCollaboWorkingArea4Close.SetActive(false);
				// With this line, every decoration starts hidden, so a rerun after a mode change
				// drops the previous mode's ones; the loop turns back on only those that apply.
				_rootCollaboWorkingArea4Open.SetActive(false);

				//ここまで

				for (uint i = 0; i < _areaMax; i++)
				{
					AreaStatus areaStatus;
					AreaMark areaMark = AreaMark.NONE;

					Game.GameNetworkCommand.ResponseUserAreaListAreaData area = GetAreaDataByAreaID(areaIDTemp);
					if (area != null)
					{
						// Flags are checked strongest first, so a mastered area shows MASTER even
						// if it is also cleared or new.
						if (area._masterFlag == true)
						{
							areaMark = AreaMark.MASTER;
						}
						else if (area._clearFlag == true)
						{
							areaMark = AreaMark.CLEAR;
						}
						else if (area._newMark == true)
						{
							areaMark = AreaMark.NEW;
						}
						else
						{
							areaMark = AreaMark.NONE;
						}

						// A NEW area animates only once. Its finished-animation flag is set here
						// and saved later when Open_FadeIn is chosen. If several areas qualify,
						// the last one becomes _newOpenAreaIndex.
						if ((areaMark == AreaMark.NEW) && (!Backup.BackupData.areaInfo.GetIsFinishedOpenAnime(areaIDTemp)))
						{
							areaStatus = AreaStatus.NewOpen;

							_newOpenAreaIndex = i;
							existNewOpen = true;
							Backup.BackupData.areaInfo.SetIsFinishedOpenAnime(areaIDTemp, true);
						}
						else
						{
							areaStatus = AreaStatus.Open;
						}


						//イベントくれるイベントをしているとき
						//何故か2-1+2-2クリア前に入っていたら2-2の上部に表示
						if(i==1 && _isAvailEventGetGem && ! _isAvailEventCollaboWorking && ! Backup.BackupData.userInfo.isHardLastAreaSelect)
						{
							// The gem event banner sits on the second icon only in normal mode and
							// only without the collaboration event. When that area is open, the
							// banner shows without the silhouette.
							_rootGameObjectEventGetGem.SetActive(true);
							_gameObjectSilhouetteEventGetGem.SetActive(false);
						}



						//コラボイベント用の3-1關係
						//ここから
						if(i==1 && _isAvailEventCollaboWorking && ! Backup.BackupData.userInfo.isHardLastAreaSelect)
						{
							// Until the first collaboration reward is claimed, the character icon
							// shows with one balloon: the campaign balloon while the gem event
							// runs, the get balloon otherwise. After that reward is claimed, these
							// sprites hide.
							if(!PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDCollaboVer113Chara1, 0))
							{
								//エリアアイコンのシルエット
								_collaboWorkingArea2Infoes.spriteSilhouette.gameObject.SetActive(false);

								//イベントガチャの〇の立ち絵
								_collaboWorkingArea2Infoes.spriteIconCharacter.gameObject.SetActive(true);


								//ガチャ引くの残しましょ
								//もらった！の証は表示しない
								if(_isAvailEventGetGem)
								{
									_collaboWorkingArea2Infoes.spriteBalloonCampaign.gameObject.SetActive(true);
									_collaboWorkingArea2Infoes.spriteBalloonGet.gameObject.SetActive(false);
								}
								else
								{
									_collaboWorkingArea2Infoes.spriteBalloonCampaign.gameObject.SetActive(false);
									_collaboWorkingArea2Infoes.spriteBalloonGet.gameObject.SetActive(true);
								}

							}
							else
							{
								//エリアアイコンのシルエット
								_collaboWorkingArea2Infoes.spriteSilhouette.gameObject.SetActive(false);

								//イベントガチャの〇の立ち絵
								_collaboWorkingArea2Infoes.spriteIconCharacter.gameObject.SetActive(false);

								//吹き出しのキャンペーン表示
								_collaboWorkingArea2Infoes.spriteBalloonCampaign.gameObject.SetActive(false);

								//イベントガチャの〇の立ち絵
								_collaboWorkingArea2Infoes.spriteIconCharacter.gameObject.SetActive(false);
							}
						}

						if(i==3 && _isAvailEventCollaboWorking && ! Backup.BackupData.userInfo.isHardLastAreaSelect)
						{
							//エリア表示の樓閣
							_rootCollaboWorkingArea4Close.SetActive(false);
							// The open variant shows only after the first character's reward is
							// claimed and before the second's.
							_rootCollaboWorkingArea4Open.SetActive(PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDCollaboVer113Chara1, 0) && ! PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDCollaboVer113Chara2, 0));
						}


						//ここまで

						_openAreaNum = i + 1;
					}
					else
					{
						//イベントくれるイベントをしているとき
						//何故か2-1クリア前に入っていたら2-2の上部に表示
						if(i==1 && _isAvailEventGetGem && ! _isAvailEventCollaboWorking && ! Backup.BackupData.userInfo.isHardLastAreaSelect)
						{
							// A closed second area shows the gem banner with the silhouette over
							// it.
							areaStatus = AreaStatus.Close;
							_rootGameObjectEventGetGem.SetActive(true);
							_gameObjectSilhouetteEventGetGem.SetActive(true);
						}
						else
						{
							areaStatus = AreaStatus.Close;


							//コラボイベント用の3-1關係
							//ここから
							if(i==1 && _isAvailEventCollaboWorking && ! Backup.BackupData.userInfo.isHardLastAreaSelect)
							{
								//エリアアイコンのシルエット
								_collaboWorkingArea2Infoes.spriteSilhouette.gameObject.SetActive(true);

								//イベントガチャの〇の立ち絵
								_collaboWorkingArea2Infoes.spriteIconCharacter.gameObject.SetActive(true);

								if(_isAvailEventGetGem)
								{
									_collaboWorkingArea2Infoes.spriteBalloonCampaign.gameObject.SetActive(true);
									_collaboWorkingArea2Infoes.spriteBalloonGet.gameObject.SetActive(false);
								}
								else
								{
									_collaboWorkingArea2Infoes.spriteBalloonCampaign.gameObject.SetActive(false);
									_collaboWorkingArea2Infoes.spriteBalloonGet.gameObject.SetActive(true);
								}
							}

							if(i==3 && _isAvailEventCollaboWorking && ! Backup.BackupData.userInfo.isHardLastAreaSelect)
							{
								// _openAreaNum holds the leading open count so far. Under 3, both
								// variants hide; otherwise the closed variant shows once the first
								// character's reward is claimed.
								if(_openAreaNum < 3)
								{
									//さらに2-2を開いていない場合は非表示
									//エリア表示の樓閣
									_rootCollaboWorkingArea4Close.SetActive(false);
									_rootCollaboWorkingArea4Open.SetActive(false);
								}
								else
								{
									//エリア表示の樓閣
									_rootCollaboWorkingArea4Close.SetActive(PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDCollaboVer113Chara1, 0));
									_rootCollaboWorkingArea4Open.SetActive(false);
								}
							}


							//ここまで
						}
					}


					//setting set data, includes anim
					_gameObjectAreaIcons[i].SetAreaParamater(areaIDTemp, areaStatus, areaMark);


					// Because closed icons repeat one ID, a selected area that is the first closed
					// one leaves closeAreaIndex at the last icon.
					if (areaIDTemp == _selectinfo.areaID)
					{
						closeAreaIndex = i;
					}

					// openAreaIndex ends at the last open icon and serves as the fallback focus
					// below.
					if (areaStatus != AreaStatus.Close)
					{
						areaIDTemp = Table.AreaTable.GetNextAreaID(areaIDTemp);
						openAreaIndex = i;
					}

				}
			}

			// The panels' top anchor follows the open count; for example, 3 open areas use
			// _scrollValues[2] = 950. The anchors are recomputed before _scrollMax reads the clip
			// regions.
			_panelScrollPanel.topAnchor.absolute = _scrollValues[_openAreaNum - 1];
			_panelScrollPanel.ResetAnchors();
			_panelScrollPanel.UpdateAnchors();
			_panelAreaPanel.topAnchor.absolute = _scrollValues[_openAreaNum - 1];
			_panelAreaPanel.ResetAnchors();
			_panelAreaPanel.UpdateAnchors();

			_scrollMax = _panelScrollPanel.finalClipRegion.w - _panelScrollView.finalClipRegion.w;

			// Focus priority: a newly opened area first, then the icon of the selected area. If
			// that index is 0, the saved focus index is used when it is nonzero or was explicitly
			// set, and otherwise the last open area.
			if (existNewOpen == true)
			{
				closeAreaIndex = _newOpenAreaIndex;
			}
			else
			{
				if (closeAreaIndex == 0)
				{
					if(_selectinfo.forcusAreaIndex != 0)
					{
						closeAreaIndex = _selectinfo.forcusAreaIndex;

					}
					else if(_selectinfo.isSetForcusIndex)
					{
						closeAreaIndex = _selectinfo.forcusAreaIndex;
					}
					else
					{
						closeAreaIndex = openAreaIndex;
					}
				}
			}

			//チャレンジダンジョン
			//蒼天の魔境延長イベント中
			//ここから
			bool isEventChallengeDungeon = false;
			// The challenge campaign mark shows while its first reward is unclaimed. During the
			// collaboration event, it shows only after all rewards of both collaboration events
			// are claimed.
			if(Table.EventTable.IsOpenEvent(Game.Defines.EventIDChallengeDungeonReward, GameNetworkManager.GetNowTime()))
			{
				if(_isAvailEventCollaboWorking)
				{
					if(PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDCollaboVer113Chara1)
						 && PlayData.EventData.IsReachScoreRewardAllAcquired(Game.Defines.EventIDCollaboVer113Chara2))
					{
						isEventChallengeDungeon = ! PlayData.EventData.IsReachScoreRewardAcquired(Game.Defines.EventIDChallengeDungeonReward, 0);
					}
				}
				else
				{
					isEventChallengeDungeon = ! PlayData.EventData.IsReachScoreRewardAcquired(Game.Defines.EventIDChallengeDungeonReward, 0);
				}
			}
			//指定マスク
			_gameObjectCampaignChallengeDungeon.SetActive(isEventChallengeDungeon);

			//ここまで

			if (_openAreaNum <= noScrollArea)
			{
				// With few open areas, the view stays at offset 0; otherwise the focus index is
				// turned into an offset measured from entry 0.
				SetScrollPosition(0);
			}
			else
			{
				SetScrollPosition(_scrollValues[closeAreaIndex] - _scrollValues[0]);
			}

			// An open animation takes priority over a tutorial. Tutorial_Setup starts the scene
			// fade itself once the tutorial is ready, so the fade is skipped here for that step.
			if (existNewOpen)
			{
				_stepStatus = StepStatus.Open_FadeIn;
			}
			else if (IsTutorial())
			{
				_stepStatus = StepStatus.Tutorial_Setup;
			}
			else
			{
				_stepStatus = StepStatus.Main;
			}

			if (_stepStatus != StepStatus.Tutorial_Setup)
			{
				SceneManager.GetInstance().SetSceneFadeInStart();
			}

			// Saving here persists the finished-animation flags set in the loop. Cursors and input
			// stay off until the open animation ends.
			if (_stepStatus == StepStatus.Open_FadeIn)
			{
				Backup.BackupData.areaInfo.Save();
				UpdateCursorActive(false, false);
				SetEnableAllCollider(false);
			}
			else
			{
				UpdateCursorActive();
			}

			// The cloud covers the first closed icon, whose index equals the open count.
			SetCloud((int)_openAreaNum);

			if (_openAreaNum < _areaMax)
			{
				_bundleTweenClouds = new Evlalin.BundleTween[_gameObjectTweenClouds.Length];
				for (int i = 0; i < _bundleTweenClouds.Length; i++)
				{
					_bundleTweenClouds[i] = new Evlalin.BundleTween(_gameObjectTweenClouds[i]);
					_bundleTweenClouds[i].Play();
				}
			}

			// The event button is enabled when any opened event maps to a valid area ID.
			System.Collections.Generic.List<uint> eventList = global::PlayData.EventData.GetOpenedEventList();
			_enableEvent = false;
			for (int i = 0; i < eventList.Count; i++)
			{
				if (Table.ConvertID.IsValid(Table.EventTable.GetAreaID(eventList[i])))
				{
					_enableEvent = true;
					break;
				}
			}

			if (_enableEvent)
			{
				_gameObjectEventButton.GetComponent<UIButton>().enabled = true;
				_eventBanner.SettingIsNew(_networkAreaList._areaDatas);
			}
			else
			{
				_gameObjectEventButton.GetComponent<BoxCollider>().enabled = false;
				_gameObjectEventButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
			}
		}

		/// <summary>
		/// Runs one step of the state machine per frame; steps that wait simply break until their
		/// fade or animation finishes.
		/// </summary>
		protected void Update()
		{
			base.Update();

			switch (_stepStatus)
			{
			case StepStatus.Network_Wait:
				{
				}
				break;

			// SettingObjects always sets a new step, so this case runs once per network response.
			case StepStatus.Initialize_ObjectSetting:
				{
					SettingObjects();
				}
				break;

			case StepStatus.Tutorial_Setup:
				// The tutorial setup is polled until it is ready, then the delayed scene fade
				// starts.
				if (_tutorialContloller.Setup(true))
				{
					SceneManager.GetInstance().SetSceneFadeInStart();

					_stepStatus = StepStatus.Tutorial_FadeIn;
				}
				break;

			case StepStatus.Tutorial_FadeIn:
				{
					if (SceneManager.GetInstance().IsSceneChangeFade())
					{
						break;
					}

					_tutorialContloller.StartTutorial();

					_stepStatus = StepStatus.Main;
				}
				break;

			case StepStatus.Open_FadeIn:
				{
					// Input is switched off every frame until the scene fade ends. Then centering
					// is turned off and the new area's open animation starts.
					SetEnableAllCollider(false);
					if (SceneManager.GetInstance().IsSceneChangeFade())
					{
						break;
					}
					_centerOnChild.gameObject.SetActive(false);
					_gameObjectAreaIcons[_newOpenAreaIndex].StartOpenAnimation();
					_stepStatus = StepStatus.Open_OpenAreaIcon;
				}
				break;

			case StepStatus.Open_OpenAreaIcon:
				{
					if (_gameObjectAreaIcons[_newOpenAreaIndex].IsPlayingOpenAnimation())
					{
						break;
					}
					SetEnableAllCollider(true);
					// The challenge announcement tutorial is set up only after the open animation,
					// so the newly opened area is shown first.
					if (IsTutorialAnnounceChallengeDungeon())
					{
						_stepStatus = StepStatus.Tutorial_Setup;
					}
					else
					{

						_stepStatus = StepStatus.Main;
					}
				}
				break;

			case StepStatus.Main:
				{
					if (_isCheckedDateChange == false && !IsTutorial())
					{
						_isCheckedDateChange = true;
						GameNetworkManager.ShowDateChangeWindow();
					}

					// A cursor-button scroll ends when the clip offset exactly reaches the target.
					// Centering is then turned off so that dragging moves freely.
					if (_isAutoScrollMoving == true)
					{
						UpdateCursorActive();
						if (_panelScrollView.clipOffset.y == _AutoScrollPointY)
						{
							_centerOnChild.gameObject.SetActive(false);
							_isAutoScrollMoving = false;
							_AutoScrollPointY = -1;
						}
					}
				}
				break;

			case StepStatus.ChangeMode_Start:
				{
					_stepStatus = StepStatus.ChangeMode_Fadeout;
					// The mask barrier collider blocks input while the mask covers the screen.
					_animatorMask.Play("Mask_In");
					_colliderMaskBarrier.enabled = true;
				}
				break;

			case StepStatus.ChangeMode_Fadeout:
				{
					if (Evlalin.Utility.AnimatorIsPlaying(_animatorMask, 1.0f) == true)
					{
						break;
					}
					// With the mask fully in, the hard mode flag flips and is saved, then
					// SettingObjects rebuilds the screen for the other mode and sets _stepStatus.
					// Only Open_FadeIn is carried over; any other result is replaced by
					// ChangeMode_Fadein.
					Backup.BackupData.UserInfo userInfo = Backup.BackupData.GetUserInfo();
					userInfo.isHardLastAreaSelect = !userInfo.isHardLastAreaSelect;
					Backup.BackupData.SetUserInfo(userInfo);
					Backup.BackupData.userInfo.Save();
					SettingObjects();
					_animatorMask.Play("Mask_Out");
					if (_stepStatus == StepStatus.Open_FadeIn)
					{
						_stepStatus = StepStatus.ChangeMode_OpenFadeIn;
					}
					else
					{
						_stepStatus = StepStatus.ChangeMode_Fadein;
					}
				}
				break;

			case StepStatus.ChangeMode_Fadein:
				{
					if (Evlalin.Utility.AnimatorIsPlaying(_animatorMask, 1.0f) == true)
					{
						break;
					}
					_colliderMaskBarrier.enabled = false;
					_stepStatus = StepStatus.Main;
				}
				break;

			case StepStatus.ChangeMode_OpenFadeIn:
				{
					if (Evlalin.Utility.AnimatorIsPlaying(_animatorMask, 1.0f) == true)
					{
						break;
					}
					// Works like Open_FadeIn, but waits on the mask animation instead of the scene
					// fade.
					_centerOnChild.gameObject.SetActive(false);
					_gameObjectAreaIcons[_newOpenAreaIndex].StartOpenAnimation();
					_stepStatus = StepStatus.ChangeMode_OpenAreaIcon;
				}
				break;

			case StepStatus.ChangeMode_OpenAreaIcon:
				{
					if (_gameObjectAreaIcons[_newOpenAreaIndex].IsPlayingOpenAnimation())
					{
						break;
					}
					// Input and the barrier come back only after the open animation finishes.
					SetEnableAllCollider(true);
					_colliderMaskBarrier.enabled = false;

					_stepStatus = StepStatus.Main;
				}
				break;
			default:
				break;
			}
		}

		public void EventClickButtonChangeMode()
		{
			// Only sets the step; Update does the fade and the rebuild.
			_stepStatus = StepStatus.ChangeMode_Start;
		}

		/// <summary>
		/// スクロールの端っこでカーソルを切る
		/// </summary>
		/// <param name="setActiveUp"></param>
		/// <param name="setActiveDown"></param>
		private void UpdateCursorActive(bool setActiveUp = true, bool setActiveDown = true)
		{
			// The arguments can only force cursors off. Up hides within _floatCursorEndMargin of
			// _scrollMax, and down hides within it of 0; with _scrollMax 783 and margin 10, an
			// offset of 775 hides up. Scrolling is disabled only when both ends count as reached
			// at once, which needs a _scrollMax of at most twice the margin.
			bool isActiveUp = true;
			bool isActiveDown = true;

			if (_panelScrollView.clipOffset.y >= _scrollMax - _floatCursorEndMargin)
			{
				isActiveUp = false;
			}
			setActiveUp = setActiveUp && isActiveUp;

			if (_panelScrollView.clipOffset.y <= _floatCursorEndMargin)
			{
				isActiveDown = false;
			}
			setActiveDown = setActiveDown && isActiveDown;

			// 上へ移動ボタンの適用
			_boxColliderCursorUp.enabled = setActiveUp;
			_buttonCursorUp.enabled = setActiveUp;
			_gameObjectCursorUpSprite.SetActive(setActiveUp);

			// 下へ移動ボタンの適用
			_boxColliderCursorDown.enabled = setActiveDown;
			_buttonCursorDown.enabled = setActiveDown;
			_gameObjectCursorDownSprite.SetActive(setActiveDown);

			// スクロール操作
			_scrollView.enabled = (isActiveUp || isActiveDown);

		}

		public void EventDragStart()
		{
			// The drag handlers ignore input while scrolling is disabled. A drag cancels any
			// cursor-button scroll and hides both cursors until it ends.
			if (_scrollView.enabled == false)
			{
				return;
			}

			_centerOnChild.gameObject.SetActive(false);

			//自動スクロール解除
			_isAutoScrollMoving = false;
			_AutoScrollPointY = -1;

			UpdateCursorActive(false, false);
		}

		public void EventDragEnd()
		{
			if (_scrollView.enabled == false)
			{
				return;
			}

			UpdateCursorActive();
		}
		public void EventDragQuick()
		{
			if (_scrollView.enabled == false)
			{
				return;
			}

			SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
		}

		private void OnStoppedMovingScrollView()
		{
			// Refreshes the cursors, then clamps a settled scroll into the range 0 to _scrollMax.
			UpdateCursorActive();

			if (_panelScrollView.clipOffset.y < 0)
			{
				SetScrollPosition(0);
			}
			else if (_panelScrollView.clipOffset.y > _scrollMax)
			{
				SetScrollPosition(_scrollMax);
			}
		}

		public void ReleaseButtonArea(uint areaID)
		{
			// Records the tapped area and the focus, then moves on at once outside tutorials.
			// Tutorial modes other than the challenge announcement first send progress and
			// continue in EndGameNetworkTutorialProgressCallback.
			_nextAreaID = areaID;

			CommonProcessUpdateAreaForcusIndex();

			if (IsTutorial())
			{
				_tutorialContloller.AdvanceStep();

				if(IsTutorialAnnounceChallengeDungeon())
				{
					// this tutorial kind dosen't have any senario 
				}
				else
				{
					//チュートリアルを進行させるためにRetroaction
					Network.NetworkCommand.RequestUserTutorialProgressUpdate request = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					request.tutorialProgress = (int)MinoType.TutorialProgress.SelectSoloArea;
					GameNetworkRequestSet.SetTutorialProgress(
															  new GameNetworkHandler.ResponseIsSuccessCallback(ResponseSetTutorialProgressIsSuccessCallback)
															  , request
															  , GameNetworkManager.ConnectingWindowType.Mask
															  , new GameNetworkManager.EndGameNetworkCallback(EndGameNetworkTutorialProgressCallback)
															  );
					// Update has no case for this step, so the screen idles until the network end
					// callback calls GoNextScene.
					_stepStatus = StepStatus.Tutorial_SendProgress;
					return;
				}
			}

			GoNextScene();
		}

		/// <summary>
		/// 子供のエリアアイコンのポジションにひっついてるので再編成
		/// ScrollValuesを自前で持って、エリアの順番と拾った値を再編成
		/// 基本はスライドでひっつくように計算してるからここまでめんどいことしてる
		/// </summary>
		private uint GetAreaForcusIndexFromScrollValue()
		{
			// The scroll view's transform moves opposite to its clip offset, so y matches the
			// offset. The area whose offset, _scrollValues[i] - _scrollValues[0], is nearest wins;
			// with y = 783, index 4 gives |1450 - 783 - 667| = 0. Scanning from the top with a
			// strict comparison gives ties to the higher index, and 0 is returned if no distance
			// is under 3600.
			float y = Mathf.Abs(_scrollView.transform.localPosition.y);

			float RangeMin = 3600;

			uint ReturnIndex = 0;
			for (int i = _areaMax - 1; i >= 0; --i)
			{
				float Range = Mathf.Abs(_scrollValues[i] - y - _scrollValues[0]);
				if (Range < RangeMin)
				{
					RangeMin = Range;
					ReturnIndex = (uint)i;
				}
			}
			
			return ReturnIndex;
		}



		private void CommonProcessUpdateAreaForcusIndex()
		{
			// Saving the focus lets SettingObjects restore this scroll position on return.
			_selectinfo.forcusAreaIndex = GetAreaForcusIndexFromScrollValue();
			_selectinfo.isSetForcusIndex = true;
		}

		

		public void PushButtonDailyDungeon()
		{
			// Uses the daily entry chosen in Awake and goes through GoNextScene like a normal area
			// tap.
			_nextAreaID = TableDailyDungeones[_indexReferDailyDungeonInfo].areaID;

			CommonProcessUpdateAreaForcusIndex();

			GoNextScene();
		}



		/// <summary>
		/// ボタンUpおしたとき
		/// </summary>
		public void EventClickButtonScrollUp()
		{
			// Takes the first scroll point, in array order, that is at least _floatScrollHitArea
			// above the offset. With offset 700 and slack 50, a point at 740 is skipped and one at
			// 800 is chosen. A target past _scrollMax has its own position moved to _scrollMax.
			Transform endScrollPointTransformObj = null;

			if (_panelScrollView.clipOffset.y >= _scrollMax)
			{
				return;
			}

			// マージンより小さい点を見つけるまで回す
			for (int i = 0; i < _scrollPoints.Length; i++)
			{
				if (_panelScrollView.clipOffset.y > _scrollPoints[i].transform.localPosition.y - _floatScrollHitArea)
				{
					continue;
				}
				endScrollPointTransformObj = _scrollPoints[i].transform;
				break;
			}

			if (endScrollPointTransformObj == null)
			{
				return;
			}

			//場所が最下段ならその位置を最下にする
			if (_scrollMax < endScrollPointTransformObj.localPosition.y)
			{
				endScrollPointTransformObj.localPosition = new Vector3(0, _scrollMax, 0);
			}

			_centerOnChild.gameObject.SetActive(true);
			_centerOnChild.CenterOn(endScrollPointTransformObj);
			_isAutoScrollMoving = true;

			//SE
			if (_AutoScrollPointY != endScrollPointTransformObj.localPosition.y)
			{
				// The slide sound plays only when the target changes, so repeated taps toward the
				// same point stay silent.
				SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
			}
			_AutoScrollPointY = endScrollPointTransformObj.localPosition.y;
		}

		/// <summary>
		/// ボタンdownおしたとき
		/// </summary>
		public void EventClickButtonScrollDown()
		{
			// マージンより大きい点を見つけるまで回す
			for (int i = _scrollPoints.Length - 1; i >= 0; i--)
			{
				// Searches from the end of the array for the first point at least
				// _floatScrollHitArea below the offset; nothing happens if there is none.
				if (_panelScrollView.clipOffset.y < _scrollPoints[i].transform.localPosition.y + _floatScrollHitArea)
				{
					continue;
				}
				_centerOnChild.gameObject.SetActive(true);
				_centerOnChild.CenterOn(_scrollPoints[i].transform);
				_isAutoScrollMoving = true;

				//SE
				if (_AutoScrollPointY != _scrollPoints[i].transform.localPosition.y)
				{
					SoundManager.PlaySE("SE_UICOMMON_SLIDE_01");
				}
				_AutoScrollPointY = _scrollPoints[i].transform.localPosition.y;
				break;
			}
		}
		public void EventClickButtonChallengeDungeon()
		{
			// Clears the dungeon and event IDs, then goes straight to stage select for the
			// challenge area with no prologue check.
			_stepStatus = StepStatus.Fadeout;
			_selectinfo.SetAreaID(Defines.AreaIDCharange);
			_selectinfo.SetDungeonID(Defines.InvalidID);
			_selectinfo.UpdateBackgroundTexture();
			_selectinfo.eventID = Defines.InvalidID;
			CommonProcessUpdateAreaForcusIndex();
			PlayData.MenuData.SetSelectAreaDungeonInfo(_selectinfo);
			PlayData.DungeonData.SetAreaID(_selectinfo.areaID);
			SceneManager.GetInstance().LoadNewScene("DungeonStageSelectScene", true, true);
		}
		public void EventClickButtonEventDungeon()
		{
			// Keeps the current selection and only saves it, with the focus, before loading the
			// event select scene.
			_stepStatus = StepStatus.Fadeout;
			CommonProcessUpdateAreaForcusIndex();
			PlayData.MenuData.SetSelectAreaDungeonInfo(_selectinfo);
			SceneManager.GetInstance().LoadNewScene("DungeonEventSelectScene", true, true);
		}

		/// <summary>
		/// The transform moves opposite to the clip offset, which keeps the content in place on
		/// screen while the visible window shifts; both values must change together.
		/// </summary>
		private void SetScrollPosition(float y)
		{
			// Move Y
			// scroll
			UnityEngine.Vector3 local = _scrollView.transform.localPosition;
			local.y = -y;
			_scrollView.transform.localPosition = local;

			// panel
			UnityEngine.Vector2 cOffset = _scrollView.GetComponent<UIPanel>().clipOffset;
			cOffset.y = y;
			_scrollView.GetComponent<UIPanel>().clipOffset = cOffset;
		}



		private void SetCloud(int areaIndex)
		{
			// An odd index mirrors the cloud horizontally. An index at or past _areaMax, meaning
			// every area is open, hides the cloud.
			if (areaIndex < _areaMax)
			{
				_gameObjectCloud.SetActive(true);

				UnityEngine.Vector3 pos = _gameObjectCloud.transform.localPosition;
				_gameObjectCloud.transform.localPosition = new UnityEngine.Vector3(pos.x, _gameObjectAreaIcons[areaIndex].gameObject.transform.localPosition.y, pos.z);

				UnityEngine.Vector3 scale = _gameObjectCloud.transform.localScale;
				if (areaIndex % 2 == 1)
				{
					_gameObjectCloud.transform.localScale = new UnityEngine.Vector3(-1, scale.y, scale.z);
				}
				else
				{
					_gameObjectCloud.transform.localScale = new UnityEngine.Vector3(1, scale.y, scale.z);
				}
			}
			else
			{
				_gameObjectCloud.SetActive(false);
			}
		}

		private void SetEnableAllCollider(bool set)
		{
			// Turns input off or on through the UI camera and the root menu's control flag.
			_cameraRoot.enabled = set;
			RootMenu.GetInstance().SetControlFlag(set);
		}

		public void GoNextScene()
		{
			// Stores the chosen area and clears the dungeon and event IDs. It then loads the
			// prologue scene for a first visit, or stage select otherwise.
			_stepStatus = StepStatus.Fadeout;
			SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
			_selectinfo.SetAreaID(_nextAreaID);
			_selectinfo.SetDungeonID(Defines.InvalidID);
			_selectinfo.eventID = Defines.InvalidID;
			_selectinfo.UpdateBackgroundTexture();
			PlayData.MenuData.SetSelectAreaDungeonInfo(_selectinfo);
			
			Game.GameNetworkCommand.ResponseUserAreaListAreaData area = null;
			if (_networkAreaList != null)
			{
				area = GetAreaDataByAreaID(_nextAreaID);
			}

			//NoProLog	2016/02/04
			if (area != null &&
				Backup.BackupData.userInfo.isHardLastAreaSelect == false &&
			    area._prologueFlag == false && 
			    Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.First) &&
			    Table.AreaTable.GetAreaType(_nextAreaID) != MinoType.AreaType.OnceDay )
			{
				// The prologue plays only for a normal-mode area that has data and no prologue
				// flag, after the first tutorial, and never for OnceDay areas. The root menu is
				// reserved for release before that scene loads.
				PlayData.MenuData.SetAreaPrologueInfo(new PlayData.MenuData.AreaPrologueInfo
				                                        {
															sceneType = PlayData.MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit
														});
				SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
				SceneManager.GetInstance().LoadNewScene("DungeonAreaPrologueScene", true, true);

			}
			else
			{
				SceneManager.GetInstance().LoadNewScene("DungeonStageSelectScene", true, true);
			}
		}


		/// <summary>
		/// チュートリアル中の処理
		/// </summary>
		/// <param name="mode"></param>
		/// <param name="step"></param>
		private void AdvancedTutorialStepReaction(int mode, int step)
		{
			// Only step 1 of mode 0 acts here, locking scrolling. This callback is registered only
			// for DungeonBefore.
			if(mode == 0)
			{
				switch(step)
				{
				case 1:
					_scrollView.enabled = false;
					break;
				}
			}
			else
			{
				
			}
		}








		public void ResponseSetTutorialProgressIsSuccessCallback(bool success)
		{
		}

		/// <summary>
		/// ネットワーク完了
		/// </summary>
		public void EndGameNetworkTutorialProgressCallback()
		{
			// Counts the progress step locally once the request ends, then leaves the scene.
			Backup.BackupData.userInfo.AddTutorialProgress(1);
			Backup.BackupData.userInfo.Save();
			GoNextScene();
		}




		public void ResponseGetAreaListCallback(Game.GameNetworkCommand.ResponseUserAreaList areaList)
		{

			// Stores the list so that the next Update runs SettingObjects.
			this._networkAreaList = areaList;
			_stepStatus = StepStatus.Initialize_ObjectSetting;


		}

		public void EndGameNetworkGetAreaCallback()
		{

		}





		public Game.GameNetworkCommand.ResponseUserAreaListAreaData GetAreaDataByAreaID(uint areaID)
		{
			// Linear search for the first entry with the given ID. It returns null when the list,
			// its array or a match is missing, which SettingObjects treats as a closed area.
			if (_networkAreaList == null || _networkAreaList._areaDatas == null)
			{
				return null;
			}
			for (int i = 0; i < _networkAreaList._areaDatas.Length; i++)
			{
				if (_networkAreaList._areaDatas[i]._areaID.value == areaID)
				{
					return _networkAreaList._areaDatas[i];
				}
			}

			return null;
		}
	}
}
