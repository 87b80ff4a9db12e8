/*
 * Drives the loading screen shown before the title scene as a one-way state machine. Update polls
 * the states that wait on frames, timers or running jobs, while SetLoginStatus starts each state's
 * work, and network callbacks advance to the next state when their response arrives. Along the way
 * it initializes local data and backups, loads tables and fonts, fetches service and maintenance
 * info, logs in, initializes the store, restores backup sections from the server, pulls account,
 * item, event, profile, bonus, gacha and ranking data, runs consistency checks and an asset
 * download check. Each state has a target percentage that the gauge eases toward, and the label
 * and slider show the eased value every frame; when the gauge reaches 100 the scene changes to
 * TitleScene.
 */
using System;
using System.Collections.Generic;

namespace LoginScene
{
	/// <summary>
	/// Scene root for the login flow; Start and Update use _labelPercent, _slider, the program
	/// texts, _windowManager and _labelPlayerID without null checks, so they must be assigned in
	/// the scene.
	/// </summary>
	public class Root : Evlalin.SceneRoot
	{
        /// <summary>
        /// States run in declaration order, and each member's numeric value indexes
        /// statusPercentages, so adding or reordering a member needs a matching entry there; the
        /// comparison with GoNextScene in SetLoginStatus also depends on this order.
        /// </summary>
        private enum LoginStatus
        {
            Start,
            StartWait,          //SceneChange処理が完了するのを待つ
            StorageCheck,       //ストレージのチェック
            AppInitialize,      //アプリケーションのイニシャライズ処理系
            ServiceVersion,     //通信用Version取得
            ServiceMaintenance, //メンテナンス情報取得
            SessionCreate,      //セッション開始処理
            InitializeStore,    //課金基盤のイニシャライズ
            InitializeStoreEnd,      //課金基盤のイニシャライズ完了
            RestoreBackup,      // サーバーからバックアップを復元
            GetAccount,
            GetGem,             // ジェム情報取得
            GetGoodsList,       // 所持アイテムリスト取得
            GetUserData,
            GetEventData,
            GetProfileData,
            GetLuckyBonus,       // ラッキーボーナス取得
            GetGachaList,       //ガチャリスト取得
            GetRankingList,     //ランキングを取得
            CheckTutorialSolcheSelect, //ソルチェ遺跡チュートリアル選択肢表示の確認
            CheckConsistencyChara,     //キャラの整合性確認
            CheckConsistencyEquipment, //装備の整合性確認
            RestoreConsistents,        //サーバーからデータを復元
            ReceiveRegistBridgeReward, // 引継報酬受取
            AssetDownloadCheck,        // アセットダウンロードチェック
            CompleteAll,               //最終調整、次のシーンに行ける
            GoNextScene,               //Titleへ
        }
        /// <summary>
        /// Window index passed to _windowManager.ShowWindow; StorageError is the only one used
        /// here.
        /// </summary>
        private enum WindowType
		{
			StorageError =0,
		}

        /// <summary>
        /// Indexes _isConsistents; Max is both the array length and the loop bound in
        /// UpdateRestoreConsistents, and Chara must stay first because the check callbacks fill
        /// slots in the order the checks are issued.
        /// </summary>
        private enum ConsistencyType
        {
            Chara = 0,
            Equipment,
            Max
        }
		/// <summary>
		/// Gauge target for each LoginStatus, indexed by the enum value: 26 entries cover Start
		/// through CompleteAll, so GoNextScene has none and SetLoginStatus skips it. Start rewrites
		/// the StartWait, StorageCheck and AppInitialize entries once per scene, so at runtime
		/// those three differ from these literals.
		/// </summary>
		private Evlalin.ValueFloat[] statusPercentages ={
            new Evlalin.ValueFloat( 0.0f),     //開始
            new Evlalin.ValueFloat( 5.9f),     //ストレージチェック
            new Evlalin.ValueFloat( 8.0f),     //Network初期化
            new Evlalin.ValueFloat( 10.0f) ,    //Table & Font Mix用意
			new Evlalin.ValueFloat( 73.9f),     //Table & Font Mix完了
            new Evlalin.ValueFloat( 74.5f),     //API GetSystemVersion完了
            new Evlalin.ValueFloat( 75.2f),       //メンテナンス情報取得完了
            new Evlalin.ValueFloat( 77.5f),     //Network初期化
            new Evlalin.ValueFloat( 77.6f),     //通信Login完了
            new Evlalin.ValueFloat( 78.6f),     //課金基盤イニシャライズ
            new Evlalin.ValueFloat( 80.3f),     //課金基盤イニシャライズ完了
            new Evlalin.ValueFloat( 81.4f),     //サーバーからのデータを確認する
            new Evlalin.ValueFloat( 83.5f),     //ジェムの取得
            new Evlalin.ValueFloat( 85.6f),     //アイテムリストの取得
            new Evlalin.ValueFloat( 87.6f),     //ユーザーデータの取得
            new Evlalin.ValueFloat( 89.2f),     //イベントデータの取得
            new Evlalin.ValueFloat(90.2f),  //プロファイルデータ取得
            new Evlalin.ValueFloat(91.2f),  //ラッキーボーナス取得
            new Evlalin.ValueFloat( 92.2f),     //ガチャ一覧を取得
            new Evlalin.ValueFloat( 92.3f),     //ランキング開始
            new Evlalin.ValueFloat( 93.2f),     //ランキング終了
            new Evlalin.ValueFloat( 94.2f),     //自キャラのデータ整合性チェック
            new Evlalin.ValueFloat( 95.2f),     //自キャラのデータ整合性チェック完了
             new Evlalin.ValueFloat( 96.6f),   // 引継報酬の受取
             new Evlalin.ValueFloat( 97.1f),   //アセットダウンロードチェック
			new Evlalin.ValueFloat( 100.0f),    //全ての準備が完了
		};
		//カットイン演出用補正値
		private Evlalin.ValueFloat[]   impressionCorrections = {
			new Evlalin.ValueFloat( +64.0f),
			new Evlalin.ValueFloat( +72.0f),
		};

		/// <summary>
		/// Gauge scale: Update divides the eased percentage by this to get the slider's 0 to 1
		/// value, and CompleteAll waits until the gauge equals it exactly.
		/// </summary>
		private const float progressMax = 100;

        /// <summary>
        /// Eases the displayed percentage toward the target that SetLoginStatus sets; Update
        /// advances it once per frame.
        /// </summary>
        private Game.Utility.GaugeProcess _gaugeProcess = new Game.Utility.GaugeProcess();
		public UILabel	_labelPercent;
        public UISlider _slider;

        /// <summary>
        /// Current state; it is changed only through SetLoginStatus, which keeps the gauge target
        /// and the state's start-up work in step.
        /// </summary>
        private LoginStatus _loginStatus = LoginStatus.Start;

		/// <summary>
		/// In AppInitialize, reaching this pass count turns on the consistency check flag and
		/// resets the count; with 5, the fifth pass sets it.
		/// </summary>
		private const int LoginScenePassingThreshold = 5; // ログインシーンを何回通過するとRestoreBackupフラグをONにするか

        public Evlalin.ProgramText _programTextScene;
        public Evlalin.ProgramText _programTextWindowErrorCommon;

        public Evlalin.AssetDownloadChecker _assetDownloadChecker;

		public Game.Store.Assistant _storeAssistant;

        public Evlalin.WindowManager _windowManager;

        /// <summary>
        /// Set by IsUserLoginSuccess when login succeeds or the user is unregistered; IsEndNetwork
        /// advances past SessionCreate only when it is true.
        /// </summary>
        bool _isSuccessError;
        /// <summary>
        /// Sections whose local data had a major version update, gathered in AppInitialize and
        /// restored from the server in the RestoreBackup state.
        /// </summary>
        private List<Game.RestoreBackup.Section> _restoreSections = new List<Game.RestoreBackup.Section>();

        /// <summary>
        /// Restore job shared by the RestoreBackup state and the per-section restores in
        /// RestoreConsistents; these states run one after the other.
        /// </summary>
        private Game.RestoreBackup _restoreBackup = new Game.RestoreBackup(false);
        /// <summary>
        /// True when AppInitialize queued at least one section in _restoreSections.
        /// </summary>
        private bool _isVersionUpedBackup;

        public UILabel _labelPlayerID;


        /// <summary>
        /// Read once in Start from the login status info; forces a full restore in the
        /// RestoreBackup state unless this is a first start.
        /// </summary>
        private bool _isRestoreBackup;
        
        /// <summary>
        /// Read in Start and possibly turned on in AppInitialize by the pass counter; decides
        /// whether CheckConsistencyChara runs the checks or skips ahead.
        /// </summary>
        bool _isCheckConsistency;
        /// <summary>
        /// Set by CheckConsistencyCallback and cleared before each check; Update waits on it in
        /// both check states.
        /// </summary>
        bool _isCheckedConsistent;
        /// <summary>
        /// One result per ConsistencyType; true means consistent or already restored, and
        /// UpdateRestoreConsistents skips those slots.
        /// </summary>
        bool[] _isConsistents = new bool[(int)ConsistencyType.Max];
        /// <summary>
        /// True while _restoreBackup is restoring the section at _IndexConsistent.
        /// </summary>
        bool _isRestoringConsistent;
        /// <summary>
        /// Cursor over _isConsistents for the restore pass; it starts at the field default of zero
        /// and is not reset in this class.
        /// </summary>
        int _IndexConsistent;
        /// <summary>
        /// Slot that CheckConsistencyCallback writes next; it is reset to 0 before the chara check,
        /// so the chara result lands in slot 0 and the equipment result in slot 1.
        /// </summary>
        int _nowConsistentIndex;
        /// <summary>
        /// Event IDs sent in GetEventData; the response is matched to them by position.
        /// </summary>
        private List<uint> _openedEventList;
        /// <summary>
        /// Ranking group ID from the last ranking response, reused by the normal ranking request
        /// and its callback.
        /// </summary>
        private uint _MGroupID;
        
        /// <summary>
        /// Seconds spent in StartWait; reaching 0.2 moves on to StorageCheck.
        /// </summary>
        private float _startWaitTimer;
        /// <summary>
        /// One-shot flag: set on entering ServiceMaintenance and consumed by the next Update, so
        /// the maintenance check runs once.
        /// </summary>
        private bool _getMaintenanceInfoUpdate;
        /// <summary>
        /// Set when the local backup failed VersionCheck; CompleteAll then saves the backup before
        /// leaving.
        /// </summary>
        private bool _backupVersionUpdate;

		/// <summary>
		/// アプリケーション開始
		/// </summary>
		private void Start()
		{
            // Locks the frame rate at 60 while loading.
            Evlalin.FrameRateController.EnableForceFrameRate(true, 60);
            Evlalin.SceneManager.GetInstance().SetSkipDisableForceFrameRate(true);
			_windowManager.Initialize(null);
	        _gaugeProcess.SetParamater(
				0.5f,														//最終的なPecent値から、この値を引いて、ターゲットを決めます
				3.5f,														//性能が出きったときのスピード
				0.1f);														//性能が上がるまでに時間
			// Both flags come from the shared login status info; _isCheckConsistency may still be
			// turned on later in AppInitialize.
			_isRestoreBackup = PlayData.MenuData.GetLoginStatusInfo().IsLoginSceneRestoreBackup();
			_isCheckConsistency = PlayData.MenuData.GetLoginStatusInfo().IsLoginSceneCheckConsistency();
			// Stays hidden until AppInitialize loads a backup with a positive player ID.
			_labelPlayerID.enabled = false;

			// These default servers are used until GetServiceInfo replaces them with the hosts the
			// service returns.
			Network.NetworkManager.SetHostServer(Game.HostServer._defaultHostServerData.AppServerURL);
			Network.NetworkManager.SetSecureProtocol(Game.HostServer._defaultHostServerData.SecureProtocol);
			Game.Setting.SetAssetDownloadBaseURL(Game.HostServer._defaultHostServerData.WebServerURL);

			{
				// Shifts the early states so the gauge lands at a random point between 64 and 72
				// while AppInitialize runs: the offset is the random value minus the AppInitialize
				// entry of 10. For a random 68 the offset is 58, giving StartWait 63.9,
				// StorageCheck 66.0 and AppInitialize 68.0, before ServiceVersion moves the target
				// to 73.9.
				var impressionCorrection = UnityEngine.Random.Range(impressionCorrections[0].value,impressionCorrections[1].value) - statusPercentages[(int)LoginStatus.AppInitialize].value;
				// Start keeps its 0; only StartWait through AppInitialize are shifted.
				for(int i=(int)LoginStatus.StartWait; i<=(int)LoginStatus.AppInitialize;++i){
					statusPercentages[i] = new Evlalin.ValueFloat(statusPercentages[i].value + impressionCorrection);
				}
			}
            // Sets the gauge target to 0; Update then waits for the scene fade to finish.
            SetLoginStatus(LoginStatus.Start);
		}

		private void Update()
		{
			// Gauge easing, percent text and slider refresh every frame whatever the state; states
			// missing from the switch below are waiting on a coroutine or a network callback.
			_gaugeProcess.Update();
			float now = _gaugeProcess.GetNow();
			// The shown percentage is truncated to an integer, so 73.9 shows as 73.
			_labelPercent.text = string.Format( _programTextScene.GetText(0) , (int)now );
            _slider.value = now / progressMax;

            switch (_loginStatus)
            {
                case LoginStatus.Start:
                    if (Evlalin.SceneManager.GetInstance().IsSceneChangeFade() == false)
                    {
                        SetLoginStatus(LoginStatus.StartWait);
                    }
                    break;
                case LoginStatus.StartWait:
                    _startWaitTimer += UnityEngine.Time.deltaTime;
                    if (_startWaitTimer >= 0.2f)
                    {
                        SetLoginStatus(LoginStatus.StorageCheck);
                    }
                    break;
                case LoginStatus.StorageCheck:

                    // Runs only while _windowManager.IsDestroyWindow() is true. With less than 1
                    // MB free, the error window opens and the state does not change, so the check
                    // repeats after that window is gone.
                    if (_windowManager.IsDestroyWindow())
                    {
                        if (!Evlalin.StorageChecker.IsAvailableMB(1.0f))
                        {
                            Game.Prefab.WindowErrorCommon windowErrorCommon = (Game.Prefab.WindowErrorCommon)_windowManager.ShowWindow((int)WindowType.StorageError);
                            windowErrorCommon.SetWindowParamater(_programTextWindowErrorCommon.GetText(0), _programTextWindowErrorCommon.GetText(1), Game.Prefab.WindowErrorCommon.WindowType.OK);
                        }
                        else
                        {
                            SetLoginStatus(LoginStatus.AppInitialize);
                        }
                    }
                    break;

                case LoginStatus.ServiceMaintenance:
                    // Compares dates only: a stored fetch date earlier than today's server date
                    // triggers a request. A fetch stored yesterday requests again, while one
                    // stored today goes straight to SessionCreate. Because GetMaintenanceInfo
                    // stores the fetch time, this limits the request to about once per server day.
                    if (_getMaintenanceInfoUpdate)
                    {
                        _getMaintenanceInfoUpdate = false;
                        DateTime nextDateTime = Backup.BackupData.userInfo.nextMaintenanceInfoGetTime.Date;
                        if (nextDateTime.CompareTo(Game.GameNetworkManager.GetNowTime().Date) < 0)
                        {
                            Game.GameNetworkRequestSet.GetMaintenanceInfo(GetMaintenanceInfo, Game.GameNetworkManager.ConnectingWindowType.None);
                        }
                        else
                        {
                            SetLoginStatus(LoginStatus.SessionCreate);
                        }
                    }
                    break;

			    case LoginStatus.InitializeStoreEnd:
				    // The store assistant is destroyed here, one frame after its initialize
				    // callback, before any backup restore.
				    _storeAssistant.GetInstance().Destroy();
					SetLoginStatus(LoginStatus.RestoreBackup);
				    break;

                case LoginStatus.RestoreBackup:
                    // Polls the restore started on entering the state; when no restore was needed,
                    // SetLoginStatus has already skipped to GetAccount.
                    UpdateRestoreBackup();
                    break;

                // Waits for CheckConsistencyCallback; when the checks are turned off,
                // SetLoginStatus has already moved on.
                case LoginStatus.CheckConsistencyChara:
                    if (_isCheckedConsistent == false)
                    {
                        break;
                    }
                    SetLoginStatus(LoginStatus.CheckConsistencyEquipment);
                    break;
                case LoginStatus.CheckConsistencyEquipment:
                    if (_isCheckedConsistent == false)
                    {
                        break;
                    }
                    SetLoginStatus(LoginStatus.RestoreConsistents);
                    break;
                
                case LoginStatus.RestoreConsistents:
                    UpdateRestoreConsistents();
                    break;
                case LoginStatus.AssetDownloadCheck:
                    UpdateAssetDownloadCheck();
                    break;
                case LoginStatus.CompleteAll:
					// Waits until the eased gauge reaches exactly 100, so the bar visibly fills
					// before the scene changes; the backup is saved only when AppInitialize found
					// a version mismatch.
					if(now == progressMax){
	                    if(_backupVersionUpdate)
                        {
		                    Backup.BackupData.Save();
                        }
						SetLoginStatus(LoginStatus.GoNextScene);
					}
					break;
			}
		}
        /// <summary>
        /// Enters a state: sets the gauge target from statusPercentages, then starts that state's
        /// work. States with nothing to do call this again to skip ahead, so one call can pass
        /// through several states, and the gauge target ends at the last state reached. On a first
        /// start, entering GetAccount jumps straight to AssetDownloadCheck with target 97.1.
        /// </summary>
        void SetLoginStatus(LoginStatus nextStatus)
        {
            _loginStatus = nextStatus;
            // GoNextScene has no percentage entry.
            if (_loginStatus < LoginStatus.GoNextScene)
            {
                _gaugeProcess.SetTarget(statusPercentages[(int)_loginStatus].value);
            }

            switch (_loginStatus)
            {
				case LoginStatus.AppInitialize:
                    // Initialization runs as a coroutine over several frames and calls
                    // SetLoginStatus(ServiceVersion) when it is done.
                    StartCoroutine(AppInitialize());
					break;

                case LoginStatus.ServiceVersion:
                    // GetServiceInfo chains to the version request, whose callback enters
                    // ServiceMaintenance.
                    Game.GameNetworkRequestSet.GetServiceInfo(GetServiceInfo);
			        break;

                case LoginStatus.ServiceMaintenance:
                    // The maintenance check itself runs in Update.
                    _getMaintenanceInfoUpdate = true;
                    break;

			    case LoginStatus.SessionCreate:
                    Login();
				    break;

			    case LoginStatus.InitializeStore:
                    // First-start users skip store initialization and its end state; others wait
                    // for StoreAssistantInitializeCallback.
                    if (!PlayData.MenuData.GetLoginStatusInfo().IsFirstStart())
                    {
                        _storeAssistant.GetInstance().Initialize(StoreAssistantInitializeCallback,true);
                    }
                    else
                    {
                        SetLoginStatus( LoginStatus.RestoreBackup );
                        return;
                    }
                    break;

                case LoginStatus.InitializeStoreEnd:
                    break;
                    
                case LoginStatus.RestoreBackup:
                    // Picks one restore: a full restore when the flag is set or local data is
                    // broken, else the sections from a major version update, else the
                    // dungeon-related sections when a dungeon result is pending. The first two
                    // never run on a first start. With none of these the state skips to
                    // GetAccount; otherwise Update polls the restore.
                    if((_isRestoreBackup || Backup.BackupData.DataIsBroken()) && !PlayData.MenuData.GetLoginStatusInfo().IsFirstStart())
                    {
                        _restoreBackup.Start(new Game.RestoreBackup.Section[] { Game.RestoreBackup.Section.All });
                    }
                    else if(_isVersionUpedBackup && !PlayData.MenuData.GetLoginStatusInfo().IsFirstStart())
                    {
                        //サーバーから復元しますが、バージョンが進んでいる場合は、こっちだよ。
                        var _sections = _restoreSections.ToArray();
                        _restoreBackup.Start(_sections);
                    }
                    else if( Backup.BackupData.userInfo.IsGetDungeonResult() )
                    {
                        _restoreBackup.Start(new Game.RestoreBackup.Section[]{
                            Game.RestoreBackup.Section.Dungeon,
                            Game.RestoreBackup.Section.Equipment,
                            Game.RestoreBackup.Section.Cookware,
                            Game.RestoreBackup.Section.Ingredient,
                        });
                        // The pending dungeon result flag is cleared and saved when the restore
                        // starts, not when it completes.
                        Backup.BackupData.userInfo.SetGetDungeonResultFlag(false);
                        Backup.BackupData.userInfo.Save();
                    }
                    else
                    {
                        SetLoginStatus(LoginStatus.GetAccount);
                    }
                    break;

                case LoginStatus.GetAccount:
                    // On a first start every later data fetch and the consistency checks are
                    // skipped, going straight to the asset download check.
                    if (!PlayData.MenuData.GetLoginStatusInfo().IsFirstStart())
                    {
                        Game.GameNetworkRequestSet.GetAccountData(ResponseGetAccountCallback);
                    }
                    else
                    {
                        SetLoginStatus(LoginStatus.AssetDownloadCheck);
                        return;
                    }
                    break;

                case LoginStatus.GetGem:
                    Game.GameNetworkRequestSet.GetGemSummary(ResponseGetGemSummaryCallback);
                    break;

                case LoginStatus.GetGoodsList:
                    Game.GameNetworkRequestSet.GetGoodsList(ResponseGetGoodsListCallback);
                    break;

                case LoginStatus.GetUserData:
                    {
                        Network.NetworkCommand.RequestUserSystemGet reqData = new Network.NetworkCommand.RequestUserSystemGet();
                        // Requests only the age data and the user ID; ResponseGetUserDataCallback
                        // uses the ID for the bridge registration flag.
                        reqData.getAgeDataFlag = true;
                        reqData.getMoneyDataFlag = false;
                        reqData.getDeviceDataFlag = false;
                        reqData.getUserIDFlag = true;
                        Game.GameNetworkRequestSet.GetUserData(ResponseGetUserDataCallback, reqData);
                    }
                    break;

                case LoginStatus.GetEventData:
                    // イベント一覧を持っていれば、それぞれのイベントポイントを取得
                    {
                        // With no opened events the request is skipped.
                        _openedEventList = PlayData.EventData.GetOpenedEventList();
                        if (_openedEventList.Count > 0)
                        {
                            Network.NetworkCommand.RequestUserEventList reqUserEventData = new Network.NetworkCommand.RequestUserEventList();
                            reqUserEventData.eventID = _openedEventList.ToArray();
                            Game.GameNetworkRequestSet.GetEventData(ResponseGetEventDataCallback, reqUserEventData);
                        }
                        else
                        {
                            SetLoginStatus(LoginStatus.GetProfileData);
                        }
                    }
                    break;

                case LoginStatus.GetProfileData:
                    Game.GameNetworkRequestSet.GetProfileData(ResponseGetProfileDataCallback);
                    break;

                case LoginStatus.GetLuckyBonus:
                    {
                        DateTime luckyBounsDateTime = Backup.BackupData.userInfo.GetLuckyBounsGetTime();
                        DateTime dateTime = luckyBounsDateTime.Date;
                        // Fetches when the stored fetch date is before today's server date, or
                        // when no ID is stored for today; otherwise the cached ID is copied into
                        // the main info without a request.
                        if (dateTime.CompareTo(Game.GameNetworkManager.GetNowTime().Date) < 0 || Backup.BackupData.userInfo.GetTodayLuckyBounsID() == Game.Defines.InvalidID)
                        {
                            // ラッキーボーナス取得
                            Game.GameNetworkRequestSet.GetLuckyBonusData(ResponseGetLuckyBonusDataCallback);
                        }
                        else
                        {
                            PlayData.MenuData.MainInfo mainInfo = PlayData.MenuData.GetMainInfo();
                            mainInfo.luckyBonus = Backup.BackupData.userInfo.GetTodayLuckyBounsID();
                            PlayData.MenuData.SetMainInfo(mainInfo);
                            
                            SetLoginStatus(LoginStatus.GetGachaList);
                        }
                    }
                    break;

                case LoginStatus.GetGachaList:
                    Game.GameNetworkRequestSet.GetGachaList(ResponseGetGachaListDataCallback);
                    break;

                case LoginStatus.GetRankingList:
                    // Ranking data is requested only while the backup shows a dungeon in progress.
                    if(Backup.BackupData.dungeonProcessInfo.progress == true)
                    {
                        Game.GameNetworkRequestSet.GetRankingData(ResponseGetRankingDataCallback);
                    }
                    else
                    {
                        SetLoginStatus(LoginStatus.CheckTutorialSolcheSelect);
                    }
                    break;
                case LoginStatus.CheckTutorialSolcheSelect:
                    // Only users whose local tutorial progress is below SolcheSelect need the
                    // server check; ProfileDataCallback handles the reply.
                    if (Backup.BackupData.userInfo.GetTutorialProgress() < MinoType.TutorialProgress.SolcheSelect)
                    {
                        // ソルチェ遺跡選択チュートリアル状態変更をチェックのためプロフィールデータを取得
                        Game.GameNetworkRequestSet.GetProfileData(ProfileDataCallback);
                    }
                    else
                    {
                        SetLoginStatus(LoginStatus.CheckConsistencyChara);
                    }
                    break;
                case LoginStatus.CheckConsistencyChara:
                    if (_isCheckConsistency)
                    {
                        // Resets the callback slot and the done flag before the chara check;
                        // Update starts the equipment check once it completes.
                        _nowConsistentIndex = 0;
                        _isCheckedConsistent = false;
                        Game.CheckConsistency.CheckChara(CheckConsistencyCallback, Game.GameNetworkManager.ConnectingWindowType.None);
                    }
                    else
                    {
                        SetLoginStatus(LoginStatus.ReceiveRegistBridgeReward);
                    }
                    break;
                case LoginStatus.CheckConsistencyEquipment:
                    // Reuses CheckConsistencyCallback, which writes slot 1 because the chara
                    // callback already advanced _nowConsistentIndex.
                    _isCheckedConsistent = false;
                    Game.CheckConsistency.CheckEquipment(CheckConsistencyCallback, Game.GameNetworkManager.ConnectingWindowType.None);
                    break;
                case LoginStatus.RestoreConsistents:
                    // The restore pass itself runs in UpdateRestoreConsistents from the next frame
                    // on.
                    _isRestoringConsistent = false;
                    break;
                case LoginStatus.ReceiveRegistBridgeReward:
                    // The reward request is sent only for bridge-registered users who have not yet
                    // received it.
                    if (PlayData.MenuData.userPropertyInfo.isRegistedBridge && !Backup.BackupData.userInfo.IsReceivedRegistBridgeReward())
                    {
                        Game.GameNetworkRequestSet.ReceiveBridgeEntryReward(ResponseReceiveBridgeEntryRewardCallback);
                    }
                    else
                    {
                        SetLoginStatus(LoginStatus.AssetDownloadCheck);
                    }
                    break;
                case LoginStatus.AssetDownloadCheck:
                    // Update polls the checker's IsEnd to move on to CompleteAll.
                    _assetDownloadChecker.StartAssetDowloadCheck();
                    break;
                case LoginStatus.CompleteAll:
                    break;
                case LoginStatus.GoNextScene:

                    // White fade into TitleScene; GoNextScene is the last state of this class.
                    Evlalin.SceneManager.GetInstance().SetNextFadeColor(UnityEngine.Color.white);
                    Evlalin.SceneManager.GetInstance().ChangeScene("TitleScene", true, true);
                    break;
            }
        }
        #region キャッシュ系処理

		/// <summary>
		/// アプリケーションの初期化
		/// </summary>
        private System.Collections.IEnumerator AppInitialize()
        {
            // Each yield spreads initialization over frames, so the loading screen keeps updating
            // in between.
            PlayData.DungeonData.Initialize();
            yield return 0;
            PlayData.MenuData.Initialize();
            yield return 0;
            PlayData.SolcheRequestData.Initialize();
            yield return 0;
            PlayData.EventData.Initialize();
            yield return 0;
			Evlalin.FileAccess.RemoveAllHTMLFile();
            Backup.BackupData.Initialize();
            yield return 0;


            // マスターデータバージョンチェック
            _backupVersionUpdate = false;
            // On a version mismatch, each data set whose major version changed queues the server
            // section that restores it; several data sets can map to one section, as area and
            // dungeon info both queue Dungeon.
            if (!Backup.BackupData.VersionCheck())
            {
                if (Backup.BackupData.AreaInfo.CheckMajorVersionUpdate() || Backup.BackupData.DungeonInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Dungeon);
                }
                if (Backup.BackupData.MyCharaInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Chara);
                }
                if (Backup.BackupData.MyEquipmentInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Equipment);
                }
                if (Backup.BackupData.MyIngredientInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Ingredient);
                }
                if (Backup.BackupData.MyCookwareInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Cookware);
                }
                if (Backup.BackupData.FoodInfo.CheckMajorVersionUpdate() || Backup.BackupData.RestaurantInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Restaurant);
                }
                if (Backup.BackupData.UserInfo.CheckMajorVersionUpdate())
                {
                }
                if (Backup.BackupData.RecordInfo.CheckMajorVersionUpdate())
                {
                    _restoreSections.Add(Game.RestoreBackup.Section.Record);
                    // The record data is also reloaded right away, besides being queued for
                    // restore.
                    Backup.BackupData.recordInfo.Load();
                }
                if (Backup.BackupData.DungeonProcessInfo.CheckMajorVersionUpdate())
                {
                    
                }
                else if (Backup.BackupData.PartyInfo.CheckMajorVersionUpdate())
                {
                }
                else if (Backup.BackupData.SolcheRequestInfo.CheckMajorVersionUpdate())
                {
                }
                else if (Backup.BackupData.AssetbundleInfo.CheckMajorVersionUpdate())
                {
                }
                else if (Backup.BackupData.PurchaseInfo.CheckMajorVersionUpdate())
                {
                }
                else if (Backup.BackupData.RankingInfo.CheckMajorVersionUpdate())
                {
                }

                if (_restoreSections.Count > 0)
                {
                    _isVersionUpedBackup = true;
                }
                else
                {
                    _isVersionUpedBackup = false;
                }
                // Marks the backup for saving in CompleteAll whether or not any section was
                // queued.
                _backupVersionUpdate = true;
            }

			// Backup data is loaded only when every backup file exists; otherwise the player ID
			// label stays hidden.
			if (Backup.BackupData.IsExistFileAll())
			{
				Backup.BackupData.Load();

				// The review counter is saved only when CountdownReviewWindowCounter returns true.
				if (Backup.BackupData.userInfo.CountdownReviewWindowCounter())
				{
					Backup.BackupData.userInfo.Save();
				}

				if (Backup.BackupData.userInfo.GetPlayerID() > 0)
				{
					// Shows only the last 9 digits. Example: 1234567890123
					// becomes 567890123, shown as "567890123".
					UInt64 ID = Backup.BackupData.GetUserInfo().GetPlayerID() % 1000000000;
					_labelPlayerID.text = string.Format(_programTextScene.GetText(1), ID.ToString("D9"));
					_labelPlayerID.enabled = true;
				}
			}
			yield return 0;
			// All asset bundles are unloaded before the bundle manager is initialized and the
			// table and fonts are loaded again.
			Evlalin.AssetBundleManager.UnloadAssetBundleAll();
			yield return 0;
			// キャラシートで使用する店のアセットバンドルを読み込んでおく
			Game.Utility.DynamicInitializeAssetBundleLoad.ResetLoadAssetBundlesRestaurant();
			// 設定されているバージョンの古い Asset Bundle を削除する命令を出しておく
			RemoveOldAssetBundle.SetRemoveOldAssetBundle();
			// Initialization can take several frames, so the loop yields until the manager reports
			// ready.
			if (!Evlalin.AssetBundleManager.IsInitialized())
			{
				Evlalin.AssetBundleManager.Initialize();
			}
			while (!Evlalin.AssetBundleManager.IsInitialized())
			{
				yield return 0;
			}

            // クライアントのバージョンを変更したらダンジョンデータを削除行う
            if (!Backup.BackupData.ClientVersionCheck(Game.Setting.GetClientVersion()))
            {
				// When the stored client version differs, in-progress dungeon data is reset and
				// the new version is stored.
				Backup.BackupData.dungeonProcessInfo.Initialize();
                Backup.BackupData.SetClientVersion(Game.Setting.GetClientVersion());
            }

            yield return 0;
			// Tables load before fonts, both through the bundle manager initialized above.
			yield return LoadTable();
			yield return LoadFont();
			yield return 0;

			// The ME category takes the BGM volume setting.
			Evlalin.SoundManager.SetCategoryVolumeForSetting(Evlalin.SoundType.SE, Backup.BackupData.userInfo.volumeSE);
			Evlalin.SoundManager.SetCategoryVolumeForSetting(Evlalin.SoundType.ME, Backup.BackupData.userInfo.volumeBGM);
			Evlalin.SoundManager.SetCategoryVolumeForSetting(Evlalin.SoundType.BGM, Backup.BackupData.userInfo.volumeBGM);
			Evlalin.SoundManager.SetCategoryVolumeForSetting(Evlalin.SoundType.VOICE, Backup.BackupData.userInfo.volumeVoice);

            // Counts passes through this scene. A stored 4 becomes 5, meets the threshold of 5,
            // turns on the consistency check for this run and in the shared login status, and
            // resets the count to 0. If the flag is already on, the count just keeps growing.
            Backup.BackupData.userInfo.SetLoginScenePassingCount(Backup.BackupData.userInfo.GetLoginScenePassingCount()+1);
            if (Backup.BackupData.userInfo.GetLoginScenePassingCount() >= LoginScenePassingThreshold)
            {
                if (!PlayData.MenuData.GetLoginStatusInfo().IsLoginSceneCheckConsistency())
                {
                    PlayData.MenuData.LoginStatusInfo loginStatusInfo = PlayData.MenuData.GetLoginStatusInfo();
                    loginStatusInfo.SetLoginSceneCheckConsistency(true);
                    _isCheckConsistency = true;
                    PlayData.MenuData.SetLoginStatusInfo(loginStatusInfo);
                    Backup.BackupData.userInfo.SetLoginScenePassingCount(0);
                }
            }
            Backup.BackupData.userInfo.Save();

            
            // Hands control back to the state machine after the last step.
            SetLoginStatus(LoginStatus.ServiceVersion);
        }

        #region 細かなAPICoroutine

		/// <summary>
		/// Loads the table bundle, waits for it, loads every table if none are loaded yet, then
		/// unloads the bundle.
		/// </summary>
		private System.Collections.IEnumerator LoadTable()
		{
			Evlalin.AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
			string errorTxt = null;
			while(true)
			{
				// A null result means the bundle is still loading. An error text ends the
				// coroutine without loading tables or unloading the bundle.
				if (Evlalin.AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out errorTxt) != null)
				{
					if(errorTxt != null)
					{
						Evlalin.Debug.LogWarning(errorTxt);
						yield break;
					}
					break;
				}
				else
				{
					yield return null;
				}
			}

			if (Game.Utility.TableLoad.IsLoadAllTable() == false)
			{
				Game.Utility.TableLoad.LoadAllTable();
			}
			Evlalin.AssetBundleManager.UnloadAssetBundle("assets/resources/_crypt/table");
            yield break;
		}

		/// <summary>
		/// Loads the two font bundles one after another and leaves them loaded; a load error is
		/// logged and the next font still loads.
		/// </summary>
		public static System.Collections.IEnumerator LoadFont()
		{
			string[] loadResource = new string[]{
				"assets/resources/font/modeminchoastdb",
				"assets/resources/font/reggaestdb"
				};
			foreach (var res in loadResource)
			{
				Evlalin.AssetBundleManager.StartLoadingAssetBundle(res);
				while (true)
				{
					string errorTxt = null;
					if (Evlalin.AssetBundleManager.GetLoadedAssetBundle(res, out errorTxt) == null)
					{
						yield return null;
						continue;
					}
					if (errorTxt != null)
					{
						Evlalin.Debug.LogWarning(errorTxt);
					}
					break;
				}
			}
			yield break;
        }
        /// <summary>
        /// Replaces the default hosts set in Start with the service's app and web servers before
        /// any further request, then asks for the service version.
        /// </summary>
        private void GetServiceInfo(Game.GameNetworkCommand.ResponseServiceInfo serviceInfo)
        {
            Network.NetworkManager.SetHostServer(serviceInfo._hostAppServer);
            Game.Setting.SetAssetDownloadBaseURL(serviceInfo._hostWebServer);

            Game.GameNetworkRequestSet.GetServiceVersion(GetServiceVersion);
        }

        private void GetServiceVersion(Game.GameNetworkCommand.ResponseServiceVersion version)
        {
            // The service version is stored in the login status info and written back before
            // entering ServiceMaintenance.
            PlayData.MenuData.LoginStatusInfo loginStatusInfo = PlayData.MenuData.GetLoginStatusInfo();
            loginStatusInfo.serviceVersion = version._serviceVersion;
            PlayData.MenuData.SetLoginStatusInfo(loginStatusInfo);

            SetLoginStatus(LoginStatus.ServiceMaintenance);
        }

        private void GetMaintenanceInfo(Game.GameNetworkCommand.ResponseServiceMaintenance maintenanceInfo)
        {
            // The fetch time recorded here is what the ServiceMaintenance check compares to
            // today's date.
            Backup.BackupData.userInfo.nextMaintenanceInfoGetTime = Game.GameNetworkManager.GetNowTime();
            Backup.BackupData.userInfo.nextMaintenanceType = maintenanceInfo._type;
            Backup.BackupData.userInfo.nextMaintenanceBeginTime = maintenanceInfo._beginDateTime;
            Backup.BackupData.userInfo.nextMaintenanceEndTime = maintenanceInfo._endDateTime;
            Backup.BackupData.userInfo.Save();

            SetLoginStatus(LoginStatus.SessionCreate);
        }
        /// <summary>
        /// Starts the server session. A stored UUID marks a returning user, while an empty one gets
        /// a new GUID, which is stored, and marks a first start. IsUserLoginSuccess reports the
        /// result and IsEndNetwork advances the state.
        /// </summary>
        private void Login()
        {
            PlayData.MenuData.LoginStatusInfo loginStatusInfo = PlayData.MenuData.GetLoginStatusInfo();

            string uuid = Backup.BackupData.userInfo.GetUUID();
            if (uuid != string.Empty)
            {
                loginStatusInfo.firstStartFlag = false;
            }
            else
            {
                uuid = System.Guid.NewGuid().ToString();
                Backup.BackupData.userInfo.SetUUID(uuid);
                loginStatusInfo.firstStartFlag = true;
            }
            PlayData.MenuData.SetLoginStatusInfo(loginStatusInfo);

            Game.GameNetworkRequestSet.Login(IsUserLoginSuccess, Game.GameNetworkManager.ConnectingWindowType.None, IsEndNetwork);
        }

        /// <summary>
        /// Records whether login may proceed. An unregistered user counts as success but is treated
        /// as a first start, and a communication error leaves the flag unset.
        /// </summary>
        private void IsUserLoginSuccess(Game.GameNetworkManager.LoginStatus status)
        {
            switch (status)
            {
                case Game.GameNetworkManager.LoginStatus.LoginSuccess:
                    _isSuccessError = true;
                    break;

                case Game.GameNetworkManager.LoginStatus.UserUnRegistered:
                    PlayData.MenuData.LoginStatusInfo info = PlayData.MenuData.GetLoginStatusInfo();
                    info.firstStartFlag = true;
                    PlayData.MenuData.SetLoginStatusInfo(info);
                    _isSuccessError = true;
                    break;

                case Game.GameNetworkManager.LoginStatus.CommunicationError:
                    // 表示なし
                    break;
            }
        }

        /// <summary>
        /// 通信終了通知
        /// </summary>
        private void IsEndNetwork()
        {
            // Without a successful login the state stays at SessionCreate, which Update does not
            // poll, so this class does not advance it.
            if (_isSuccessError)
            {
				if (Backup.BackupData.DataIsBroken() == false)
				{
                    // ローカルデータ保存
				    if(PlayData.MenuData.GetLoginStatusInfo().firstStartFlag)
                    {
                        Backup.BackupData.Save();
                    }
				}
                SetLoginStatus(LoginStatus.InitializeStore);
            }
        }

		/// <summary>
		/// Advances whatever bSuccess is; Update then destroys the store assistant.
		/// </summary>
		public void StoreAssistantInitializeCallback(bool bSuccess)
		{
			SetLoginStatus(LoginStatus.InitializeStoreEnd);
		}

        /// <summary>
        /// Polls the running restore each frame. A failed restore is restarted as a full restore
        /// and repeats until one succeeds; on success the restore request flag is cleared and the
        /// broken-data mark removed.
        /// </summary>
        private void UpdateRestoreBackup()
        {
            _restoreBackup.Update();
            if (!_restoreBackup.isEnd())
            {
                return;
            }

            if (!_restoreBackup.isSuccess())
            {
                _restoreBackup.Start(new Game.RestoreBackup.Section[] { Game.RestoreBackup.Section.All });
                return;
            }

            PlayData.MenuData.LoginStatusInfo loginStatusInfo = PlayData.MenuData.GetLoginStatusInfo();
            loginStatusInfo.SetLoginSceneRestoreBackup(false);
            PlayData.MenuData.SetLoginStatusInfo(loginStatusInfo);

            Backup.BackupData.ClearBrokenData();
            
            SetLoginStatus(LoginStatus.GetAccount);
        }

        /// <summary>
        /// アカウント情報取得処理完了通知
        /// </summary>
        /// <param name="response"> レスポンス情報 </param>
        public void ResponseGetAccountCallback(Game.GameNetworkCommand.ResponseUserAccount response)
        {
            // A null response logs an error and leaves the state at GetAccount without advancing.
            if (response == null)
            {
                Evlalin.Debug.Log("<color=red>MainScene:Network:ResponseGetAccountDataCallback() # Get Party Data Error! #</color>");
                return;
            }
            else
            {
                Evlalin.Debug.Log("<color=green>MainScene:Network:ResponseGetAccountDataCallback() # Get Party Data Success! #</color>");
            }


            PlayData.MenuData.MainInfo mainInfo = PlayData.MenuData.GetMainInfo();
            mainInfo.gotAccount = true;

            mainInfo.escapeRingLastUseTime = response._lastUseTime;

            PlayData.MenuData.SetMainInfo(mainInfo);

            PlayData.MenuData.userPropertyInfo.SetGold(response._gold.value);
            PlayData.MenuData.userPropertyInfo.SetPremiumPoint(response._premiumPoint.value);

            SetLoginStatus(LoginStatus.GetGem);
        }

        /// <summary>
        /// ジェムの取得処理完了通知
        /// </summary>
        /// <param name="gemSummary"> レスポンス情報 </param>
        public void ResponseGetGemSummaryCallback(Game.GameNetworkCommand.ResponseCoinSummary gemSummary)
        {
            // Free and paid counts are narrowed to int.
            PlayData.MenuData.userPropertyInfo.SetGem((int)gemSummary._hasFreeCoins.value, (int)gemSummary._hasPaidCoins.value);
            SetLoginStatus(LoginStatus.GetGoodsList);
        }

        /// <summary>
        /// 所持アイテムリスト取得完了通知
        /// </summary>
        /// <param name="goodsList"> レスポンス情報 </param>
        public void ResponseGetGoodsListCallback(Game.GameNetworkCommand.ResponseUserGoodsList goodsList)
        {
            for (int i = 0; i < goodsList._goodsDatas.Length; ++i)
            {
                Game.GameNetworkCommand.ResponseUserGoodsListGoodsData goods = goodsList._goodsDatas[i];
                PlayData.MenuData.userPropertyInfo.SetGoodsNum(goods._goodsID.value, goods._count.value);
            }

            SetLoginStatus(LoginStatus.GetUserData);
        }

        //ユーザー情報の取得
        private void ResponseGetUserDataCallback(Game.GameNetworkCommand.ResponseUserSystemGet userData)
        {
            PlayData.MenuData.userPropertyInfo.SetAge(userData._cesaLimitAge.value, userData._birthYearMonth);
            // A non-zero user ID from the server marks the user as bridge-registered.
            PlayData.MenuData.userPropertyInfo._isRegistedBridge = (userData._userID.value != 0);

            SetLoginStatus(LoginStatus.GetEventData);
        }

        //イベント情報の取得
        private void ResponseGetEventDataCallback(Game.GameNetworkCommand.ResponseUserEventList eventData)
        {
            // Point i goes to the i-th opened event ID, so the response must list events in
            // request order and have no more entries than _openedEventList.
            for (int i = 0; i < eventData._eventDatas.Length; i++)
            {
                var eventID = _openedEventList[i];
                
                PlayData.EventData.SetPoint(eventID, eventData._eventDatas[i]._point.value, false);
            }
            SetLoginStatus(LoginStatus.GetProfileData);
        }
        private void ResponseGetProfileDataCallback(Game.GameNetworkCommand.ResponseUserProfile profileData)
        {
            PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
            gachaInfo.SetIsPaidLimitedGachaTodayPlay(profileData._paidLimitedTodayPlayFlag);
            // The paid gacha badge is on exactly when the paid limited gacha has not been played
            // today.
            gachaInfo.SetPaidGachaBadge(!gachaInfo.GetIsPaidLimitedGachaTodayPlay());
            PlayData.MenuData.SetGachaInfo(gachaInfo);

            // エリア（ダンジョンランク）選択画面の、本日1回だけ出現のダンジョンバッジ用情報取得
            PlayData.MenuData.SelectAreaDungeonInfo selectAreaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();
            selectAreaDungeonInfo.SetOncedayDungeonPlay(profileData._onceDayDungeonPlayFlag);
            PlayData.MenuData.SetSelectAreaDungeonInfo(selectAreaDungeonInfo);

            SetLoginStatus(LoginStatus.GetLuckyBonus);
        }

        /// <summary>
        /// ラッキーボーナス情報取得処理完了通知
        /// </summary>
        /// <param name="luckyBonus"> レスポンス情報 </param>
        private void ResponseGetLuckyBonusDataCallback(Game.GameNetworkCommand.ResponseTableLuckyBonus luckyBonus)
        {
            PlayData.MenuData.MainInfo mainInfo = PlayData.MenuData.GetMainInfo();
            mainInfo.luckyBonus = (uint)luckyBonus._luckyBonusID.value;
            PlayData.MenuData.SetMainInfo(mainInfo);
            // The fetch time comes from the network manager's last connection time, which
            // GetLuckyBonus compares with today's date on the next login.
            Backup.BackupData.userInfo.SetLuckyBounsGetTime(Evlalin.SingletonMonoBehaviour<Game.GameNetworkManager>.Instance.GetLastConnectingTime());
            Backup.BackupData.userInfo.SetTodayLuckyBounsID((uint)luckyBonus._luckyBonusID.value);
            Backup.BackupData.userInfo.Save();

            SetLoginStatus(LoginStatus.GetGachaList);
        }


        private void ResponseGetGachaListDataCallback(Game.GameNetworkCommand.ResponseUserGachaList gachaList)
        {
            PlayData.MenuData.GachaInfo gachaInfo = PlayData.MenuData.GetGachaInfo();
            // Which gachas are open is decided against the current server time.
            gachaInfo.SetOpenGacha(gachaList, Game.GameNetworkManager.GetNowTime());
            PlayData.MenuData.SetGachaInfo(gachaInfo);

            SetLoginStatus(LoginStatus.GetRankingList);
        }

        /// <summary>
        /// ランキング確認処理完了通知
        /// </summary>
        /// <param name="rankingList"> レスポンス情報 </param>
        private void ResponseGetRankingDataCallback(Game.GameNetworkCommand.ResponseUserRankingList rankingList)
        {
            //ログインが完了したとき、群代わってたら消しておきます。
            _MGroupID = rankingList._normalRankingData._MGroupID.value;
            // When the ranking group has switched, the normal ranking for the new group is fetched
            // before continuing; otherwise the flow goes on at once. The target dungeon ID below
            // is stored in both cases, right after that call returns.
            if (Backup.BackupData.rankingInfo.IsGroupSwitching(rankingList._normalRankingData._MGroupID.value))
            {
                // 群を取得しなおし
                Network.NetworkCommand.RequestUserRankingNormal normal = new Network.NetworkCommand.RequestUserRankingNormal();
                normal.MGroupID = _MGroupID;
                Game.GameNetworkRequestSet.GetNormalRanking(ResponseGetNormalRankingCallback, normal);
            }
            else
            {
                SetLoginStatus(LoginStatus.CheckTutorialSolcheSelect);
            }

            // ランキング用情報を作る
            PlayData.MenuData.RankingInfo rankingInfo = PlayData.MenuData.GetRankingInfo();
            rankingInfo.SetGroupRankingTargetDungeonID(rankingList._normalRankingData._targetDungeonID.value);
            PlayData.MenuData.SetRankingInfo(rankingInfo);
        }

        /// <summary>
        /// 通常ランキング情報取得処理完了通知
        /// </summary>
        /// <param name="rankingNormal"> レスポンス情報 </param>
        private void ResponseGetNormalRankingCallback(Game.GameNetworkCommand.ResponseUserRankingNormal rankingNormal)
        {
            //できたのでね書き込みます。
            if (Backup.BackupData.rankingInfo.SetNowGroupRanking(_MGroupID, rankingNormal))
            {
                // Saved only when SetNowGroupRanking accepts the data.
                Backup.BackupData.rankingInfo.Save();
            }
            else
            {
                //群から自分が削除された。特例
            }

            // Continues whether or not the group ranking was stored.
            SetLoginStatus(LoginStatus.CheckTutorialSolcheSelect);
        }

        /// <summary>
        /// プロフィールデータ取得処理完了通知
        /// </summary>
        /// <param name="profileData"> レスポンス情報 </param>
        public void ProfileDataCallback(Game.GameNetworkCommand.ResponseUserProfile profileData)
        {
            // When the server reports the tutorial change, progress 6 is sent to the server and
            // then written locally in ResponseIsSuccessCallback; otherwise the flow goes on to the
            // consistency checks.
            if (profileData._solcheTutorialChangedFlag)
            {//サーバー上はソルチェチュートリアル時になっているため、ローカルを合わせる
                Network.NetworkCommand.RequestUserTutorialProgressUpdate req = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
                req.tutorialProgress = 6;
                Game.GameNetworkRequestSet.SetTutorialProgress(ResponseIsSuccessCallback, req);
            }
            else
            {
                SetLoginStatus(LoginStatus.CheckConsistencyChara);
            }
        }
        /// <summary>
        /// 処理成功フラグ レスポンス
        /// </summary>
        /// <param name="success"> フラグ </param>
        public void ResponseIsSuccessCallback(bool success)
        {
            // Writes the same progress value sent in ProfileDataCallback and continues whatever
            // success reports.
            Backup.BackupData.userInfo.SetTutorialProgress(6);
            Backup.BackupData.userInfo.Save();

            SetLoginStatus(LoginStatus.CheckConsistencyChara);
        }

        /// <summary>
        /// Stores one check result and advances the slot; Update sees _isCheckedConsistent and
        /// moves to the next state.
        /// </summary>
        public void CheckConsistencyCallback(bool bSuccess)
        {
            _isConsistents[_nowConsistentIndex] = bSuccess;
            _nowConsistentIndex++;
            _isCheckedConsistent = true;
        }

        /// <summary>
        /// Restores inconsistent sections one at a time. Each frame it either polls the running
        /// restore or finds the next false slot and starts its section. A finished restore sets the
        /// slot true only on success, but the cursor advances either way. With chara true and
        /// equipment false, it skips slot 0, restores Equipment, then moves on to
        /// ReceiveRegistBridgeReward.
        /// </summary>
        void UpdateRestoreConsistents()
        {
            if (_isRestoringConsistent)
            {
                _restoreBackup.Update();
                if (!_restoreBackup.isEnd())
                {
                    return;
                }
                if (_restoreBackup.isSuccess())
                {
                    _isConsistents[_IndexConsistent] = true;
                }
                _isRestoringConsistent = false;
                _IndexConsistent++;
            }

            for (; _IndexConsistent < (int)ConsistencyType.Max;)
            {
                if (_isConsistents[_IndexConsistent])
                {
                    _IndexConsistent++;
                    continue;
                }
                _isRestoringConsistent = true;
                switch (_IndexConsistent)
                {
                    case (int)ConsistencyType.Chara:
                        _restoreBackup.Start(new Game.RestoreBackup.Section[] { Game.RestoreBackup.Section.Chara });
                        return;
                    case (int)ConsistencyType.Equipment:
                        _restoreBackup.Start(new Game.RestoreBackup.Section[] { Game.RestoreBackup.Section.Equipment });
                        return;
                    default:
                        _IndexConsistent++;
                        break;
                }
            }

            // Reached once the cursor passes Max, including when both slots were already
            // consistent.
            SetLoginStatus(LoginStatus.ReceiveRegistBridgeReward);
        }

        /// <summary> 引継ぎ報酬受取処理のレスポンス </summary>
        /// <param name="success"> 成功フラグ </param>
        private void ResponseReceiveBridgeEntryRewardCallback(bool success)
        {
            // Marked received and saved whatever success reports, so the condition in
            // ReceiveRegistBridgeReward skips the request on later logins.
            Backup.BackupData.userInfo.SetReceivedRegistBridgeReward(true);
            Backup.BackupData.userInfo.Save();

            SetLoginStatus(LoginStatus.AssetDownloadCheck);
        }

        /// <summary>
        /// Polled every frame in AssetDownloadCheck; the checker was started on entering that
        /// state.
        /// </summary>
        void UpdateAssetDownloadCheck()
        {
            if (_assetDownloadChecker.IsEnd())
            {
                SetLoginStatus(LoginStatus.CompleteAll);
            }
        }

        #endregion
        #endregion
	}
}
