/*
 * Runs the restaurant top screen as a state machine that Update steps through once per frame. It
 * first waits on several gates: the area list, the dungeon banner texture, root menu availability,
 * asset bundles, the character atlas and tutorial setup. It then polls three server requests in
 * turn (earnings, harvest, shared food), fades in, and shows the rank-up and recipe-unlock windows
 * before enabling input. Network and loader callbacks store their results in fields that Update
 * reads on later frames, and window closes come back through CloseReactionWindow. Button handlers
 * either open a window or set _nextScene and switch to ChangeScene, which loads the target scene
 * once and then parks in Exit.
 */
using Evlalin;
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RestaurantTopScene
{
    public class Root : RootMenuSceneRoot
    {
        /// <summary>
        /// Steps of the Update loop. The usual path is Setup, ReceiveMessage, FadeIn, then either
        /// WindowWait or RecipeUnlock, then Main. ChangeScene runs the scene load once and then
        /// moves to Exit, and Update has no case for Exit.
        /// </summary>
        private enum State
        {
            Setup,
            ReceiveMessage,
            FadeIn,
            WindowWait,
            Rankup,
            RecipeUnlock,
            Main,
            ChangeScene,
            Exit,
        }

        /// <summary>
        /// Button handlers and OnClickGoButton can set this to ChangeScene from any state, and the
        /// next Update acts on it.
        /// </summary>
        private State _state = State.Setup;

        [SerializeField] private UICamera _camera;
        [SerializeField] private ParticleSystem _particleGetGoldCross;
        [SerializeField] private ParticleSystem _particleGetGoldGold;
        [SerializeField] private ParticleSystem _particleGetGoldSpark;
        [SerializeField] private GameObject _goGetGoldRoot;
        [SerializeField] private GameObject _goGetGoldBonusRoot;

        /// <summary>
        /// The values are used as indices into _bgSmokeObjects, so TypeA reads element 0 and TypeB
        /// reads element 1.
        /// </summary>
        private enum SmokeType
        {
            TypeA,
            TypeB,
            Max
        }

        /// <summary>
        /// Start hides every entry. PlayBgParticle then turns on at most one of them, chosen by the
        /// current rank.
        /// </summary>
        [SerializeField] private GameObject[] _bgSmokeObjects;

        [SerializeField] private Game.Prefab.RestaurantBg _restaurantBg;

        [SerializeField] private WindowManager _windowManager;
        [SerializeField] private UILabel _labelUserName;
        [SerializeField] private UILabel _labelRestaurantRank;
        [SerializeField] private UILabel _labelExpNow;
        [SerializeField] private UILabel _labelExpMax;
        [SerializeField] private UISlider _sliderExp;
        [SerializeField] private UISprite _spriteSolche;
        [SerializeField] private GameObject _goTribeSolche;
        [SerializeField] private Game.Utility.SpriteFood _spriteShareFood;
        [SerializeField] private GameObject _goShareFoodNone;
        [SerializeField] private GameObject _goSoldOut;
        [SerializeField] private Game.Utility.Badge _shareBadge;
        [SerializeField] private GameObject _goHarvestNormal;
        [SerializeField] private GameObject _goHarvestMax;
        [SerializeField] private Game.Utility.Badge _harvestBadge;

        [SerializeField] private UILabel _labelGoldSales;
        [SerializeField] private UILabel _labelGoldSalesMax;
        [SerializeField] private UIButton _buttonSales;


        /// <summary>
        /// Set by LoadSolcheCallback. The Setup state will not leave until it is true.
        /// </summary>
        bool _bLoadSolche = false;

        [SerializeField] private Evlalin.ProgramText _programText;

        /// <summary>
        /// Fixed in Awake: true while the RestaurantBasic tutorial is unfinished. It skips the
        /// server requests, the rank-up check and the new-recipe checks.
        /// </summary>
        bool _bTutorial = false;
        [SerializeField] private Tutorial _tutorial;

        /// <summary>
        /// The target that ChangeScene switches on. None is the default and reaches the assert
        /// branch if ChangeScene runs without a handler having set a target.
        /// </summary>
        private enum NextScene
        {
            FoodSelect,
            FoodShare,
            IngredientStockpile,
            DungeonPrologueOrSelect,
            Record,
            None
        }

        private NextScene _nextScene = NextScene.None;

        /// <summary>
        /// Rank-to-smoke table read by PlayBgParticle. Column 0 of a row is compared with the rank
        /// as text, and column 1 names the smoke effect.
        /// </summary>
        [SerializeField] private TextAsset _textCsv;

        [SerializeField] private GameObject _goUIRoot;

        [SerializeField] private GameObject _goSalesFullEffect;


        /// <summary>
        /// Each receive callback raises this flag. ReceiveMessage clears it as it advances, so one
        /// callback moves the receive sequence forward by exactly one wait state.
        /// </summary>
        bool _bReceiveSuccess = false;
        /// <summary>
        /// Declaration order matters because ReceiveMessage advances with _receiveState++. For
        /// example, EarningsWait plus one is HarvestSet, and ShareFoodWait plus one is End.
        /// </summary>
        enum ReceiveState
        {
            EarningsSet,
            EarningsWait,
            HarvestSet,
            HarvestWait,
            ShareFoodSet,
            ShareFoodWait,
            End,
        }

        private ReceiveState _receiveState = ReceiveState.EarningsSet;

        /// <summary>
        /// Kept after MyshareFoodDataCallback so that CloseReactionWindow can redraw the same
        /// shared food with an updated thanks count.
        /// </summary>
        private Evlalin.ValueUInt _shareFoodID;
        /// <summary>
        /// True when the displayed shared food has exactly 50 eater entries. CloseReactionWindow
        /// reuses it when redrawing.
        /// </summary>
        bool _bSoldOut = false;

        /// <summary>
        /// Copied from MenuData in Start. Its rank and exp are replaced with the display values,
        /// and the copy is written back before the labels are filled.
        /// </summary>
        private PlayData.MenuData.RestaurantInfo _resutaurantInfo;


        /// <summary>
        /// _bRankup holds when finalRank exceeds the stored rank. _bRankupBg additionally requires
        /// that the background ID differs between the old rank and the new rank.
        /// </summary>
        private bool _bRankup = false;
        private bool _bRankupBg = false;

        /// <summary>
        /// Set in Start from whether the unlock-target lists for the current rank are non-empty.
        /// Either flag routes the flow through the recipe-unlock window.
        /// </summary>
        private bool _bNewEventRecipe = false;
        private bool _bNewNormalRecipe = false;

        /// <summary>
        /// Each value is cast to int and passed to _windowManager.ShowWindow to pick a window.
        /// _openWindowType also tells CloseReactionWindow which window has just closed.
        /// </summary>
        private enum WindowType
        {
            Harvest,
            Sharing,
            Rankup,
            RecipeUnlock,
            NoticeDetail,
            None
        };

        private WindowType _openWindowType = WindowType.None;

     /// <summary>
     /// True once a restaurant event with both a banner and a notice has been chosen. If restaurant
     /// events exist but none qualifies, the event-info button stays visible but is disabled.
     /// </summary>
     bool _isExistRestaurantEventInfo = false;
        /// <summary>
        /// ダンジョンで開催したイベント情報を取得したか
        /// </summary>
        bool _isExistDungeontEventInfo = false;


        /// <summary>
        /// The restaurant event and notice chosen in Start. OnClickButtonEventInfo passes both to
        /// the notice window.
        /// </summary>
        uint _restaurantEventID = Defines.InvalidID;

        /// <summary>
        /// Dungeon event and area of the nearest dungeon event that has a banner, recorded
        /// alongside _bannerDungeonID.
        /// </summary>
        uint _dungeonEventID = Defines.InvalidID;
        uint _dungeonAreaID = Defines.InvalidID;

        /// <summary>
        /// Stored as int because GetBridgeNoticeID writes an int.
        /// </summary>
        int _bridgeInfoID = (int)Defines.InvalidID;

        /// <summary>
        /// Banner of the chosen dungeon event. Start hands it to _bannerItem.SetParamater.
        /// </summary>
        uint _bannerDungeonID = Defines.InvalidID;


        [SerializeField]
        UIButton _buttonEventInfo;

        [SerializeField]
        BoxCollider _colliderButtonEventInfo;

        [SerializeField]
        private Game.Prefab.BannerItem _bannerItem;

        /// <summary>
        /// エリア情報
        /// </summary>
        Game.GameNetworkCommand.ResponseUserAreaList _areaList;

        /// <summary>
        /// エリア情報を取得したか
        /// </summary>
         bool _isGetAreaList = false;

        /// <summary>
        /// バナーのロードが終わったか
        /// </summary>
         bool _isComplateLoadBanner = false;

        /// <summary>
        /// テクスチャのロードが完了した
        /// </summary>
        /// <param name="atlas"></param>
        /// <param name="tableID"></param>
        public void ComplateLoadBannerCallback( UIAtlas atlas, uint tableID )
        {
            // One of the gates in the Setup state. Start sets it directly when no banner is shown,
            // so Setup does not wait for a texture that never loads.
            _isComplateLoadBanner = true;
        }


        /// <summary>
        /// エリア情報一覧を取得した所のコールバック
        /// </summary>
        /// <param name="areaList"></param>
        public void ResponseGetAreaListCallback( Game.GameNetworkCommand.ResponseUserAreaList areaList )
        {
            // Stored for OnClickGoButton, which searches it for the area's prologue flag. The
            // separate end callback is what opens the Setup gate.
            _areaList = areaList;
        }

        /// <summary>
        /// エリア情報一覧の終了コールバック
        /// </summary>
        public void ResponseGetAreaListCallbackEnd()
        {
            // Setup checks this flag first. Until it is set, nothing else in Setup runs.
            _isGetAreaList = true;
        }

        /// <summary>
        /// バナーを押された所のコールバック
        /// </summary>
        /// <param name="bannerID"></param>
        public void OnClickBanner( uint bannerID )
        {
            // The relation ID is looked up first and passed on. The notice window opens only when
            // the banner has a linked notice; otherwise the click does nothing.
            int bridgeInfoID = 0;
            uint relationID;

            Table.BannerTable.GetRelationID( bannerID, out relationID );

            //  対応するお知らせ情報が存在するか
            if( Table.BannerTable.GetBridgeNoticeID( bannerID, out bridgeInfoID ) )
            {
                Game.Prefab.WindowNoticeDetail window = (Game.Prefab.WindowNoticeDetail)this._windowManager.ShowWindow( (int)WindowType.NoticeDetail );
                window.SetInfoParameter( bridgeInfoID, relationID, false );
            }
        }

        /// <summary>
        /// GOボタンを押された処理
        /// </summary>
        /// <param name="bannerID"></param>
        public void OnClickGoButton( uint bannerID )
        {
            // Bails out unless the banner relates to a valid event ID whose event has a valid
            // area, so only dungeon events with an area reach the scene change.
            uint relationID = Table.BannerTable.GetRelationID( bannerID );

            //  無効
            if( !Table.ConvertID.IsValid( relationID ) )
            {
                return;
            }

            //  EventIDではない
            if( !Table.ConvertID.IsIDType( relationID, MinoType.IDType.EventID ) )
            {
                return;
            }
            //  エリアIDが無効
            uint areaID = Table.EventTable.GetAreaID( relationID );
            if( !Table.ConvertID.IsValid( areaID ) )
            {
                return;
            }

            //  ダンジョン選択情報を更新
            PlayData.MenuData.SelectAreaDungeonInfo selectAreaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();

            // The event's area is selected and the dungeon is reset to invalid, and the result is
            // saved back to MenuData before the scene change.
            selectAreaDungeonInfo.eventID = relationID;

            selectAreaDungeonInfo.SetAreaID( Table.EventTable.GetAreaID( selectAreaDungeonInfo.eventID ) );
            selectAreaDungeonInfo.SetDungeonID( Defines.InvalidID );

            //  ダンジョン選択背景画像を更新
            selectAreaDungeonInfo.UpdateBackgroundTexture();

            //  ダンジョン選択情報を保存
            PlayData.MenuData.SetSelectAreaDungeonInfo( selectAreaDungeonInfo );

            // Stays false when the area is missing from _areaList. The loop does not break, so if
            // the area appears more than once, the last match wins.
            bool prologueFlag = false;

            foreach( Game.GameNetworkCommand.ResponseUserAreaListAreaData data in _areaList._areaDatas )
            {
                if( data._areaID.value == areaID )
                {
                    prologueFlag       = data._prologueFlag;
                }
            }

            //  シーンの移動
            SceneManager.GetInstance().BackSceneStackByName( "ApplicationScene" );
            // After unwinding the stack to ApplicationScene, area select and then event select are
            // pushed before the change below.
            SceneManager.GetInstance().AddSceneforStack( "DungeonAreaSelectScene" );
            SceneManager.GetInstance().AddSceneforStack( "DungeonEventSelectScene" );


            //  プロローグのフラグを立てていない
            if( !prologueFlag && Game.Utility.StoryTextUtility.IsExistPrologueFile( areaID ))
            {
                //  プロローグ再生情報を設定
                PlayData.MenuData.AreaPrologueInfo areaPrologueInfo = new PlayData.MenuData.AreaPrologueInfo();

                // The prologue is played only when the area's prologue flag is unset and a
                // prologue file exists for it. Otherwise the stage select scene opens directly.
                areaPrologueInfo.sceneType = PlayData.MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit;
                PlayData.MenuData.SetAreaPrologueInfo( areaPrologueInfo );

                //  ルートメニュー常駐化
                SceneManager.GetInstance().SetRootMenuReleaseReserve( true );
                //  次のシーンを通知
                SceneManager.GetInstance().ChangeScene( "DungeonAreaPrologueScene", true, true );
            }
            else
            {
                //  次のシーンを通知
                SceneManager.GetInstance().ChangeScene( "DungeonStageSelectScene", true, true );
            }

            // The scene change has already been issued above, so ChangeScene's
            // DungeonPrologueOrSelect case loads nothing and Update just moves on to Exit.
            _nextScene = NextScene.DungeonPrologueOrSelect;
            _state = State.ChangeScene;
        }

        protected override void Awake()
        {
            base.Awake();

            // Decided once here and reused by Start, ReceiveMessage and the FadeIn state.
            _bTutorial = !Backup.BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.RestaurantBasic);

            _tutorial.SetActive(_bTutorial);

            _tutorial.LoadScene(true, 0);

            // The registered reaction only logs the step number.
            _tutorial.SetCallbackAdvancedStep(AdvancedTutorialStepReaction);
            
        }

        protected override void Start()
        {
            base.Start();

            // The window manager starts on this scene's camera. The Setup state switches it to the
            // root menu's UI camera once the root menu is available.
            _windowManager.Initialize(null);

            _windowManager.SetRootMenuCamera(_camera);

            // Runs before the new-recipe checks below, and before _resutaurantInfo is read.
            ForceSilentUnlockRecipe(Backup.BackupData.restaurantInfo.GetRank(), _bTutorial);

            _resutaurantInfo = PlayData.MenuData.GetRestaurantInfo();

            // Outside the tutorial, a rank-up means the final rank exceeds the stored rank; for
            // example, stored 3 and final 4. The new-recipe checks use the rank from the backup.
            if (!_bTutorial)
            {
                // ランクアップしているか
                _bRankup = _resutaurantInfo.finalRank.value > _resutaurantInfo.rank.value;

                _bNewNormalRecipe = IsNewNormalRecipe(Backup.BackupData.restaurantInfo.GetRank());
                _bNewEventRecipe = IsNewEventRecipe(Backup.BackupData.restaurantInfo.GetRank());

            }
            else
            {
                PlayData.MenuData.ProgressInfo progressInfo = PlayData.MenuData.GetProgressInfo();
                // Marks the tutorial in progress info, and the character sprite's parent is hidden
                // for the tutorial.
                progressInfo.isRestaurantBaseTutorial = true;
                PlayData.MenuData.SetProgressInfo(progressInfo);

                //  チュートリアルならサリッチを隠す
                _spriteSolche.transform.parent.gameObject.SetActive(false);
            }

            if (_bRankup)
            {
                // The old rank comes from MenuData and the new one from the backup. A background
                // change between them selects the rank-up animation and hides the UI later.
                int prevRank = _resutaurantInfo.rank.value;
                int nextRank = Backup.BackupData.restaurantInfo.GetRank();

                uint prevBgID = Table.RestaurantRankTable.GetRestaurantBGID(prevRank, 0);
                uint nextBgID = Table.RestaurantRankTable.GetRestaurantBGID(nextRank, 0);

                if (prevBgID != nextBgID)
                {
                    _bRankupBg = true;
                }
            }
            // Must come after the rank-up comparison, because the next lines overwrite rank with
            // the display value. The rank-up window then shows this display rank.
            _resutaurantInfo.ResetCookingReciveData(true);
            Backup.BackupData.RestaurantInfo.DisplayParameterExp parameterExp = Backup.BackupData.restaurantInfo.GetDisplayParameterExp();
            _resutaurantInfo.rank.value = parameterExp.rank.value;
            _resutaurantInfo.exp.value = parameterExp.exp.value;

            PlayData.MenuData.SetRestaurantInfo(_resutaurantInfo);

            _labelUserName.text = Backup.BackupData.userInfo.GetPlayerName();
            int rank = _resutaurantInfo.rank.value;
            _labelRestaurantRank.text = rank.ToString();

            // At the top rank, equal to the table size, both exp labels show program text 0 and
            // the slider is full.
            int restaurantRankTableSize = Table.RestaurantRankTable.GetSize();

            if (rank == restaurantRankTableSize)
            {
                _labelExpNow.text = _programText.GetText((uint)0, false);
                _labelExpMax.text = _programText.GetText((uint)0, false);
                _sliderExp.value = 1f;
            }
            else
            {
                float nowExp = _resutaurantInfo.exp.value;
                _labelExpNow.text = nowExp.ToString();

                // The thresholds appear cumulative, so the previous rank's threshold is
                // subtracted. For example, thresholds of 100 for rank 1 and 300 for rank 2 give
                // rank 2 a span of 200, and 50 exp puts the slider at 0.25.
                int nextRankNeedExp = Table.RestaurantRankTable.GetNextRankNeedEXP(rank) - (rank == 1 ? 0 : Table.RestaurantRankTable.GetNextRankNeedEXP(rank - 1));
                _labelExpMax.text = nextRankNeedExp.ToString();

                _sliderExp.value = nowExp / nextRankNeedExp;
            }

            MinoType.SolcheType solcheType = Backup.BackupData.userInfo.GetSolcheType();
            // When the loader returns an atlas straight away, the callback is invoked by hand so
            // that _bLoadSolche is set. Otherwise Setup waits for the loader to call
            // LoadSolcheCallback.
            UIAtlas tempTextrue = SolcheLargeTextureLoader.GetTexture((uint)solcheType, LoadSolcheCallback, true);

            if (tempTextrue != null)
            {
                LoadSolcheCallback(tempTextrue, (uint)solcheType);
            }

            // Share, harvest and earnings start at empty values. The receive callbacks replace
            // them once the server answers.
            _goTribeSolche.SetActive(false);

            _shareFoodID.value = Defines.InvalidID;
            SetShareFood(_shareFoodID.value, 0, false);
            SetHarvest(0);
            SetEarnings(0);
            
            foreach(GameObject tempObject in _bgSmokeObjects)
            {
                tempObject.SetActive(false);
            }

            // Input stays off until the FadeIn state reaches Main or the recipe-unlock window
            // closes.
            SetEnableControl(false);


            {
                //  開催しているイベント
                List<uint> eventList = PlayData.EventData.GetOpenedEventList();

                // Starting from the maximum lets the first event that qualifies be chosen. Despite
                // the names, the comparison values are seconds of now minus start time.
                TimeSpan RestaurantTimeSpan = TimeSpan.MaxValue;
                TimeSpan DungeonTimeSpan = TimeSpan.MaxValue;

                double restaurantdiffDays = RestaurantTimeSpan.TotalSeconds;
                double nearDiffDays = DungeonTimeSpan.TotalSeconds;

                //  今日
                DateTime todayTime = DateTime.Now;

                //  酒場イベントがあるか
                bool haveRestaurantEvent = false;
                bool haveDungeonEvent = false;

                //  開催しているイベントを比較し、今日に近い酒場/ダンジョンのイベント情報を探す
                foreach( uint eventID in eventList )
                {
                    // Logs a fixed string for each open event.
                    Evlalin.Debug.Log( "event area ID" );

                    //  酒場イベントか
                    if( Table.EventTable.IsRestaurantEvent( eventID ) )
                    {
                        // Set for any restaurant event, even one without a banner or notice. This
                        // is what separates hiding the button from disabling it below.
                        haveRestaurantEvent = true;

                        //  イベント開始時間.
                        DateTime eventTime = Table.EventTable.GetStartTime( eventID );

                        //  お知らせIDを取得
                        uint bannerID = 0;
                        Table.BannerTable.GetIDByRelationID( eventID, out bannerID );

                        // The smallest value of now minus start is kept. For example, events that
                        // started 2 and 5 days ago give 172800 and 432000 seconds, so the 2-day
                        // event wins.
                        if( bannerID != (uint)Defines.InvalidID )
                        {
                            //  お知らせIDを取得
                            int infoID = 0;
                            Table.BannerTable.GetBridgeNoticeID( bannerID, out infoID );

                            if( infoID == (uint)Defines.InvalidID )
                            {
                                continue;
                            }

                            //  日にちを計算する
                            double diffDays = ( todayTime - eventTime ).TotalSeconds;

                            //  今日から近いか
                            if( diffDays < restaurantdiffDays )
                            {
                                _bridgeInfoID       = infoID;
                                _restaurantEventID = eventID;
                                restaurantdiffDays = diffDays;
                                _isExistRestaurantEventInfo = true;
                            }
                        }

                    }
                    else//  ダンジョンイベント
                    {
                        //  エリアIDを取得
                        uint areaID = Table.EventTable.GetAreaID( eventID );

                        // A dungeon event counts only when it has a valid area, and it can be
                        // chosen only when it also has a banner.
                        if( areaID != Defines.InvalidID )
                        {
                            haveDungeonEvent = true;

                            //  お知らせIDを取得
                            uint bannerID = 0;
                            Table.BannerTable.GetIDByRelationID( eventID, out bannerID );

                            if( bannerID != Defines.InvalidID )
                            {
                                //  イベント開始時間.
                                DateTime eventTime = Table.EventTable.GetStartTime( eventID );

                                //  日にちを計算する
                                double diffDays = ( todayTime - eventTime ).TotalSeconds;

                                //  今日から近いか
                                if( diffDays < nearDiffDays )
                                {

                                    _dungeonEventID = eventID;
                                    _dungeonAreaID = areaID;
                                    _bannerDungeonID = bannerID;
                                    nearDiffDays = diffDays;
                                    _isExistDungeontEventInfo = true;
                                }
                            }

                        }
                    }
                }

                //  酒場イベント情報が無ければボタンを押せなくする
                {
                    //  イベント情報が無ければ非表示
                    if( !haveRestaurantEvent  )
                    {
                        // No restaurant event at all hides the button. If events exist but none
                        // was chosen, the button stays visible with both the UIButton and its
                        // collider disabled.
                        _buttonEventInfo.gameObject.SetActive( false );
                    }
                    //  イベント情報があるのにイベント情報を取得できなかったらボタンを押せなくする
                    else if( !_isExistRestaurantEventInfo )
                    {
                        _buttonEventInfo.enabled = false;
                        _colliderButtonEventInfo.enabled = false;
                    }
                }

                //  ダンジョンイベントバナーが無ければ、バナーを表示しなくし、ロード終了
                if( !haveDungeonEvent || ( !_isExistDungeontEventInfo  ) )
                {
                    // With no chosen dungeon event, the banner is hidden and its load flag is set
                    // by hand; otherwise Setup would wait forever for a texture.
                    _bannerItem.gameObject.SetActive( false );
                    _isComplateLoadBanner = true;
                }
                //  ダンジョンイベントバナーを表示する
                else if( _isExistDungeontEventInfo )
                {
                    //  バナーのロード終了コールバック
                    _bannerItem.SetLoadEndBannerTextureCallback( ComplateLoadBannerCallback );

                    //  バナーのパラメーターを設定する
                    _bannerItem.SetParamater( _bannerDungeonID );
                }

                //  エリア情報を取得
                Game.GameNetworkRequestSet.GetAreaData( ResponseGetAreaListCallback, GameNetworkManager.ConnectingWindowType.Mask, ResponseGetAreaListCallbackEnd );
            }

        }

        protected override void Update()
        {
            // The tutorial setup is retried every frame until it succeeds, except on the frame in
            // the ChangeScene state.
            base.Update();

            if (!_tutorial.IsSetuped() && _state != State.ChangeScene)
            {
                //  チュートリアルのセットアップ
                _tutorial.Setup(true);
            }

            switch (_state)
            {
                // All gates must pass: the area list, the banner, root menu availability, asset
                // bundles, the character atlas and tutorial setup. Failing any of them retries on
                // the next frame.
                case State.Setup:
                    {
                        //  エリア情報を取得したか
                        if( !_isGetAreaList )
                        {
                            break;
                        }

                        //  バナー画像をロード終えたか
                        if( !_isComplateLoadBanner )
                        {
                            break;
                        }

                        if (RootMenu.GetInstance().IsSceneSettingAvailable())
                        {
                            _windowManager.SetRootMenuCamera(RootMenu.GetInstance().GetUICamera());

                            bool isCompleteLoadAssetBundle = true;

                            //  酒場トップシーンで使用するアセットバンドルのロードが終わっているか
                            isCompleteLoadAssetBundle = Game.Utility.DynamicInitializeAssetBundleLoad.IsLoadAssetBundlesRestaurant();

                            if (
                                isCompleteLoadAssetBundle &&
                                _bLoadSolche &&
                                _tutorial.IsSetuped()
                            )
                            {
                                // The background component is enabled only here, just before
                                // receiving starts.
                                _restaurantBg.enabled = true;
                                _state = State.ReceiveMessage;
                            }
                        }
                        break;
                    }
                case State.ReceiveMessage:
                    {
                        // Each call advances the receive sequence by at most one step. Leaving
                        // this state also requires the root menu to exist.
                        bool receiveEnd = ReceiveMessage();

                        if (receiveEnd && RootMenu.GetInstance().IsExist())
                        {
                            // For a background rank-up, the root menu and UI root are hidden
                            // during the RankUp animation. FadeIn reactivates the root menu, and
                            // the UI root returns when the recipe-unlock window closes.
                            if (_bRankupBg)
                            {
                                RootMenu.GetInstance().SetActive(false);
                            }

                            _tutorial.StartTutorial();

                            _restaurantBg.PlayAnimation(_bRankupBg ? "RestaurantBg_RankUp" : "RestaurantBg_In");

                            _goUIRoot.SetActive(!_bRankupBg);

                            SceneManager.GetInstance().SetSceneFadeInStart();

                            PlayBgParticle();

                            _state = State.FadeIn;

                            // A garbage collection is forced once, at the moment the screen starts
                            // fading in.
                            System.GC.Collect();
                        }
                        break;
                    }
                case State.FadeIn:
                    {
                        // Nothing happens until the fade finishes. A rank-up with a background
                        // change also waits for the background animation to stop.
                        if (!SceneManager.GetInstance().IsSceneChangeFade())
                        {
                            if (_bRankup)
                            {
                                if (!_restaurantBg.IsPlay() || !_bRankupBg)
                                {
                                    RootMenu.GetInstance().SetActive(true);
                                    _openWindowType = WindowType.Rankup;
                                    Window window = _windowManager.ShowWindow( (int)_openWindowType );
                                    Game.Prefab.WindowRestaurantRankup rankupWindow = window.GetComponent<Game.Prefab.WindowRestaurantRankup>();
                                    rankupWindow.SetParameter( _resutaurantInfo.rank.value );

                                    _state = State.WindowWait;
                                }
                            }
                            else
                            {
                                // Without a rank-up, new recipes lead to the unlock window.
                                // Otherwise input is enabled directly, and the date-change window
                                // is skipped during the tutorial.
                                if (_bNewNormalRecipe || _bNewEventRecipe)
                                {
                                    RootMenu.GetInstance().SetActive(true);
                                    _state = State.RecipeUnlock;
                                }
                                else
                                {
                                    if (!_bTutorial)
                                    {
                                        GameNetworkManager.ShowDateChangeWindow();
                                    }
                                    SetEnableControl(true);
                                    _state = State.Main;
                                }
                            }
                        }
                        break;
                    }
                // Idle until CloseReactionWindow changes the state.
                case State.WindowWait:
                    {
                        break;
                    }
                case State.RecipeUnlock:
                {
                    // The window opens once, because the state moves to WindowWait on the same
                    // frame.
                    _openWindowType = WindowType.RecipeUnlock;
                    Window window = _windowManager.ShowWindow( (int)_openWindowType );
                    Game.Prefab.WindowRestaurantRecipeUnlockManager recipeUnlockWindow = window.GetComponent<Game.Prefab.WindowRestaurantRecipeUnlockManager>();
                    recipeUnlockWindow.SetParameter( _resutaurantInfo.rank.value, _bNewNormalRecipe, _bNewEventRecipe );
                    _state = State.WindowWait;
                    break;
                }
                case State.Main:
                    {
                        break;
                    }
                case State.ChangeScene:
                    {
                        // The load is issued once and the state parks in Exit, so it is not
                        // repeated.
                        ChangeScene();

                        _state = State.Exit;
                        break;
                    }

            }
        }

        private void ChangeScene()
        {
            // Maps the target to a scene load. The dungeon target loads nothing because
            // OnClickGoButton already changed scene, and None fails the assert.
            switch (_nextScene)
            {
                case NextScene.FoodSelect:
                    {
                        SceneManager.GetInstance().LoadNewScene("RestaurantFoodSelectScene", true, true);
                    }
                    break;
                case NextScene.FoodShare:
                    {

                        SceneManager.GetInstance().LoadNewScene("RestaurantShareScene", true, true);

                    }
                    break;
                case NextScene.IngredientStockpile:
                    {

                        SceneManager.GetInstance().LoadNewScene("RestaurantIngredientStockpileScene", true, true);

                    }
                    break;

                //  イベント情報
                case NextScene.Record:

                    {

                        SceneManager.GetInstance().LoadNewScene("RecordScene", true, true);

                    }
                    break;

                //  プロローグ再生/ステージ選択画面
                case NextScene.DungeonPrologueOrSelect:
                    {
                        break;
                    }

                default:
                    Evlalin.Debug.Assert(false);
                    break;
            }

        }

        private void SetEnableControl(bool enable)
        {
            // Turns on or off all input handling on this scene's UICamera together.
            _camera.enabled = enable;
            _camera.useMouse = enable;
            _camera.useTouch = enable;
            _camera.useKeyboard = enable;
            _camera.useController = enable;
        }

        private GameObject CloneObject(GameObject go)
        {
            // The clone gets the source's parent, local position and local scale.
            GameObject clone = GameObject.Instantiate(go) as GameObject;
            clone.transform.parent = go.transform.parent;

            clone.transform.localPosition = go.transform.localPosition;
            clone.transform.localScale = go.transform.localScale;

            return clone;
        }

        public void OnClickButtonCook()
        {
            // The load itself happens on the next Update, and input is blocked meanwhile so that
            // no second button press is taken.
            _state = State.ChangeScene;
            _nextScene = NextScene.FoodSelect;
            SetEnableControl(false);
        }

        public void OnClickButtonShare()
        {
            _state = State.ChangeScene;
            _nextScene = NextScene.FoodShare;
            SetEnableControl(false);


        }



        /// <summary>
        /// ボタンが押された
        /// </summary>
        public void OnClickButtonRecord()
        {
            _state = State.ChangeScene;
            _nextScene = NextScene.Record;
            SetEnableControl(false);


        }

        public void OnClickButtonHarvest()
        {
            // The window's close reports the new harvest count through CloseReactionWindow.
            _openWindowType = WindowType.Harvest;
            _windowManager.ShowWindow((int)_openWindowType);

        }

        public void OnClickButtonSharing()
        {
            // The window's close reports the new thanks count, and the share display is redrawn
            // with it.
            _openWindowType = WindowType.Sharing;
            _windowManager.ShowWindow((int)_openWindowType);

        }

        public void OnClickButtonGetGold()
        {
            // The sales button, this scene's input and the root menu controls stay off until
            // ReceiveEarningsCallback turns them back on.
            GameNetworkRequestSet.ReceiveRestaurantEarnings(ReceiveEarningsCallback, GameNetworkManager.ConnectingWindowType.Mask, null);

            _buttonSales.isEnabled = false;
            SetEnableControl(false);

            RootMenu.GetInstance().SetControlFlag(false);

        }

        public void OnClickButtonIngredientBackyard()
        {
            _state = State.ChangeScene;
            _nextScene = NextScene.IngredientStockpile;
            SetEnableControl(false);
        }

        public void OnClickButtonCollection()
        {
        }

        public void OnClickButtonEventInfo()
        {
            //  ウィンドウ表示中ではない
            if( !_windowManager.IsOpenWindow() )
            {
                // Opens only when no other window is showing, and passes the restaurant event and
                // notice chosen in Start.
                Game.Prefab.WindowNoticeDetail window = _windowManager.ShowWindow( (int)WindowType.NoticeDetail ) as Game.Prefab.WindowNoticeDetail;

                window.SetInfoParameter( _bridgeInfoID, _restaurantEventID, false);
            }
        }

        void PlayBgParticle()
        {
            // Rank 5, for example, is matched as the text "5". Only the first matching row is
            // used, and an unknown effect name in column 1 turns on nothing.
            string rankText = Backup.BackupData.restaurantInfo.GetRank().ToString();

            string[][] csvTable = CSV.ReadCSV(_textCsv);

            for (int i = 0; i < csvTable.Length; i++)
            {
                if (csvTable[i][0] == rankText)
                {

                    switch (csvTable[i][1])
                    {
                        case "Particle_Smoke_A":
                            _bgSmokeObjects[(int)SmokeType.TypeA].SetActive(true);
                            break;
                        case "Particle_Smoke_B":
                            _bgSmokeObjects[(int)SmokeType.TypeB].SetActive(true);
                            break;
                    }
                    break;
                }

            }



        }

        public void CloseReactionWindow(int value)
        {
            // The meaning of value depends on the window: a harvest count or a thanks count. After
            // a rank-up with no new recipes, the method calls itself as RecipeUnlock to finish the
            // flow.
            switch (_openWindowType)
            {
                case WindowType.Harvest:
                    SetHarvest(value);
                    break;

                case WindowType.Sharing:
                    SetShareFood(_shareFoodID.value, value, _bSoldOut);
                    break;

                case WindowType.Rankup:
                    if (_bNewNormalRecipe || _bNewEventRecipe)
                    {
                        _state = State.RecipeUnlock;
                    }
                    else
                    {
                        _openWindowType = WindowType.RecipeUnlock;
                        CloseReactionWindow((int)WindowType.RecipeUnlock);
                    }
                    break;

                case WindowType.RecipeUnlock:
                    SetEnableControl(true);
                    _goUIRoot.SetActive(true);
                    GameNetworkManager.ShowDateChangeWindow();
                    _state = State.Main;
                    break;
            }
        }


        public void LoadSolcheCallback(UIAtlas atlas, uint tableID)
        {
            // Setting the flag releases one of the Setup gates.
            _spriteSolche.atlas = atlas;

            _bLoadSolche = true;
        }

        private void SetEarnings(int goldSales)
        {
            // The cap comes from the rank table. For example, with a cap of 1000, sales of 1000
            // show the full effect, and 0 sales disable the button.
            int goldSalesMax = Table.RestaurantRankTable.GetEarnGoldMax(Backup.BackupData.restaurantInfo.GetRank());

            _labelGoldSales.text = goldSales.ToString();

            _labelGoldSalesMax.text = goldSalesMax.ToString();

            _buttonSales.isEnabled = (goldSales == 0) ? false : true;

            _goSalesFullEffect.SetActive(goldSales >= goldSalesMax);

            return;
        }

        private void SetHarvest(int harvestCount)
        {
            // A count of exactly 6 shows the max variant, and any other count shows the normal
            // one. The badge always gets the raw count.
            bool bMax = harvestCount == 6;

            _goHarvestNormal.SetActive(!bMax);
            _goHarvestMax.SetActive(bMax);

            _harvestBadge.Set(harvestCount);
        }

        private void SetShareFood(uint shareFoodID, int shareThanksCount, bool bSoldOut)
        {

            // An invalid ID shows the empty placeholder. The badge and sold-out mark are applied
            // either way.
            bool bShared = (shareFoodID == Defines.InvalidID) ? false : true;
            _spriteShareFood.gameObject.SetActive(bShared);
            _goShareFoodNone.SetActive(!bShared);

            _shareBadge.Set(shareThanksCount);

            _goSoldOut.SetActive(bSoldOut);

            if (bShared)
            {
                _spriteShareFood.SetSprite(shareFoodID);
            }
        }

        private bool ReceiveMessage()
        {
            // The tutorial skips all requests, and the sequence reports completion at once.
            if (_bTutorial)
            {
                _bReceiveSuccess = false;
                _receiveState = ReceiveState.End;
                return true;
            }

            switch (_receiveState)
            {
                case ReceiveState.EarningsSet:
                    {
                        // Each Set state sends one request and moves to its Wait state. Each Wait
                        // state polls _bReceiveSuccess and steps to the next enum value when it is
                        // raised.
                        GameNetworkRequestSet.GetRestaurantData(EarningsCallback, GameNetworkManager.ConnectingWindowType.Mask, null);

                        _receiveState = ReceiveState.EarningsWait;

                    }
                    break;
                case ReceiveState.HarvestSet:
                    {
                        GameNetworkRequestSet.GetHarvestIngredientList(HarvestIngredientListCallback,
                            GameNetworkManager.ConnectingWindowType.Mask, null);
                        _receiveState = ReceiveState.HarvestWait;
                    }
                    break;
                case ReceiveState.ShareFoodSet:
                    {
                        GameNetworkRequestSet.GetMyshareFoodData(MyshareFoodDataCallback,
                            GameNetworkManager.ConnectingWindowType.Mask, null);
                        _receiveState = ReceiveState.ShareFoodWait;
                    }
                    break;


                case ReceiveState.EarningsWait:
                case ReceiveState.HarvestWait:
                case ReceiveState.ShareFoodWait:
                    {
                        if (_bReceiveSuccess)
                        {
                            _receiveState++;
                            _bReceiveSuccess = false;
                        }
                    }
                    break;
                case ReceiveState.End:
                    {

                        return true;
                    }
            }

            return false;
        }

        private void EarningsCallback(Game.GameNetworkCommand.ResponseUserRestaurantUpdate resutaurantData)
        {
            // The success flag is raised here, and Update acts on it on a later frame. The
            // notification and the sales-full time are both derived from the current earnings.
            SetEarnings(resutaurantData._earningsGold.value);

            _bReceiveSuccess = true;

            DateTime date = Game.Utility.RestaurantCalculate.GetLocalPushDateTime(resutaurantData._earningsGold.value);
            Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.ChargedRestaurantEarnings, date);

            var setData = PlayData.MenuData.GetRestaurantInfo();
            setData.SetSalesFullTime(Game.Utility.RestaurantCalculate.GetLocalPushDateTime(resutaurantData._earningsGold.value));
            PlayData.MenuData.SetRestaurantInfo(setData);


            //下部バッジ表示
            RootMenu.GetInstance().SetupRestaurantBadge();
        }

        private void ReceiveEarningsCallback(Game.GameNetworkCommand.ResponseUserRestaurantReward resutaurantUpdateData)
        {
            // Any magnification other than exactly 1.0 counts as a bonus and plays the particles
            // under the bonus root instead of the normal root.
            bool bGetBonus = resutaurantUpdateData._magnification != 1.0f;

            ParticleSystem[] main = bGetBonus ? _goGetGoldBonusRoot.GetComponentsInChildren<ParticleSystem>() : _goGetGoldRoot.GetComponentsInChildren<ParticleSystem>();
            foreach (var temp in main)
            {
                temp.Play();
            }

            SoundManager.PlaySE("SE_TOWN_RESTAURANT_GOLD_GET", 0f, -1);

            PlayData.MenuData.userPropertyInfo.UpdateGoldFormRestaurantEarnings(resutaurantUpdateData);

            // After collection the display resets to zero, and the notification time is recomputed
            // from zero earnings.
            SetEarnings(0);


            DateTime date = Game.Utility.RestaurantCalculate.GetLocalPushDateTime(0);
            Game.Utility.Plugin.SetLocalNotification( MinoType.LocalNotificationType.ChargedRestaurantEarnings, date);

            //下部バッジ表示
            RootMenu.GetInstance().SetupRestaurantBadge();

            // Restores the input and root menu controls that OnClickButtonGetGold turned off.
            SetEnableControl(true);
            RootMenu.GetInstance().SetControlFlag(true);
        }

        private void HarvestIngredientListCallback(Game.GameNetworkCommand.ResponseUserIngredientHarvestUpdate list)
        {
            // Counts only entries with a valid ingredient ID. For example, two valid IDs and four
            // invalid ones give a count of 2.
            int harvestCount = 0;

            foreach (var temp in list._ingredientDatas)
            {
                if (temp._ingredientID.value != Defines.InvalidID)
                {
                    harvestCount++;
                }
            }
            SetHarvest(harvestCount);

            _bReceiveSuccess = true;
        }

        private void MyshareFoodDataCallback(Game.GameNetworkCommand.ResponseUserMyshareFoodList list)
        {
            // Shows the valid food with the latest publication time. The thanks count sums
            // unaccepted eaters across all valid foods, so two foods with 3 and 2 unaccepted
            // eaters give 5.
            int giveThanksCount = 0;
            int targetIndex = -1;
            DateTime maxDateTime = new DateTime(2000, 1, 1);
            for (int i = 0; i < list._myShareFoodDatas.Length; i++)
            {
                if (list._myShareFoodDatas[i]._foodID.value == Defines.InvalidID)
                {
                    continue;
                }

                //公開日時がどの人よりも遅いかどうかで、表示する料理を選出
                if (targetIndex == -1)
                {
                    // The first valid entry always replaces the placeholder date, so the initial
                    // value is never compared.
                    maxDateTime = list._myShareFoodDatas[i]._publicationTime;
                    targetIndex = i;
                }
                else if (maxDateTime < list._myShareFoodDatas[i]._publicationTime)
                {
                    maxDateTime = list._myShareFoodDatas[i]._publicationTime;
                    targetIndex = i;
                }

                foreach (var temp in list._myShareFoodDatas[i]._eatUserDatas)
                {
                    if (!temp._acceptanceFlag)
                    {
                        giveThanksCount++;
                    }
                }
            }

            if (targetIndex == -1)
            {
                SetShareFood(Defines.InvalidID, 0, false);
            }
            else
            {
                _shareFoodID = list._myShareFoodDatas[targetIndex]._foodID;
                // Sold out is decided by the chosen food having exactly 50 eater entries.
                _bSoldOut = list._myShareFoodDatas[targetIndex]._eatUserDatas.Length == 50;
                SetShareFood(_shareFoodID.value, giveThanksCount, _bSoldOut);
            }

            _bReceiveSuccess = true;
        }

        private void AdvancedTutorialStepReaction(int mode, int step)
        {
            Evlalin.Debug.Log("Step=" + step);
        }

        /// <summary>
        /// True when the event unlock list for this rank has any entry.
        /// </summary>
        private bool IsNewEventRecipe(int restaurantRank)
        {
            var recipeList = Game.Prefab.WindowRestaurantRecipeUnlock.Context.GetUnlockTargetEventRecipeList(restaurantRank);
            return recipeList.Count == 0 ? false : true;
        }

        /// <summary>
        /// True when the normal unlock list for this rank has any entry.
        /// </summary>
        private bool IsNewNormalRecipe(int restaurantRank)
        {
            var recipeList = Game.Prefab.WindowRestaurantRecipeUnlock.Context.GetUnlockTargetNormalRecipeList(restaurantRank, false);
            return recipeList.Count == 0 ? false : true;
        }

        void ForceSilentUnlockRecipe(int restaurantRank, bool bTutorial)
        {
            // In the tutorial, only rank 1 grants all target recipes. Outside it, only
            // ChallengeDungeon2 foods are added. Added foods lose their new mark.
            bool bNewRecipe = false;

            if (bTutorial)
            {
                if (restaurantRank == 1)
                {
                    List<uint> recipeList = Game.Prefab.WindowRestaurantRecipeUnlock.Context.GetUnlockTargetNormalRecipeList(1, true);

                    foreach (uint foodID in recipeList)
                    {
                        Backup.BackupData.foodInfo.AddFoodID(foodID);
                        Backup.BackupData.foodInfo.SetFoodNewMark(foodID, false);
                    }

                    bNewRecipe = recipeList.Count == 0 ? false : true;
                }
            }
            else
            {
                List<uint> recipeList = Game.Prefab.WindowRestaurantRecipeUnlock.Context.GetUnlockTargetNormalRecipeList(restaurantRank, true);

                foreach (uint foodID in recipeList)
                {
                    MinoType.FoodCategory category = Table.FoodTable.GetFoodCategory(foodID);
                    if (category == MinoType.FoodCategory.ChallengeDungeon2)   //テーブル側にクラスがないので、当面はこのＩＦで判定する
                    {
                        Backup.BackupData.foodInfo.AddFoodID(foodID);
                        Backup.BackupData.foodInfo.SetFoodNewMark(foodID, false);
                        bNewRecipe = true;
                    }
                }
            }

            // Both backups are saved only when at least one recipe was added.
            if (bNewRecipe)
            {
                Backup.BackupData.foodInfo.Save();
                Backup.BackupData.recordInfo.Save();
            }
        }
    }
}
