/*
 * Drives the ranking top screen of the root menu through a per-frame state machine in Update.
 * ReceiveMessage fetches area, profile, follow, result, ranking and event data one request at a
 * time, and each callback fills a shared field and raises _bReceiveSuccess. Once all data is in,
 * SceneEntryInfo decides whether an event or group result window opens and which ranking shows
 * first. The group view lays pooled rows along a scale where each player's height follows their
 * score relative to the top score, and the event view feeds a recycling scroll list from the top
 * or around-me data. Tab, toggle and window callbacks then switch lists, animate between layouts,
 * page the event list, or store a result mode in MenuData and reload the scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Game.Prefab;
using Game.Utility;
using Game;
using static Game.GameNetworkHandler;
using Backup;
using PlayData;
using RootMenuAddtiveScene;
using MinoType;

namespace RankingTopScene
{
	/// <summary>
	/// Scene root component for the ranking screen. Network callbacks, tab handlers and window
	/// callbacks all change its fields, so they depend on Update having passed through its states
	/// in order before layout code reads those fields.
	/// </summary>
	public class Root : RootMenuSceneRoot
	{
		/// <summary>
		/// Top-level phases run by Update, in declaration order from Setup to Main. Tab and button
		/// handlers jump back to GetNetworkDataEnd or into GetNetworkAddData or ChangeScene.
		/// OnRankFollowChange compares against Main with &lt;, so every member declared before Main
		/// counts as not yet ready.
		/// </summary>
		private enum State
		{
			Setup,
			GetNetworkData,
			GetNetworkDataEnd,
			FadeIn,
			ScrollMove,
			Main,
			GetNetworkAddData,
			ChangeScene,
			Exit,
		}
        /// <summary>
        /// Steps of the fetch chain in ReceiveMessage, declared as Set/Wait pairs in fetch order.
        /// The code moves with ++ from each Set to its Wait and from each Wait to the next Set, so
        /// members must stay adjacent and in this order. RankingGroupSet and
        /// RankingGroupLastResultSet can jump straight to RankingEventTopSet.
        /// </summary>
        private enum ReceiveState
        {
			AreaListSet,
			AreaListWait,
            MyProfileSet,
            MyProfileWait,
            FollowListSet,
            FollowListWait,
			RankingGroupResultSet,
			RankingGroupResultWait,
			RankingEventResultSet,
			RankingEventResultWait,
            RankingInfoSet,
            RankingInfoWait,
            RankingGroupSet,
            RankingGroupWait,
            RankingGroupLastResultSet,
            RankingGroupLastResultWait,
			RankingEventTopSet,
            RankingEventTopWait,
			RankingEventAroundSet,
			RankingEventAroundWait,
			EventListSet,
            EventListWait,
            End,
        }

        /// <summary>
        /// Layout variant of the group ranking. Group places only group members, and All also
        /// places follower rows. Values index ScoreInfo.positionInfos, and Max sizes that array.
        /// </summary>
        private enum PositionType
        {
            Group,
            All,
            Max,
        }

        /// <summary>
        /// Which ranking panel is shown. The value also indexes _goTabRoots, so the tab-root hide
        /// in Update relies on Group being 0.
        /// </summary>
        public enum DispRanking
        {
            Group,
            Event,
            Max
        }

        /// <summary>
        /// Window kinds opened through _windowManager. The int value is passed to ShowWindow as the
        /// window index, so this order must match the window manager's configured list. None marks
        /// that no window is open.
        /// </summary>
        private enum WindowType
        {
            CharaInfo,
            GroupResult,
            GroupReward,
            EventResult,
            EventNotice,
            None,
            Max,
        }

        /// <summary>
        /// Layout result for one player in one PositionType. percent is the fraction below the top
        /// score, and posYMark is where the score marker sits. posYInfo is where the info panel
        /// sits after being pushed clear of its neighbours, and rotArrow turns the row's arrow
        /// toward its marker.
        /// </summary>
        public class PositionInfo
        {
            public float percent = 0f;

            public float posYInfo = 0f;
            public float posYMark = 0f;

            public Quaternion rotArrow = Quaternion.identity;
        }

        /// <summary>
        /// One player's entry in one score type's list. The same ObjectInfo and RankingObject
        /// appear in all three lists, and score is copied from the matching scores slot.
        /// </summary>
        public class ScoreInfo
        {
            public int score = 0;
            public ObjectInfo playerInfo = null;
            public RankingObject rankingObj = null;

            public PositionInfo[] positionInfos = new PositionInfo[(int)PositionType.Max]
            {
                new PositionInfo(),
                new PositionInfo(),
            };

            /// <summary>
            /// Each instance gets its own PositionInfo objects, so a layout computed for one list
            /// never writes into another list's entry. SetupGroupList later points a follower's
            /// Group slot at its All object.
            /// </summary>
            public ScoreInfo(int score, ObjectInfo playerInfo, RankingObject rankingObj)
            {
                this.score = score;
                this.playerInfo = playerInfo;

                for (int i = 0; i < this.positionInfos.Length; ++i)
                {
                    this.positionInfos[i] = new PositionInfo();
                }
                this.rankingObj = rankingObj;
            }
        }

        /// <summary>
        /// Display data for one ranking row, built from one of several server payloads. scores and
        /// ranks are indexed by ScoreType. ranks are 0-based and are filled later by the ranking
        /// passes, except in the event constructor.
        /// </summary>
        public class LocalInfo
        {
            public int[] scores = new int[(int)ScoreType.Max];
            public string playerName = null;
            public bool isFollow = false;
            public PlayerType playerType = PlayerType.None;
            public uint charaID = 0;
            public int charaLevel = 0;
            public int solcheID = 0;
            public int[] ranks = new int[(int)ScoreType.Max];
			
            public ulong playerID = 0;

            /// <summary>
            /// Builds placeholder data without a server payload. Character, level and solche ID are
            /// derived from the shared dataCount, so successive instances cycle through the
            /// character table.
            /// </summary>
            public LocalInfo(int scoreShareFood, int scoreDungeon, int scoreIngredient, string playerName, PlayerType playerType, bool isFollow)
            {
                this.scores[(int)ScoreType.ShareFood] = scoreShareFood;
                this.scores[(int)ScoreType.Dungeon] = scoreDungeon;
                this.scores[(int)ScoreType.Ingredient] = scoreIngredient;

                this.playerName = playerName;
                this.isFollow = isFollow;
                this.playerType = playerType;

                // Example: with dataCount 5 and a three-entry chara table, entry index 2 is used.
                // Odd character IDs get level 1, and even ones get the table's max level.
                this.charaID = Table.CharaTable.GetID((uint)(dataCount % Table.CharaTable.GetSize()));
                this.charaLevel = ((this.charaID % 2) > 0 ? 1 : Table.CharaTable.GetMaxLevel(this.charaID));
                this.solcheID = dataCount % 3;

                for (int i = 0; i < (int)ScoreType.Max; ++i)
                {
                    this.ranks[i] = 0;
                }

                ++dataCount;
            }

            /// <summary>
            /// Builds a row for another player from the normal ranking payload. isFollow is the
            /// inverse of the group flag, so players outside the group become follower rows.
            /// playerType is Friend or Follow only when the player ID appears in the follow list,
            /// and None otherwise.
            /// </summary>
            public LocalInfo(
                Game.GameNetworkCommand.ResponseUserRankingNormalPlayerData userData,
                Game.GameNetworkCommand.ResponseUserFollowList followList)
            {
                this.scores[(int)ScoreType.ShareFood] = userData._shareFoodPopularity.value;
                this.scores[(int)ScoreType.Dungeon] = userData._challengeDungeonClearFloor.value;
                this.scores[(int)ScoreType.Ingredient] = userData._getIngredientNum.value;

                this.playerName = userData._playerName;
                this.isFollow = !userData._groupFlag;
                this.charaID = userData._charaData._charaID.value;
                this.charaLevel = userData._charaData._level.value;
                this.solcheID = userData._solcheType.value;
                this.playerID = userData._playerID.value;

                for (int i = 0; i < (int)ScoreType.Max; ++i)
                {
                    this.ranks[i] = 0;
                }

                this.playerType = PlayerType.None;
                // Linear search by player ID where the first match wins. followList must already
                // have been received, because its array is read without a check.
                for (int i = 0; i < followList._userDatas.Length; ++i)
                {
                    if ( this.playerID == followList._userDatas[i]._playerID.value )
                    {
                        this.playerType = followList._userDatas[i]._realFriendFlag ? PlayerType.Friend : PlayerType.Follow;
                        break;
                    }
                }
                ++dataCount;
            }

            /// <summary>
            /// Builds the local player's row. Scores come from the ranking payload, while name and
            /// ID come from the saved user info.
            /// </summary>
            public LocalInfo(
                Game.GameNetworkCommand.ResponseUserRankingNormalMyData myData,
                Game.GameNetworkCommand.ResponseUserProfile profileData)
            {
                this.scores[(int)ScoreType.ShareFood] = myData._shareFoodPopularity.value;
                this.scores[(int)ScoreType.Dungeon] = myData._challengeDungeonClearFloor.value;
                this.scores[(int)ScoreType.Ingredient] = myData._getIngredientNum.value;

                this.playerName = BackupData.userInfo.GetPlayerName();
                this.isFollow = false;
                this.playerType = PlayerType.You;
                this.solcheID = profileData._solcheType.value;
                this.playerID = BackupData.userInfo.GetPlayerID();

                // The profile names which saved character is shown, and that character's ID and
                // level are copied from the local save rather than from the ranking payload.
                BackupData.MyCharaInfo.MyChara myChara;
                BackupData.myCharaInfo.GetMyChara(profileData._MCharaID.value, out myChara);
                this.charaID = myChara.charaID.value;
                this.charaLevel = myChara.level.value;
                
                for (int i = 0; i < (int)ScoreType.Max; ++i)
                {
                    this.ranks[i] = 0;
                }
                ++dataCount;
            }

            /// <summary>
            /// Builds an event ranking row. The single event point fills every scores slot and the
            /// server rank fills every ranks slot, so the row reads the same whichever ScoreType a
            /// display asks for. This constructor does not advance dataCount.
            /// </summary>
            public LocalInfo(
                Game.GameNetworkCommand.ResponseUserRankingEventPlayerData user,
                Game.GameNetworkCommand.ResponseUserFollowList followList)
            {
                this.charaID = user._charaData._charaID.value;
                this.charaLevel = user._charaData._level.value;
                this.playerName = user._playerName;
                this.playerID = user._playerID.value;
                this.solcheID = user._solcheType.value;

                for (int i = 0; i < (int)ScoreType.Max; ++i)
                {
                    this.ranks[i] = user._rank.value - 1;    //gameの3種類のランキングは1〜の順位(0はぬきばん)だが、他のは0スタート　なので修正
                    this.scores[i] = user._point.value;
                }
                this.isFollow = false;

                // The local player is detected by ID and shown with the saved name instead of the
                // payload's. Other players are classed against the follow list, as in the group
                // constructor.
                ulong playerID = user._playerID.value;
                this.playerType = PlayerType.None;
                if ( playerID == BackupData.userInfo.GetPlayerID() )
                {
                    this.playerType = PlayerType.You;
                    this.playerName = BackupData.userInfo.GetPlayerName();
                }
                else
                {
                    for (int i = 0; i < followList._userDatas.Length; ++i)
                    {
                        if (playerID == followList._userDatas[i]._playerID.value)
                        {
                            this.playerType = followList._userDatas[i]._realFriendFlag ? PlayerType.Friend : PlayerType.Follow;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Shared by every LocalInfo instance. Only the placeholder constructor reads it, to
            /// pick its character and solche ID.
            /// </summary>
            private static int dataCount = 0;
        }

        /// <summary>
        /// Decides what the screen does on entry once all data has arrived: which result windows to
        /// open, whether the tabs are closed down to a single ranking, and which ranking and score
        /// type to show first.
        /// </summary>
        public class SceneEntryInfo
        {
            public bool _bTabClose;
			public bool _bEventEnd;
            public bool _bGroupEnd;
			public bool _bViewResult;
			public bool _bEventOpenSE;
			public bool _bGroupOpenSE;
        
			public DispRanking _dispRanking;
			public ScoreType _scoreType;
			public PlayData.MenuData.RankingInfo.Mode _mode;
			
			public SceneEntryInfo()
            {
                this._bTabClose = false;
                this._bEventEnd = false;
                this._bGroupEnd = false;
				this._bViewResult = false;
                this._bEventOpenSE = false;
                this._bGroupOpenSE = false;
                this._dispRanking = DispRanking.Group;
                this._scoreType = ScoreType.ShareFood;
			}

            /// <summary>
            /// Reads the mode stored in MenuData, sets the flags for that mode, then writes back a
            /// reset RankingInfo. args must hold the three per-category results, and only their
            /// scores are read.
            /// </summary>
            public void Initialize(
				Game.GameNetworkCommand.ResponseUserRankingList rankingData,
				Game.GameNetworkCommand.ResponseUserRankingNormalResult normalRankingResult,
                Game.GameNetworkCommand.ResponseUserRankingEventResult eventRankingResult,
                Game.Prefab.WindowGroupResult.RankingTypeArg[] args,
				bool bTutorial )
            {
                MenuData.RankingInfo rankingInfo = MenuData.GetRankingInfo();
                
                this._mode = rankingInfo.mode;
                switch(rankingInfo.mode)
                {
				case PlayData.MenuData.RankingInfo.Mode.Normal:
					// An event result is pending when the server reports a valid finished event
					// whose ID differs from the one saved after the last viewing. The group check
					// works the same way with group IDs.
					this._bEventEnd = (eventRankingResult._eventID.value != Defines.InvalidID) && (eventRankingResult._eventID.value != BackupData.rankingInfo.eventID.value);
					this._bGroupEnd = (normalRankingResult._MGroupID.value != Defines.InvalidID) && (normalRankingResult._MGroupID.value != BackupData.rankingInfo.MGroupID.value);
                        
					if(this._bGroupEnd)
                    {
                        // ランキングを前回のアクセスからプレイ
                        bool bPlayed = true;
                        // bPlayed ends true only when every category score is 0. In that case the
                        // group result window is skipped and the finished group ID is saved at
                        // once, so the saved and reported IDs match on the next entry and the
                        // check does not fire again.
                        for(int i = 0; i < args.Length; ++i)
                        {
                            if(args[i]._score != 0)
                            {
                                bPlayed = false;
                            }
                        }

                        // プレイしていない場合
                        if(bPlayed)
                        {
                            // 結果画面不要
                            this._bGroupEnd = false;

                            // 記録
                            BackupData.rankingInfo.MGroupID = normalRankingResult._MGroupID;
                            BackupData.rankingInfo.Save();
                        }
                    }

                    // チュートリアル中はイベント結果、グループ結果なし
					if(bTutorial)
                    {
                        // Suppresses both result windows during the tutorial without saving their
                        // IDs.
                        this._bEventEnd = this._bGroupEnd = false;
                    }

					// The result windows get their opening sound only until the player has left
					// the result screen once. RootMenuDownButtonCoroutine sets the bOpen flags
					// read here.
					this._bEventOpenSE = !rankingInfo.bOpenEventResult;
					this._bGroupOpenSE = !rankingInfo.bOpenGroupResult;
                    // With no active event the tabs are closed, so only the group ranking is
                    // offered.
                    this._bTabClose = rankingData._eventRankingData._eventID.value == Defines.InvalidID;
					break;
				// Result modes show one finished ranking read-only with the tabs closed.
				// _bViewResult later hides the root menu's down button and disables its up button.
				case PlayData.MenuData.RankingInfo.Mode.ResultEvent:
					this._dispRanking = DispRanking.Event;
					this._bTabClose = true;
					this._bViewResult = true;
					break;

				case PlayData.MenuData.RankingInfo.Mode.ResultGroup:
					this._dispRanking = DispRanking.Group;
                    // The score type chosen in the group result window arrives through MenuData
                    // and selects the initial tab.
                    this._scoreType = (ScoreType)rankingInfo.scoreType;
					this._bTabClose = true;
					this._bViewResult = true;
					break;
				}
				
                // RankingInfo.Initialize resets the stored info. The follow-member toggle and the
                // group target dungeon are read first and written back afterwards, so both survive
                // the reset.
                bool bFollowMem = rankingInfo.bFollowMem;
                uint targetDungeonID = rankingInfo.GetGroupRankingTargetDungeonID();

                rankingInfo.Initialize();

                rankingInfo.bFollowMem = bFollowMem;
                rankingInfo.SetGroupRankingTargetDungeonID(targetDungeonID);

                MenuData.SetRankingInfo(rankingInfo);
            }
        }

        /// <summary>
        /// Pooled UI objects for one ranking row: the info panel, the score marker and the arrow
        /// that joins them. isFollow records which prefab was used and is not changed after
        /// creation.
        /// </summary>
        public class RankingObject
        {
            public ObjectInfo objInfo = null;
            public ObjectMark objMark = null;
            public GameObject objArrow = null;
            public bool isFollow = false;
        }

        /// <summary>
        /// Results of the finished group ranking for the result window. _ranks and _arg hold one
        /// entry per category, matching the three ScoreType values. _sortType is the hidden sort
        /// key read by RankingResultListSortFunc.
        /// </summary>
        private class NormalRankingResultData
        {
            public ScoreType _sortType = ScoreType.ShareFood;
            public bool _bActive = false;
            public DateTime _beginTime;
            public DateTime _endTime;

            public int[] _ranks = new int[3];

            public GroupReward _groupReward = new GroupReward();

            public int _luckyRank = 6;
            public Game.Prefab.WindowGroupResult.RankingTypeArg[] _arg = new Game.Prefab.WindowGroupResult.RankingTypeArg[3];

			public NormalRankingResultData()
            {
				// Every RankingTypeArg is allocated up front, so WindowGroupResult and
				// SceneEntryInfo.Initialize can read scores even when no finished-group data was
				// fetched.
				for(int i = 0; i < _arg.Length; ++i)
                {
                    _arg[i] = new Game.Prefab.WindowGroupResult.RankingTypeArg();
                }
            }
        }

        /// <summary>
        /// Text numbers for the list title, indexed by ScoreType. SetList reads them through
        /// _programTextCategory.
        /// </summary>
        private uint[] _rankingCategoryProgramTextList = new uint[]
        {
            0, // シェアメシ
            1, // チャレンジ
            2  // 塔
        };

        /// <summary>
        /// Frame rate handed to FrameRateController once the screen settles into Main.
        /// </summary>
        private int _defFrameRate = 20;

        // Prefab設定用
        [SerializeField]
        private ObjectInfo _prefabListRankingGroupInfo = null;
        [SerializeField]
        private ObjectMark _prefabListRankingGroupMark = null;
        [SerializeField]
        private ObjectInfo _prefabListRankingFollowInfo = null;
        [SerializeField]
        private ObjectMark _prefabListRankingFollowMark = null;
        [SerializeField]
        private ObjectInfo _prefabListRankingEventInfo = null;

        [SerializeField]
        private GameObject _objectListRankingInfo = null;
        [SerializeField]
        private GameObject _objectListRankingMark = null;
        [SerializeField]
        private GameObject _objectListRankingEvent = null;

        [SerializeField]
        private UIScrollView _scrollViewGroup = null;
        [SerializeField]
        private UIScrollBar _scrollBarGroup = null;

        /// <summary>
        /// Event list widgets. The wrap content recycles item nodes through MakeItem, and the
        /// custom scroll view tracks which slice of the event data (enableContentsIndex,
        /// enableContentsNum) is in view.
        /// </summary>
        [SerializeField]
        private WrapContentCustom _wrapContentEvent = null;
        [SerializeField]
        private ScrollViewRankingEvent _scrollViewEvent = null;
        [SerializeField]
        private UIScrollBar _scrollBarEvent = null;
        
        // シーン設定用
        [SerializeField]
        private GameObject _scrollBgTop = null;
        [SerializeField]
        private GameObject _scrollBgCenter = null;
        [SerializeField]
        private GameObject _scrollBgBottom = null;

        [SerializeField]
        private UICamera _camera = null;
        [SerializeField]
        private UILabel _labelGroupRanking = null;
        [SerializeField]
        private UILabel _labelGroupUpdateDay = null;
        [SerializeField]
        private UILabel _labelGroupUpdateTime = null;
        [SerializeField]
        private UILabel _labelEventUpdateDay = null;
        [SerializeField]
        private UILabel _labelEventUpdateTime = null;
        [SerializeField]
        private UILabel _labelEventMyRank;

        [SerializeField]
        private GameObject _objectScrollGroupList = null;
        [SerializeField]
        private GameObject _objectScrollEventList = null;

        [SerializeField]
        private BtnMore _btnMoreTop = null;
        [SerializeField]
        private BtnMore _btnMoreBottom = null;


        // ウインドウ設定用
        [SerializeField]
        private Evlalin.WindowManager _windowManager = null;

        [SerializeField]
        private Tutorial _tutorial = null;

        [SerializeField]
        private Evlalin.ProgramText _programText = null;
        [SerializeField]
        private Evlalin.ProgramText _programTextSuffix = null;
        [SerializeField]
        private Evlalin.ProgramText _programTextCategory = null;
        [SerializeField]
        private UISprite _spriteBanner = null;
        [SerializeField]
        private UISprite _spriteEventRankTitle = null;       // イベント「あなたのランキング」or「最終ランキング」スプライト

        [SerializeField]
        private GameObject[] _goHiddenList = null;
        [SerializeField]
        private GameObject _goGroupNext = null;
        [SerializeField]
        private GameObject _goGroupBuilding = null;

        [SerializeField]
        private GameObject _goEventRankingTotalization = null;
        [SerializeField]
        private GameObject[] _goHiddenEventList = null;
        [SerializeField]
        private GameObject[] _goEventButtonList = null;

        /// <summary>
        /// Tab toggles. Indices 0 to 2 follow ScoreType for the group categories, and index 3 is
        /// the event tab, as Update selects them.
        /// </summary>
        [SerializeField]
        private UIToggle[] _toggles = new UIToggle[4];
        [SerializeField]
        private GameObject[] _goTabRoots = new GameObject[(int)DispRanking.Max];
        [SerializeField]
        private UIToggle _toggleFollowMem = null;

        [SerializeField]
        private GameObject _rootButtonGoEvent = null;
        [SerializeField]
        private GameObject _rootBaseSpriteButtonGo = null;

        /// <summary>
        /// Date widgets. Entry 0 shows the group ranking period or time left, and entry 1 shows the
        /// event's.
        /// </summary>
        [SerializeField]
        private Date[] _dates = new Date[2];

        [SerializeField]
        private UISprite _goGroupBuildingSolche = null;

        [SerializeField]
        private UISprite _goGroupNextSolche = null;

        [SerializeField]
        private UISprite _challengeDungeonInformation = null;


        // イベントランキングの行数・ページ数まわり
        int eventRankingNum = 1;
        /// <summary>
        /// Event paging state. eventRankingNum is the row count of the around list, and
        /// eventRankingPlayer is the local player's 0-based event rank shown in the label.
        /// eventRankingPlayerOfs is the player's index in the around list, eventRankingDisp is the
        /// step added per "more" press, and eventRankingBuffer caps the number of visible rows.
        /// </summary>
        int eventRankingPlayer = 1;
        int eventRankingPlayerOfs = 1;
        int eventRankingDisp = 200;
        int eventRankingBuffer = 20;

        // スクロールバー座標まわり
        private float _delayFollowInfoInSecond;
        /// <summary>
        /// Tween delays read from the prefabs in InitRankingGroup. MoveChange reuses them to
        /// stagger row movement and follower fades.
        /// </summary>
        private float _delayFollowInfoOutSecond;

        /// <summary>
        /// Row and marker heights per prefab kind, measured once from the first pooled row of each
        /// kind. The layout code uses them to stack rows without overlap.
        /// </summary>
        private float _heightRankingInfoGroup;
        private float _heightRankingMarkGroup;
        private float _heightRankingInfoFollow;
        private float _heightRankingMarkFollow;
        /// <summary>
        /// Total scroll length per ScoreType. SetupGroupList computes it and SetListHeight applies
        /// it to the background.
        /// </summary>
        private float[] _listHeights = new float[(int)ScoreType.Max] { 0, 0, 0 };

        /// <summary>
        /// All pooled rows: group rows first (Defines.GruopMemberMax of them), then follower rows.
        /// EntryRankingObj hands out the first unused row of the wanted kind.
        /// </summary>
        private List<RankingObject> _rankingInfoContents = new List<RankingObject>();
        /// <summary>
        /// One list per ScoreType, each holding the same players. EntryRankingObj appends to all
        /// three together, so their counts match, and index 0 of every list exists whenever the
        /// ShareFood list is non-empty.
        /// </summary>
        private List<ScoreInfo>[] _scoreInfos = new List<ScoreInfo>[(int)ScoreType.Max]
        {
            new List<ScoreInfo>(),
            new List<ScoreInfo>(),
            new List<ScoreInfo>(),
        };

        /// <summary>
        /// Pooled event row nodes, plus the two data sources that MakeItem picks from according to
        /// _viewEventType.
        /// </summary>
        private List<ObjectInfo> _rankingEventListObj = new List<ObjectInfo>();
        private List<LocalInfo> _rankingEventListDataTop = new List<LocalInfo>();
        private List<LocalInfo> _rankingEventListDataAround = new List<LocalInfo>();

        // 時間
        private DateTime _dateLastUpdateGroup;

        private bool _isMoveIn = false;                    // 光が残りスコアが上がるアニメーション
        private float _scrollBarMoveInTime = 0f;        // 光が残りスコアが上がるアニメーションの経過時間　※大元の現在値
        private UIScrollBar _moveScrollBar = null;      // スクロールバーのオブジェクト
        public float MoveScrollSec = 1.0f;              // 光が残りスコアが上がるアニメーションの移動にかかる時間
        public float MoveScrollGroupStart = 0.6f;       // グループランキングで動かす時の開始座標
        private float _moveScrollFrom = 0.6f;           // 光が残りスコアが上がるアニメーションの開始座標
        private float _moveScrollTo;                    // 光が残りスコアが上がるアニメーションの終了座標

        private DispRanking _dispRanking = DispRanking.Group;                   // 表示するランキング
        private ScoreType _dispScoreIndex = ScoreType.ShareFood;                // 表示中の得点種類
        private PositionType _dispModeIndex = PositionType.All;                 // 表示するランキング（自分だけ、フォロワー）
        private ViewEventType _viewEventType = ViewEventType.Around;		    // イベントランキングの表示モード
        private WindowType _openWindowType = WindowType.None;                   // 現在開いているウインドウ

        // 管理変数
        private State _state = State.Setup;
        /// <summary>
        /// Current step in ReceiveMessage's fetch chain. Callbacks set _bReceiveSuccess, and a Wait
        /// step clears it when it advances.
        /// </summary>
        private ReceiveState _receiveState = ReceiveState.AreaListSet;
        private bool _bReceiveSuccess = false;

        private bool _bInitialize = true;
        /// <summary>
        /// Set by SetList so that Main refreshes the group scrollbars once more on the next frame,
        /// after the layout has been applied.
        /// </summary>
        private bool _bUpdateScrollViewGroup = false;
        private bool _bTutorial = false;

        // ローディング挙動
        private float _debugLoadingTime = 0f;

        // イベントランキング「さらに表示」関数
        private bool _bEventLoadUpper = false;

        /// <summary>
        /// Created with the scene and filled in Update when all data has arrived. The window
        /// callbacks clear its flags as results are viewed.
        /// </summary>
        private SceneEntryInfo _entryInfo = new SceneEntryInfo();

        /// <summary>
        /// Event shown by the banner and the Go button. It stays 0 until Update resolves it from
        /// the mode.
        /// </summary>
        private uint _eventID = 0;      // 単純バナー：イベント
        private uint _bannerID = 0;


        //-----------[NetworkPacket]

        private ObjectInfo _openObjectInfo = null;

        /// <summary>
        /// Current ranking summary, used by many steps after GetNetworkData. It must be received
        /// before group ranking data is processed, because the group callback reads the group ID
        /// from it.
        /// </summary>
        private Game.GameNetworkCommand.ResponseUserRankingList _activeRankingData = null;

        private Game.GameNetworkCommand.ResponseUserProfile _profileData = null;

        private Game.GameNetworkCommand.ResponseUserRankingNormalResult _normalRankingResult = null;
        private Game.GameNetworkCommand.ResponseUserRankingEventResult _eventRankingResult = null;

        private Game.GameNetworkCommand.ResponseUserFollowList _followList = null;

        private Game.GameNetworkCommand.ResponseUserEventList _eventList = null;
        private DateTime _normalRankingbeginTime;
        private DateTime _normalRankingEndTime;
        private DateTime _eventRankingUpdateTime;
        private GroupReward _groupReward = new GroupReward();

        /// <summary>
        /// Finished-group data prepared by ResponseGetNormalRankingForResultCallback for the result
        /// window.
        /// </summary>
        private NormalRankingResultData _normalResultData = new NormalRankingResultData();

        private Game.GameNetworkCommand.ResponseUserAreaList _areaList = null;
        /// <summary>
        /// Set together with _areaList by the area list callbacks. OnClickGoButton reads _areaList,
        /// which is the first item fetched in the chain.
        /// </summary>
        private bool _isGetAreaList = false;




        override protected void Awake()
        {
            base.Awake();

            // The tutorial is active only if the basic ranking tutorial is not yet marked done. It
            // is loaded here so Update can finish its setup before leaving GetNetworkData.
            _bTutorial = !BackupData.GetUserInfo().IsTutorialEnd(MinoType.TutorialType.RankingBasic);
            _tutorial.SetActive(_bTutorial);
            _tutorial.LoadScene(true, 0);
			_tutorial.SetCallbackAdvancedStep(this.AdvancedTutorialStepReaction);
		}

        /// <summary>
        /// Prepares the windows and the follow toggle from saved menu data, builds the pooled group
        /// and event rows, and registers the down-button hook. Update then starts from Setup.
        /// </summary>
        override protected void Start()
        {
            base.Start();

            this._windowManager.Initialize();
            this._windowManager.SetRootMenuCamera(this.GetComponentInChildren<UICamera>());

            // The toggle's starting state and _dispModeIndex must agree: on means followers are
            // shown (All), and off means group members only.
            if (MenuData.GetRankingInfo().bFollowMem)
            {
                this._toggleFollowMem.startsActive = true;
                this._dispModeIndex = PositionType.All;
            }
            else
            {
                this._toggleFollowMem.startsActive = false;
                this._dispModeIndex = PositionType.Group;
            }
			
            this.InitRankingGroup();
            this.InitRankingEvent();

            this._dispScoreIndex = ScoreType.ShareFood;

            this.SetActiveChallengeDungeonInformation(false);
			
			Game.RootMenu.GetInstance().SetDownButtonCoroutine(RootMenuDownButtonCoroutine);

            this.SettingSolcheType();

            _state = State.Setup;
        }

        /// <summary>
        /// Row and marker heights depend on the row's prefab kind, read through its info's isFollow
        /// flag.
        /// </summary>
        private float GetHeightRankingInfo(ObjectInfo playerInfo)
        {
            return playerInfo.info.isFollow ? _heightRankingInfoFollow : _heightRankingInfoGroup;
        }
        private float GetHeightRankingMark(ObjectInfo playerInfo)
        {
            return playerInfo.info.isFollow ? _heightRankingMarkFollow : _heightRankingMarkGroup;
        }

        /// <summary>
        /// Chooses the sprite for the local player's solche type. Any other type leaves the sprite
        /// name unchanged, and the building placeholder copies whatever name results.
        /// </summary>
        private void SettingSolcheType()
        {
            switch(BackupData.userInfo.GetSolcheType())
            {
            case MinoType.SolcheType.Meat:
                this._goGroupNextSolche.spriteName = "Soulchef001_02";
                break;
            case MinoType.SolcheType.Fish:
                this._goGroupNextSolche.spriteName = "Soulchef002_02";
                break;
            case MinoType.SolcheType.Vegeta:
                this._goGroupNextSolche.spriteName = "Soulchef003_02";
                break;
            }
            this._goGroupBuildingSolche.spriteName = this._goGroupNextSolche.spriteName;
        }

        /// <summary>
        /// A request to show the challenge dungeon note is honoured only when the player is in a
        /// group and a target dungeon is set. A request to hide it is always honoured.
        /// </summary>
        private void SetActiveChallengeDungeonInformation(bool bActive)
        {
            // 表示条件を確認
            if(bActive)
            {
                // グループに入っていなければ表示しない
                if(false == BackupData.rankingInfo.IsGroupEntry())
                {
                    bActive = false;
                }
                else if(MenuData.GetRankingInfo().GetGroupRankingTargetDungeonID() == Defines.InvalidID)
                {
                    bActive = false;
                }
            }

            this._challengeDungeonInformation.gameObject.SetActive(bActive);
        }

        // Network：グループデータ取得
        public void ResponseGetAreaListCallback(Game.GameNetworkCommand.ResponseUserAreaList areaList)
        {
            // Stores the area list. _bReceiveSuccess is raised by the end callback, not here.
            this._areaList = areaList;
        }

        public void ResponseGetAreaListCallbackEnd()
        {
            // Completion callback for the area request. Raising _bReceiveSuccess lets AreaListWait
            // advance.
            this._isGetAreaList = true;

            this._bReceiveSuccess = true;
        }

        // 【演出】単純バナー：弩ボタン
        public void OnClickGoButton()
        {
            // セレクトシーン引数用データの生成
            uint eventID = this._eventID;
            // Points the next select scene at the event's area with no dungeon chosen, then stores
            // that choice in MenuData for the scenes pushed below.
            uint eventAreaID = Table.EventTable.GetAreaID(this._eventID);
            PlayData.MenuData.SelectAreaDungeonInfo nextSelect = MenuData.GetSelectAreaDungeon();
            nextSelect.eventID = eventID;
            nextSelect.SetAreaID(Table.EventTable.GetAreaID(nextSelect.eventID));
            nextSelect.SetDungeonID(Defines.InvalidID);
            nextSelect.UpdateBackgroundTexture();

            MenuData.SetSelectAreaDungeonInfo(nextSelect);


            // プロローグが既読かどうかを確認
            bool isProlog = false;
            // Looks up whether the area's prologue has been seen. With several matches the last
            // one wins, and with none isProlog stays false.
            foreach(var data in this._areaList._areaDatas)
            {
                if(data._areaID.value == eventAreaID)
                {
                    isProlog = data._prologueFlag;
                }
            }


            // アプリケーションに戻し、そこからセレクトシーンを呼び出す
            Evlalin.SceneManager.GetInstance().BackSceneStackByName("ApplicationScene");
            // Rewinds the scene stack to the application scene, then pushes area select and event
            // select so they sit beneath the scene changed to next.
            Evlalin.SceneManager.GetInstance().AddSceneforStack("DungeonAreaSelectScene");
            Evlalin.SceneManager.GetInstance().AddSceneforStack("DungeonEventSelectScene");

            // プロローグ再生
            if(isProlog == false && Game.Utility.StoryTextUtility.IsExistPrologueFile(eventAreaID))
            {
				// An unseen prologue with a file present plays first. SetRootMenuReleaseReserve is
				// set only on this path.
				MenuData.SetAreaPrologueInfo(new MenuData.AreaPrologueInfo(){
					sceneType = MenuData.AreaPrologueInfo.SceneType.AreaFirstVisit
				});
                Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
                Evlalin.SceneManager.GetInstance().ChangeScene("DungeonAreaPrologueScene");
            }
            // セレクトシーン直接チェンジ
            else
            {
                Evlalin.SceneManager.GetInstance().ChangeScene("DungeonStageSelectScene");
            }

            // In Exit, Update's switch does nothing further on this screen.
            this._state = State.Exit;
        }

        // リストの高さを取得する
        private int GetListHeight(ScoreType scoreType, int maxScore)
        {
            // Converts the top score into a list length measured in panel heights, using a
            // different curve per category. ShareFood 1000 gives cube root 10 × 0.3 + 3 = 6.
            // Dungeon 120 gives 120 / 40 + 3 = 6 with integer division, so 119 gives 5. Ingredient
            // 20 gives ln 20 + 2 ≈ 5.0, and 0 or less gives 3.
            double height = 0;
            switch(scoreType)
            {
            case ScoreType.ShareFood:
                height = System.Math.Pow(maxScore, 1.0f / 3.0f) * 0.3f + 3.0f;
                break;
            case ScoreType.Dungeon:
                height = maxScore / 40 + 3;
                break;
            case ScoreType.Ingredient:
                height = (maxScore > 0) ? System.Math.Log(maxScore) + 2.0f : 3.0f;
                break;
            }

            // The factor scales the scroll panel height. SetupGroupList may still enlarge the
            // result so that all rows fit.
            return (int)(this._scrollViewGroup.panel.height * height);
        }

        /// <summary>
        /// Comparator for the group-only layout that returns true when r1 must move below r2.
        /// Followers sink below group members, and group members are ordered by higher score. On a
        /// tie a local player in the upper slot is kept; otherwise higher character level goes
        /// first.
        /// </summary>
        private bool IsBigRankingInfoSortGroup(ScoreInfo r1, ScoreInfo r2)
        {
            // そもそも出力対象から外れる物は無視
            if(r2.playerInfo.info.isFollow)
            {
                return false;
            }

            // 出力を前提に話を進める
            if(r1.playerInfo.info.isFollow) return true;

            // 順位が違うなら順位比較
            if(r2.score != r1.score)
            {
                return (r2.score - r1.score) > 0;
            }
            // ----ここからランクが同じになったときの比較----
            // プレイヤーIDが自分のだったら上に
            if(r1.playerInfo.info.playerID == BackupData.userInfo.GetPlayerID()) return false;

            // キャラクターレベルが違えば比較
            if(r2.playerInfo.info.charaLevel != r1.playerInfo.info.charaLevel)
            {
                return (r2.playerInfo.info.charaLevel - r1.playerInfo.info.charaLevel) > 0;
            }

            // ここまでやっても同列の場合は変換なしを返す
            return false;
        }

        /// <summary>
        /// Comparator for the all-players layout that puts higher scores first. On a tie a local
        /// player in the upper slot is kept, followers go below group members, and then higher
        /// character level goes first.
        /// </summary>
        private bool IsBigRankingInfoSort(ScoreInfo r1, ScoreInfo r2)
        {
            // 順位が違うなら順位比較
            if (r2.score != r1.score)
            {
                return (r2.score - r1.score) > 0;
            }
            // ----ここからランクが同じになったときの比較----
            // プレイヤーIDが自分のだったら上に
            if (r1.playerInfo.info.playerID == BackupData.userInfo.GetPlayerID()) return false;
            
            // 出力対象から外れる物を下に
            if (r2.playerInfo.info.isFollow) return false;
            if (r1.playerInfo.info.isFollow) return true;

            // キャラクターレベルが違えば比較
            if (r2.playerInfo.info.charaLevel != r1.playerInfo.info.charaLevel)
            {
                return (r2.playerInfo.info.charaLevel - r1.playerInfo.info.charaLevel) > 0;
            }
            
            // ここまでやっても同列の場合は変換なしを返す
            return false;
        }

        /// <summary>
        /// Returns true when the first argument must move below the second.
        /// </summary>
        private delegate bool IsBigCallback<T>(T a, T b);

        /// <summary>
        /// Bubble sort that swaps only when the callback says so, so equal elements keep their
        /// order. Each pass walks from the end toward i and lifts the element that belongs highest
        /// into position i. The cost is O(n²), over at most the group size plus the follow limit.
        /// </summary>
        private void SortBubble<T>(List<T> list, IsBigCallback<T> isBigCallback )
        {
            // バブルソート
            for (int i = 0; i < list.Count -1; ++i)
            {
                for (int j = list.Count - 1; j > i;--j )
                {
                    if ( isBigCallback.Invoke(list[j - 1], list[j])  )
                    {
                        T temp = list[j - 1];
                        list[j - 1] = list[j];
                        list[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Largest follow count over every restaurant rank in the table, so the follower pool is
        /// large enough for any rank. An empty table yields 0 follower rows.
        /// </summary>
        private int GetFollowMax()
        {
            int restaurantRankIDMax = Table.RestaurantRankTable.GetSize();
            int followLimit = 0;
            for (int restaurantRankIndex = 0; restaurantRankIndex < restaurantRankIDMax; ++restaurantRankIndex)
            {
                int rank = Table.RestaurantRankTable.GetRank((uint)restaurantRankIndex);
                int num = Table.RestaurantRankTable.GetFollowNum(rank);
                followLimit = System.Math.Max(followLimit, num);
            }
            return followLimit;
        }

        /// <summary>
        /// Creates every group and follower row once, parents them under the list roots, and
        /// measures the prefab sizes. EntryRankingObj later fills these rows instead of creating
        /// new ones.
        /// </summary>
        private void InitRankingGroup()
        {
            this._objectScrollGroupList.SetActive(true);

			// Starts the three score lists empty for EntryRankingObj.
			for (int i = 0; i < this._scoreInfos.Length; ++i)
			{
				this._scoreInfos[i] = new List<ScoreInfo>();
			}
			
            int followLimit = this.GetFollowMax();

            //仲間インスタンス化
            for (int i = 0; i < Defines.GruopMemberMax; ++i)
            {
                RankingObject item = new RankingObject();
                item.objInfo = Instantiate(this._prefabListRankingGroupInfo) as ObjectInfo;
                item.objMark = Instantiate(this._prefabListRankingGroupMark) as ObjectMark;
                item.isFollow = false;

                // Only group rows have their info button wired to OpenCharaInfoWindow, with the
                // row's ObjectInfo passed as the parameter.
                UIButton watchTarget = item.objInfo.gameObject.transform.Find("Sprit_Btn_Info").GetComponent<UIButton>();
                var eventDelegate = new EventDelegate(this, "OpenCharaInfoWindow");
                eventDelegate.parameters[0].obj = item.objInfo;
                watchTarget.onClick.Add(eventDelegate);

                _rankingInfoContents.Add(item);
            }
            //フォロワーインスタンス化
            for (int i = 0; i < followLimit; ++i)
            {
                RankingObject item = new RankingObject();
                item.objInfo = Instantiate(this._prefabListRankingFollowInfo) as ObjectInfo;
                item.objMark = Instantiate(this._prefabListRankingFollowMark) as ObjectMark;
                item.isFollow = true;
                
                _rankingInfoContents.Add(item);
            }

            //表示先を自分配下に組み込む
            foreach( var item in _rankingInfoContents)
            {
                // Assigning transform.parent keeps the world transform, so each local scale is
                // saved and restored to keep the prefab's own scale under the new parent.
                Vector3 scale;
                scale = item.objInfo.transform.localScale;
                item.objInfo.transform.parent = this._objectListRankingInfo.transform;
                item.objInfo.transform.localScale = scale;
                scale = item.objMark.transform.localScale;
                item.objMark.transform.parent = this._objectListRankingMark.transform;
                item.objMark.transform.localScale = scale;

                // Each row's arrow is a child named Pivot_Arrow, which SetupGroupList rotates
                // toward the row's marker.
                item.objArrow = item.objInfo.transform.Find("Pivot_Arrow").gameObject;

                item.objInfo.SetActive(false);
                item.objMark.SetActive(false);
            }

            {
                // グループ用参照位置サイズを取得する
                RankingObject rankingObject = _rankingInfoContents.Find(r => { return r.isFollow == false; });
                // If no row of a kind exists, the matching heights and delay stay 0.
                if(rankingObject != null)
                {
                    this._heightRankingInfoGroup = rankingObject.objInfo.gameObject.transform.Find("Sprite_Member_Base").GetComponent<UISprite>().height;
                    this._heightRankingMarkGroup = rankingObject.objMark.GetComponent<UISprite>().height;
                    // Group rows supply the delay used when moving to the group-only layout, and
                    // follower rows below supply the fade-in delay.
                    this._delayFollowInfoOutSecond = rankingObject.objInfo.GetComponent<TweenPosition>().delay;
                }
            }
            {
                // フォロー用参照位置サイズを取得する
                RankingObject rankingObject = _rankingInfoContents.Find(r => { return r.isFollow == true; });
                if(rankingObject != null)
                {

                    this._heightRankingInfoFollow = rankingObject.objInfo.gameObject.transform.Find("Sprite_Member_Base").GetComponent<UISprite>().height;
                    this._heightRankingMarkFollow = rankingObject.objMark.GetComponent<UISprite>().height;
                    this._delayFollowInfoInSecond = rankingObject.objInfo.GetComponent<TweenAlpha>().delay;
                }
            }
            
            this._objectScrollGroupList.SetActive(false);
        }

        /// <summary>
        /// Creates ten recycled event row nodes under the event list and wires their info buttons
        /// and drag target. MakeItem is hooked to fill the nodes as the wrap content scrolls.
        /// </summary>
        private void InitRankingEvent()
        {
            this._objectScrollEventList.SetActive(true);

            // スクロールビューアイテムを生成
            int numNode = 10;
            for (int i = 0; i < numNode; i++ )
            {
                ObjectInfo itemNode = Instantiate(this._prefabListRankingEventInfo) as ObjectInfo;

                itemNode.transform.parent = this._objectListRankingEvent.transform;
                itemNode.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                
                // 親スクロールビュー
                UIButton watchTarget = itemNode.gameObject.transform.Find("Sprit_Btn_Info").GetComponent<UIButton>();
                var eventDelegate = new EventDelegate(this, "OpenCharaInfoWindow");
                eventDelegate.parameters[0].obj = itemNode;
                watchTarget.onClick.Add(eventDelegate);
                // Points each row's drag helper at the event scroll view.
                itemNode.scrollDragScrollViewBtn.scrollView = this._scrollViewEvent;

                this._rankingEventListObj.Add(itemNode);
            }

            this._wrapContentEvent.onInitializeItem = MakeItem;
            this._wrapContentEvent.SortBasedOnScrollMovement();
            
            this._scrollViewEvent.ResetPosition();
            this._scrollViewEvent.UpdateScrollbars();
            this._scrollBarEvent.value = 0f;

            this._objectScrollEventList.SetActive(false);
        }
        
        // アイテムの生成・破棄
        void MakeItem(GameObject obj, int wrapIndex, int realIndex)
        {
            // Fills one recycled node with the row for realIndex from whichever event list is
            // active. The node is hidden with alpha 0 when the index falls outside the list.
            List<LocalInfo>   listData = (this._viewEventType == ViewEventType.Around) ? this._rankingEventListDataAround : this._rankingEventListDataTop ;

            ObjectInfo item = obj.GetComponent<ObjectInfo>();
            
            item.GetComponent<UIWidget>().alpha = 1f;
            // ※通常のリストと向きが逆
            int idx = -this._scrollViewEvent.enableContentsIndex - realIndex;
            // Example: enableContentsIndex 0 and realIndex -3 give idx 3, the fourth row. Negative
            // or too-large indexes blank the node.
            if (listData.Count > idx && idx >= 0)
            {
                item.DummySetInfo(listData[idx]);
                // Event rows are shown through the ShareFood slot, which holds the event point for
                // a LocalInfo built from event data.
                item.SetDisp( ScoreType.ShareFood, _programTextSuffix, (this._entryInfo._mode == PlayData.MenuData.RankingInfo.Mode.Normal) ? this._activeRankingData._eventRankingData._eventID.value : this._eventRankingResult._eventID.value);
            }
            else
            {
                item.GetComponent<UIWidget>().alpha = 0f;
            }
        }

        /// <summary>
        /// Clamps the visible window of the event list to the data, re-lays the recycled nodes, and
        /// shows the player's rank. bAround also recentres the scrollbar on the player.
        /// </summary>
        private void SetRankingEventList(bool bAround)
        {
			this._scrollViewEvent.isObjectTop = false;
			this._scrollViewEvent.isObjectBottom = false;
            
            // The window size cannot exceed the data: with 5 rows and enableContentsNum 20, the
            // size becomes 5.
            if (this._scrollViewEvent.enableContentsNum > this.eventRankingNum)
            {
                this._scrollViewEvent.enableContentsNum = this.eventRankingNum;
            }

            // The shift-up clamp and the floor-at-zero clamp run twice so each sees the other's
            // result. Example: 50 rows, a window of 20 and index 40 give 60 ≥ 50, so the index
            // becomes 30. A negative index becomes 0.
            for (int i = 0; i < 2; i++)
            {
                if ((this._scrollViewEvent.enableContentsIndex + this._scrollViewEvent.enableContentsNum) >= this.eventRankingNum)
                {
                    this._scrollViewEvent.enableContentsIndex = this.eventRankingNum - this._scrollViewEvent.enableContentsNum;
					this._scrollViewEvent.isObjectBottom = false;
                }

                if (this._scrollViewEvent.enableContentsIndex <= 0)
                {
                    this._scrollViewEvent.enableContentsIndex = 0;
					this._scrollViewEvent.isObjectTop = false;
                }
            }


            this._objectScrollGroupList.SetActive(false);
            this._objectScrollEventList.SetActive(true);


            if (bAround)
            {
                this.SetEventRankingAroundBar();
            }


			// bMakeItemSkip is held while bounds and scrollbars are recalculated. The nodes are
			// then repositioned and refilled through MakeItem.
			this._wrapContentEvent.bMakeItemSkip = true;
			this._scrollViewEvent.ReCalculateBounds();
			this._scrollViewEvent.UpdateScrollbars();
			this._wrapContentEvent.bMakeItemSkip = false;

			this._wrapContentEvent.OutChildPosition();
            this._wrapContentEvent.WrapContent();

			// eventRankingPlayer is 0-based, so +1 shows the 1-based rank.
			this._labelEventMyRank.text = (this.eventRankingPlayer + 1).ToString();
		}
        
        //デートラベルの更新
        private void SetDateInfo(UILabel labelDay, UILabel labelTime , DateTime time)
        {
            // yy/MM/dd gives a two-digit year, month and day. H:mm gives the hour without a
            // leading zero, for example 9:05.
            labelDay.text = time.ToString("yy/MM/dd");

            labelTime.text = time.ToString("H:mm");
        }

        /// <summary>
        /// Places the scrollbar so the local player sits mid-view, with three rows above and three
        /// below (3 + 1 + 3 = 7 rows).
        /// </summary>
        private void SetEventRankingAroundBar()
        {
            // 真ん中が自分の表示

            int     enablePos = this.eventRankingPlayerOfs - this._scrollViewEvent.enableContentsIndex;

            // Players among the first 7 rows pin the bar to the top, and those within 7 of the end
            // pin it to the bottom. Otherwise, for example with offset 50, index 0 and a window of
            // 100, enablePos is 50, the divisor is 93, and the value is (50 - 3) / 93 ≈ 0.51.
            if (this.eventRankingPlayerOfs < (3 + 1 + 3))
            {
                this._scrollBarEvent.value = 0f;
            }
            else
            {
                if (this.eventRankingPlayerOfs > (this.eventRankingNum - (3 + 1 + 3)))
                {
                    this._scrollBarEvent.value = 1f; // 最後の行より下には行けもしない
                }
                else
                {
                    // ※通常のリストと向きが逆
                    int divisor = this._scrollViewEvent.enableContentsNum - (3 + 1 + 3);
                    // Keeps windows of 7 rows or fewer from giving a zero or negative divisor.
                    if (divisor <= 0) divisor = 1;
                    this._scrollBarEvent.value = (enablePos - Mathf.Floor(3)) / divisor; // スクロールビューの拡大率が固定なので、ここは目算
                }
            }
        }

        override protected void Update()
        {
            // Runs one step of the screen's state machine per frame. The order of the phases is
            // what ensures every network field is set before layout code reads it.
            base.Update();

            // チュートリアル開始待機中
            if(!this._tutorial.IsSetuped() && _state != State.ChangeScene)
            {
                // Tutorial setup is retried every frame until it reports ready, and GetNetworkData
                // also waits for it.
                this._tutorial.Setup(true);
            }

            switch( _state )
            {
            case State.Setup:
                // Hides both list roots until their data has been laid out.
                this._objectScrollEventList.SetActive(false);
                this._objectScrollGroupList.SetActive(false);

                _state = State.GetNetworkData;
                break;
            case State.GetNetworkData:

                // 必要なデータを一つ一つ取得する
                if (this.ReceiveMessage() == true && this._tutorial.IsSetuped())
                {
                    // Reached once ReceiveMessage has returned true, either at End or from an
                    // early return, and the tutorial is ready. Everything below reads the received
                    // fields.
                    _state = State.GetNetworkDataEnd;

                    // 各データの取得終了
                    // セーブデータの照合と、更新
                    this._entryInfo.Initialize(
                        this._activeRankingData,
						this._normalRankingResult,
                        this._eventRankingResult,
                        this._normalResultData._arg,
						this._bTutorial );

                    

                    // 演出を行うか
                    this._eventID = (this._entryInfo._mode == MenuData.RankingInfo.Mode.ResultEvent) ? this._eventRankingResult._eventID.value : this._activeRankingData._eventRankingData._eventID.value;

                    // In result-event mode the finished event is used, and otherwise the active
                    // one. InvalidID means there is no event, which skips banner and event-rank
                    // setup.
                    if (this._eventID != Defines.InvalidID)
                    {
                        // データテーブルから未知のバナーが来た場合、処理を分岐させる
                        Table.BannerTable.GetIDByRelationID(_eventID, out _bannerID);
                        // An event without a banner entry hides the banner and both Go buttons.
                        if (this._bannerID == Defines.InvalidID)
                        {
                            this._spriteBanner.gameObject.SetActive(false);
                            this._rootBaseSpriteButtonGo.SetActive(false);
                            this._rootButtonGoEvent.SetActive(false);
                        }
                        else
                        {
                            // 画像セットアップ
                            UIAtlas atlas = Game.TextureLoader<Game.BannerBasicTextureLoader>.GetTexture(this._bannerID, this.SetBannerTexture);
                            // When GetTexture already returns an atlas it is applied at once.
                            // SetBannerTexture is also passed to GetTexture as its callback.
                            if (atlas != null)
                            {
                                this.SetBannerTexture(atlas, this._bannerID);
                            }

                            // 単純バナーブリッジボタン関数周り
                            if (Table.BannerTable.GetBridgeNoticeID(this._bannerID) == Defines.InvalidID)
                            {
                                // The banner button is disabled when the banner links to no
                                // notice.
                                this._spriteBanner.GetComponent<UIButton>().enabled = false;
                            }
                        }
                        

                        // 自分のイベントランキング順位をあらかじめ取得しておく 
                        if (this._entryInfo._mode == MenuData.RankingInfo.Mode.Normal)
                        {
                            //  イベントランキングを演出する場合、最終順位を表示しておかなければならない
                            this.eventRankingPlayer = this._activeRankingData._eventRankingData._rank.value - 1;
                        }
                        else
                        {
                            // Server ranks are 1-based, and eventRankingPlayer is stored 0-based.
                            // In normal mode a rank of 0 becomes -1, and GetNetworkDataEnd then
                            // shows the unranked message.
                            this.eventRankingPlayer = this._eventRankingResult._rank.value - 1;
                        }

                        // イベントが終了していた時の処理
                        DateTime now = GameNetworkManager.GetNowTime();
                        DateTime end = Table.EventTable.GetEndTime(this._eventID);

                        // After the event's end time the Go buttons are hidden, but the banner
                        // stays.
                        if (now >= end)
                        {
                            this._rootBaseSpriteButtonGo.SetActive(false);
                            this._rootButtonGoEvent.SetActive(false);
                        }
                    }

                    // With closed tabs, setting a toggle value selects the tab for the ranking
                    // being shown. The root of the other ranking is then hidden: index 1 when
                    // Group is shown, index 0 when Event is.
                    if (this._entryInfo._bTabClose)
                    {
                        // 演出用のランキング情報を受信出来たらタブを閉じ、演出を行う
                        if (this._entryInfo._dispRanking == DispRanking.Event)
                        {
                            this._toggles[3].value = true;
                        }
                        else
                        {
                            //一旦表示する、順位+演出を終えたときにここで演出者のアイテムがを演出、その後タブが閉じるという演出、
                            this._toggles[(int)this._entryInfo._scoreType].value = true;
                        }

                        this._goTabRoots[(int)this._entryInfo._dispRanking == 0 ? 1 : 0].SetActive(false);
                    }

                    if (RootMenu.GetInstance().IsExist())
                    {
                        // While a result is being viewed, the root menu's down button is hidden
                        // and its up button is disabled.
                        RootMenu.GetInstance().SetSceneDownButtonVisible(!this._entryInfo._bViewResult);
                        RootMenu.GetInstance().SetSceneUpButtonEnableFlag(!this._entryInfo._bViewResult);
                    }

                    // Feeds the date widgets for each mode: time left for active rankings, and the
                    // full period for finished ones.
                    switch (_entryInfo._mode)
                    {
                    case MenuData.RankingInfo.Mode.Normal:
                    {
                        Network.NetworkCommand.RequestUserRankingNormal normalRankingRequest = new Network.NetworkCommand.RequestUserRankingNormal();
                        normalRankingRequest.MGroupID = _activeRankingData._normalRankingData._MGroupID.value;
                        // The group countdown is measured from the cache time of the group ranking
                        // response, not from the current time.
                        DateTime beginTime = GameNetworkCacheData.GetCacheTimeUserRankingNormal(normalRankingRequest);
                        this._dates[0].SetRest(this._normalRankingEndTime, beginTime);

                        // イベントランキング
                        uint eventID = _activeRankingData._eventRankingData._eventID.value;

                        // The event countdown is set only when there is an active event.
                        if (eventID != Defines.InvalidID)
                        {
                            var endTime = Table.EventTable.GetEndTime(eventID);
                            var nowTime = GameNetworkManager.GetNowTime();

                            this._dates[1].SetRest(endTime, nowTime);
                        }
                    }
                        break;

                    case MenuData.RankingInfo.Mode.ResultGroup:
                        this._dates[0].SetPeriod(this._normalRankingbeginTime, this._normalRankingEndTime);
                        break;

                    // Result-event mode shows the event's full period and switches the rank title
                    // sprite.
                    case MenuData.RankingInfo.Mode.ResultEvent:
                    {
                        uint eventID = _eventRankingResult._eventID.value;
                        this._dates[1].SetPeriod(Table.EventTable.GetStartTime(eventID), Table.EventTable.GetEndTime(eventID));
                        this._spriteEventRankTitle.spriteName = "Tab_Event_Rank_You";
                    }
                        break;
                    }

                    uint targetDungeonID = MenuData.GetRankingInfo().GetGroupRankingTargetDungeonID();
                    // Any target other than the first challenge dungeon uses the second sprite,
                    // including InvalidID. The note is shown only while the Dungeon category is
                    // active.
                    if(targetDungeonID == Defines.DungeonIDChallengeDungeon1)
                    {
                        this._challengeDungeonInformation.spriteName = "Challenge_1";
                    }
                    else
                    {
                        this._challengeDungeonInformation.spriteName = "Challenge_2";
                    }
                    this.SetActiveChallengeDungeonInformation(this._dispScoreIndex == ScoreType.Dungeon);
                }
                break;
            // Builds the visible ranking for _dispRanking and starts the fade. Tab handlers return
            // here to rebuild, which reruns this whole block, including the fade and the FadeIn
            // branch.
            case State.GetNetworkDataEnd:
            {
                // 表示前にオブジェクトの座標を計算する
                if( this._dispRanking == DispRanking.Group )
                {
                    // _moveScrollBar is the bar that the ScrollMove animation drives.
                    this._moveScrollBar = this._scrollBarGroup;

                    // 自分がグループに所属しているか、自分以外がグループメンバとして取得出来ているか
                    if(_activeRankingData._normalRankingData._MGroupID.value != Defines.InvalidID && (this._scoreInfos[(int)ScoreType.ShareFood].Count != 0))
                    {
                        // チュートリアル中は光が残しない
                        this._isMoveIn = !this._bTutorial;

                        // The group layout needs a group and at least one row, because
                        // SetupGroupList reads index 0 of each score list.
                        this.SetupGroupList();

                        this._objectScrollGroupList.SetActive(true);
                        this._tutorial.SetGroupRankingActive(true);
                        // 動かすこともできる
                        if(this._isMoveIn)
                        {
                            // The layout leaves the bar where it should end up. The bar is then
                            // moved to MoveScrollGroupStart, and ScrollMove animates it back.
                            this._moveScrollTo = this._moveScrollBar.value;
                            this._moveScrollFrom = this.MoveScrollGroupStart;

                            if(this._moveScrollBar.value != this._moveScrollFrom)
                            {
                                this._moveScrollBar.value = this._moveScrollFrom;
                            }
                        }
                    }
                    else
                    {
						// With no group or no rows, the list is hidden and a placeholder is shown:
						// the next placeholder when the player is not in a group, and the building
						// placeholder when the group has no ranking rows yet.
						this._isMoveIn = false;
						
						for(int i = 0; i < this._goHiddenList.Length; ++i)
						{
							this._goHiddenList[i].SetActive(false);
						}
						
						if(this._activeRankingData._normalRankingData._MGroupID.value == Defines.InvalidID) this._goGroupNext.SetActive(true);
                        else this._goGroupBuilding.SetActive(true);
						
                        this._tutorial.SetGroupRankingActive(false);
                    }

                    this._objectScrollEventList.SetActive(false);

                    // The update time is the cache time of the group ranking response, or now when
                    // there is no group.
                    if (this._activeRankingData._normalRankingData._MGroupID.value != Defines.InvalidID)
                    {
                        Network.NetworkCommand.RequestUserRankingNormal request = new Network.NetworkCommand.RequestUserRankingNormal();
                        request.MGroupID = this._activeRankingData._normalRankingData._MGroupID.value;
                        this._dateLastUpdateGroup = GameNetworkCacheData.GetCacheTimeUserRankingNormal(request);
                    }
                    else
                    {
                        this._dateLastUpdateGroup = GameNetworkManager.GetNowTime();
                    }

                    this.SetDateInfo(this._labelGroupUpdateDay, this._labelGroupUpdateTime, this._dateLastUpdateGroup);
                }
                else
                {
                    // The event view never runs the scroll animation.
                    this._moveScrollBar = this._scrollBarEvent;

                    this._isMoveIn = false;

                    bool bEnable = true;

                    if(_entryInfo._mode == MenuData.RankingInfo.Mode.Normal)
                    {
                        // In normal mode a rank of 0 means the player has no event rank, so the
                        // event list is not shown.
                        bEnable = (this._activeRankingData._eventRankingData._rank.value == 0) ? false : true;
                    }
                    if ((this._rankingEventListDataAround.Count > 0) && bEnable)
                    {
                        if (this._viewEventType == ViewEventType.Around)
                        {
                            // The around list is shown whole: the window starts at 0 and spans
                            // every row, and the bar is then centred on the player.
                            this.eventRankingDisp = this._rankingEventListDataAround.Count;
                            this._scrollViewEvent.enableContentsIndex = 0;
                            this._scrollViewEvent.enableContentsNum = this.eventRankingDisp;

                            // 大量データ・送りは自分の居る部分にシフト
                            this.SetRankingEventList(true);
                            this.SetEventRankingAroundBar();
                            
                            // デフォルト値の場合、スクロールバーの座標が変わらないので、この場合には値を調整する
                            if (this._scrollBarEvent.value == 0)
                            {
                                // If the bar is already at 0, setting it changes nothing, so
                                // bounds are recalculated before the position update.
                                this._scrollViewEvent.ReCalculateBounds();
                            }

                            this._scrollViewEvent.UpdatePosition();
                        }
                        else
                        {
                            // The top list also starts at the first row, with the bar at the top.
                            this.eventRankingDisp = this._rankingEventListDataTop.Count;
                            this._scrollViewEvent.enableContentsIndex = 0;
                            this._scrollViewEvent.enableContentsNum = this.eventRankingDisp;

                            this.SetRankingEventList(false);
                            this._scrollBarEvent.value = 0f;
                            this._scrollViewEvent.ReCalculateBounds();
                            this._scrollViewEvent.UpdatePosition();
                        }
                        this._scrollViewEvent.UpdateScrollbars();
                        
                        this.SetDateInfo(this._labelEventUpdateDay, this._labelEventUpdateTime, this._eventRankingUpdateTime);
                            

                        this._objectScrollEventList.SetActive(true);
                    }
                    else
                    {
                        // Fallback messages when no event list can be shown: text 7 when no event
                        // list data was built, text 4 when the around list is empty, and text 5
                        // otherwise.
                        int nextPointLimit = -1;
                        if (this._eventList != null  && this._eventList._eventDatas.Length > 0)
                        {
                            nextPointLimit = this._eventList._eventDatas[0]._point.value;
                        }

                        //　もっとランキングがあるのにそのライン以下ならまだ集計中
                        if (nextPointLimit == -1)
                        {
                            this._goEventRankingTotalization.GetComponent<UILabel>().text = this._programText.GetText(7);
                        }
                        // データが0のとき
                        else if(this._rankingEventListDataAround.Count == 0)
                        {
                            this._goEventRankingTotalization.GetComponent<UILabel>().text = this._programText.GetText(4);
                        }
                        else
                        {
                            // 次の報酬タブのポイント未満はまだ未集計
                            this._goEventRankingTotalization.GetComponent<UILabel>().text = this._programText.GetText(5);
                        }
                        this._goEventRankingTotalization.SetActive(true);


                        for(int i = 0; i < this._goHiddenEventList.Length; ++i)
                        {
                            this._goHiddenEventList[i].SetActive(false);
                        }
                        
                        // Swaps the event button set, hiding the first and showing the second.
                        this._goEventButtonList[0].SetActive(false);
                        this._goEventButtonList[1].SetActive(true);

                        this._objectScrollEventList.SetActive(false);
                        this._labelEventMyRank.text = this._programText.GetText(6);

                    }

                    this._objectScrollGroupList.SetActive(false);
                }

                // The fade-in starts after the layout, so the list appears already in place.
                Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();

                _state = State.FadeIn;
            }
                break;
            case State.FadeIn:
                {
                    // Waits for the fade to finish, then picks one entry action. The event result
                    // window comes first, then the group result window, then the scroll animation.
                    // Otherwise the screen goes straight to Main, showing the date change window
                    // outside the tutorial and the result modes.
                    if (Evlalin.SceneManager.GetInstance().IsSceneChangeFade() == false)
                    {
                        _tutorial.StartTutorial();

                        if(this._entryInfo._bEventEnd)
                        {
                            this.WindowEntry(WindowType.EventResult);

                            _state = State.Main;
                        }
                        else if(this._entryInfo._bGroupEnd)
                        {
                            this.WindowEntry(WindowType.GroupResult);

                            _state = State.Main;
                        }
                        else if( this._isMoveIn )
                        {
                            this.SetEnableControl(false);

                            _state = State.ScrollMove;
                        }
                        else 
                        {
                            if (_bTutorial == false && _entryInfo._mode == MenuData.RankingInfo.Mode.Normal)
                            {
                                GameNetworkManager.ShowDateChangeWindow();
                            }

                            _state = State.Main;
                        }

                        // Variable frame rate is switched on here only when entering Main directly
                        // and only if it is not already on. ScrollMove sets it at its own end.
                        if( !Evlalin.FrameRateController.IsEnableVariableFrameRate() && this._state == State.Main )
                        {
                            Evlalin.FrameRateController.SetVariableFrameRate(this._defFrameRate);
                        }
                    }
                }
                break;

            case State.ScrollMove:
                {
                    // Ease-out cubic: eased = 1 - (1 - p)³, so p 0.5 gives 0.875 of the way.
                    // percent is taken before deltaTime is added, so the first frame sits at the
                    // start value, and the final frame snaps to _moveScrollTo.
                    float percent = _scrollBarMoveInTime / this.MoveScrollSec;
                    float scrollValue = Mathf.Lerp(this._moveScrollFrom, this._moveScrollTo, 1.0f - ((1.0f - percent) * (1.0f - percent) * (1.0f - percent)));

                    _scrollBarMoveInTime += Time.deltaTime;
                   
                    this._moveScrollBar.value = scrollValue;

                    if (_scrollBarMoveInTime >= MoveScrollSec)
                    {
                        this._moveScrollBar.value = this._moveScrollTo;

                        // Resets the timer for any later run and re-enables input.
                        _scrollBarMoveInTime = 0;
                        this._isMoveIn = false;
                        this.SetEnableControl(true);

                        if(_bTutorial == false && _entryInfo._mode == MenuData.RankingInfo.Mode.Normal)
                        {
                            GameNetworkManager.ShowDateChangeWindow();
                        }

                        Evlalin.FrameRateController.SetVariableFrameRate(this._defFrameRate);
                        _state = State.Main;
                    }
                }
                break;
            case State.Main:
                // Second scrollbar refresh requested by SetList, done one frame after the layout.
                if( this._bUpdateScrollViewGroup )
                {
                    _scrollViewGroup.UpdateScrollbars();
                    _bUpdateScrollViewGroup = false;
                }
                break;

            // リストを向こう側に送る
            case State.GetNetworkAddData:
                    // A fixed 3-second loading pause with no network fetch. Paging only changes
                    // which slice of the already received event data is shown.
                    this._debugLoadingTime += Time.deltaTime;
                    if( this._debugLoadingTime > 3.0f )
                    {
                        if (this._bEventLoadUpper)
                        {
                            // Top "more" grows the window by eventRankingDisp, up to
                            // eventRankingBuffer, and moves the start index up by
                            // eventRankingDisp; SetRankingEventList then clamps the index at 0.
                            // Example: a window of 10 with step 5 and cap 20 becomes 15.
                            if (this._scrollViewEvent.enableContentsNum < this.eventRankingBuffer)
                            {
                                this._scrollViewEvent.enableContentsNum += this.eventRankingDisp;
                                if (this._scrollViewEvent.enableContentsNum > this.eventRankingBuffer)
                                {
                                    this._scrollViewEvent.enableContentsNum = this.eventRankingBuffer;
                                }
                            }

                            this._scrollViewEvent.enableContentsIndex -= this.eventRankingDisp;

                            this._btnMoreTop.EndLoading();
                        }
                        else
                        {

                            // Bottom "more" grows the window toward the cap first. Only when the
                            // window is already at the cap does the start index move down, and it
                            // is later clamped so the window stays inside the data.
                            if (this._scrollViewEvent.enableContentsNum < this.eventRankingBuffer)
                            {
                                this._scrollViewEvent.enableContentsNum += this.eventRankingDisp;
                                if (this._scrollViewEvent.enableContentsNum > this.eventRankingBuffer)
                                {
                                    this._scrollViewEvent.enableContentsNum = this.eventRankingBuffer;
                                }
                            }
                            else
                            {
                                this._scrollViewEvent.enableContentsIndex += this.eventRankingDisp;
                            }

                            this._btnMoreBottom.EndLoading();
                        }
                        this.SetEnableControl(true);

                        this.SetRankingEventList(false);
                        _state = State.Main;
                    }
                break;

            // Reloads this same scene. The result mode written to MenuData beforehand decides what
            // the new instance shows.
            case State.ChangeScene:
                // シーンを切り替える処理サンプル

                Evlalin.SceneManager.GetInstance().LoadNewScene("RankingTopScene");

                // 次の状態へ移行
                _state = State.Exit;
                break;
            }

        }

        private void SetEnableControl( bool enable )
        {
            // Disabling the UI camera blocks input through it during animations and loading.
            this._camera.enabled = enable;
        }

        /// <summary>
        /// For every ScoreType and both layouts, computes where each row's marker and info panel
        /// sit and how its arrow points. It then assigns display ranks and shows the list that was
        /// current on entry. Every score list must be non-empty.
        /// </summary>
        private void SetupGroupList()
        {
            // 退避
            ScoreType scoreType = this._dispScoreIndex;
            // SetList below overwrites _dispScoreIndex and _dispModeIndex, so the entry values are
            // kept and restored at the end.
            PositionType positionType = this._dispModeIndex;

			for(int i = 0; i < (int)ScoreType.Max; ++i)
            {
                // tempInfo is the live list, so the sorts here reorder _scoreInfos itself. The
                // last sort left in place is the all-players order.
                List<ScoreInfo> tempInfo = this._scoreInfos[i];

                // プレイヤーの順位でソートする
                this.SortBubble<ScoreInfo>(tempInfo, this.IsBigRankingInfoSort);

                // リストの高さを初期化する
                this._listHeights[i] = this.GetListHeight((ScoreType)i, tempInfo[0].score);
                
                // Pass j uses the PositionType with the same value. Pass 0 is Group, which ignores
                // followers and uses the group comparator; pass 1 is All, which places everyone
                // with the all-players comparator. The base length from the top score is set
                // before these passes.
                for( int j=0; j<2; j++)
                {
                    if (j == 0)
                    {
                        this.SortBubble<ScoreInfo>(tempInfo, this.IsBigRankingInfoSortGroup);

                        // グループランキングの時には一位のグループメンバーで正規化する
                    }
                    else if (j == 1)
                    {
                        this.SortBubble<ScoreInfo>(tempInfo, this.IsBigRankingInfoSort);
                    }

                    // 一位以外の人の順位は一位で正規化しないとおかしくなる
                    int baseScore =0;

                    // baseScore is the score at the top of the scale: the best group member's
                    // score in Group, and the list head's score in All. Every other row's height
                    // is scaled against it.
                    if (j == 0)
                    {
                        // フォロワーではないユーザーの最初の順位基準
                        for (int k = 0; k < tempInfo.Count; k++)
                        {
                            if (!tempInfo[k].playerInfo.info.isFollow)
                            {
                                baseScore = tempInfo[k].score;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // 単純に先頭のスコア
                        baseScore = tempInfo[0].score;
                    }

                    // リスト全長を確定する
                    float listExt = this._scrollBgTop.GetComponent<UISprite>().height / 2;

                    // テンプレートの高さを持たせる
                    foreach (var item in tempInfo)
                    {
                        // The list must be at least half the top background plus the stacked
                        // height of every row. Followers count here even in the Group pass.
                        listExt += this.GetHeightRankingInfo(item.playerInfo);
                    }


                    if (listExt > this._listHeights[i])
                    {
                        this._listHeights[i] = listExt;
                    }

                    // スプライトの横幅で割りつつ、上下分の高さを確保して余りを分配する
                    int listHeightDecimal = (int)this._listHeights[i];
                    // Rounds the middle part (total minus the top and bottom backgrounds) up to a
                    // multiple of 200. Example: a total of 1050 with 100 px top and bottom leaves
                    // 850, remainder 50, so 150 is added and the total becomes 1200.
                    listHeightDecimal -= this._scrollBgTop.GetComponent<UISprite>().height;
                    listHeightDecimal -= this._scrollBgBottom.GetComponent<UISprite>().height;
                    listHeightDecimal = listHeightDecimal % 200;
                    
                    if (listHeightDecimal != 0)
                    {
                        this._listHeights[i] += 200 - listHeightDecimal;
                    }

                    // 最小が４行あればいいので、遊びに最低分のマーカーの高さを追加して、確保しておく
                    float nowPosY = -80;
                    // listSpace is the height left for score spacing after removing the marker of
                    // every row placed in this pass and twice the top background height.
                    float listSpace = this._listHeights[i];

                    foreach (var item in tempInfo)
                    {
                        if ((j == 0) && item.playerInfo.info.isFollow)
                        {
                        }
                        else
                        {
                            listSpace -= this.GetHeightRankingMark(item.playerInfo);
                        }
                    }

                    listSpace -= this._scrollBgTop.GetComponent<UISprite>().height * 2;

                    // プレイヤーオブジェクトの割合座標を計算する
                    for (int k = 0; k < tempInfo.Count; ++k)
                    {
                        ScoreInfo rankInfo = tempInfo[k];
                        PositionInfo posInfo = rankInfo.positionInfos[j];

                        // グループに所属しているタイプのプレイヤーはフォロワーは飛ばす
                        if ((j == 0) && rankInfo.playerInfo.info.isFollow)
                        {
                            continue;
                        }

                        // percent is how far below the top score a row is. Example: baseScore 100,
                        // score 50, listSpace 1000, nowPosY -80 and a 20 px marker give percent
                        // 0.5 and posYMark -500 - 80 - 10 = -590. A baseScore of 0 gives percent 1
                        // for everyone.
                        float raiseRate = ((baseScore > 0) ? (float)rankInfo.score / (float)baseScore : 0);
                        posInfo.percent = 1 - raiseRate;
                        // Tied scores reuse the previous row's marker position, so equal scores
                        // line up.
                        if (k > 0 && rankInfo.score == tempInfo[k - 1].score)
                        {
                            // 同率の場合は前のY座標を絶対に超えない
                            posInfo.posYMark = tempInfo[k - 1].positionInfos[j].posYMark;
                        }
                        else
                        {
                            // それ以外の座標設定
                            posInfo.posYMark = posInfo.percent * (-listSpace) + nowPosY - this.GetHeightRankingMark(rankInfo.playerInfo) / 2;
                        }
                        posInfo.posYInfo = posInfo.posYMark;


                        // nowPosY steps down by one marker height per placed row, so later rows
                        // sit lower even at an equal percent.
                        nowPosY -= this.GetHeightRankingMark(rankInfo.playerInfo);
                    }

                    // プレイヤーオブジェクトのゲーム座標(のうちのリストに沿った座標の部分)を計算する
                    for (int k = 0; k < tempInfo.Count - 1; ++k)
                    {

                        // グループに所属しているタイプのプレイヤーはフォロワーは飛ばす
                        if ((j == 0) && tempInfo[k].playerInfo.info.isFollow)
                        {
                            continue;
                        }
                        // Downward pass: each info panel whose top would overlap the bottom of the
                        // panel before it is pushed down by the overlap. Markers stay at their
                        // score positions.
                        PositionInfo posInfo = tempInfo[k + 1].positionInfos[j];
                        PositionInfo posInfoOld = tempInfo[k].positionInfos[j];

                        // Example: row k+1 at -100 with height 60 has its top at -70, and row k at
                        // -80 has its bottom at -110. Since -70 > -110, row k+1 moves by -40 to
                        // -140 and now touches at -110.
                        float yUp = posInfo.posYInfo + this.GetHeightRankingInfo(tempInfo[k + 1].playerInfo) / 2;
                        float yDw = posInfoOld.posYInfo - this.GetHeightRankingInfo(tempInfo[k].playerInfo) / 2;

                        // 上部オブジェクトが下部オブジェクトの位置より上に行ったら下部オブジェクトに合わせる
                        if (yUp > yDw)
                        {
                            float offset = yDw - yUp;
                            posInfo.posYInfo += offset;
                        }
                    }


                    // マーカーも上と下を下のオブジェクトのY座標に合わせる
                    float posYInfoStart = -this._listHeights[i] + this._scrollBgTop.GetComponent<UISprite>().height;
                    // Finds the last placed row, skipping trailing followers in the Group pass. If
                    // pushing has moved that row below the list's bottom limit, it is pinned at
                    // the limit.
                    int lastObjectNum = tempInfo.Count - 1;
					float posYInfoEnd = tempInfo[lastObjectNum].positionInfos[j].posYInfo;

                    if ((j == 0) && tempInfo[lastObjectNum].playerInfo.info.isFollow)
                    {
                        for (int k = tempInfo.Count - 1; k > 0; k--)
                        {
                            if (!tempInfo[k].playerInfo.info.isFollow)
                            {
                                posYInfoEnd = tempInfo[k].positionInfos[j].posYInfo;
                                lastObjectNum = k;
                                break;
                            }
                        }
                    }

                    if (posYInfoStart > posYInfoEnd)
                    {
                        tempInfo[lastObjectNum].positionInfos[j].posYInfo = -this._listHeights[i] + this._scrollBgTop.GetComponent<UISprite>().height;
                    }


                    // 同率対策　ここまでに決めた座標を元に、順位を計算しなおす


                    int cutLine = (baseScore == 0) ? 0 : 1;
                    // 表示を考えると一位同士も処理したほうがいいけど、
                    // 処理上相対順位で処理したほうが楽なので今の所これのまま
                    // うまく処理すれば座標がリストの外に行ってしまう対策は考えなくてもよくなる



                    // 同率にラインのラインまで下に内容に下げる
                    for (int k = tempInfo.Count - 1; k > cutLine; /* increment in loop */)
                    {

                        // グループに所属しているタイプのプレイヤーはフォロワーは飛ばす
                        if ((j == 0) && tempInfo[k].playerInfo.info.isFollow)
                        {
                            k--;
                            continue;
                        }

                        // Upward pass from the bottom: each placed row is compared with the
                        // nearest placed row above it. If they overlap, the upper row is lifted by
                        // the overlap, and k then steps to that row. The loop stops above cutLine,
                        // so with a non-zero baseScore row 0 is never moved; with baseScore 0 it
                        // can be.
                        for (int m = k - 1; m >= 0; m--)
                        {

                            // グループに所属しているタイプのプレイヤーはフォロワーは飛ばす
                            if ((j == 0) && tempInfo[m].playerInfo.info.isFollow)
                            {
                                continue;
                            }

                            float yUp = tempInfo[k].positionInfos[j].posYInfo + this.GetHeightRankingInfo(tempInfo[k].playerInfo) / 2;
                            float yDw = tempInfo[m].positionInfos[j].posYInfo - this.GetHeightRankingInfo(tempInfo[m].playerInfo) / 2;

                            // 上部オブジェクトが下部オブジェクトの位置より上に行ったら下部オブジェクトに合わせる
                            if (yUp > yDw)
                            {

                                // offset is negative, so subtracting it raises the upper panel.
                                // Its marker is moved to the same height.
                                float offset = yDw - yUp;
                                tempInfo[m].positionInfos[j].posYInfo -= offset;
                                tempInfo[m].positionInfos[j].posYMark = tempInfo[m].positionInfos[j].posYInfo;

                            }

                            k = m;
                            break;

                        }
                    }

                }




                // フォロワー配置より上のやつをランキング対象から一時外す
                // 表示優先度が下になるフレンドは同じ座標を参照する
                foreach (var item in tempInfo)
                {
                    // Followers take no part in Group spacing, so their Group slot is made the
                    // same object as their All slot, and both layouts place them identically.
                    if (item.playerInfo.info.isFollow)
                    {
                        item.positionInfos[(int)PositionType.Group] = item.positionInfos[(int)PositionType.All];
                    }
                }
            }

            // Arrow directions come from real world positions, so each layout is first applied
            // with SetList. Each row's arrow is then measured from its Pivot_Arrow toward its
            // marker, as a rotation from Vector3.left.
            for (int i = 0; i < (int)ScoreType.Max; ++i)
            {
				for (int j = 0; j < (int)PositionType.Max; ++j)
				{
					this.SetList((ScoreType)i, (PositionType)j);

                    foreach (ScoreInfo info in this._scoreInfos[i])
                    {
                        RankingObject rankObj = info.rankingObj;

                        Vector3 direct = (rankObj.objMark.transform.position - rankObj.objArrow.transform.position).normalized;
                        info.positionInfos[j].rotArrow = Quaternion.FromToRotation(Vector3.left, direct  );
                    }
				}
            }

			// ランキング番号を設定しなおす
            for (int scoreTypeIndex = 0; scoreTypeIndex < (int)ScoreType.Max; ++scoreTypeIndex)
            {
				// Assigns display ranks on the final all-players order, counting only group
				// members. Scores 90, 80, 80, 70 give ranks 0, 1, 1, 3. A follower is not counted
				// and takes the rank value current at its position.
				List<ScoreInfo> scoreInfo = this._scoreInfos[scoreTypeIndex];
                int ranking = 0;
                
                int nowDispNum = 0;
                int nowScore = int.MaxValue;
                for(int i = 0;  i < scoreInfo.Count; ++i) 
                {
                    // フレンドは順位を表示しないので表示下フレンドはカウントしない
                    if (!scoreInfo[i].playerInfo.info.isFollow)
                    {
                        if (nowScore != scoreInfo[i].playerInfo.info.scores[scoreTypeIndex])
                        {
                            ranking = nowDispNum;
                            nowScore = scoreInfo[i].playerInfo.info.scores[scoreTypeIndex];
                        }

                        ++nowDispNum;
                    }

                    // フォロワーだろうと同率なら同じ順位をコピーする
                    scoreInfo[i].rankingObj.objInfo.info.ranks[scoreTypeIndex] = ranking;
                }
            }



			// Restores the category and layout that were showing before the layout passes.
			this.SetList(scoreType, positionType);
        }
        

        private void SetListHeight( ScoreType type)
        {
            // Sets the three background sprites for the category and stretches the middle one, so
            // top, middle and bottom together equal the category's list height.
            UISprite topBg = this._scrollBgTop.GetComponent<UISprite>();
            UISprite centerBg = this._scrollBgCenter.GetComponent<UISprite>();
            UISprite bottomBg = this._scrollBgBottom.GetComponent<UISprite>();

            // Indexed by ScoreType, so the order must follow ShareFood, Dungeon, Ingredient.
            string[] motifList = new string[3] { "Motif_Dish_", "Motif_Stairs_", "Motif_Food_" };

            topBg.spriteName = motifList[(int)type] + "01";
            centerBg.spriteName = motifList[(int)type] + "02";
            bottomBg.spriteName = motifList[(int)type] + "03";

            float listHeight = this._listHeights[(int)type];
            listHeight -= topBg.height;
            listHeight -= bottomBg.height;

            centerBg.height = (int)listHeight;
        }

        /// <summary>
        /// Shows one category in one layout, using the positions prepared by SetupGroupList. Rows
        /// are placed directly without tweens, tied rows hide their marker and arrow, and in the
        /// Group layout every follower row is hidden.
        /// </summary>
        private void SetList(ScoreType scoreType, PositionType positionType)
        {
            // 未加入ユーザーの場合はグループランキングが基本表示なのでここで切る
            if (_activeRankingData._normalRankingData._MGroupID.value == Defines.InvalidID)
            {
                // With no group, or with no rows, only a placeholder is shown, and the current
                // category and layout are not recorded.
                _goGroupNext.SetActive(true);
                return;
            }
            else
            {
                if (_scoreInfos[(int)ScoreType.ShareFood].Count == 0)
                {
                    _goGroupBuilding.SetActive(true);
                    return;
                }
            }

            // 表示ONにしておく
            this._objectScrollGroupList.SetActive(true);
            this._objectScrollEventList.SetActive(false);

            int scoreIndex = (int)scoreType;
            int posIndex   = (int)positionType;

            this.SetListHeight(scoreType);

            List<ScoreInfo> tempInfoList = this._scoreInfos[scoreIndex];

            for( int k = 0; k < tempInfoList.Count; k++)
            {
                ScoreInfo     scoreInfo   = tempInfoList[k];
                RankingObject rankObj     = scoreInfo.rankingObj;


                rankObj.objInfo.SetActive(true);
                rankObj.objMark.SetActive(true);
                rankObj.objArrow.SetActive(true);

                // Stops any tween left running by MoveChange and resets the marker colour before
                // placing the row.
                rankObj.objMark.SetTweenEnable(false);
                rankObj.objMark.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);


                rankObj.objInfo.SetDisp(scoreType, _programTextSuffix, (this._entryInfo._mode == PlayData.MenuData.RankingInfo.Mode.Normal) ? this._activeRankingData._eventRankingData._eventID.value : this._eventRankingResult._eventID.value);
                // The marker shows the row's 0-based display rank from the rank pass.
                rankObj.objMark.SetDisp(rankObj.objInfo.info.ranks[scoreIndex]);

                rankObj.objInfo.transform.localPosition = new Vector3(0, scoreInfo.positionInfos[posIndex].posYInfo, 0);
                rankObj.objMark.transform.localPosition = new Vector3(0, scoreInfo.positionInfos[posIndex].posYMark, 0);


                // 同率の場合は表示をOFFにしておく
                if ( k>0 && scoreInfo.score == tempInfoList[k-1].score )
                {
                    // A row tied with the row above keeps only its info panel, so one marker
                    // stands for the whole tie.
                    rankObj.objMark.SetActive(false);
                }


                rankObj.objArrow.transform.rotation = scoreInfo.positionInfos[posIndex].rotArrow;

                if ( k>0 && scoreInfo.score == tempInfoList[k-1].score )
                {
                    rankObj.objMark.SetActive(false);
                    rankObj.objArrow.SetActive(false);
                }

            }
            
            // Follower rows are hidden after the loop, overriding the activation done inside it.
            if( (int)positionType == (int)PositionType.Group )
            {
                foreach(var item in _rankingInfoContents)
                {
                    if( item.isFollow )
                    {
                        item.objInfo.SetActive(false);
                        item.objMark.SetActive(false);
                    }
                }
            }

            // Resets the group scroll to the top. _bUpdateScrollViewGroup asks Main to refresh the
            // scrollbars again on the next frame.
            this._scrollBarGroup.value = 0;
            this._scrollViewGroup.ResetPosition();
            
            this._scrollViewGroup.UpdateScrollbars();
            this._bUpdateScrollViewGroup = true;

            this._labelGroupRanking.text = this._programTextCategory.GetText( this._rankingCategoryProgramTextList[ scoreIndex ] );

            // Recorded only after a successful display, so other code sees what is actually on
            // screen.
            this._dispScoreIndex = scoreType;
            this._dispModeIndex = positionType;
        }

        /// <summary>
        /// Animates the current category from the current layout to nextType with tweens instead of
        /// placing rows directly. Group rows slide to their new positions, follower rows fade in or
        /// out, and arrows rotate. The choice is also saved in MenuData's bFollowMem.
        /// </summary>
        private void MoveChange( PositionType nextType )
        {
            // 退避しておく
            for (int i = 0; i < this._scoreInfos[(int)this._dispScoreIndex].Count; ++i)
            {
                ScoreInfo scoreInfo = this._scoreInfos[(int)this._dispScoreIndex][i];
                RankingObject rankObj = scoreInfo.rankingObj;
                // Entries without a row object are skipped.
                if (rankObj == null)
                {
                    continue;
                }

                // 基本座標
                bool inInfoShow = true;
                bool inMarkShow = true;

                if (i > 0)
                {
                    if (this._scoreInfos[(int)this._dispScoreIndex][i].score == this._scoreInfos[(int)this._dispScoreIndex][i-1].score)
                    {
                        inMarkShow = false;
                    }
                }
                
                rankObj.objInfo.SetActive(inInfoShow);
                rankObj.objMark.SetActive(inMarkShow);
                rankObj.objArrow.SetActive(inMarkShow);
            
                // 移動方向に合わせて時間をオフセット
                float timeOfsInInfo = this._delayFollowInfoInSecond;
                float timeOfsOutInfo = 0;
            
                if( nextType == PositionType.Group )
                {
                    timeOfsInInfo = 0;
                    timeOfsOutInfo = this._delayFollowInfoOutSecond;
                }
                
                // フォロワー系は透明度で処理
                if ( rankObj.isFollow )
                {
                    // Followers fade only when the layout actually changes: from 0 to 1 going to
                    // All, and from 1 to 0 going to Group.
                    if( this._dispModeIndex != nextType )
                    {
                        float alphaFrom = 0;
                        float alphaTo = 1;
                        
                        if( nextType == PositionType.Group )
                        {
                            alphaFrom = 1;
                            alphaTo = 0;
                        }

                        TweenAlpha tweenAlpha = rankObj.objInfo.GetComponent<TweenAlpha>();
                        tweenAlpha.enabled = inInfoShow;
                        tweenAlpha.from = alphaFrom;
                        tweenAlpha.to = alphaTo;
                        tweenAlpha.delay = timeOfsInInfo;
                        tweenAlpha.ResetToBeginning();
                        
                        tweenAlpha = rankObj.objMark.tweenAlpha;
                        tweenAlpha.enabled = inMarkShow;
                        tweenAlpha.from = alphaFrom;
                        tweenAlpha.to = alphaTo;
                        tweenAlpha.delay = timeOfsInInfo;
                        tweenAlpha.ResetToBeginning();
                    }
                }
                // 幸せメーターは座標で処理
                else
                {
                    // Group rows tween from where they are now to the target layout's panel and
                    // marker positions.
                    TweenPosition tweenPos = rankObj.objInfo.GetComponent<TweenPosition>();
                    tweenPos.enabled = inInfoShow;
                    tweenPos.from = rankObj.objInfo.transform.localPosition;
                    tweenPos.to = new Vector3(0, scoreInfo.positionInfos[(int)nextType].posYInfo, 0);
                    tweenPos.delay = timeOfsOutInfo;
                    tweenPos.ResetToBeginning();
                    
                    tweenPos = rankObj.objMark.tweenPos;
                    tweenPos.enabled = inInfoShow;
                    tweenPos.from = rankObj.objMark.transform.localPosition;
                    tweenPos.to = new Vector3(0, scoreInfo.positionInfos[(int)nextType].posYMark, 0);
                    tweenPos.delay = timeOfsOutInfo;
                    tweenPos.ResetToBeginning();
                }
			
                TweenRotation tweenRot = rankObj.objArrow.GetComponent<TweenRotation>();
                tweenRot.enabled = inMarkShow;
                tweenRot.from = rankObj.objArrow.transform.localEulerAngles;
                tweenRot.to = scoreInfo.positionInfos[(int)nextType].rotArrow.eulerAngles;
                // Keeps the arrow turning the short way. Example: from 10° to 350° differs by 340,
                // so the target becomes -10° and the arrow turns 20°.
                if (tweenRot.to.z - tweenRot.from.z > 180)
                {
                    tweenRot.to = new Vector3(tweenRot.to.x, tweenRot.to.y, tweenRot.to.z - 360);
                }
                else if (tweenRot.to.z - tweenRot.from.z < -180)
                {
                    tweenRot.to = new Vector3(tweenRot.to.x, tweenRot.to.y, tweenRot.to.z + 360);
                }
                tweenRot.delay = timeOfsOutInfo;
                tweenRot.ResetToBeginning();
			}
			
            this._dispModeIndex = nextType;


            MenuData.RankingInfo info = MenuData.GetRankingInfo();

            // The layout choice is saved, so Start restores the toggle on the next entry.
            info.bFollowMem = (this._dispModeIndex == PositionType.All);

            MenuData.SetRankingInfo(info);

        }

        //トグルシステム
        // 上の　自分のみ・フォロワー切り替え
        public void OnRankFollowChange(bool isActive)
        {
            // Awakve前だったらスルー
            if (_state < State.Main)
            {
                // Toggle changes before Main are ignored, so no layout is animated before
                // SetupGroupList has run.
                return;
            }


            // On means followers are shown (All), and off means group members only.
            if ( isActive == true )
            {
                this.MoveChange(PositionType.All);
            }
            else
            {
                this.MoveChange(PositionType.Group);
            }
        }

        // シェアメシ
        private void SetOnRankingGroup(bool isActive, ScoreType scoreType)
        {
            // Tab changes during Setup are ignored. Otherwise the chosen category is shown in the
            // current layout, and the challenge note appears only for Dungeon.
            if ((isActive == true) && (this._state != State.Setup))
            {
                this._dispRanking = DispRanking.Group;
                
                this.SetActiveChallengeDungeonInformation(scoreType == ScoreType.Dungeon);

                this.SetList(scoreType, this._dispModeIndex);
                
                Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");

            }
        }

        public void OnTabChangeRankShareFood(bool isActive)
        {
            // Each category tab handler only forwards its fixed score type.
            this.SetOnRankingGroup(isActive, ScoreType.ShareFood);
        }

        public void OnTabChangeRankDungeon(bool isActive)
        {
            this.SetOnRankingGroup(isActive, ScoreType.Dungeon);
        }

        public void OnTabChangeRankIngredient(bool isActive)
        {
            this.SetOnRankingGroup(isActive, ScoreType.Ingredient);
        }
        
        // イベント
        public void OnTabChangeRankEvent(bool isActive)
        {
            // Switching to the event tab rebuilds the view through GetNetworkDataEnd. The click
            // sound plays only when the tab is changed from Main.
            if (isActive == true)
            {
                if (this._state == State.Main)
                {
                    Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
                }

                this._dispRanking = DispRanking.Event;
                this._state = State.GetNetworkDataEnd; // 再びSet処理を行わせるためにデータ取得ステップまで戻す
            }
        }

        public void OnTabRankEventTop(bool isActive)
        {
            if (isActive == true)
            {
                this._dispRanking = DispRanking.Event;
                // The Top and Around sub-tabs choose which event list MakeItem reads, then rebuild
                // the event view.
                this._viewEventType = ViewEventType.Top;
                this._state = State.GetNetworkDataEnd; // 再びSet処理を行わせるためにデータ取得ステップまで戻す
            }
        }

        public void OnTabRankEventAround(bool isActive)
        {
            if (isActive == true)
            {
                this._dispRanking = DispRanking.Event;
                this._viewEventType = ViewEventType.Around;
                this._state = State.GetNetworkDataEnd; // 再びSet処理を行わせるためにデータ取得ステップまで戻す
            }
        }

        public void OnClickRankEventTop()
        {
            // Starts a page step toward higher ranks. It clears the timer, marks the direction,
            // and locks input while the button shows its loading state; GetNetworkAddData finishes
            // the step.
            this._debugLoadingTime = 0;

            this._bEventLoadUpper = true;
            this._state = State.GetNetworkAddData;

            this._btnMoreTop.PlayLoading();
            this.SetEnableControl(false);
        }

        public void OnClickRankEventBottom()
        {
            // Same as the top button, but pages toward lower ranks.
            this._debugLoadingTime = 0;

            this._bEventLoadUpper = false;
            this._state = State.GetNetworkAddData;

            this._btnMoreBottom.PlayLoading();
            this.SetEnableControl(false);

        }

        /// <summary>
        /// Opens the player info window for a row, in Profile mode for the local player and
        /// NativeInfo for others. The row is remembered so CloseReactionWindow can apply the
        /// relationship the window returns.
        /// </summary>
        public void OpenCharaInfoWindow(ObjectInfo objInfo)
        {
            this._openWindowType = WindowType.CharaInfo;
            Evlalin.Window charaInfoWindow = this._windowManager.ShowWindow(
                (int)(this._openWindowType));

            Game.Prefab.WindowPlayerInfoConnect charaInfoWindowPrefab =
                charaInfoWindow.GetComponent<Game.Prefab.WindowPlayerInfoConnect>();

            charaInfoWindowPrefab.SetParameter(
                (objInfo.info.playerID != Backup.BackupData.userInfo.GetPlayerID()) ? Game.Prefab.WindowPlayerInfoConnect.Mode.NativeInfo : Game.Prefab.WindowPlayerInfoConnect.Mode.Profile,
                objInfo.info.playerID);

            this._openObjectInfo = objInfo;
        }

        #region gui_prefab
        // 「ほうしゅう」ボタン
        public void OnClickReword()
        {
            this.WindowEntry(WindowType.GroupReward);
        }

        // 「単純バナー」ボタン
        public void OnClickBanner()
        {
            this.WindowEntry(WindowType.EventNotice);

        }
        
        // ウィンドウが閉じた時のイベント
        public void CloseReactionWindow(int value)
        {
            // Handles the value a window returns when closed, according to which window was opened
            // last. _openWindowType must still name that window at this point.
            switch (this._openWindowType)
            {
            case WindowType.CharaInfo:
                // value is the new relationship chosen in the info window.
                this._openObjectInfo.ChangePlayerRelation((WindowPlayerInfo.Relationship)value);
                break;

            case WindowType.EventResult:
                switch((WindowEventResult.ButtonKind)value)
                {
                // 結果を見る
                case WindowEventResult.ButtonKind.Info:
                    {
                        MenuData.RankingInfo info = MenuData.GetRankingInfo();

                        // Viewing the event result stores ResultEvent mode and reloads the scene.
                        // The event ID is written into the MGroupID field of the menu data.
                        info.mode = MenuData.RankingInfo.Mode.ResultEvent;
                        info.MGroupID = this._activeRankingData._eventRankingData._eventID.value;

                        MenuData.SetRankingInfo(info);

                        this._state = State.ChangeScene;
                    }
                    break;

                // そのまま見る
                case WindowEventResult.ButtonKind.Close:
                    {
                        this._entryInfo._bEventEnd = false;
						
                        // Saving the event ID stops SceneEntryInfo from flagging the same event
                        // result on later entries. The group result window or the scroll animation
                        // then follows, if pending.
                        BackupData.rankingInfo.eventID = this._eventRankingResult._eventID;
                        BackupData.rankingInfo.Save();

						if(this._entryInfo._bGroupEnd)
						{
							this.WindowEntry(WindowType.GroupResult);
						}
						else if( this._isMoveIn )
                        {
                            this.SetEnableControl(false);

							this._state = State.ScrollMove;
                        }
                    }
                    break;
                }
                break;

			case WindowType.GroupResult:
                switch((WindowGroupResult.ButtonKind)value)
                {
                //いずれか見たいカテゴリー。
				case WindowGroupResult.ButtonKind.ShareFood:
				case WindowGroupResult.ButtonKind.Dungeon:
				case WindowGroupResult.ButtonKind.Ingredient:
					{
						MenuData.RankingInfo info = MenuData.GetRankingInfo();

						info.mode = MenuData.RankingInfo.Mode.ResultGroup;
                        // The button's int value is cast straight to a score type, so the category
                        // buttons' values must line up with ScoreType order.
                        info.scoreType = (MenuData.RankingInfo.ScoreType)value;
						info.MGroupID = this._normalRankingResult._MGroupID.value;

						MenuData.SetRankingInfo(info);

						this._state = State.ChangeScene;
					}
					break;

				// そのまま見る
				case WindowGroupResult.ButtonKind.Close:
					{
						this._entryInfo._bGroupEnd = false;

						// Saving the finished group ID stops the same group result from
						// reappearing. The pending scroll animation then runs, if there is one.
						BackupData.rankingInfo.MGroupID = this._normalRankingResult._MGroupID;
						BackupData.rankingInfo.Save();

						if( this._isMoveIn )
						{
							this.SetEnableControl(false);

							this._state = State.ScrollMove;
						}
					}
					break;
				}
                break;

				// The reward and notice windows need no action on close.
				case WindowType.GroupReward:
				case WindowType.EventNotice:
					// 今の所何らかのフィードバックは無し
					break;
            }
        }

        private void WindowEntry( WindowType type )
        {
            // Set before the window opens, so the close callback knows which window returned.
            this._openWindowType = type;

            // Opens the window at the WindowType index, then passes it the data it shows.
            Evlalin.Window window = this._windowManager.ShowWindow(( int )( this._openWindowType ));

            switch( type )
            {
            case WindowType.EventResult:
                {// イベントランキング結果ウィンドウ

                    Game.Prefab.WindowEventResult prefabWindow = ((Component)window).GetComponent<Game.Prefab.WindowEventResult>();

                    // The event result window receives the finished event's ID, its 1-based server
                    // rank, its point total, and whether to play its opening sound.
                    prefabWindow.SetParameter(
                        this._eventRankingResult._eventID.value,
                        this._eventRankingResult._rank.value,
                        this._eventRankingResult._point.value,
						this._entryInfo._bEventOpenSE);
                }
                break;

            case WindowType.GroupResult:
                {// ウィークランキング結果ウィンドウ

					Game.Prefab.WindowGroupResult prefabWindow = ((Component)window).GetComponent<Game.Prefab.WindowGroupResult>();

					// The group result window receives the three per-category results and the
					// finished ranking period from _normalResultData.
					prefabWindow.SetParameter( this._normalResultData._arg, this._normalResultData._beginTime, this._normalResultData._endTime, this._entryInfo._bGroupOpenSE );
                }
                break;

            case WindowType.GroupReward:
                {// ウィークランキング報酬ウィンドウ
                    Game.Prefab.WindowGroupReward prefabWindow = ((Component)window).GetComponent<Game.Prefab.WindowGroupReward>();

                    // Rewards are shown for the category on screen. _dispScoreIndex is cast to
                    // SteadyRankingType and indexes the gold and item reward tables.
                    prefabWindow.SetParameter( (SteadyRankingType)_dispScoreIndex, _groupReward._goldRewords[(int)_dispScoreIndex], _groupReward._itemRewords[(int)_dispScoreIndex] );

                }
                break;
            case WindowType.EventNotice:
                { // 単純バナー情報ウィンドウ

                    Game.Prefab.WindowNoticeDetail prefab = ((Component)window).GetComponent<Game.Prefab.WindowNoticeDetail>();

                    // Opens the notice window for the banner's linked notice and the current
                    // event.
                    prefab.SetInfoParameter(Table.BannerTable.GetBridgeNoticeID(this._bannerID), this._eventID, false);

                }
                break;

            }
        }

        #endregion



        /// <summary>
        /// Advances the fetch chain by at most one step per call and returns true when done. Set
        /// steps send one request and move to their Wait; Wait steps move on once a callback has
        /// raised _bReceiveSuccess. The order matters because later callbacks read earlier results:
        /// the profile and follow list for rows, and the ranking list for group IDs.
        /// </summary>
        private bool ReceiveMessage()
        {
            // The mode is read on each call, because result modes change which group and event IDs
            // are requested.
            MenuData.RankingInfo rankingInfo = MenuData.GetRankingInfo();

            switch (_receiveState)
            {
			case ReceiveState.AreaListSet:
				{
					Game.GameNetworkRequestSet.GetAreaData( ResponseGetAreaListCallback, Game.GameNetworkManager.ConnectingWindowType.Mask,
							ResponseGetAreaListCallbackEnd );
					_receiveState = ReceiveState.AreaListWait;
				}
				break;
                case ReceiveState.MyProfileSet:
                    {
                        GameNetworkRequestSet.GetProfileData(ResponseGetProfileDataCallback, Game.GameNetworkManager.ConnectingWindowType.Mask);
                        _receiveState = ReceiveState.MyProfileWait;
                    }
                    break;

                case ReceiveState.FollowListSet:
                    {
                        GameNetworkRequestSet.GetFollowList(ResponseGetFollowListCallback, Game.GameNetworkManager.ConnectingWindowType.Mask);
                        _receiveState = ReceiveState.FollowListWait;
                    }
                    break;

				case ReceiveState.RankingGroupResultSet:
					{
						GameNetworkRequestSet.GetNormalRankingResult(ResponseGetNormalRankingResultCallback, Game.GameNetworkManager.ConnectingWindowType.Mask);
						_receiveState = ReceiveState.RankingGroupResultWait;
					}
					break;

				case ReceiveState.RankingEventResultSet:
					{
						GameNetworkRequestSet.GetEventRankingResult(ResponseGetEventRankingResultCallback, Game.GameNetworkManager.ConnectingWindowType.Mask);
						_receiveState = ReceiveState.RankingEventResultWait;
					}
					break;

                case ReceiveState.RankingInfoSet:
                    {
                        GameNetworkRequestSet.GetRankingData(ResponseGetRankingDataCallback, Game.GameNetworkManager.ConnectingWindowType.Mask);
						_receiveState = ReceiveState.RankingInfoWait;
                    }
                    break;

                case ReceiveState.RankingGroupSet:
                    {
                        Network.NetworkCommand.RequestUserRankingNormal request = new Network.NetworkCommand.RequestUserRankingNormal();
						// Result-group mode loads the finished group, and otherwise the player's
						// current group is loaded.
						request.MGroupID = ( rankingInfo.mode == MenuData.RankingInfo.Mode.ResultGroup ) ? this._normalRankingResult._MGroupID.value : this._activeRankingData._normalRankingData._MGroupID.value ;

                        // Without a group, both group fetches are skipped and the chain goes
                        // straight to event ranking.
                        if (request.MGroupID == Defines.InvalidID)
                        {
                            //ランク無しのプレイヤーと、結果表示のプレイヤー
                            this._receiveState = ReceiveState.RankingEventTopSet;
                        }
                        else
                        {
                            GameNetworkRequestSet.GetNormalRanking(ResponseGetNormalRankingCallback, request,
                                Game.GameNetworkManager.ConnectingWindowType.Mask, null);
                            this._receiveState++;
                        }
                    }
                    break;

				case ReceiveState.RankingGroupLastResultSet:
					{
						// Result-group mode ends the chain here and skips event data. Returning
						// true without reaching End is enough for Update to move on.
						if( rankingInfo.mode == MenuData.RankingInfo.Mode.ResultGroup )
						{
							return true;
						}
						
						// 結果計算用のデータを送り、最後に確定したいグループのデータを送る
                        //ランキングの結果を表示
                        if (this._normalRankingResult._MGroupID.value != Defines.InvalidID)
                        {
                            // When a finished group exists, its ranking is loaded again so the
                            // local player's results can be computed for the group result window.
                            Network.NetworkCommand.RequestUserRankingNormal request = new Network.NetworkCommand.RequestUserRankingNormal();
                            request.MGroupID = this._normalRankingResult._MGroupID.value;
                            GameNetworkRequestSet.GetNormalRanking(ResponseGetNormalRankingForResultCallback, request,
                                Game.GameNetworkManager.ConnectingWindowType.Mask, null);
                            this._receiveState++;
                        }
                        else
                        {
                            //ランク無しのプレイヤーと、結果表示のプレイヤー
                            this._receiveState = ReceiveState.RankingEventTopSet;
                        }
					}
					break;

                case ReceiveState.RankingEventTopSet:
                    {
                        Network.NetworkCommand.RequestUserRankingEvent request = new Network.NetworkCommand.RequestUserRankingEvent();

                        // Requests the top rows, indexes 0 through min(entries, 100) - 1. Example:
                        // 30 entries ask for 0 to 29, and 0 entries give -1, which is raised to 0.
                        int numRankingDatas = 0;
                        int recvDataCount = 100; // とりあえず１００件程もらえる計算なのでハードコーディング

                        if (rankingInfo.mode == MenuData.RankingInfo.Mode.Normal)
                        {
                            request.eventID = this._activeRankingData._eventRankingData._eventID.value;
                            numRankingDatas = this._activeRankingData._eventRankingData._entryNum.value;
                        }
                        else
                        {
                            request.eventID = this._eventRankingResult._eventID.value;
                            numRankingDatas = this._eventRankingResult._entryNum.value;
                        }

                        // Without an event the chain ends here, and the event lists stay empty.
                        if (request.eventID == Defines.InvalidID)
                        {
                            return true;
                        }

                        //ランキングの結果を表示
                        request.minRankIndex = 0;
                        request.maxRankIndex = (numRankingDatas < recvDataCount ? numRankingDatas : recvDataCount) - 1;

                        if (request.maxRankIndex < 0)
                        {
                            request.maxRankIndex = 0;
                        }

                        GameNetworkRequestSet.GetEventRanking(ResponseGetEventRankingTopCallback, request,
                            Game.GameNetworkManager.ConnectingWindowType.Mask, null);
                        this._receiveState++;
                    }

                    break;

                case ReceiveState.RankingEventAroundSet:
                    {
                        Network.NetworkCommand.RequestUserRankingEvent request = new Network.NetworkCommand.RequestUserRankingEvent();

                        int numRankingDatas = 0;
                        int recvDataCount = 100; // とりあえず１００件程もらえる計算なのでハードコーディング

                        if (rankingInfo.mode == MenuData.RankingInfo.Mode.Normal)
                        {
                            request.eventID = this._activeRankingData._eventRankingData._eventID.value;
                            // Requests up to 200 rows around the player, starting 100 above the
                            // player's rank index. Example: index 250 with 300 entries gives 150
                            // to 349, capped at 299. Index 40 with enough entries gives 0 to 199.
                            request.minRankIndex = this._activeRankingData._eventRankingData._rankIndex.value - recvDataCount;
                            numRankingDatas = this._activeRankingData._eventRankingData._entryNum.value;
                        }
                        else
                        {
                            request.eventID = this._eventRankingResult._eventID.value;
                            request.minRankIndex = this._eventRankingResult._rankIndex.value - recvDataCount;
                            numRankingDatas = this._eventRankingResult._entryNum.value;
                        }

                        // Without an event the chain ends here, before any around request.
                        if (request.eventID == Defines.InvalidID)
                        {
                            return true;
                        }

                        if (request.minRankIndex < 0)
                        {
                            request.minRankIndex = 0;
                        }
                        request.maxRankIndex = request.minRankIndex + recvDataCount * 2 - 1;
                        if (request.maxRankIndex >= numRankingDatas)
                        {
                            request.maxRankIndex = numRankingDatas - 1;
                        }
                        if (request.maxRankIndex < 0)
                        {
                            request.maxRankIndex = 0;
                        }

                        GameNetworkRequestSet.GetEventRanking(ResponseGetEventRankingAroundCallback, request,
                            Game.GameNetworkManager.ConnectingWindowType.Mask, null);

                        this._receiveState++;
                    }

                    break;

                case ReceiveState.EventListSet:
                    {
                        Network.NetworkCommand.RequestUserEventList request = new Network.NetworkCommand.RequestUserEventList();
                        // Builds the event list response locally instead of receiving it. The
                        // response has one entry whose point is EventData.GetPointRankingTopOnly
                        // for the chosen event, and it is passed straight to the callback.
                        request.eventID = new uint[1];
                        if (rankingInfo.mode == MenuData.RankingInfo.Mode.Normal)
                        {
                            request.eventID[0] = this._activeRankingData._eventRankingData._eventID.value;
                        }
                        else
                        {
                            request.eventID[0] = this._eventRankingResult._eventID.value;
                        }

                        // Moves to EventListWait before the direct callback raises
                        // _bReceiveSuccess, so the next call advances to End.
                        this._receiveState++;
					Game.GameNetworkCommand.ResponseUserEventList pseudoPacket = new Game.GameNetworkCommand.ResponseUserEventList();
					pseudoPacket._eventDatas = new Game.GameNetworkCommand.ResponseUserEventListEventData[1]{ new Game.GameNetworkCommand.ResponseUserEventListEventData() };
					pseudoPacket._eventDatas[0]._point.value = EventData.GetPointRankingTopOnly(request.eventID[0]);
					this.ResponseGetEventDataCallback(pseudoPacket);
                        
					}

                    break;

            case ReceiveState.AreaListWait:
                case ReceiveState.MyProfileWait:
                case ReceiveState.FollowListWait:
                case ReceiveState.RankingGroupResultWait:
                case ReceiveState.RankingEventResultWait:
                case ReceiveState.RankingInfoWait:
                case ReceiveState.RankingGroupWait:
				case ReceiveState.RankingGroupLastResultWait:
                case ReceiveState.RankingEventTopWait:
                case ReceiveState.RankingEventAroundWait:
                case ReceiveState.EventListWait:

                    // A Wait step consumes the flag, so the next Set starts with it cleared. A
                    // callback that never fires leaves the chain waiting.
                    if ( this._bReceiveSuccess )
                    {
                        this._receiveState++;
                        this._bReceiveSuccess = false;
                    }
                    
                    break;

                // End keeps returning true on every later call.
                case ReceiveState.End:

                    return true;
            }



            return false;

        }



        private void AdvancedTutorialStepReaction(int mode, int step)
        {
            // Tutorial step callback, which only logs the step.
            Evlalin.Debug.Log("Step=" + step);
        }

        // 単純バナー：テクスチャセット
        private void SetBannerTexture(UIAtlas atlas, uint bannerID)
        {
            // Applies the banner atlas and its ranking sprite, and sets that sprite as the
            // button's normal sprite so the button keeps showing it in its normal state.
            this._spriteBanner.atlas = atlas;
            this._spriteBanner.spriteName = BannerBasicTextureLoader.GetSpriteNameRanking(bannerID);

            UIButton btn = this._spriteBanner.gameObject.GetComponent<UIButton>();
            btn.normalSprite = this._spriteBanner.spriteName;
        }

        // 自分のプロフィールの取得
        public void ResponseGetProfileDataCallback( Game.GameNetworkCommand.ResponseUserProfile profileData)
        {
            // Stored for building the local player's row in the group ranking callbacks.
            this._profileData = profileData;

            this._bReceiveSuccess = true;

        }

        // 自分のグループランキングの取得
        public void ResponseGetRankingDataCallback( Game.GameNetworkCommand.ResponseUserRankingList rankingData)
        {
            // Stores the summary and copies the group's target dungeon into MenuData.
            // SceneEntryInfo.Initialize later carries that value across its reset.
            this._activeRankingData = rankingData;
            this._bReceiveSuccess = true;

            // チャレンジダンジョンIDの更新
            if(this._activeRankingData != null)
            {
                MenuData.RankingInfo rankingInfo = MenuData.GetRankingInfo();
                rankingInfo.SetGroupRankingTargetDungeonID(this._activeRankingData._normalRankingData._targetDungeonID.value);
                MenuData.SetRankingInfo(rankingInfo);
            }
        }

        // 週単位の情報の取得
        public void ResponseGetNormalRankingCallback( Game.GameNetworkCommand.ResponseUserRankingNormal normalRanking )
        {
            // Registers rows in a fixed order: the local player first, then group members, then
            // followers, each taking the next free pooled row of its kind. _profileData,
            // _followList and _activeRankingData must already be set.
            uint groupID = this._activeRankingData._normalRankingData._MGroupID.value;
                
            // Saves when the backup reports a change for this group.
            if (BackupData.rankingInfo.SetNowGroupRanking(groupID, normalRanking))
            {
                BackupData.rankingInfo.Save();
            }


            // 特殊な事情: プレイヤー数が0の場合は、フォロワーを持っているだけで
            //             ランキングのデータがない可能性が存在する
            if (normalRanking._playerDatas.Length == 0)
            {
                // With no player rows nothing is registered, and the reward and period fields are
                // left unset, so the group view shows the building placeholder.
                this._bReceiveSuccess = true;
                return;
            }

            //値の算出
            this.EntryRankingObj(new LocalInfo(normalRanking._myData, this._profileData),false);

            for (int i = 0; i < normalRanking._playerDatas.Length; i++)
            {
                if (normalRanking._playerDatas[i]._groupFlag)
                {
                    this.EntryRankingObj(new LocalInfo(normalRanking._playerDatas[i], this._followList), false);
                }
            }
            for (int i = 0; i < normalRanking._playerDatas.Length; i++)
            {
                if (!normalRanking._playerDatas[i]._groupFlag)
                {
                    this.EntryRankingObj(new LocalInfo(normalRanking._playerDatas[i], this._followList), true);
                }
            }
            
            // 情報を取得すれば報酬情報もセット
            _groupReward.Initialize(normalRanking);

            //ランキング開始、終了予定時刻取得
            this._normalRankingbeginTime = normalRanking._beginDateTime;
            this._normalRankingEndTime = normalRanking._endDateTime;


            // バッジを消灯
            if (BackupData.rankingInfo.IsGroupSwitchingBadge())
            {
                // Clears the group switching badge once seen, then refreshes the root menu's
                // ranking badge.
                BackupData.rankingInfo.SetGroupSwitchingBadge(false);
                BackupData.rankingInfo.Save();
            }
            // HomeSceneの歯車削除
            RootMenu.GetInstance().SetupRankingBadge();

            this._bReceiveSuccess = true;
        }

		public void ResponseGetNormalRankingResultCallback( Game.GameNetworkCommand.ResponseUserRankingNormalResult normalRankingResult )
		{
			// 次週が決定している場合は、報酬リクエストで当面の結果を送信する為、ここではデータの保存だけする
			this._normalRankingResult = normalRankingResult;

			// Only stored here. The finished group's ID later decides in ReceiveMessage whether
			// its results are fetched.
			this._bReceiveSuccess = true;
		}

		public void ResponseGetEventRankingResultCallback( Game.GameNetworkCommand.ResponseUserRankingEventResult eventRankingResult )
		{
			// Stored for the event result check in SceneEntryInfo and for result-event mode.
			this._eventRankingResult = eventRankingResult;

			this._bReceiveSuccess = true;
		}

        /// <summary>
        /// Computes the local player's final rank in each category among themselves and group
        /// members, with followers excluded. It then fills the result window arguments with score
        /// and reward. Equal scores share a rank, as in the live list.
        /// </summary>
        public void ResponseGetNormalRankingForResultCallback(Game.GameNetworkCommand.ResponseUserRankingNormal normalRanking)
        {
			List<LocalInfo> objInfoList = new List<LocalInfo>();

            //先にユーザーデータを生成
            objInfoList.Add(new LocalInfo(normalRanking._myData, this._profileData));

			for( int i = 0; i < normalRanking._playerDatas.Length; ++i)
			{
				if( normalRanking._playerDatas[i]._groupFlag )
				{
					objInfoList.Add(new LocalInfo(normalRanking._playerDatas[i], this._followList));
				}
			}

			for( int i = 0; i < this._normalResultData._ranks.Length; ++i)
			{
				int index = i;
				// _sortType must be set before Sort, because RankingResultListSortFunc reads it
				// instead of taking a parameter.
				this._normalResultData._sortType = (ScoreType)index;

				objInfoList.Sort(RankingResultListSortFunc);

				// Competition ranking: scores 50, 40, 40, 10 give ranks 0, 1, 1, 3.
				int ranking = 0;
				int nowDispNum = 0;
				int nowScore = int.MaxValue;
				for(int j = 0; j < objInfoList.Count; ++j)
				{
					if (nowScore != objInfoList[j].scores[index] )
					{
						ranking = nowDispNum;
						nowScore = objInfoList[j].scores[index];
					}

					++nowDispNum;

					// 順位を登録
					objInfoList[j].ranks[index] = ranking;
				}
				
				for( int j = 0; j < objInfoList.Count; ++j)
				{
					if (objInfoList[j].playerType == PlayerType.You)
					{
						this._normalResultData._ranks[i] = objInfoList[j].ranks[index];
					}
				}
			}



            this._normalResultData._groupReward.Initialize(normalRanking);


			const int luckyRank = 6;

			// 結果表示用の情報を登録する
			for( int index = 0; index < this._normalResultData._arg.Length; ++index)
			{
				int rank = this._normalResultData._ranks[index];

				// _rank is 1-based for the window.
				this._normalResultData._arg[index]._rank = rank + 1;

				switch(index)
				{
				case 0:
					this._normalResultData._arg[index]._score = normalRanking._myData._shareFoodPopularity.value;
					break;

				case 1:
					this._normalResultData._arg[index]._score = normalRanking._myData._challengeDungeonClearFloor.value;
					break;

				case 2:
					this._normalResultData._arg[index]._score = normalRanking._myData._getIngredientNum.value;
					break;
				}


				// Ranks 0 to 4 get the reward at their own index. Otherwise only the rank matching
				// the server's 1-based lucky order gets the sixth reward entry and the lucky flag.
				// Example: 0-based rank 7 with lucky order 8 is lucky. Other ranks leave gold and
				// reward ID untouched.
				this._normalResultData._arg[index]._bLuckyBonus = false;
				
				// ラッキーボーナス配布について
				if( rank < luckyRank - 1)
				{
					this._normalResultData._arg[index]._gold   = this._normalResultData._groupReward._goldRewords[index][0 + rank];
					this._normalResultData._arg[index]._rewardID = this._normalResultData._groupReward._itemRewords[index][0 + rank];
				}
				else if( (rank + 1) == this._normalRankingResult._luckyOrder.value )
				{
					this._normalResultData._arg[index]._gold   = this._normalResultData._groupReward._goldRewords[index][luckyRank-1];
					this._normalResultData._arg[index]._rewardID = this._normalResultData._groupReward._itemRewords[index][luckyRank-1];

					this._normalResultData._arg[index]._bLuckyBonus = true;
				}
			}
            
			// The finished ranking period is shown in the group result window.
			this._normalResultData._beginTime = normalRanking._beginDateTime;
			this._normalResultData._endTime = normalRanking._endDateTime;
            this._normalResultData._bActive = true;

            this._bReceiveSuccess = true;
        }


        // フォロワーランキング
        public void ResponseGetFollowListCallback( Game.GameNetworkCommand.ResponseUserFollowList followList)
        {
            this._followList = followList;

            this._bReceiveSuccess = true;

        }

        // イベントランキング「あなたのランキング」一番目
        public void ResponseGetEventRankingTopCallback(Game.GameNetworkCommand.ResponseUserRankingEvent eventRanking)
        {
            // Rebuilt from scratch on each response, in server order.
            this._rankingEventListDataTop.Clear();

            for (int idx = 0; idx < eventRanking._playerDatas.Length; ++idx)
            {
                this._rankingEventListDataTop.Add(new LocalInfo(eventRanking._playerDatas[idx], this._followList));
            }
            
            this._bReceiveSuccess = true;

        }

        // イベントランキング「あなたのランキング」自分を中心とした周辺ランキング
        public void ResponseGetEventRankingAroundCallback(Game.GameNetworkCommand.ResponseUserRankingEvent eventRanking)
        {
            this._rankingEventListDataAround.Clear();

            // The around list also supplies the event update time, the player's row offset for
            // centring, and eventRankingNum. If the player is absent, the offset keeps its earlier
            // value.
            this._eventRankingUpdateTime = eventRanking._updateDateTime;

            for (int idx = 0; idx < eventRanking._playerDatas.Length; ++idx)
            {
                this._rankingEventListDataAround.Add(new LocalInfo(eventRanking._playerDatas[idx], this._followList));
                if(eventRanking._playerDatas[idx]._playerID.value == BackupData.userInfo.GetPlayerID())
                {
                    this.eventRankingPlayerOfs = idx;
                }
            }

            this._bReceiveSuccess = true;
            
            this.eventRankingNum = eventRanking._playerDatas.Length;
        }

        private void ResponseGetEventDataCallback( Game.GameNetworkCommand.ResponseUserEventList eventList )
        {
            // Called directly from ReceiveMessage with the locally built list.
            this._eventList = eventList;
            this._bReceiveSuccess = true;
        }

        /// <summary>
        /// Binds one LocalInfo to the first pooled row of the wanted kind that has no info yet, and
        /// adds that row to all three score lists. More entries than pooled rows of that kind trip
        /// the assertion.
        /// </summary>
        private void EntryRankingObj( LocalInfo info,bool isFollowType )
        {
            RankingObject rankingObjectSet = null;

            if (isFollowType)
            {
                // フォロワー枠
                rankingObjectSet = this._rankingInfoContents.Find(r => { return r.isFollow == true && r.objInfo.info == null; });
            }
            else
            {
                // 仲間枠
                rankingObjectSet = this._rankingInfoContents.Find(r => { return r.isFollow == false && r.objInfo.info == null; });
            }
            Evlalin.Debug.Assert(rankingObjectSet != null);
            

            rankingObjectSet.objInfo.DummySetInfo(info);

            for( int i=0; i < _scoreInfos.Length; ++i )
            {
                _scoreInfos[i].Add( new ScoreInfo( rankingObjectSet.objInfo.info.scores[i], rankingObjectSet.objInfo, rankingObjectSet ) );
            }
        }

		/// <summary>
		/// Registered with the root menu in Start for its down button. In a result mode it marks
		/// that result as opened, which turns off the result window's opening sound on the next
		/// entry.
		/// </summary>
		private IEnumerator RootMenuDownButtonCoroutine()
		{
            MenuData.RankingInfo info = MenuData.GetRankingInfo();

			switch(this._entryInfo._mode)
			{
			case MenuData.RankingInfo.Mode.Normal:
				break;

			case MenuData.RankingInfo.Mode.ResultGroup:
                info.bOpenGroupResult = true;
				break;

			case MenuData.RankingInfo.Mode.ResultEvent:
                info.bOpenEventResult = true;
				break;
			}

			MenuData.SetRankingInfo(info);

			yield break;
		}

		/// <summary>
		/// Orders by the _sortType score descending, then character level descending, then player
		/// ID descending. It returns 0 only for the same player ID.
		/// </summary>
		private int RankingResultListSortFunc(LocalInfo a, LocalInfo b)
		{
			int sortIndex = (int)this._normalResultData._sortType;

			// b - a gives descending order: a at 40 and b at 50 return 10, which places b first.
			int diff = b.scores[sortIndex] - a.scores[sortIndex];

			if (diff != 0)
			{
				return diff;
			}

			if( b.charaLevel != a.charaLevel)
			{
				return b.charaLevel - a.charaLevel;
			}

			if ( a.playerID == b.playerID ) return 0;
			return (b.playerID > a.playerID) ? 1 : -1;
		}


		/// <summary>
		/// Maps a SuffixType value to a text number by its position in the table. Only values 0 to
		/// 8 index the table.
		/// </summary>
		public static uint SuffixTypeToProgramTextNo( SuffixType type )
        {
			uint[] tableNo = new uint[]
			{ 
				3, // 料理人
				1, // お客
				0, // 美食家
				4, // シェフ
				7, // お得意様
				5, // ビストロ
				6, // セレブ
				8, // グルメ
				9, // 達人
			};

			return tableNo[(int)type];
        }
	}
}
