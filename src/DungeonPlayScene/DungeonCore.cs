/*
 * Runs the dungeon play scene as one singleton MonoBehaviour that holds the floor managers,
 * effects and UI that the rest of the scene reaches through DungeonCore.Instance. CreateInstance
 * copies scene references from an InitializeData; Awake then sets the frame rate and starts the
 * base BGM, and Start either restores a suspended run from BackupData.dungeonProcessInfo or sets
 * up a new party. Start also wires taps to handlers that store a reserved target on the Core
 * action and request a game state change, and it registers interrupt callbacks for bonuses, map
 * marks and saving. FixedUpdate adjusts the frame rate, picks the BGM track and advances queued
 * actions. SaveProcessInfo writes party and floor state into fixed-size backup arrays, marking
 * unused slots as invalid, and then saves.
 */
namespace DungeonPlayScene
{
	using System.Collections.Generic;
	using UnityEngine;
	using MinoType;
	using Evlalin;
	using Game;
	using Backup;
	using Table;
	using PlayData;

	/// <summary>
	/// Central scene object: the floor managers, effect players and UI widgets are injected by
	/// CreateInstance and exposed read-only through the properties region, so Start and every later
	/// call depend on CreateInstance having filled them first.
	/// </summary>
	public class DungeonCore : SingletonMonoBehaviour<DungeonCore>
	{
		/// <summary>
		/// Applied as a local Y offset through the buff icon's TransformPoint in
		/// OnLongPressStartBuffIcon, so it scales with that icon's transform.
		/// </summary>
		const float buffIconBaloonOffset = 30.0f;	//!< バフアイコンと吹き出しを開けるオフセット値

		// データ
		FloorManager _floorManager = new FloorManager();
		/// <summary>
		/// Replaced in CreateInstance by a copy of the injected array; Start and ClosedWindow index
		/// it from 0 to PartyCharaNum - 1, so the injected array must hold at least that many
		/// non-null entries.
		/// </summary>
		Character[] _characters = new Character[Game.Defines.PartyCharaNum];
		/// <summary>
		/// Filled in Start from the dungeon's parameter ID; it supplies the skill stock limits, the
		/// item keep flag and the special combo bonus ID used later.
		/// </summary>
		Parameter _parameter = new Parameter();
		/// <summary>
		/// Reset only by PlayLogInitialize when a new run starts; tactical bonus, floor completion
		/// and continue counts are added to it during play.
		/// </summary>
		DungeonPlayLog _dungeonPlayLog = new DungeonPlayLog();

		// Floor object Manager
		private PanelManager _panelManager;
		/// <summary>
		/// These manager references stay null until CreateInstance copies them from InitializeData;
		/// Start registers the object managers with _floorManager and subscribes to their tap
		/// events.
		/// </summary>
		private FixedPanelManager _fixedPanelManager;
		private MonsterManager _monsterManager;
		private ItemManager _itemManager;
		private GoldManager _goldManager;
		private IngredientManager _ingredientManager;
		private EquipmentManager _equipmentManager;
		private CookwareManager _cookwareManager;
		private StairsManager _stairsManager;
		private ReturnCircleManager _returnCircleManager;
		private IndicationManager _indicationManager;
		private Player _player;

		/// <summary>
		/// The charaSkill and floorSkill managers are both ActionEffectManager; FixedUpdate treats
		/// any of the three effect managers playing as "no input expected".
		/// </summary>
		private EffectManager _effectManager;
		private ActionEffectManager _charaSkillEffectManager;
		private ActionEffectManager _floorSkillEffectManager;
		private PanelDesign _panelDesign;
		private UITweener _bgTween;
		private CharaCutIn _charaCutIn;
		private MonsterCutIn _monsterCutIn;
		private EffectAppearBoss _effectAppearBoss;
		/// <summary>
		/// PlayDamage recolours this sprite and replays _damageTween to flash the screen;
		/// IsPlayingDamage reports the tween's enabled flag.
		/// </summary>
		private UISprite _damageSprite;
		private UITweener _damageTween;
		/// <summary>
		/// The active state of this object is itself the danger flag: SetDanger toggles it and
		/// IsPlayingDanger reads activeSelf.
		/// </summary>
		private GameObject _dangerObject;
		private UITweener _gameOverTween;
		private Animator _tacticalBonusAnimator;
		private UILabel _tacticalBonusLabel;
		private Animator _floorCompleteBonusAnimator;
		private UILabel _floorCompleteBonusLabel;
		
		/// <summary>
		/// Its _uiCamera is disabled by ShowWindow and re-enabled by ClosedWindow, and FixedUpdate
		/// uses its shaking state to pick the frame rate.
		/// </summary>
		private DungeonCamera _dungeonCamera;
		private StatusView _statusView;
		private Combo _combo;
		private SoulGauge _soulGauge;
		private AutoSoulBoost _autoSoulBoost;
		private AutoPlayView _autoPlayView;
		private WindowManager _windowManager;
		/// <summary>
		/// A second WindowManager dedicated to balloons such as the buff info pop-up, tracked
		/// separately through _balloonType.
		/// </summary>
		private WindowManager _balloonManager;
		private UISprite _bgSprite;
		private UILabel _situationMessageLabel;
		private SituationMessageLogView _situationMessageLogView;
		private GameObject _bossMonsterMark;

		/// <summary>
		/// Holds the floor start show, which Start tells the dungeon's total floor count.
		/// </summary>
		private ShowSet _showSet;
		private TweenFade _fade;
		private Tutorial _tutorial;

		// プログラムテキスト
		private Evlalin.ProgramText _programText;
		/// <summary>
		/// Text tables passed in through InitializeData and only handed out by the properties
		/// below.
		/// </summary>
		private Evlalin.ProgramText _elementText;
		private Evlalin.ProgramText _situationMessageText;
		private Evlalin.ProgramText _exSituationMessageText;

		// BackUpデータ
		private Game.GameNetworkCommand.ResponseUserPartyListPartySetData _partySetData;
		/// <summary>
		/// Network party and character data used in Start to rebuild non-trial party members; trial
		/// dungeons take their party from FixedPartyTable instead.
		/// </summary>
		private Game.GameNetworkCommand.ResponseUserCharaListDetail _charaDetail;

		// 内部データ
		public bool charaAutoSkillEnable { get; set; }
		/// <summary>
		/// Both flags are set true in Awake and cleared again in Start when the dungeon counts as a
		/// tutorial per IsTutorial.
		/// </summary>
		public bool equipmentForceEnable { get; set; }
		/// <summary>
		/// Its mode decides the frame rate in FixedUpdate; Start puts it in Noting, which selects
		/// the no-input rate.
		/// </summary>
		InputController _inputController = new InputController();
		/// <summary>
		/// Max means no window is open: ShowWindow sets the type, PushWindow and ClosedWindow
		/// switch on it, and ClosedWindow puts it back to Max.
		/// </summary>
		Defines.WindowType _windowType = Defines.WindowType.Max;
		/// <summary>
		/// Set by ShowBalloon and reset to Max in ClosedBalloon; Max marks that no balloon is open.
		/// </summary>
		Defines.BalloonType _balloonType = Defines.BalloonType.Max;
		/// <summary>
		/// -1 while a window is open or nothing was chosen; ClosedWindow stores the pressed button
		/// index and GetWindowReaction returns it.
		/// </summary>
		int _windowReactionIndex = -1;
		/// <summary>
		/// The track currently chosen by BGMUpdate; BGMStop writes an out-of-range value so the
		/// next BGMUpdate after BGMPlay sees a change and starts a track again.
		/// </summary>
		BGMType _playingBGMType;
		/// <summary>
		/// When false BGMUpdate returns at once, so neither the track nor the voice volume
		/// adjustment runs.
		/// </summary>
		bool _bgmPlaying = true;
		/// <summary>
		/// Only stored and returned here through SetClearComboBonus and IsClearComboBonus.
		/// </summary>
		bool _clearComboBonus = true;
		/// <summary>
		/// When false, LongTouchedCharacter returns before opening the character info window.
		/// </summary>
		bool _enableCharaInfoWindow = true;
		/// <summary>
		/// Precondition for CheckTacticalBonus; it is set false when a tactical bonus is queued and
		/// when a mimicking monster is tapped.
		/// </summary>
		bool _continuedTactical = false;
		/// <summary>
		/// Copied into the backup party info by SaveProcessInfo together with _continuedTactical
		/// and _gotCompleteBonus.
		/// </summary>
		bool _tacticaled = false;
		/// <summary>
		/// Once true, CheckFloorCompleteBonus returns false; only SetGotCompleteBonus changes it.
		/// </summary>
		bool _gotCompleteBonus = false;
		/// <summary>
		/// Set by PushWindow when give-up or the escape ring is chosen so FixedUpdate keeps running
		/// queued actions while the window or balloon is still open; nothing in this class sets it
		/// back to false.
		/// </summary>
		bool _noWindowCheck = false;
		/// <summary>
		/// A Time.time base in seconds; GetFloorStayTime subtracts it from the current time and
		/// SaveProcessInfo stores that difference.
		/// </summary>
		float _floorStartTime = 0.0f;
		/// <summary>
		/// Rate used while the game waits for a tap; Awake lowers it to the user's configured rate
		/// when that is smaller, e.g. a user rate of 15 turns 20 into 15, while a user rate of 30
		/// leaves 20.
		/// </summary>
		int _frameRateInput = 20;
		/// <summary>
		/// Rate used while nothing can be tapped; Awake replaces this initial 60 with the user's
		/// saved framerate.
		/// </summary>
		int _frameRateNoInput = 60;

		// タッチエフェクトコントローラ
		TouchEffectController _touchEffectController;
		/// <summary>
		/// Created in Start and handed to ActionManager; it holds the current game state and the
		/// targets reserved by the tap handlers, so ReserveChangeGameState and GetGameState need
		/// Start to have run.
		/// </summary>
		private Core _coreAction;

		/// <summary>
		/// Keeps other code from creating the component with new; the instance is obtained through
		/// the SingletonMonoBehaviour base.
		/// </summary>
		private DungeonCore()
		{
			return;
		}

		/// <summary>
		/// Hides the base accessor and returns the stored _instance field as is, with no creation
		/// step; CreateInstance goes through the base class accessor instead.
		/// </summary>
		public static DungeonCore Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// インスタンス作成
		/// </summary>
		public static DungeonCore CreateInstance(InitializeData initData)
		{
			// A second call returns the existing instance and ignores the new initData entirely,
			// so scene references can be injected only once per instance.
			if (_instance != null)
			{
				return _instance;
			}

			// The base accessor supplies the component that every injected reference below is
			// copied onto.
			DungeonCore core = SingletonMonoBehaviour<DungeonCore>.Instance;

			// 初期化時必要データを受け取る
			/// <!-- Floor object Manager -->
			core._panelManager = initData._panelManager;
			core._fixedPanelManager = initData._fixedPanelManager;
			core._monsterManager = initData._monsterManager;
			core._itemManager = initData._itemManager;
			core._goldManager = initData._goldManager;
			core._ingredientManager = initData._ingredientManager;
			core._equipmentManager = initData._equipmentManager;
			core._cookwareManager = initData._cookwareManager;
			core._stairsManager = initData._stairsManager;
			core._returnCircleManager = initData._returnCircleManager;
			core._indicationManager = initData._indicationManager;
			core._player = initData._player;
			{
				// The array is resized to initData's length and the Character references are
				// copied into it, so both arrays point at the same Character components.
				core._characters = new Character[initData._characters.Length];
				initData._characters.CopyTo(core._characters, 0);
			}

			/// <!-- Effect -->
			core._effectManager = initData._effectManager;
			core._charaSkillEffectManager= initData._charaSkillEffectManager;
			core._floorSkillEffectManager= initData._floorSkillEffectManager;
			core._panelDesign = initData._panelDesign;
			core._bgTween = initData._bgTween;
			core._charaCutIn = initData._charaCutIn;
			core._monsterCutIn = initData._monsterCutIn;
			core._effectAppearBoss = initData._effectAppearBoss;
            core._damageSprite = initData._damageSprite;
			core._damageTween = initData._damageTween;
			core._dangerObject = initData._dangerObject;
			core._gameOverTween = initData._gameOverTween;
			core._tacticalBonusAnimator = initData._tacticalBonusAnimator;
			core._tacticalBonusLabel = initData._tacticalBonusLabel;
			core._floorCompleteBonusAnimator = initData._floorCompleteBonusAnimator;
			core._floorCompleteBonusLabel = initData._floorCompleteBonusLabel;

			/// <!-- UI -->
			core._dungeonCamera = initData._dungeonCamera;
			core._statusView = initData._statusView;
			core._combo = initData._combo;
			core._soulGauge = initData._soulGauge;
			core._autoSoulBoost = initData._autoSoulBoost;
			core._autoPlayView = initData._autoPlayView;
			core._windowManager = initData._windowManager;
			core._balloonManager = initData._balloonManager;
			core._bgSprite = initData._bgSprite;			
			core._situationMessageLabel = initData._situationMessageLabel;
			core._situationMessageLogView = initData._situationMessageLogView;
			core._bossMonsterMark = initData._bossMonsterMark;

			/// <!-- その他 -->
			core._showSet = initData._showSet;
			core._fade = initData._fade;
			core._tutorial = initData._tutorial;

			//プログラムテキスト
			core._programText = initData._programText;
			core._elementText = initData._elementText;
			core._situationMessageText = initData._situationMessageText;
			core._exSituationMessageText = initData._exSituationMessageText;

			core._partySetData = initData._partySetData;
			core._charaDetail = initData._charaDetail;

			// 初期化処理
			core._fade.gameObject.SetActive(false);
			core._windowManager._reactionTarget = core.gameObject;
			core._balloonManager._reactionTarget = core.gameObject;

			return core;
		}

		/// <summary>
		/// Runs before Start: fixes the frame rate at 60, reads the user's rate, enables auto
		/// skills and equipment forces, makes sure a hierarchy ID exists, prepares DungeonData and
		/// starts the base track.
		/// </summary>
		void Awake()
		{
            Evlalin.FrameRateController.SetApplicationFrameRate(60, "DungeonCore Awake");
			
			// The user's configured rate becomes the no-input rate used while actions or effects
			// are playing.
			_frameRateNoInput = BackupData.userInfo.framerate;

			// 入力待ち時のフレームレートは通常時を超えない
			if (_frameRateInput > _frameRateNoInput)
			{
				_frameRateInput = _frameRateNoInput;
			}

			charaAutoSkillEnable = true;
			equipmentForceEnable = true;

			// When no hierarchy ID was stored, the dungeon's first hierarchy (index 0) is used and
			// written back into the backup floor info.
			uint dungeonID = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			uint hierarchyID = BackupData.dungeonProcessInfo.floorInfo.GetHierarchyID();
			if (hierarchyID == Defines.InvalidID)
			{
				hierarchyID = DungeonTable.GetHierarchyID(dungeonID, 0);
				BackupData.dungeonProcessInfo.floorInfo.SetHierarchyID(hierarchyID);
			}

			DungeonData.SetupDungeonStart();

			// Marking the state as Play matches the track just started, so BGMUpdate crossfades
			// only once a different type is needed.
			SoundManager.PlayBGM("BGM_DUNGEON_BASE_01", 0f);
			_playingBGMType = BGMType.Play;
		}

		/// <summary>
		/// Builds the run in this order: parameters, then restore or initialise backup data, then
		/// register managers and events, then rebuild the party views, then apply saved progress to
		/// the UI, then register interrupts, and finally reserve the Start game state.
		/// </summary>
		void Start()
		{
			/// ----------------------------------
			/// パラメータ取得
			/// ----------------------------------
			uint dungeonId = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			// The total floor count feeds the floor start show and the status view's maximum
			// floor.
			int floorNum = DungeonTable.GetFloorNum(dungeonId);
			// フロア数
			MinoType.DungeonType dungeonType = DungeonTable.GetDungeonType(dungeonId);

			// パラメータ設定
			_parameter.SetParameter(DungeonTable.GetDungeonParamaterID(dungeonId));

			BackupData.DungeonProcessInfo processInfo = BackupData.dungeonProcessInfo;
			// progress is set true by SaveProcessInfo, so true here means a suspended run is being
			// resumed rather than a new one started.
			if (processInfo.progress)
			{
				MenuData.SelectAreaDungeonInfo selectDungeon = MenuData.GetSelectAreaDungeon();
				/// 選択したダンジョンの情報を復元
				selectDungeon.SetAreaID(processInfo.floorInfo.GetAreaID());
				// The menu selection is rebuilt from the saved floor info so later code reading
				// MenuData sees the resumed dungeon and not the last menu choice.
				selectDungeon.SetDungeonID(processInfo.floorInfo.GetDungeonID());

				selectDungeon.UpdateBackgroundTexture();
				// ダンジョン踏破済みフラグの復元
				selectDungeon.SetDungeonCleared(processInfo.floorInfo.dungeonClearedFlag);

				// DungeonData receives the same area and dungeon IDs as the restored menu
				// selection.
				DungeonData.SetAreaID(selectDungeon.areaID);
				DungeonData.SetDungeonID(selectDungeon.dungeonID);

				MenuData.SetSelectAreaDungeonInfo(selectDungeon);

				// ダンジョンミッション
				for (int index = 0; index < Defines.DungeonMissionNum; index++)
				{
					// Copies the saved clear flag of each mission index from 0 up to
					// DungeonMissionNum - 1 back into DungeonData.
					DungeonData.SetMissionClearFlag((uint)index, processInfo.floorInfo.GetMissionClearFlag(index));
				}

				// プレイ中にセットアップされているかもしれないログをクリアしてBackupから保持する
				DungeonData.GetSituationMessageLogger().Set(processInfo.situationMessages);

				// ダンジョンに中断データがある場合は開始メッセージではなく中断時のメッセージを表示させる
				if (processInfo.situationMessages.Length > 0) {
					// The label shows the newest saved message, the last array element, instead of
					// the usual start message.
					_situationMessageLabel.text = processInfo.situationMessages[ processInfo.situationMessages.Length - 1 ];
				}
			}
			else{
				/// ----------------------------------
				/// パーティの初期化
				/// ----------------------------------
				processInfo.gameover = false;
				// New-run branch: clears the game-over and auto flags, draws a new random seed and
				// resets turn counters and cut-in history in the backup data.
				processInfo.autoPowerup = false;
				// Unity's integer Random.Range excludes its maximum, so the seed can be any int
				// except int.MaxValue.
				processInfo.randomSeed.value = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
				processInfo.lastPowerupCharaIndex.value = -1;
				processInfo.ClearShownCutInMonsterID();
				processInfo.floorInfo.passedTurnCount.value = 0;
				processInfo.floorInfo.dungeonClearedFlag = MenuData.GetSelectAreaDungeon().isDungeonCleared;

				// partyInfo.Initialize would also clear the selected character set index, so it is
				// saved before and restored after.
				int save = processInfo.partyInfo.selectCharaSetIndex.value;
				processInfo.partyInfo.Initialize();
				processInfo.partyInfo.selectCharaSetIndex.value = save;

				// Ends as the first slot holding a valid character, e.g. 1 when slot 0 is empty
				// and slot 1 is filled; it stays -1 with no valid character, which later blocks
				// auto soul boost.
				int partyIndex = -1;
				// キャラ設定の初期化
				for (int i=0; i<Defines.PartyMyCharaNum; i++) {
					// The backup character info of each own party slot is reset before its
					// Character is created.
					processInfo.CharaInfoInitialize(i);
					// キャラクター初期設定
					Game.Character character;
					// Trial dungeons build each slot from the fixed party table by dungeon ID;
					// other dungeons use the player's party set data, through an overload with the
					// arguments in the other order.
					if (dungeonType == DungeonType.Trial) {
						//Data
						FixedPartyTable.FixedPartyData fixedPartyData = FixedPartyTable.GetFixedPartyData(dungeonId);
						character = Game.Character.CreateFromDungeonProcess(i , fixedPartyData._charaDatas[i] );
					} else {
						character = Game.Character.CreateFromDungeonProcess(_partySetData._partyCharaDatas[i], i);
					}
					// Each created character starts with its level-based charge time and the
					// dungeon parameter's stock maximum and initial stock.
					character.skillChargeTimeFloat = character.levelSkillChargeTimeFloat;
					character.skillStockMax = _parameter.skillStockMax;
					character.skillStock = _parameter.skillStockInitial;

					// Only the first valid slot is recorded, because the check requires partyIndex
					// to still be -1.
					if(partyIndex == -1 && character.charaID != Defines.InvalidID) {
						partyIndex = i;
					}
				}
				// The helper's boost count, attack and defence additions and skill info are reset
				// in the backup before its Character is created at the helper index.
				processInfo.charaInfo.helperChara.boostCount.value = 0;
				processInfo.charaInfo.helperChara.attackAppendValue.value = 0;
				processInfo.charaInfo.helperChara.defenseAppendValue.value = 0;
				processInfo.charaInfo.helperChara.skillInfo.Initialize();

				// ヘルパー初期設定
				Game.Character helper = Game.Character.CreateFromDungeonProcess(null, Game.Defines.PartyCharacterHelperIndex);
				// The helper gets the same charge time and skill stock settings as the own party
				// members.
				helper.skillChargeTimeFloat = helper.levelSkillChargeTimeFloat ;
				helper.skillStockMax = _parameter.skillStockMax;
				helper.skillStock = _parameter.skillStockInitial;

				// Auto soul boost starts on only when the user's auto setting is on, the dungeon
				// was cleared before, it is not a trial dungeon and a valid party slot exists.
				if (BackupData.userInfo.flgPowerupAutoMode)
				{
					// Example: a cleared normal dungeon with a valid character in slot 0 turns
					// auto on and records 0 as the last boosted character.
					if (MenuData.GetSelectAreaDungeon().isDungeonCleared && dungeonType != DungeonType.Trial && partyIndex >= 0)
					{
						processInfo.autoPowerup = true;
						processInfo.lastPowerupCharaIndex.value = partyIndex;
						autoSoulBoost.SetAuto(true);
					}
				}
				// 報酬関連の初期設定
				processInfo.rewardInfo.Initialize();

				//カウンタ初期化
				DungeonCounter.Clear();
			}

			// Registers the floor object managers with _floorManager, which CheckingStairsHereMark
			// later asks for the object type at a cell; panel, fixed panel and indication managers
			// are not added.
			_floorManager.AddManager(_monsterManager);
			_floorManager.AddManager(_itemManager);
			_floorManager.AddManager(_goldManager);
			_floorManager.AddManager(_ingredientManager);
			_floorManager.AddManager(_equipmentManager);
			_floorManager.AddManager(_cookwareManager);
			_floorManager.AddManager(_stairsManager);
			_floorManager.AddManager(_returnCircleManager);

			/// ----------------------------------
			/// イベント設定
			/// ----------------------------------
			_panelManager.AddTouchedEvent(TouchedPanel);
			// Fixed panel touches go to TouchedFixedPanel, which has an empty body, so they cause
			// no action.
			_fixedPanelManager.AddTouchedEvent(TouchedFixedPanel);
			_monsterManager.AddTapedEvent(TapedMonster);
			_itemManager.AddTapedEvent(TapedItem);
			_goldManager.AddTapedEvent(TapedGold);
			_ingredientManager.AddTapedEvent(TapedIngredient);
			_equipmentManager.AddTapedEvent(TapedEquipment);
			_cookwareManager.AddTapedEvent(TapedCookware);
			_stairsManager.AddTapedEvent(TapedStairs);
			_returnCircleManager.AddTapedEvent(TapedReturnCircle);

			// Each entry gets tap and long-touch handlers, so every element of _characters must be
			// non-null here.
			foreach (Character chara in _characters)
			{
				chara.Taped += TapedCharacter;
				chara.LongTouched += LongTouchedCharacter;
			}

			// The combo is set up with the special combo bonus ID taken from the dungeon
			// parameters.
			_combo.Initialize(_parameter.specialComboBonusID);

			// Both window managers are initialised with null before any window or balloon can
			// open.
			_windowManager.Initialize(null);
			_balloonManager.Initialize(null);

			// The floor start show gets the total floor count for this dungeon.
			_showSet._floorStartShow.SetMaxFloor(floorNum);

			// The background uses the backgroundAreaID of the selected area dungeon, which may
			// differ from the dungeon's own area.
			uint backgroundAreaID = PlayData.MenuData.GetSelectAreaDungeon().backgroundAreaID;
			// GetTexture receives SetBGTexture as a callback; when it already returns an atlas,
			// the next lines apply it at once.
			UIAtlas bgAtlas = TextureLoader<AreaBGTextureLoader>.GetTexture(backgroundAreaID, SetBGTexture);
			if (bgAtlas != null)
			{
				SetBGTexture(bgAtlas, backgroundAreaID);
			}

			/// ----------------------------------
			/// パーティキャラクタ達を再取得
			/// ----------------------------------
			Game.Character[] parties = new Game.Character[Defines.PartyCharaNum];
			{
				// Rebuilds the own party; in non-trial dungeons this overload also receives
				// _charaDetail, unlike the creation in the new-run branch.
				for (int i = 0; i < Game.Defines.PartyMyCharaNum; i++)
				{
					if (dungeonType == DungeonType.Trial)
					{
						//Data
						FixedPartyTable.FixedPartyData fixedPartyData = FixedPartyTable.GetFixedPartyData(dungeonId);
						parties[i] = Game.Character.CreateFromDungeonProcess(i,fixedPartyData._charaDatas[i]);
					}
					else {
						parties[i] = Game.Character.CreateFromDungeonProcess(_partySetData._partyCharaDatas[i], i, _charaDetail);
					}

					// Only slots with a valid character ID are registered with DungeonCounter.
					if (parties[i].charaID != Defines.InvalidID)
					{
						DungeonCounter.AddPartyCharaID(i, parties[i]);
					}
				}
				{ // ヘルパーはここで作る
					// The helper is created in the helper slot with null data.
					parties[Defines.PartyCharacterHelperIndex] = Game.Character.CreateFromDungeonProcess(null, Defines.PartyCharacterHelperIndex);
				}
				// Only characters with a valid ID are passed to the equipment management ID check,
				// so empty slots are left out.
				List<Game.Character> validParties = new List<Game.Character>();
				for (int i = 0; i < Defines.PartyCharaNum; i++)
				{
					if (parties[i].charaID != Defines.InvalidID)
					{
						validParties.Add(parties[i]);
					}
				}
				Game.Utility.CharaEquipments.ManagementIDChecker(validParties.ToArray());

				// Assigns the rebuilt characters to the scene's Character views slot by slot and
				// applies the user's charge display setting to each.
				for (int i = 0; i < Defines.PartyCharaNum; i++)
				{
					_characters[i].SetCharacter(parties[i], i);
					_characters[i].SetSkillChargeVisible( BackupData.userInfo.flgChargeDisplay );
				}
			}


			/// ----------------------------------
			/// ダンジョンの進行状況をUI等に反映
			/// ----------------------------------
			BackupData.DungeonProcessInfo processInfo2 = BackupData.dungeonProcessInfo;
			// New runs start at full HP, an empty soul gauge and a fresh play log; resumed runs
			// restore the kept item, the gauge, the auto flag and the saved buffs.
			if (!processInfo2.progress)
			{				
				// HP is taken from the player after the party was assigned to _characters above.
				processInfo2.partyInfo.hp.value = _player.GetMaxHP();

				_soulGauge.Reset();

				PlayLogInitialize();
			}
			else
			{
				if (processInfo2.partyInfo.stockItemID.value != Defines.InvalidID)
				{
					// The saved kept item is given back to the player only when an item ID was
					// stored.
					player.KeepItem(processInfo2.partyInfo.stockItemID.value);
				}
				_soulGauge.Refresh();

				if (processInfo2.autoPowerup)
				{
					autoSoulBoost.SetAuto(true);
				}

				// Tracks the highest showPriority among the restored effects, so that new buffs
				// can be numbered after them.
				int maxShowPriority = 0;
				// バフ反映
				foreach (var buff in processInfo2.partyInfo.buffs)
				{
					// Slots holding InvalidID are the padding written by SaveProcessInfo and are
					// skipped.
					if (buff.buffID.value != Defines.InvalidID)
					{
						// Each buff is rebuilt with its saved ID, strength and floors left, keeps
						// its saved showPriority, and is added with the second argument true.
						PartyBuff partyBuff = new PartyBuff(buff.buffID.value, buff.forceValue.value, buff.leftFloorNum.value);
						partyBuff.showPriority = buff.showPriority.value;
						player.AddBuff(partyBuff, true);
						if (maxShowPriority < partyBuff.showPriority)
							maxShowPriority = partyBuff.showPriority;
					}
				}

				// dungeonContinue marks a revival: HP is refilled, each character gains one skill
				// stock, the combo is reset and the revival is counted; saved debuffs and combo
				// rank are not restored in this branch.
				if (processInfo2.dungeonContinue)
				{
					processInfo2.partyInfo.hp.value = player.GetMaxHP();
					// スキルストック追加
					foreach (Character chara in _characters)
					{
						chara.AddSkillStock(1);
					}
					// コンボ途切れてしまったので、コンボ数は引き継げない
					_combo.Reset();

					DungeonCounter.AddUseResurrectionNostrumCount();

					// The revived floor's overall 1-based position is used for the play log entry.
					int count = SerchFloorCount(processInfo2.floorInfo.floorID.value);
					dungeonPlayLog.AddCountUseComeBack(count,true);
				}
				else
				{
					// In a normal resume the saved combo rank and bonus are restored, followed by
					// the saved debuffs.
					_combo.SetComboRank(processInfo2.partyInfo.comboRank.value, true);
					_combo.SetComboBonus(processInfo2.partyInfo.comboBonus.value);

					// デバフ反映
					foreach (var debuff in processInfo2.partyInfo.debuffs)
					{
						// Invalid debuff slots are padding from SaveProcessInfo and are skipped.
						if (debuff.buffID.value != Defines.InvalidID)
						{
							PartyDebuff partyDebuff = new PartyDebuff(debuff.buffID.value, debuff.forceValue.value, debuff.leftFloorNum.value);
							partyDebuff.showPriority = debuff.showPriority.value;
							player.AddDebuff(partyDebuff, true);
							if (maxShowPriority < partyDebuff.showPriority)
								maxShowPriority = partyDebuff.showPriority;
						}
					}
				}
				// Next buff numbers start above every restored priority, e.g. restored priorities
				// 3 and 7 give 8; with nothing restored the result is 1.
				BuffBase.nextShowPriority = maxShowPriority + 1;
			}

			// The status view is filled only after the HP and buffs above are settled, so it shows
			// the restored values.
			_statusView.SetFloor(DungeonData.GetCurrentFloor());
			_statusView.SetMaxFloor(floorNum);
			_statusView.SetAttack(_player.GetAttack());
			_statusView.SetDefense(_player.GetDefense());
			_statusView.SetHP(_player.GetHP(), _player.GetMaxHP());
			_statusView.KeepItemTaped += TapedKeepItem;
			_statusView.MenuTaped += TapedMenu;
			_statusView.buffViewer.LongPressStarting += OnLongPressStartBuffIcon;
			_statusView.buffViewer.LongPressReleased += OnLongPressReleaseBuffIcon;
			_statusView.SetSolche(BackupData.userInfo.GetSolcheType());
			_autoSoulBoost.Taped += TapedAutoSoulBoost;
			
			/// ----------------------------------
			/// 各種初期化処理
			/// ----------------------------------
			_inputController.SetMode(InputController.InputMode.Noting);

			/// ----------------------------------
			/// イベント
			/// ----------------------------------
			InterruptManager.AddEvent(InterruptTiming.TurnEnd, CheckingTurnStay);
			// The stairs mark, tactical bonus and floor complete bonus checks all hook the moment
			// before the wait state; the charm resist check hooks the moment before damage.
			InterruptManager.AddEvent(InterruptTiming.WaitStateBefore, CheckingStairsHereMark);
			InterruptManager.AddEvent(InterruptTiming.WaitStateBefore, CheckingTacticalBonus);
			InterruptManager.AddEvent(InterruptTiming.WaitStateBefore, CheckingFloorCompleteBonus);
			InterruptManager.AddEvent(InterruptTiming.DamageBefore	 , CheckingCharmRemoveResist);

			// プレイデータ(中断データ)の保存
			if (IsTutorial())
			{
				// Tutorial runs disable auto skills and equipment forces and save at dungeon start
				// and after each floor move, and not on the reserved wait-state save.
				charaAutoSkillEnable = false;
				equipmentForceEnable = false;
				InterruptManager.AddEvent(InterruptTiming.StartDungeonAfter, SaveProcessInfo);
				InterruptManager.AddEvent(InterruptTiming.MoveFloorAfter, SaveProcessInfo);
				InterruptManager.AddEvent(InterruptTiming.DeadEffectBefore, SaveProcessInfo);
				InterruptManager.AddEvent(InterruptTiming.GiveUpBefore, SaveProcessInfo);
			}
			else {
				// Non-tutorial runs save at the wait state only when ReserveAutoSave was called,
				// and also before the death effect, before give-up and before clear.
				InterruptManager.AddEvent(InterruptTiming.WaitStateBefore, SaveProcessInfo);
				InterruptManager.AddEvent(InterruptTiming.DeadEffectBefore, SaveProcessInfo);
				InterruptManager.AddEvent(InterruptTiming.GiveUpBefore, SaveProcessInfo);
				InterruptManager.AddEvent(InterruptTiming.ClearBefore, SaveProcessInfo);
			}

			// ダンジョン用システムアクションを管理対象にする
			_coreAction = new Core();
			// The Core action must be registered before ReserveChangeGameState below, which
			// forwards to it.
			ActionManager.Add(_coreAction);

			// ゲームの状態設定
			ReserveChangeGameState(DungeonState.GameState.Start);
		}
		
		/// <summary>
		/// Removes the touch effect exclusion rectangles registered in FixedUpdate and puts the
		/// frame rate back to 60 before the base singleton cleanup.
		/// </summary>
		protected override void OnDestroy()
		{
			if (_touchEffectController != null)
			{
				_touchEffectController.ClearExcludeRect();
			}

            Evlalin.FrameRateController.SetApplicationFrameRate(60, string.Empty);

			base.OnDestroy();
		}

		/// <summary>
		/// 更新
		/// </summary>
		void FixedUpdate()
		{	
			// The touch effect controller may not exist yet, so registration is retried each step
			// until it is found; after that the non-null field skips this block.
			if (_touchEffectController == null)
			{
				_touchEffectController = TouchEffectController.instance;
				if (_touchEffectController != null)
				{
					// Registers 6 × 5 = 30 grid cells as areas where touch effects are suppressed.
					int squareMaxRow = 6;		// 行数マジックナンバー
					int squareMaxColumn = 5;	// 列数マジックナンバー
					for (int row = 0; row < squareMaxRow; row++)
					{
						for (int column = 0; column < squareMaxColumn; column++)
						{
							Rect squareRect = SquareInfo.GetRect(column, row);
							// 座標系変換
							Vector3 wsMin = transform.TransformPoint(new Vector3(squareRect.min.x, squareRect.min.y));
							// Cell corners are converted from this object's local space to world
							// space before registration, min and max separately.
							squareRect.min = new Vector2(wsMin.x, wsMin.y);
							Vector3 wsMax = transform.TransformPoint(new Vector3(squareRect.max.x, squareRect.max.y));
							squareRect.max = new Vector2(wsMax.x, wsMax.y);

							// タッチエフェクト非表示矩形の登録
							_touchEffectController.AddExcludeRect(dungeonCamera._uiCamera, squareRect);
						}
					}
				}
			}
			// The no-input rate applies while input mode is Noting, a window is open, any effect
			// manager is playing or the camera shakes; otherwise the input rate applies.
			if (_inputController.GetMode() == InputController.InputMode.Noting ||
				!_windowManager.IsCloseWindow() ||
				_effectManager.IsPlaying() ||
				_charaSkillEffectManager.IsPlaying() || _floorSkillEffectManager.IsPlaying() ||
				_dungeonCamera.IsShaking()
				)
			{
				// The rate is set only when it differs, so a steady state does not call
				// SetApplicationFrameRate every step.
				if (Evlalin.FrameRateController.GetApplicationFrameRate() != _frameRateNoInput)
				{
					Evlalin.FrameRateController.SetApplicationFrameRate(_frameRateNoInput, "DungeonCore NoInput");
				}
			}
			else
			{
				if( Evlalin.FrameRateController.GetApplicationFrameRate() != this._frameRateInput ){
					Evlalin.FrameRateController.SetApplicationFrameRate(_frameRateInput, "DungeonCore Input");
				}
			}

			// Re-evaluates the BGM track each fixed step.
			BGMUpdate();

			//ウィンドウやバルーンが表示されていたとしても、
			//先送りになっているコールバック関数だけは実行する必要がある
			bool actionCheck = true;
			// Every path leaves the loop on its first pass, so each FixedUpdate runs at most one
			// queued action, and none while a window or balloon is open unless _noWindowCheck is
			// set.
			while (actionCheck)
			{
				if (!_noWindowCheck && !_windowManager.IsCloseWindow())
				{
					actionCheck = false;
				}
				else if(!_noWindowCheck && !_balloonManager.IsCloseWindow())
				{
					actionCheck = false;
				}
				else
				{
					if (!ActionManager.IsEmpty())
					{
						ActionManager.UpdateAction();
						actionCheck = false;
					}
					else {
						break;
					}
				}
			}
		}

		/// <summary>
		/// ゲーム状態遷移
		/// </summary>
		public void ReserveChangeGameState(DungeonState.GameState state) {
			// Forwards to the Core action, so this needs Start to have created _coreAction.
			_coreAction.ReserveChangeGameState(state);
		}

		/// <summary>
		/// 現在のゲーム状態取得
		/// </summary>
		public DungeonState.GameState GetGameState() {
			// Reads the state held by the Core action created in Start.
			return _coreAction.gameState;
		}

		/// <summary>
		/// Gathers the effect resources the next floor could need: the monster skill effects, plus
		/// the buff effects for every buff ID that could be applied by current buffs, party skills,
		/// equipment forces, the kept item, floor items or monster skills, then hands the combined
		/// list to InitializeDiff.
		/// </summary>
		public void LoadFloorSkillEffect(Game.GameNetworkCommand.ResponseUserDungeonHierarchyFloorData floorData)
		{
			// Collects both the monster skill resources and the buff resources into one list for a
			// single InitializeDiff call.
			List<Action.EffectResourceData> resources = new List<Action.EffectResourceData>();

			/// ----------------------------------
			/// モンスタースキルのロード
			/// ----------------------------------
			Action.EffectResourceData[] floorResources = null;

			// Monster skill effects come straight from the floor data.
			floorResources = DungeonBuilder.GetMonsterSkillEffectResources(floorData);
			resources.AddRange(floorResources);

			/// ----------------------------------
			/// キャラスキル用エフェクトのロード
			/// ----------------------------------
			List<uint> useBuffs = new List<uint>();

			// 付与が確定しているバフ・デバフを追加
			for (int i = 0; i < player.buffList.Count; ++i)
			{
				// Buffs and debuffs already on the player are included because they can stay
				// active on the next floor.
				useBuffs.Add(player.buffList[i].buffID);
			}
			for (int i = 0; i < player.debuffList.Count; ++i)
			{
				useBuffs.Add(player.debuffList[i].buffID);
			}

			// For each character, its auto skills, equipment forces and skill buffs are added
			// together with the extra buffs those auto skills and forces depend on.
			foreach (Character chara in characters)
			{
				// 自動発動しないものも含めて最大数分入っている
				uint[] autoTypes = chara.GetAutoSkills();
				// Per the comment above, the array also holds entries that never trigger
				// automatically, and they are added as well.
				useBuffs.AddRange(autoTypes);
				// 装備
				uint[] forceTypes = chara.GetEquipmentForces();
				useBuffs.AddRange(forceTypes);
				// スキル
				useBuffs.AddRange(chara.GetSkillUseBuffData());

				// 対象スキルが必要とするバフを追加
				foreach (uint autoType in autoTypes)
				{
					// Each auto skill also adds the buff IDs it requires.
					useBuffs.AddRange(CharaAutoSkill.GetUseBuffData(autoType));
				}
				foreach (uint forceType in forceTypes)
				{
					useBuffs.AddRange(EquipmentForce.GetUseBuffData(forceType));
				}
			}
			// 持ち物
			if (player.GetKeepItem() != Defines.InvalidID)
			{
				// The kept item's skill buffs are added only when an item is actually kept.
				useBuffs.AddRange(Item.GetSkillUseBuffData(player.GetKeepItem()));
			}

			// アイテム
			useBuffs.AddRange(DungeonBuilder.GetItemUseBuffs(floorData));

			/// ----------------------------------
			/// モンスタースキル用エフェクトのロード
			/// ----------------------------------
			uint[] monsterAutoSkills = DungeonBuilder.GetMonsterAutoSkills(floorData);
			// 常駐
			useBuffs.AddRange(monsterAutoSkills);
			// スキル
			useBuffs.AddRange(DungeonBuilder.GetMonsterSkillUseBuffs(floorData));
			// 対象スキルが必要とするバフを追加
			foreach (uint autoSkills in monsterAutoSkills)
			{
				// Each monster auto skill also adds the buff IDs it requires.
				useBuffs.AddRange(MonsterAutoSkill.GetUseBuffData(autoSkills));
			}


			// 付与の可能性があるバフを追加
			floorResources = BuffBase.GetBuffEffectResources(useBuffs.ToArray());
			// useBuffs may contain repeated IDs; all of them are passed to GetBuffEffectResources.
			resources.AddRange(floorResources);

			// IsLoadFloorSkillEffect reports when the manager finishes initialising with these
			// resources.
			floorSkillEffectManager.InitializeDiff(resources.ToArray());
		}

		public bool IsLoadFloorSkillEffect()
		{
			// Polled after LoadFloorSkillEffect to learn whether the floor effects are ready.
			return floorSkillEffectManager.IsInitialized();
		}

		/// <summary>
		/// BGMを再開させる。
		/// </summary>
		public void BGMPlay()
		{
			// Only sets the flag; since BGMStop cleared the track type, the next BGMUpdate
			// restarts the matching track.
			_bgmPlaying = true;
		}
		/// <summary>
		/// BGMを停止させる。
		/// </summary>
		public void BGMStop(float fadeTime)
		{
			// The invalid type cast from -1 makes the next BGMUpdate after BGMPlay see a change
			// and crossfade in a track.
			_bgmPlaying = false;
			_playingBGMType = (BGMType)(-1);
			SoundManager.FadeoutBGM(fadeTime);
		}

		/// <summary>
		/// BGM更新
		/// </summary>
		void BGMUpdate()
		{
			// Chooses the track from the visible monsters and crossfades only on change, then
			// adjusts BGM volume for character voices.
			if (!_bgmPlaying) return;
			
			
			// Example: no visible monsters gives Play, one visible normal monster gives Monster,
			// and any visible boss gives Boss.
			BGMType nextBGMType = BGMType.Play;
			// Mimicking monsters are excluded, so a disguised monster alone leaves the base track
			// playing.
			Monster[] monsters = _monsterManager.GetLocatableVisibleObjects((Monster monster) => {
				return !monster.IsMimicking();
			});
			if (monsters.Length > 0)
			{
				nextBGMType = BGMType.Monster;
				foreach (Monster monster in monsters)
				{
					if (monster.IsBoss())
					{
						nextBGMType = BGMType.Boss;
						break;
					}
				}
			}

			// The enum's integer value indexes bgms, so Play, Monster and Boss must stay in the
			// same order as these three names.
			if (nextBGMType != _playingBGMType)
			{
				string[] bgms = { "BGM_DUNGEON_BASE_01", "BGM_DUNGEON_MONSTER_01", "BGM_DUNGEON_BOSS_01" };
				_playingBGMType = nextBGMType;
				SoundManager.PlayBGMCrossfade(bgms[(int)_playingBGMType]);
			}

			Game.Utility.CharaVoice.VoiceType[] tgvVoiceTypes = new Game.Utility.CharaVoice.VoiceType[] {
				Game.Utility.CharaVoice.VoiceType.Skill, Game.Utility.CharaVoice.VoiceType.Cook, Game.Utility.CharaVoice.VoiceType.Gacha
			};
			// The party's character IDs and the three voice types are passed on to
			// ChangeBGMVolume.
			uint[] charaIDs = new uint[_characters.Length];
			for (int i = 0; i < _characters.Length; i++)
			{
				charaIDs[i] = _characters[i].GetCharaID();
			}
			Game.Utility.CharaVoice.ChangeBGMVolume(charaIDs, tgvVoiceTypes);
		}

		/// <summary>
		/// 戦術ボーナスチェック
		/// </summary>
		void CheckingTacticalBonus(InterruptSource source, InterruptTiming timing, Action interruptedAction)
		{
			// When the bonus applies, a TacticalBonus action is queued, counted and logged, and
			// the flags move from "continuing" to "achieved".
			if (CheckTacticalBonus())
			{
				ActionManager.ActionSet set = new ActionManager.ActionSet(Action.ActionType.Normal);
				set.Add(new TacticalBonus());
				// CommonAfterAction is appended only when the check ran without an interrupted
				// action.
				if (interruptedAction == null) {
					set.Add(new CommonAfterAction());
				}
				ActionManager.Add(set);

				DungeonCounter.AddGetTacticalBonusCount();

				dungeonPlayLog.AddCountAchievedTacticalBonus(DungeonData.GetCurrentFloor(),true);

				// Clearing the continued flag makes CheckTacticalBonus return false until
				// something sets it again.
				SetContinuedTactical(false);
				SetTacticaled(true);
			}
		}

		/// <summary>
		/// フロア完了ボーナスチェック
		/// </summary>
		void CheckingFloorCompleteBonus(InterruptSource source, InterruptTiming timing, Action interruptedAction)
		{
			// When the bonus applies, a FloorCompleteBonus system action is queued, counted and
			// logged, and _gotCompleteBonus is set.
			if (CheckFloorCompleteBonus())
			{
				ActionManager.ActionSet set = new ActionManager.ActionSet(Action.ActionType.System);
				set.Add(new FloorCompleteBonus());
				// As with the tactical bonus, CommonAfterAction is appended only when no action
				// was interrupted.
				if (interruptedAction == null) {
					set.Add(new CommonAfterAction());
				}
				ActionManager.Add(set);

				DungeonCounter.AddGetFloorCompeteBonusCount();

				dungeonPlayLog.AddCountFloorComplate(DungeonData.GetCurrentFloor(), true);

				// This makes CheckFloorCompleteBonus return false for the rest of the floor until
				// SetGotCompleteBonus(false) is called.
				SetGotCompleteBonus(true);
			}
		}

		void CheckingCharmRemoveResist(InterruptSource source, InterruptTiming timing, Action interruptedAction)
		{
			// Before damage lands on a monster, the first debuff with ID 1400005 on it is looked
			// up.
			if (interruptedAction.targetMonster != null)
			{
				// Find returns the first match or null, and the as cast yields null when the match
				// is not a MonsterBuffBase, in which case nothing is queued.
				MonsterBuffBase resistBuff = interruptedAction.targetMonster.debuffList.Find((BuffBase buff)=>{
					return (buff.buffID == 1400005);
				}) as MonsterBuffBase;
				if(resistBuff != null)
				{
					ActionManager.Add(new RemoveResist(interruptedAction,resistBuff));
				}
			}
		}

		/// <summary>
		/// Shows the "here" mark of each visible stairs or return circle while another object
		/// covers its cell, and hides it when the object itself is on top or a mimicking monster
		/// with ID 900205 stands there.
		/// </summary>
		void CheckingStairsHereMark(InterruptSource source, InterruptTiming timing, Action interruptedAction)
		{
			// With a null filter every locatable visible stairs is returned; visibility is checked
			// again per stair.
			Stairs[] stairs = stairsManager.GetLocatableVisibleObjects(null);
			foreach (Stairs stair in stairs)
			{
				if (stair.IsVisible())
				{
				    // The floor manager reports which object type is on top at the stair's cell.
				    Defines.FloorObjectManagerType objectType = floorManager.GetFloorObjectType(stair.col, stair.row);
				    bool ridingMimicMonster = false;
				    if (objectType == Defines.FloorObjectManagerType.Monster)
				    {
				        // Only a monster that is present, has ID 900205 and is mimicking counts as
				        // riding the stairs.
				        Monster monster = monsterManager[stair.col, stair.row];
				        if (monster != null && monster.GetMonsterID() == 900205 && monster.IsMimicking())
				        {
				            ridingMimicMonster = true;
				        }
				    }

					// Example: an item on the stairs cell gives type Item, so the hidden mark is
					// shown; once the stairs are the top object again, the next branch hides it.
					if (!stair.IsHereMarkVisible() && objectType != Defines.FloorObjectManagerType.Stairs && !ridingMimicMonster)
					{
						stair.SetHereMarkVisible(true);
					}
					else if (stair.IsHereMarkVisible())
					{
                        if (objectType == Defines.FloorObjectManagerType.Stairs || ridingMimicMonster)
						{
							stair.SetHereMarkVisible(false);
						}
					}
				}
			}
			// Return circles follow the same rules as stairs, with ReturnCircle as the uncovered
			// type.
			ReturnCircle[] circles = returnCircleManager.GetLocatableVisibleObjects(null);
			foreach (ReturnCircle circle in circles)
			{
				if (circle.IsVisible())
				{
				    Defines.FloorObjectManagerType objectType = floorManager.GetFloorObjectType(circle.col, circle.row);
				    bool ridingMimicMonster = false;
				    if (objectType == Defines.FloorObjectManagerType.Monster)
				    {
				        Monster monster = monsterManager[circle.col, circle.row];
				        if (monster != null && monster.GetMonsterID() == 900205 && monster.IsMimicking())
				        {
				            ridingMimicMonster = true;
				        }
				    }

					if (!circle.IsHereMarkVisible() && objectType != Defines.FloorObjectManagerType.ReturnCircle && !ridingMimicMonster)
					{
						circle.SetHereMarkVisible(true);
					}
					else if (circle.IsHereMarkVisible())
					{
                        if (objectType == Defines.FloorObjectManagerType.ReturnCircle || ridingMimicMonster)
						{
							circle.SetHereMarkVisible(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// 足踏みチェック
		/// </summary>
		void CheckingTurnStay(InterruptSource source, InterruptTiming timing, Action interruptedAction)
		{
			// Queues a StayFloor system action at the end of each turn, with CommonAfterAction
			// appended when no action was interrupted.
			ActionManager.ActionSet set = new ActionManager.ActionSet(Action.ActionType.System);
			set.Add(new StayFloor());
			if (interruptedAction == null) {
				set.Add(new CommonAfterAction());
			}
			ActionManager.Add(set);
		}

		/// <summary>
		/// モンスタータップ时
		/// </summary>
		public void TapedMonster(Monster monster)
		{
			// Tapping a mimicking monster releases its disguise and moves to the monster action
			// state; tapping a normal monster reserves it as the attack target.
			if (monster.IsMimicking())
			{
				ActionManager.Add(new ReleaseMimicry(monster));
				// レリーズ処理中は釣り対象になっていないのでその前に反転しておく
				SetContinuedTactical(false);
				ReserveChangeGameState(DungeonState.GameState.MonsterAction);
			}
			else
			{
				_coreAction.reserveAtatckTarget = monster;
				ReserveChangeGameState(DungeonState.GameState.Attack);
			}
		}

		/// <summary>
		/// アイテムタップ时
		/// </summary>
		void TapedItem(Item item)
		{
			// The confirm sound plays in both paths; with the item shortcut setting on, the item
			// is used at once through the UseItem state.
			SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
			if (BackupData.GetUserInfo().flgItemShortcut) {
				//「アイテムショートカット」設定の場合
				_coreAction.reserveUseItem = item;
				ReserveChangeGameState(DungeonState.GameState.UseItem);
			}
			else {
				//通常アイテム使用選択
				ShowUseItemWindow(item);
			}
		}

		/// <summary>
		/// 所持アイテムタップ时
		/// </summary>
		void TapedKeepItem()
		{
			// Set before either path so the UseItem state and ClosedWindow treat the selection as
			// the kept item rather than a floor item.
			_coreAction.reserveUseKeepItem = true;

			if( BackupData.GetUserInfo().flgItemShortcut ){
				//「アイテムショートカット」設定の場合
				ReserveChangeGameState(DungeonState.GameState.UseItem);

			}else{
				//通常アイテム使用選択
				WindowUseItem window = ShowWindow(Defines.WindowType.UseItem) as WindowUseItem;
				// The window opens in Use view for the kept item ID, with the dungeon's item keep
				// flag.
				window.SetParameter(player.GetKeepItem(), WindowUseItem.ViewType.Use, _parameter.itemKeepEnableFlag);
			}
		}

		/// <summary>
		/// アイテムを使用するか、キープを選択するウィンドウを開く
		/// </summary>
		/// <param name="item"></param>
		public void ShowUseItemWindow(Item item)
		{
			// The item is reserved first so ClosedWindow can hand it to KeepItem or use it.
			_coreAction.reserveUseItem = item;
			WindowUseItem window = ShowWindow(Defines.WindowType.UseItem) as WindowUseItem;
			
			// An empty keep slot offers keep or use; an occupied one offers swap or use.
			if (player.GetKeepItem() == Defines.InvalidID) {
				window.SetParameter(item.GetItemID(), WindowUseItem.ViewType.KeepOrUse, _parameter.itemKeepEnableFlag);
			}
			else {
				//既に所持アイテムがある場合は、所持物変更確認を表示する
				window.SetParameter(item.GetItemID(), WindowUseItem.ViewType.ChangeOrUse, _parameter.itemKeepEnableFlag);
			}
		}

		/// <summary>
		/// メニューを開く
		/// </summary>
		void TapedMenu()
		{
			// The player info window receives the player object; its give-up and escape buttons
			// are handled in PushWindow.
			WindowPlayerInfo window = ShowWindow(Defines.WindowType.PlayerInfo) as WindowPlayerInfo;
			window.SetParameter(_player);
		}

		/// <summary>
		/// ソウル
		/// </summary>
		void TapedAutoSoulBoost()
		{
			// The flag lives in the backup process info, so the toggle survives a suspend and is
			// written out with the next save.
			BackupData.DungeonProcessInfo processInfo = BackupData.dungeonProcessInfo;
			processInfo.autoPowerup = !processInfo.autoPowerup;
			_autoSoulBoost.SetAuto(processInfo.autoPowerup);
		}

		/// <summary>
		/// ゴールドタップ时
		/// </summary>
		void TapedGold(Gold gold)
		{
			// Floor pickups reserve their object on the Core action and switch to the matching
			// state, which reads the reservation.
			_coreAction.reserveGetGold = gold;
			ReserveChangeGameState(DungeonState.GameState.GetGold);
		}

		/// <summary>
		/// 具材タップ时
		/// </summary>
		void TapedIngredient(Ingredient ingredient)
		{
			// Same pattern as gold: reserve the ingredient, then switch to the GetIngredient
			// state.
			_coreAction.reserveGetIngredient = ingredient;
			ReserveChangeGameState(DungeonState.GameState.GetIngredient);
		}

		/// <summary>
		/// 装備タップ时
		/// </summary>
		void TapedEquipment(Equipment equipment)
		{
			// Same pattern: reserve the equipment, then switch to the GetEquipment state.
			_coreAction.reserveGetEquipment = equipment;
			ReserveChangeGameState(DungeonState.GameState.GetEquipment);
		}

		/// <summary>
		/// 厨具タップ时
		/// </summary>
		void TapedCookware(Cookware cookware)
		{
			// Same pattern: reserve the cookware, then switch to the GetCookware state.
			_coreAction.reserveGetCookware = cookware;
			ReserveChangeGameState(DungeonState.GameState.GetCookware);
		}

		/// <summary>
		/// 下の階へのタップ时
		/// </summary>
		void TapedStairs(Stairs stairs)
		{
			// Unlike other pickups, stairs queue a UseStairs action directly instead of changing
			// state; the reserved stairs is still stored for later use.
			SoundManager.PlaySE("SE_DUNGEON_PLAYER_TAP_STEPS");
			_coreAction.reserveMoveStairs = stairs;
			ActionManager.Add(new UseStairs(stairs));
		}

		/// <summary>
		/// 帰還魔法陣へのタップ时
		/// </summary>
		void TapedReturnCircle(ReturnCircle returnCircle)
		{
			// Queues a UseReturnCircle action directly with no game state change.
			SoundManager.PlaySE("SE_DUNGEON_COMMON_RETURN_RING");
			ActionManager.Add(new UseReturnCircle(returnCircle));
		}
		
		/// <summary>
		/// パネルタップ时
		/// </summary>
		public void TouchedPanel(Panel panel)
		{
			// Reserves the touched panel and switches to the PanelOpen state.
			_coreAction.reserveOpenPanel = panel;
			ReserveChangeGameState(DungeonState.GameState.PanelOpen);
		}
		
		/// <summary>
		/// ないはずのパネルタップ时
		/// </summary>
		void TouchedFixedPanel(FixedPanel panel)
		{
		}

		/// <summary>
		/// キャラクタータップ时
		/// </summary>
		void TapedCharacter(Character character)
		{
			// Empty slots and characters without a skill ignore taps.
			if(character.GetCharaID() == Defines.InvalidID || character.GetSkillID() == Defines.InvalidID) return;

			_coreAction.reserveSkillCharacter = character;

			// With skill confirmation on, a UseCharaSkill action is queued; otherwise the confirm
			// sound plays and the UseSkill state starts directly.
			if(BackupData.userInfo.flgSkillUseConfirm)
			{
				ActionManager.Add(new UseCharaSkill(character));
			}
			else
			{
				SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
				ReserveChangeGameState(DungeonState.GameState.UseSkill);
			}
		}

		/// <summary>
		/// キャラクター長押し时
		/// </summary>
		void LongTouchedCharacter(Character character)
		{
			// Long presses on characters without a skill, or while the info window is disabled,
			// are ignored.
			if(character.GetSkillID() == Defines.InvalidID){ return; }
			if( !this._enableCharaInfoWindow ){ return; }

            Game.Prefab.CharaInfoController window = ShowWindow(Defines.WindowType.CharacterInfo) as Game.Prefab.CharaInfoController;
			// Empty slots are passed as null so the window keeps slot positions aligned with party
			// indices.
			Game.Character[] charas = new Game.Character[_characters.Length];
			for(int i = 0; i < _characters.Length; i++) {
				if(_characters[i].GetCharaID() != Defines.InvalidID) {
					charas[i] = _characters[i].GetCharacter();
				}
				else {
					charas[i] = null;
				}
			}
			// The window opens at the pressed character's party index.
			window.SetWindowCharaInfo(charas, character.GetPartyCharaIndex(), false);
		}

		/// <summary>
		/// バフアイコンを長押し开始した时
		/// </summary>
		/// <param name="buffIcon"></param>
		void OnLongPressStartBuffIcon(BuffIcon buffIcon)
		{
			// The buff viewer is disabled while the balloon is shown and enabled again on release.
			_statusView.buffViewer.enabled = false;
			
			Game.Prefab.BalloonBuff balloon = ShowBalloon(Defines.BalloonType.BuffInfo) as Game.Prefab.BalloonBuff;
			balloon.SetParameter(buffIcon.buff.buffID, buffIcon.parameter);
			// The balloon position is the icon's raised point in world space minus the UI root
			// position, so it is relative to the root.
			Vector3 localPos = buffIcon.transform.TransformPoint(0, buffIconBaloonOffset, 0) - buffIcon.transform.root.position;
			balloon.SetPosition(localPos.x, localPos.y);
		}

		/// <summary>
		/// バフアイコンを長押し終了した时
		/// </summary>
		/// <param name="buffIcon"></param>
		void OnLongPressReleaseBuffIcon(BuffIcon buffIcon)
		{
			// Closes with reaction 0 and re-enables the buff viewer.
			CloseBalloon(0);
			_statusView.buffViewer.enabled = true;
		}

		/// <summary>
		/// ウィンドウが閉じる前に呼ばれる関数
		/// </summary>
		/// <param name="reactionButtonIndex"></param>
		void PushWindow(int reactionButtonIndex)
		{
			// Runs while the window is still open; in the player info window, button 4 queues
			// GiveUp and button 5 queues EscapeRing.
			switch(_windowType) {
				case Defines.WindowType.PlayerInfo:
					if(reactionButtonIndex == 4 ){
						//あきらめる
						ActionManager.Add(new GiveUp());	
						// Without this flag FixedUpdate would keep the queued action waiting while
						// the window stays open.
						_noWindowCheck = true;
					}
					else if(reactionButtonIndex== 5 ){
						// 帰還の印を使う
						ActionManager.Add(new EscapeRing());	
						_noWindowCheck = true;
					}
					break;
			}
		}

		/// <summary>
		/// ウィンドウが閉じた後に呼ばれる関数
		/// </summary>
		/// <param name="reactionButtonIndex"></param>
		void ClosedWindow(int reactionButtonIndex)
		{
			// The pressed index is stored first so GetWindowReaction can return it once the window
			// has closed.
			_windowReactionIndex = reactionButtonIndex;

			switch(_windowType)
			{
			case Defines.WindowType.SoulBoost:
				// The auto button is synced from the saved auto flag when the button is visible or
				// the flag is on.
				if(_autoSoulBoost.IsVisible() || BackupData.dungeonProcessInfo.autoPowerup)
				{
					_autoSoulBoost.SetAuto( BackupData.dungeonProcessInfo.autoPowerup );
				}
				break;
			case Defines.WindowType.FloorChange:
			case Defines.WindowType.ReturnCircle:
			case Defines.WindowType.PlaySkill:
				// 特になし
				break;
			case Defines.WindowType.UseItem:
				// Button 0 uses the item; 1 (swap) and 2 (keep) queue KeepItem for the reserved
				// floor item; any other index cancels and clears both reservations.
				if (reactionButtonIndex == 0) {
					//通常のアイテム使用選択 ※アイテム使用
					ReserveChangeGameState(DungeonState.GameState.UseItem);

				}else if(reactionButtonIndex == 1 || reactionButtonIndex == 2){
					//持ち物に加える選択 ※ 1:変更 2:キープ
					ActionManager.Add(new KeepItem(_coreAction.reserveUseItem));
					// The reservation is cleared after KeepItem has received the item, since the
					// use path is not taken.
					_coreAction.reserveUseItem = null;

				}else{
					//キャンセル選択
					_coreAction.reserveUseItem = null;
					_coreAction.reserveUseKeepItem = false;
				}
				break;
			case Defines.WindowType.PlayerInfo:
				// The user's charge display setting is reapplied to every character after the
				// player info window closes.
				for (int i=0; i<Defines.PartyCharaNum; i++) {
					_characters[i].SetSkillChargeVisible( BackupData.userInfo.flgChargeDisplay );
				}
				break;
			}

			// Resets to "no window" and turns the UI camera back on, which ShowWindow had turned
			// off.
			_windowType = Defines.WindowType.Max;

			// uiカメラの反応をオンに戻す
			this.dungeonCamera._uiCamera.enabled = true;
		}

		/// <summary>
		/// バルーンを開く前に呼ばれる関数
		/// </summary>
		/// <param name="reactionButtonIndex"></param>
		void PushBalloon(int reactionButtonIndex)
		{
			// 特になし
		}

		/// <summary>
		///  ウィンドウが閉じた後に呼ばれる関数
		/// </summary>
		/// <param name="reactionButtonIndex"></param>
		void ClosedBalloon(int reactionButtonIndex) {
			// Marks that no balloon is open.
			_balloonType = Defines.BalloonType.Max;
		}
		
		/// <summary>
		/// ダンジョンの最終階かどうか
		/// </summary>
		public bool IsDeepestFloor()
		{
			// Checks the current floor from DungeonData.
			return IsDeepestFloor(DungeonData.GetCurrentFloor());
		}
		
		/// <summary>
		/// ダンジョンの最終階かどうか（指定位置）
		/// </summary>
		public bool IsDeepestFloor(int floor)
		{
			// Floors are 1-based, e.g. with 10 floors, floor 10 or higher is the deepest and floor
			// 9 is not.
			uint dungeonId = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			return floor >= DungeonTable.GetFloorNum(dungeonId);
		}

		/// <summary>
		/// 現れる範囲の準備
		/// </summary>
		public void SetupIndication()
		{
			// Clears the indications and places one on each of the 6 × 5 cells with the count of
			// non-mimicking monsters around it, then hides those that are covered.
			_indicationManager.Clear();
			for (int row = 0; row < 6; row++)
			{
				for (int col = 0; col < 5; col++)
				{
					Indication indication = _indicationManager.Locate(col, row);
					Monster monster = _monsterManager[col, row];
					// The level counts only non-mimicking monsters around the cell, so disguised
					// monsters add nothing.
					indication.SetIndicationLevel(_monsterManager.GetAroundObjectCount(col, row, (Monster floorObject) => {
						return !floorObject.IsMimicking();
					}));

					// The indication is hidden where a panel or fixed panel covers the cell, or
					// where the monster there says its indication should not show.
					if (_panelManager[col, row] != null || _fixedPanelManager[col, row] != null ||
						( monster != null && !monster.IsIndicationShow() ) )
					{
						indication.SetVisible(false);
					}
				}
			}
		}

		/// <summary>
		/// ダメージを喰らった演出をする
		/// </summary>
		public void PlayDamage(bool shake = true, Defines.DamageColorType colorType = Defines.DamageColorType.Normal)
		{
			// The colour is picked by the DamageColorType integer value, so the values used must
			// stay within 0 to 2.
			Color[] colors = {
				new Color32(0,0,0,255),
				new Color32(255,0,0,255),
				new Color32(90,0,190,255),
			};
			// The Normal type plays no screen flash; shaking depends only on the shake argument.
			if (colorType != Defines.DamageColorType.Normal)
			{
				_damageSprite.color = colors[(int)colorType];
				_damageTween.gameObject.SetActive(true);
				_damageTween.ResetToBeginning();
				_damageTween.PlayForward();
			}
			if (shake)
			{
				_dungeonCamera.StartShake();
			}
		}

		/// <summary>
		/// ダメージ演出中かどうか
		/// </summary>
		public bool IsPlayingDamage()
		{
			// The tween's enabled flag serves as the "still playing" flag.
			return _damageTween.enabled;
		}

		/// <summary>
		/// 瀕死演出をオンにする
		/// </summary>
		public void SetDanger(bool play)
		{
			// Shows or hides the danger object; its active state is what IsPlayingDanger reports.
			_dangerObject.SetActive(play);
		}

		/// <summary>
		/// 瀕死演出中かどうか
		/// </summary>
		public bool IsPlayingDanger()
		{
			return _dangerObject.activeSelf;
		}

		/// <summary>
		/// ゲームオーバーの演出をする
		/// </summary>
		public void PlayGameOver()
		{
			// Fades the BGM out over 0.166 seconds and replays the game-over tween from its start.
			SoundManager.PlaySE("SE_DUNGEON_COMMON_GAMEOVER");
			SoundManager.FadeoutBGM(0.166f);

			_gameOverTween.gameObject.SetActive(true);
			_gameOverTween.ResetToBeginning();
			_gameOverTween.PlayForward();
			_playedGameOver = true;
		}

		/// <summary>
		/// ゲームオーバー中かどうか
		/// </summary>
		public bool IsPlayingGameOver()
		{
			// Like the damage check, a running tween is detected by its enabled flag.
			return _gameOverTween.enabled;
		}
		/// <summary>
		/// Set by PlayGameOver and never cleared in this class, so it stays true for the rest of
		/// this instance.
		/// </summary>
		bool _playedGameOver = false;

		public bool IsPlayedGameOver()
		{
			return _playedGameOver;
		}

		/// <summary>
		/// Stored and read only through the setter and getter below.
		/// </summary>
		private bool _comboToAllMonsterSoul = false;

		/// <summary>
		/// 全モンスターからソウルを得る効果のコンボを使用中に設定する
		/// </summary>
		public void SetComboToAllMonsterSoul(bool apply)
		{
			_comboToAllMonsterSoul = apply;
		}

		/// <summary>
		/// 全モンスターからソウルを得る効果のコンボを使用中かどうか
		/// </summary>
		public bool IsComboToAllMonsterSoul()
		{
			return _comboToAllMonsterSoul;
		}

		/// <summary>
		/// コンボボーナスクリア設定
		/// </summary>
		public void SetClearComboBonus(bool clear)
		{
			_clearComboBonus = clear;
		}

		/// <summary>
		/// コンボボーナスクリアするかどうか
		/// </summary>
		public bool IsClearComboBonus()
		{
			return _clearComboBonus;
		}

		/// <summary>
		/// 戦術ボーナスの演出をする
		/// </summary>
		public void PlayTacticalBonus(int soulNum, TacticalBonusAnimationEvent.IAnimationEventListener listener)
		{
			// Turning the object off and on restarts the animator before the clip plays from time
			// 0.
			_tacticalBonusAnimator.gameObject.SetActive(false);
			_tacticalBonusAnimator.gameObject.SetActive(true);
			// The soul count is shown after passing through ConvertWidth.
			_tacticalBonusLabel.text = Evlalin.Utility.ConvertWidth(soulNum.ToString());
			_tacticalBonusAnimator.Play("Icon_Generate", -1, 0.0f);
			TacticalBonusAnimationEvent tacticalBonusAnimationEvent = _tacticalBonusAnimator.gameObject.GetComponent<TacticalBonusAnimationEvent>();
			// The listener is attached only when the animated object has a
			// TacticalBonusAnimationEvent component.
			if (tacticalBonusAnimationEvent != null)
			{
				tacticalBonusAnimationEvent.SetEventListener(listener);
			}

			// The background tween restarts from its beginning together with the bonus animation.
			_bgTween.ResetToBeginning();
			_bgTween.PlayForward();

			SoundManager.PlaySE("SE_DUNGEON_COMMON_TACTICAL_BONUS");
		}

		/// <summary>
		/// 戦術ボーナスの演出中かどうか
		/// </summary>
		public bool IsPlayingTacticalBonus()
		{
			// True while the tactical bonus animator is still playing.
			if (Evlalin.Utility.AnimatorIsPlaying(_tacticalBonusAnimator))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 戦術ボーナスの対象かどうかを設定する
		/// </summary>
		public void SetContinuedTactical(bool continued)
		{
			_continuedTactical = continued;
		}

		/// <summary>
		/// 戦術ボーナスを達成したかどうかを設定する
		/// </summary>
		public void SetTacticaled(bool tactical)
		{
			_tacticaled = tactical;
		}

		/// <summary>
		/// 戦術ボーナスを達成したかどうか
		/// </summary>
		public bool IsTacticaled()
		{
			return _tacticaled;
		}

		/// <summary>
		/// 戦術ボーナス可能かチェックする
		/// </summary>
		public bool CheckTacticalBonus()
		{
			// True only when tactical play is still continuing and every remaining panel has a
			// monster under it.
			if (!_continuedTactical)
			{
				return false;
			}

			Panel[] panels = _panelManager.GetLocatableObjects(null);
			foreach (Panel panel in panels)
			{
				// Example: three closed panels with monsters under two of them returns false; with
				// no closed panels left and the flag set, the result is true.
				if (_monsterManager[panel.col, panel.row] == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// フロア完了報酬の演出をする
		/// </summary>
		public void PlayFloorCompleteBonus(int healRatio, TacticalBonusAnimationEvent.IAnimationEventListener listener)
		{
			// Restarts the animator the same way as PlayTacticalBonus and shows the heal ratio.
			_floorCompleteBonusAnimator.gameObject.SetActive(false);
			_floorCompleteBonusAnimator.gameObject.SetActive(true);
			_floorCompleteBonusLabel.text = Evlalin.Utility.ConvertWidth(healRatio.ToString());
            // A ratio of exactly 20 plays Icon_Generate; any other value plays
            // FloorCompleteBonus_ex.
            if (healRatio == 20) {
                _floorCompleteBonusAnimator.Play("Icon_Generate", -1, 0.0f);
            }
            else {
                _floorCompleteBonusAnimator.Play("FloorCompleteBonus_ex", -1, 0.0f);
            }
			// The listener is attached only when the TacticalBonusAnimationEvent component is
			// present.
			TacticalBonusAnimationEvent tacticalBonusAnimationEvent = _floorCompleteBonusAnimator.gameObject.GetComponent<TacticalBonusAnimationEvent>();
			if (tacticalBonusAnimationEvent != null)
			{
				tacticalBonusAnimationEvent.SetEventListener(listener);
			}

			SoundManager.PlaySE("SE_DUNGEON_COMMON_FLOORCONP_BONUS");
		}

		/// <summary>
		/// フロア完了報酬の演出中かどうか
		/// </summary>
		public bool IsPlayingFloorCompleteBonus()
		{
			if (Evlalin.Utility.AnimatorIsPlaying(_floorCompleteBonusAnimator))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// フロア完了報酬を入手済みかどうかを設定する
		/// </summary>
		public void SetGotCompleteBonus(bool got)
		{
			_gotCompleteBonus = got;
		}

		/// <summary>
		/// フロア完了報酬を入手済みかどうか
		/// </summary>
		public bool IsGotCompleteBonus()
		{
			return _gotCompleteBonus;
		}

		/// <summary>
		/// フロア完了報酬の発生可能かチェックする
		/// </summary>
		public bool CheckFloorCompleteBonus()
		{
			// True only when the bonus was not yet taken, the player is alive, and no panels and
			// no monsters are left on the floor.
			if (_gotCompleteBonus)
			{
				return false;
			}
            if (!player.IsAlive()) {
                return false;
            }

			if (_panelManager.GetLocatableObjects(null).Length == 0 &&
				_monsterManager.GetLocatableObjects(null).Length == 0
				)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// フロアの滞在時間をリセットする
		/// （ダソリンをかけたターン固定時間だけ滞在時間を動かさないようにする）
		/// </summary>
		public void ResetFloorStartTime(float time = 0.0f)
		{
			// A positive time moves the start into the future, e.g. a reset at Time.time 100 with
			// time 5 makes stay time read -2 seconds at 103 and 0 at 105.
			_floorStartTime = Time.time + time;
		}

		/// <summary>
		/// フロアの滞在時間を取得する
		/// </summary>
		public System.TimeSpan GetFloorStayTime()
		{
			// Elapsed seconds since _floorStartTime, wrapped as a TimeSpan.
			return System.TimeSpan.FromSeconds(Time.time - _floorStartTime);
		}

		/// <summary>
		/// ウィンドウを開く
		/// </summary>
		public Window ShowWindow(Defines.WindowType type)
		{
			// Records the type, clears the reaction and turns the UI camera off until ClosedWindow
			// turns it back on.
			_windowType = type;
			_windowReactionIndex = -1;
			// uiカメラの反応をオフにする
			this.dungeonCamera._uiCamera.enabled = false;
			return _windowManager.ShowWindow((int)_windowType);
		}

		/// <summary>
		/// ウィンドウを閉じる
		/// </summary>
		public void CloseWindow(int reactionIndex)
		{
			// Passes the reaction index to the window manager.
			_windowManager.CloseWindow(reactionIndex);
		}

		/// <summary>
		/// ウィンドウを閉じる時のリアクションボタン
		/// </summary>
		public int GetWindowReaction()
		{
			// Returns -1 until a window opened by ShowWindow is closed with a button.
			return _windowReactionIndex;
		}

		/// <summary>
		/// 吹き出しを開く
		/// </summary>
		public Window ShowBalloon(Defines.BalloonType type) {
			// Unlike ShowWindow, opening a balloon leaves the UI camera enabled.
			_balloonType = type;
			return _balloonManager.ShowWindow((int)_balloonType);
		}

		/// <summary>
		/// 吹き出しを閉じる
		/// </summary>
		public void CloseBalloon() {
			// Closes with reaction index 0.
			CloseBalloon(0);
		}
		public void CloseBalloon(int reactionIndex) {
			// Passes the reaction index to the balloon manager.
			_balloonManager.CloseWindow(reactionIndex);
		}


		/// <summary>
		/// 状況メッセージに書き込む
		/// </summary>
		public void AddSituationMessage(string format, params object[] args)
		{
			// The label shows the formatted text, while the log stores it with a "[-]" prefix.
			string message = string.Format(format, args);
			_situationMessageLabel.text = message;
			// ログ追加
			DungeonData.GetSituationMessageLogger().Add("[-]" + message);
		}

		/// <summary>
		/// Returns only the floor ID from SerchFloorHierarchy; InvalidID when the floor is out of
		/// range.
		/// </summary>
		public static uint SerchFloorID(int floor)
		{
			uint floorID;
			uint hierarchyID;
			SerchFloorHierarchy(floor, out floorID, out hierarchyID);
			return floorID;
		}

		/// <summary>
		/// Maps an overall 1-based floor to its floor and hierarchy IDs by walking the hierarchies
		/// and summing their floor counts.
		/// </summary>
		public static bool SerchFloorHierarchy(int floor, out uint outFloorID, out uint outHierarchyID)
		{
			outFloorID	 = Defines.InvalidID;
			outHierarchyID = Defines.InvalidID;
			uint dungeonId = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			int hierarchyNum = DungeonTable.GetHierarchyNum(dungeonId);

			int allDepth = 0;
			for (int index = 0; index < hierarchyNum; index++)
			{
				uint hierarchyId = DungeonTable.GetHierarchyID(dungeonId, index);
				int localDepth = HierarchyTable.GetFloorNum(hierarchyId);
				// Example: hierarchies with 3 and 5 floors and floor 5 skip the first (0+3 < 5)
				// and pick index 5-3-1 = 1 in the second.
				if (allDepth + localDepth < floor)
				{
					allDepth += localDepth;
				}
				else
				{
					outFloorID = HierarchyTable.GetFloorID(hierarchyId, floor - allDepth - 1);
					outHierarchyID = hierarchyId;
					return true;
				}
			}
			// A floor beyond the total returns false with both outputs left at InvalidID.
			return false;
		}

		/// <summary>
		/// Reverse of SerchFloorHierarchy: returns the 1-based overall position of the floor ID,
		/// e.g. index 1 of a second hierarchy after 3 floors gives 5.
		/// </summary>
		public static int SerchFloorCount(uint floorID)
		{
			uint dungeonId = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			int hierarchyNum = DungeonTable.GetHierarchyNum(dungeonId);
			int allDepth = 0;
			for (int index = 0; index < hierarchyNum; index++)
			{
				uint hierarchyId = DungeonTable.GetHierarchyID(dungeonId, index);
				int localDepth = HierarchyTable.GetFloorNum(hierarchyId);
				for (int floor = 0; floor < localDepth; floor++)
				{
					allDepth++;
					if ( HierarchyTable.GetFloorID(hierarchyId, floor) == floorID)
					{
						return allDepth;
					}
				}

			}
			// An unknown ID falls through with the total floor count.
			return allDepth;
		}

		/// <summary>
		/// フロアでのチュートリアルタイプ取得
		/// </summary>
		public static Tutorial.TutorialType GetTutorialType(int floor)
		{
			// Returns a tutorial type only for floors 1 and 2 of the tutorial dungeons, and Max in
			// every other case.
			uint dungeonId = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			if (!BackupData.userInfo.IsTutorialEnd(TutorialType.First))
			{
				// The first tutorial applies only in these three progress stages and only in the
				// first tutorial dungeon.
				if (BackupData.userInfo.GetTutorialProgress() == TutorialProgress.SendDungeonStartData ||
					BackupData.userInfo.GetTutorialProgress() == TutorialProgress.GetDungeonStartData ||
					BackupData.userInfo.GetTutorialProgress() == TutorialProgress.DungeonFloar2Start)
				{
					if (dungeonId == Game.Defines.DungeonIDFirstTutorial)
					{
						if (floor == 1)
						{
							return Tutorial.TutorialType.Dungeon1_1;
						}
						else if (floor == 2)
						{
							return Tutorial.TutorialType.Dungeon1_2;
						}
					}
				}
			}
			else
			{
				// Once the first tutorial has ended, the combo tutorial applies in dungeon 1700001
				// until it is finished.
				if (!BackupData.userInfo.IsTutorialEnd(TutorialType.DungeonCombo))
				{
					if (dungeonId == 1700001)
					{
						if (floor == 1)
						{
							return Tutorial.TutorialType.Dungeon2_1;
						}
						else if (floor == 2)
						{
							return Tutorial.TutorialType.Dungeon2_2;
						}
					}
				}
			}			

			return Tutorial.TutorialType.Max;
		}

		/// <summary>
		/// Same checks as GetTutorialType without the floor number, so any floor of a tutorial
		/// dungeon counts.
		/// </summary>
		public bool IsTutorial()
		{
			uint dungeonId = BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			if (!BackupData.userInfo.IsTutorialEnd(TutorialType.First))
			{
				if (BackupData.userInfo.GetTutorialProgress() == TutorialProgress.SendDungeonStartData ||
					BackupData.userInfo.GetTutorialProgress() == TutorialProgress.GetDungeonStartData ||
					BackupData.userInfo.GetTutorialProgress() == TutorialProgress.DungeonFloar2Start)
				{
					if (dungeonId == Game.Defines.DungeonIDFirstTutorial)
					{
						return true;
					}
				}
			}
			else
			{
				if (!BackupData.userInfo.IsTutorialEnd(TutorialType.DungeonCombo))
				{
					if (dungeonId == 1700001)
					{
						return true;
					}
				}
			}			
			return false;
		}

		public void SetEnableCharaInfoWindow( bool enable ){
			// When false, long presses on characters no longer open the info window.
			_enableCharaInfoWindow = enable;
		}

		/// <summary>
		/// 固定エリアパネルの存在していない編を算出
		/// </summary>
		public static bool CheckSquareNoFixedPanel(int col, int row)
		{
			// Reads the singleton, so it needs an instance with the panel managers injected; true
			// when the cell has no fixed panel.
			DungeonCore core = DungeonCore.Instance;
			if (core.fixedPanelManager[col, row] != null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// そのマスにパネルが存在してない辺を算出
		/// </summary>
		public static bool CheckSquareNoPanel(int col, int row)
		{
			// True only when the cell has neither a panel nor a fixed panel.
			DungeonCore core = DungeonCore.Instance;
			if (core.panelManager[col, row] != null || core.fixedPanelManager[col, row] != null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// プレイログ初期化
		/// </summary>
		public void PlayLogInitialize()
		{
			// Resets the log and registers each valid character by its management ID and character
			// ID.
			_dungeonPlayLog.Reset();

			foreach (Character character in _characters)
			{
				if (character.GetCharaID() != Defines.InvalidID)
				{
					dungeonPlayLog.RegisterCharacterCountInfo(new ValueUInt(character.GetCharacter().managementCharaID), new ValueUInt(character.GetCharaID()));
				}
			}
		}

		/// <summary>
		///	背景テクスチャのセット
		/// </summary>
		void SetBGTexture(UIAtlas atlas, uint areaID)
		{
			// Used both directly in Start and as the loader callback; the sprite name comes from
			// the area ID.
			this._bgSprite.atlas = atlas;
			this._bgSprite.spriteName = AreaBGTextureLoader.GetSpriteName(areaID);
		}

        /// <summary>
        /// ボスモンスターマークを表示
        /// </summary>
        /// <param name="monster">追従対象モンスター</param>
        public void ShowBossMonsterMark(Monster monster)
        {
            // Activates the mark and places it at the monster's current local position.
            _bossMonsterMark.SetActive(true);
            _bossMonsterMark.transform.localPosition = monster.transform.localPosition;
        }

        /// <summary>
        /// ボスモンスターマークを非表示
        /// </summary>
        public void HideBossMonsterMark()
        {
            // Hides the boss mark.
            _bossMonsterMark.SetActive(false);
        }

        /// <summary>
        /// プレイデータ保存を予約する
        /// </summary>
        public void ReserveAutoSave()
        {
            // Lets the next wait-state interrupt save the game; SaveProcessInfo clears the flag
            // when it saves.
            _reserveAutoSave = true;
        }
        /// <summary>
        /// Consumed by SaveProcessInfo for saves at the moment before the wait state.
        /// </summary>
        bool _reserveAutoSave = false;

        /// <summary>
        /// プレイデータ(中断データ)の保存
        /// </summary>
        void SaveProcessInfo(InterruptSource source, InterruptTiming timing, Action interruptedAction) {
            // Writes the whole run into BackupData.dungeonProcessInfo and saves it, unless one of
            // the filters below skips this timing.
            BackupData.DungeonProcessInfo processInfo = BackupData.dungeonProcessInfo;
            DungeonCore core = DungeonCore.Instance;
            if (core == null) {
                Evlalin.Debug.Log("Invalid core instance.");
                return;
            }
            // Before the death effect, only deaths caused by the player's normal action are saved.
            if (timing == InterruptTiming.DeadEffectBefore && source != InterruptSource.PlayerNormalAction) {
                //プレイヤーの行動ではない場合、死亡処理前には保存しない
                return;
            }
            // The wait-state save runs only after ReserveAutoSave was called.
            if (timing == InterruptTiming.WaitStateBefore && !_reserveAutoSave) {
                //プレイ保存が予約されていない場合、待機状態前には保存しない
                return;
            }
            // Any save that passes the filters consumes the reservation, including give-up and
            // clear saves.
            _reserveAutoSave = false;

            processInfo.progress = true;
            // Give-up saves as game over; other timings record whether the player is dead.
            if (timing == InterruptTiming.GiveUpBefore) {
                processInfo.gameover = true;
            }
            else {
                processInfo.gameover = !player.IsAlive();
            }

            //帰還の印を使用できる状態かどうか記録
            processInfo.escapeRingReady = MenuData.GetMainInfo().IsUseEscapeRing();


            // Stay time is stored in seconds.
            processInfo.floorStayTime.value = Time.time - _floorStartTime;

            // Keeps only the newest SituationMessageBackupMax messages, in their original order,
            // e.g. with a limit of 3 the messages a to e keep c, d, e.
            string[] messages = DungeonData.GetSituationMessageLogger().GetTexts();
            string[] trimMessages = new string[messages.Length];
            // Below the limit the whole array is kept as is.
            if (messages.Length < Defines.SituationMessageBackupMax) {
                trimMessages = messages;
            }
            else {
                trimMessages = new string[Defines.SituationMessageBackupMax];
                // Copies backwards from the end of the log, so the last message lands in the last
                // slot.
                for (int index = 0; index < Defines.SituationMessageBackupMax; index++) {
                    trimMessages[Defines.SituationMessageBackupMax - 1 - index] = messages[messages.Length - 1 - index];
                }
            }
            processInfo.situationMessages = trimMessages;
            
            
            

            // パーティ
            {
            // HP, souls, combo, kept item and the tactical and floor bonus flags are copied from
            // the live objects.
            BackupData.DungeonProcessInfo.PartyInfo partyInfo = processInfo.partyInfo;
            partyInfo.hp.value = player.GetHP();
            partyInfo.stockSoulCount.value = soulGauge.GetSoul();
            partyInfo.comboRank.value = combo.GetRank();
            partyInfo.comboBonus.value = combo.GetBonus();
            partyInfo.stockItemID.value = player.GetKeepItem();

			partyInfo.continuedTactical = this._continuedTactical;
			partyInfo.tacticaled = this._tacticaled;
			partyInfo.gotFloorCompleteBonus = this._gotCompleteBonus;

            int backupIndex = 0;

            // バフ
            for (backupIndex = 0; backupIndex < player.buffList.Count; backupIndex++) {
                // Live buffs fill slots from 0, so the player's buff count must not exceed
                // BuffSlotNum.
                partyInfo.buffs[backupIndex].buffID.value = player.buffList[backupIndex].buffID;
                partyInfo.buffs[backupIndex].forceValue.value = player.buffList[backupIndex].parameter;
                partyInfo.buffs[backupIndex].showPriority.value = player.buffList[backupIndex].showPriority;
                partyInfo.buffs[backupIndex].leftFloorNum.value = player.buffList[backupIndex].endCount;
            }
            // 無効データを入れておく
            for (;backupIndex < Defines.BuffSlotNum;backupIndex++) {
                // The remaining slots get InvalidID, which Start skips when restoring.
                partyInfo.buffs[backupIndex].buffID.value = Defines.InvalidID;
            }

            // デバフ
            for (backupIndex = 0; backupIndex < player.debuffList.Count; backupIndex++) {
                // Debuffs use the same layout, limited by DebuffSlotNum.
                partyInfo.debuffs[backupIndex].buffID.value = player.debuffList[backupIndex].buffID;
                partyInfo.debuffs[backupIndex].forceValue.value = player.debuffList[backupIndex].parameter;
                partyInfo.debuffs[backupIndex].showPriority.value = player.debuffList[backupIndex].showPriority;
                partyInfo.debuffs[backupIndex].leftFloorNum.value = player.debuffList[backupIndex].endCount;
            }
            // 無効データを入れておく
            for (;backupIndex < Defines.DebuffSlotNum;backupIndex++) {
                // Unused debuff slots are marked InvalidID the same way.
                partyInfo.debuffs[backupIndex].buffID.value = Defines.InvalidID;
            }

            // The edited party info is written back to the process info.
            processInfo.partyInfo = partyInfo;
            }


            // 階層
            BackupData.DungeonProcessInfo.FloorInfo floorInfo = processInfo.floorInfo;

            // パネル
            if (floorInfo.panels != null) {
                // Panels are written in order: regular panels as type 0 and closed, then fixed
                // panels as type 1, then padding entries marked open; their total must fit
                // DungeonFloorPanelNum.
                int backupIndex = 0;

                // まず、見えているパネルを記録
                Panel[] panels = _panelManager.GetLocatableObjects(null);
                foreach (Panel panel in panels) {
                    // For regular panels the flash object, monster mark, transparency and
                    // beginning flags are saved.
                    floorInfo.panels[backupIndex].panelType.value = 0;
                    floorInfo.panels[backupIndex].col.value = panel.col;
                    floorInfo.panels[backupIndex].row.value = panel.row;
                    floorInfo.panels[backupIndex].isOpen = false;
                    floorInfo.panels[backupIndex].noMonsterMark = panel.IsVisibleFlashObject();
                    floorInfo.panels[backupIndex].monsterMark = panel.IsVisibleMonsterMark();
                    floorInfo.panels[backupIndex].isTransparent = panel.IsTransparent();
                    floorInfo.panels[backupIndex].beginning = panel.IsBeginning();
                    backupIndex++;
                }

                // 次に固定パネルを記録
                FixedPanel[] fixedPanels = _fixedPanelManager.GetLocatableObjects(null);
                // Fixed panels save only their position and beginning flag; the other flags are
                // written false.
                foreach (FixedPanel fixedPanel in fixedPanels) {
                    floorInfo.panels[backupIndex].panelType.value = 1;
                    floorInfo.panels[backupIndex].col.value = fixedPanel.col;
                    floorInfo.panels[backupIndex].row.value = fixedPanel.row;
                    floorInfo.panels[backupIndex].isOpen = false;
                    floorInfo.panels[backupIndex].noMonsterMark = false;
                    floorInfo.panels[backupIndex].monsterMark = false;
                    floorInfo.panels[backupIndex].isTransparent = false;
                    floorInfo.panels[backupIndex].beginning = fixedPanel.IsBeginning();
                    backupIndex++;
                }

                // あとは空のパネルを記録
                while (backupIndex < Defines.DungeonFloorPanelNum) {
                    // Padding entries are marked open at cell 0,0 with every flag false.
                    floorInfo.panels[backupIndex].panelType.value = 0;
                    floorInfo.panels[backupIndex].col.value = 0;
                    floorInfo.panels[backupIndex].row.value = 0;
                    floorInfo.panels[backupIndex].isOpen = true;
                    floorInfo.panels[backupIndex].noMonsterMark = false;
                    floorInfo.panels[backupIndex].monsterMark = false;
                    floorInfo.panels[backupIndex].isTransparent = false;
                    floorInfo.panels[backupIndex].beginning = false;
                    backupIndex++;
                }
            }

            // フロア移動用オブジェクト
            if (floorInfo.floorMoveObjects != null) {
                // Stairs are stored as type 0 and return circles as type 1, and the rest of the
                // slots up to DungeonFloorMoveObjectMax as type 2.
                int backupIndex = 0;

                Stairs[] stairs = _stairsManager.GetLocatableObjects(null);
                foreach (Stairs stair in stairs) {
                    floorInfo.floorMoveObjects[backupIndex].type.value = 0;
                    floorInfo.floorMoveObjects[backupIndex].col.value = stair.col;
                    floorInfo.floorMoveObjects[backupIndex].row.value = stair.row;
                    backupIndex++;
                }

                ReturnCircle[] returnCircles = _returnCircleManager.GetLocatableObjects(null);
                foreach (ReturnCircle returnCircle in returnCircles) {
                    floorInfo.floorMoveObjects[backupIndex].type.value = 1;
                    floorInfo.floorMoveObjects[backupIndex].col.value = returnCircle.col;
                    floorInfo.floorMoveObjects[backupIndex].row.value = returnCircle.row;
                    backupIndex++;
                }

                while (backupIndex < Defines.DungeonFloorMoveObjectMax) {
                    floorInfo.floorMoveObjects[backupIndex].type.value = 2;
                    backupIndex++;
                }
            }

            // フロアボス
            {
            // Only the first boss found is saved into the dedicated boss entry.
            Monster bossMonster = null;
            Monster[] monsters = _monsterManager.GetLocatableObjects(null);
            foreach (Monster monster in monsters) {
                if (monster.IsBoss()) {
                    bossMonster = monster;
                    break;
                }
            }

            if (bossMonster != null) {
                floorInfo.bossMonster.monsterID.value = bossMonster.GetMonsterID();
                floorInfo.bossMonster.col.value = bossMonster.col;
                floorInfo.bossMonster.row.value = bossMonster.row;
                floorInfo.bossMonster.level.value = bossMonster.level;
                floorInfo.bossMonster.hp.value = bossMonster.GetHP();
                floorInfo.bossMonster.attackAppendValue.value = bossMonster.addAttack;
                floorInfo.bossMonster.hitRateAppendValue.value = 0; //未使用
                floorInfo.bossMonster.avoidRateAppendValue.value = bossMonster.addAvoidance;
                floorInfo.bossMonster.mimicking = bossMonster.IsMimicking();
				floorInfo.bossMonster.summoned = bossMonster.summoned;
                floorInfo.bossMonster.dropRewardID.value = bossMonster.GetDropRewardID();
                floorInfo.bossMonster.dropIngredient.ingredientID.value = bossMonster.GetDropIngredient();
                floorInfo.bossMonster.dropIngredient.highQualityFlag = bossMonster.IsDropSpecialIngredient();
                floorInfo.bossMonster.dropIngredient.number.value = 1;
                floorInfo.bossMonster.aiRoutine.value = bossMonster.aiRoutineNo;
                // Only the first buff and the first debuff of the boss are saved; InvalidID marks
                // none.
                floorInfo.bossMonster.buff.buffID.value = Defines.InvalidID;
                if (bossMonster.buffList.Count > 0) {
                    floorInfo.bossMonster.buff.buffID.value = bossMonster.buffList[0].buffID;
                    floorInfo.bossMonster.buff.forceValue.value = bossMonster.buffList[0].parameter;
                    floorInfo.bossMonster.buff.leftTurnNum.value = bossMonster.buffList[0].endCount;
                }
                floorInfo.bossMonster.debuff.buffID.value = Defines.InvalidID;
                if (bossMonster.debuffList.Count > 0) {
                    floorInfo.bossMonster.debuff.buffID.value = bossMonster.debuffList[0].buffID;
                    floorInfo.bossMonster.debuff.forceValue.value = bossMonster.debuffList[0].parameter;
                    floorInfo.bossMonster.debuff.leftTurnNum.value = bossMonster.debuffList[0].endCount;
                }
            }
            else {
                // No boss on the floor is stored as InvalidID.
                floorInfo.bossMonster.monsterID.value = Defines.InvalidID;
            }

            // フロアモンスター
            if (floorInfo.monsters != null) {
                // Bosses are skipped here because they have their own entry, and monsters without
                // a valid ID are left out.
                int backupIndex = 0;

                monsters = _monsterManager.GetLocatableObjects(null);
                foreach (Monster monster in monsters) {
                    if (monster.GetMonsterID() != Defines.InvalidID) {
                        if (monster.IsBoss()) {
                            continue;
                        }

                        floorInfo.monsters[backupIndex].monsterID.value = monster.GetMonsterID();
                        floorInfo.monsters[backupIndex].col.value = monster.col;
                        floorInfo.monsters[backupIndex].row.value = monster.row;
                        floorInfo.monsters[backupIndex].level.value = monster.level;
                        floorInfo.monsters[backupIndex].hp.value = monster.GetHP();
                        floorInfo.monsters[backupIndex].attackAppendValue.value = monster.addAttack;
                        floorInfo.monsters[backupIndex].hitRateAppendValue.value = 0; //未使用
                        floorInfo.monsters[backupIndex].avoidRateAppendValue.value = monster.addAvoidance;
                        floorInfo.monsters[backupIndex].mimicking = monster.IsMimicking();
						floorInfo.monsters[backupIndex].summoned = monster.summoned;
                        floorInfo.monsters[backupIndex].dropRewardID.value = monster.GetDropRewardID();
                        floorInfo.monsters[backupIndex].dropIngredient.ingredientID.value = monster.GetDropIngredient();
                        floorInfo.monsters[backupIndex].dropIngredient.highQualityFlag = monster.IsDropSpecialIngredient();
                        // Each saved monster's drop ingredient count is written as 1.
                        floorInfo.monsters[backupIndex].dropIngredient.number.value = 1;
                        floorInfo.monsters[backupIndex].aiRoutine.value = monster.aiRoutineNo;
                        floorInfo.monsters[backupIndex].buff.buffID.value = Defines.InvalidID;
                        if (monster.buffList.Count > 0) {
                            floorInfo.monsters[backupIndex].buff.buffID.value = monster.buffList[0].buffID;
                            floorInfo.monsters[backupIndex].buff.forceValue.value = monster.buffList[0].parameter;
                            floorInfo.monsters[backupIndex].buff.leftTurnNum.value = monster.buffList[0].endCount;
                        }
                        floorInfo.monsters[backupIndex].debuff.buffID.value = Defines.InvalidID;
                        if (monster.debuffList.Count > 0) {
                            floorInfo.monsters[backupIndex].debuff.buffID.value = monster.debuffList[0].buffID;
                            floorInfo.monsters[backupIndex].debuff.forceValue.value = monster.debuffList[0].parameter;
                            floorInfo.monsters[backupIndex].debuff.leftTurnNum.value = monster.debuffList[0].endCount;
                        }

                        backupIndex++;
                    }
                }
                // 無効データを入れておく
                while (backupIndex < Defines.DungeonFloorMonsterMax) {
                    // Remaining monster slots up to DungeonFloorMonsterMax are marked InvalidID.
                    floorInfo.monsters[backupIndex].monsterID.value = Defines.InvalidID;
                    backupIndex++;
                }
            }
            }

            // フロアアイテム
            if (floorInfo.items != null) {
                // Items with a valid ID are stored from slot 0; the rest up to DungeonFloorItemMax
                // get InvalidID.
                int backupIndex = 0;

                Item[] items = _itemManager.GetLocatableObjects(null);
                foreach (Item item in items) {
                    if (item.GetItemID() != Defines.InvalidID) {
                        floorInfo.items[backupIndex].itemID.value = item.GetItemID();
                        floorInfo.items[backupIndex].col.value = item.col;
                        floorInfo.items[backupIndex].row.value = item.row;

                        backupIndex++;
                    }
                }
                // 無効データを入れておく
                while (backupIndex < Defines.DungeonFloorItemMax) {
                    floorInfo.items[backupIndex].itemID.value = Defines.InvalidID;
                    backupIndex++;
                }
            }

            // フロアの具材
            if (floorInfo.ingredients != null) {
                // Ingredients also save their high-quality flag; the remaining slots get
                // InvalidID.
                int backupIndex = 0;

                Ingredient[] ingredients = _ingredientManager.GetLocatableObjects(null);
                foreach (Ingredient ingredient in ingredients) {
                    if (ingredient.GetIngredientID() != Defines.InvalidID) {
                        floorInfo.ingredients[backupIndex].ingredientID.value = ingredient.GetIngredientID();
                        floorInfo.ingredients[backupIndex].col.value = ingredient.col;
                        floorInfo.ingredients[backupIndex].row.value = ingredient.row;
                        floorInfo.ingredients[backupIndex].highQualityFlag = ingredient.IsSpecial();

                        backupIndex++;
                    }
                }

                // 無効データを入れておく
                while (backupIndex < Defines.DungeonFloorIngredientMax) {
                    floorInfo.ingredients[backupIndex].ingredientID.value = Defines.InvalidID;
                    backupIndex++;
                }
            }

            // フロアの厨具
            if (floorInfo.cookwares != null) {
                int backupIndex = 0;

                // Cookware uses the same fill-then-pad layout, limited by DungeonFloorCookwareMax.
                Cookware[] cookwares = _cookwareManager.GetLocatableObjects(null);
                foreach (Cookware cookware in cookwares) {
                    if (cookware.GetCookwareID() != Defines.InvalidID) {
                        floorInfo.cookwares[backupIndex].cookwareID.value = cookware.GetCookwareID();
                        floorInfo.cookwares[backupIndex].col.value = cookware.col;
                        floorInfo.cookwares[backupIndex].row.value = cookware.row;

                        backupIndex++;
                    }
                }
                // 無効データを入れておく
                while (backupIndex < Defines.DungeonFloorCookwareMax) {
                    floorInfo.cookwares[backupIndex].cookwareID.value = Defines.InvalidID;
                    backupIndex++;
                }
            }

            // フロアのゴールド
            if (floorInfo.golds != null) {
                // Every gold pile is saved with its amount; padding uses a price of 0 instead of
                // an ID.
                int backupIndex = 0;

                Gold[] golds = _goldManager.GetLocatableObjects(null);
                foreach (Gold gold in golds) {
                    floorInfo.golds[backupIndex].price.value = gold.GetGold();
                    floorInfo.golds[backupIndex].col.value = gold.col;
                    floorInfo.golds[backupIndex].row.value = gold.row;
                    backupIndex++;
                }
                // 無効データを入れておく
                while (backupIndex < Defines.DungeonFloorGoldMax) {
                    floorInfo.golds[backupIndex].price.value = 0;
                    backupIndex++;
                }
            }


            // フロアの装備品
            if (floorInfo.equipments != null) {
                // Equipment also saves its quality value; the remaining slots get InvalidID.
                int backupIndex = 0;

                Equipment[] equipments = _equipmentManager.GetLocatableObjects(null);
                foreach (Equipment equipment in equipments) {
                    if (equipment.GetEquipmentID() != Defines.InvalidID) {
                        floorInfo.equipments[backupIndex].equipmentID.value = equipment.GetEquipmentID();
                        floorInfo.equipments[backupIndex].qualityValue.value = equipment.GetQualityValue();
                        floorInfo.equipments[backupIndex].col.value = equipment.col;
                        floorInfo.equipments[backupIndex].row.value = equipment.row;

                        backupIndex++;
                    }
                }
                // 無効データを入れておく
                while (backupIndex < Defines.DungeonFloorEquipmentMax) {
                    floorInfo.equipments[backupIndex].equipmentID.value = Defines.InvalidID;
                    backupIndex++;
                }
            }

            // The floor info is written back, then the whole process info is saved in one call.
            processInfo.floorInfo = floorInfo;

            BackupData.dungeonProcessInfo.Save();
        }

		#region  // プロパティ
		/// <summary>
		/// Read-only accessors to injected or owned objects; none of them creates anything, so they
		/// return null before CreateInstance.
		/// </summary>
		public Parameter parameter
		{
			get { return this._parameter; }
		}

		public DungeonPlayLog dungeonPlayLog
		{
			get { return _dungeonPlayLog; }
		}

		public Player player
		{
			get { return this._player; }
		}

		/// <summary>
		/// Returns the internal array itself, so changes made through it affect this core.
		/// </summary>
		public Character[] characters
		{
			get { return this._characters; }
		}
		
		public StairsManager stairsManager
		{
			get { return this._stairsManager; }
		}
		
		public ReturnCircleManager returnCircleManager
		{
			get { return this._returnCircleManager; }
		}

		public PanelManager panelManager
		{
			get { return this._panelManager; }
		}
		
		public FixedPanelManager fixedPanelManager
		{
			get { return this._fixedPanelManager; }
		}
		
		public MonsterManager monsterManager
		{
			get { return this._monsterManager; }
		}
		
		public ItemManager itemManager
		{
			get { return this._itemManager; }
		}
		
		public GoldManager goldManager
		{
			get { return this._goldManager; }
		}
		
		public IngredientManager ingredientManager
		{
			get { return this._ingredientManager; }
		}

		public EquipmentManager equipmentManager
		{
			get { return this._equipmentManager; }
		}
		
		public CookwareManager cookwareManager
		{
			get { return this._cookwareManager; }
		}

		public IndicationManager indicationManager
		{
			get { return this._indicationManager; }
		}
		
		/// <summary>
		/// The floor manager that Start fills with the object managers.
		/// </summary>
		public FloorManager floorManager
		{
			get { return this._floorManager; }
		}

		public DungeonCamera dungeonCamera
		{
			get { return this._dungeonCamera; }
		}

		public StatusView statusView
		{
			get { return this._statusView; }
		}


		public Combo combo
		{
			get { return this._combo; }
		}

		public SoulGauge soulGauge
		{
			get { return this._soulGauge; }
		}

		public AutoSoulBoost autoSoulBoost
		{
			get { return this._autoSoulBoost; }
		}

		public AutoPlayView autoPlayView
		{
			get { return this._autoPlayView; }
		}

		public SituationMessageLogView situationMessageLogView
		{
			get { return this._situationMessageLogView; }
		}
		
		public TweenFade fade
		{
			get { return this._fade; }
		}

		public ShowSet showSet
		{
			get { return this._showSet; }
		}

		public Tutorial tutorial
		{
			get { return this._tutorial; }
		}

		//テキスト
		public Evlalin.ProgramText programText
		{
			get { return this._programText; }
		}
		
		public Evlalin.ProgramText elementText
		{
			get { return this._elementText; }
		}

		public Evlalin.ProgramText situationMessageText
		{
			get { return this._situationMessageText; }
		}
		public Evlalin.ProgramText exSituationMessageText
		{
			get { return this._exSituationMessageText; }
		}

		public EffectManager effectManager
		{
			get { return this._effectManager; }
		}

		public ActionEffectManager charaSkillEffectManager
		{
			get { return this._charaSkillEffectManager; }
		}

		public ActionEffectManager floorSkillEffectManager
		{
			get { return this._floorSkillEffectManager; }
		}

		public PanelDesign panelDesign
		{
			get { return this._panelDesign; }
		}


		public CharaCutIn charaCutIn{
			get { return this._charaCutIn; }
		}
		public MonsterCutIn monsterCutIn{
			get { return this._monsterCutIn; }
		}

		public EffectAppearBoss effectAppearBoss
		{
			get { return this._effectAppearBoss; }
		}
		

		/// <summary>
		/// Created with this component; its mode drives the frame rate choice in FixedUpdate.
		/// </summary>
		public InputController inputController
		{
			get { return this._inputController; }
		}

		public TouchEffectController touchEffectController
		{
			// Null until FixedUpdate finds TouchEffectController.instance.
			get { return this._touchEffectController; }
		}
		#endregion

		#region InitializeData
		/// <summary>
		/// Serializable holder of scene references, filled in the inspector and copied field by
		/// field by CreateInstance; the headers only group fields in the inspector.
		/// </summary>
		[System.Serializable]
		public class InitializeData {
			/// <!-- Floor object Manager -->
			[Header("Floor object Manager"), SerializeField]
			public PanelManager _panelManager;
			public FixedPanelManager _fixedPanelManager;
			public MonsterManager _monsterManager;
			public ItemManager _itemManager;
			public GoldManager _goldManager;
			public IngredientManager _ingredientManager;
			public EquipmentManager _equipmentManager;
			public CookwareManager _cookwareManager;
			public StairsManager _stairsManager;
			public ReturnCircleManager _returnCircleManager;
			public IndicationManager _indicationManager;
			public Player _player;
			
			/// <!-- Effect -->
			[Header("Effect"), SerializeField]
			public EffectManager _effectManager;
			public ActionEffectManager _charaSkillEffectManager;
			public ActionEffectManager _floorSkillEffectManager;
			public PanelDesign _panelDesign;
			public UITweener _bgTween;
			public CharaCutIn _charaCutIn;
			public MonsterCutIn _monsterCutIn;
			public EffectAppearBoss _effectAppearBoss;
			public UISprite _damageSprite;
			public UITweener _damageTween;
			public GameObject _dangerObject;
			public UITweener _gameOverTween;
			public Animator _tacticalBonusAnimator;
			public UILabel _tacticalBonusLabel;
			public Animator _floorCompleteBonusAnimator;
			public UILabel _floorCompleteBonusLabel;
			
			/// <!-- UI -->
			[Header("UI"), SerializeField]
			public DungeonCamera _dungeonCamera;
			public StatusView _statusView;
			public Combo _combo;
			public SoulGauge _soulGauge;
			public AutoSoulBoost _autoSoulBoost;
			public AutoPlayView _autoPlayView;
			public WindowManager _windowManager;
			public WindowManager _balloonManager;
			public UISprite _bgSprite;
			public UILabel _situationMessageLabel;
			public SituationMessageLogView _situationMessageLogView;
			public GameObject _bossMonsterMark;

			/// <!-- その他 -->
			[Header("その他"), SerializeField]
			public ShowSet _showSet;
			public TweenFade _fade;
			public Tutorial _tutorial;
			
			//プログラムテキスト
			public Evlalin.ProgramText _programText;
			public Evlalin.ProgramText _elementText;
			public Evlalin.ProgramText _situationMessageText;
			public Evlalin.ProgramText _exSituationMessageText;

			//BackUpデータ
			public Game.GameNetworkCommand.ResponseUserPartyListPartySetData _partySetData;
			public Game.GameNetworkCommand.ResponseUserCharaListDetail _charaDetail;

			/// <!-- データ -->
			public Character[] _characters = new Character[Game.Defines.PartyCharaNum];
			public InitializeData() { }
		}
		#endregion

		#region ShowSet
		/// <summary>
		/// Groups the floor start and special floor shows; Start tells the floor start show the
		/// maximum floor.
		/// </summary>
		[System.Serializable]
		public struct ShowSet
		{
			public FloorStartShow _floorStartShow;
			public SpecialFloorShow _specialfloorShow;
		}
		#endregion

		/// <summary>
		/// Values index the bgms array in BGMUpdate, Play 0, Monster 1 and Boss 2; BGMStop stores
		/// the out-of-range value -1 to mean no track.
		/// </summary>
		private enum BGMType
		{
			Play,
			Monster,
			Boss,
		}
	}
}
