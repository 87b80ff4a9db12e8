/*
 * Runs the dungeon stage select screen for one area. It fetches the area list, then the player
 * profile in challenge areas, then the area's dungeon list. It builds one list button per dungeon
 * and lets the player pick one, which leads to member select, straight into play for trial
 * dungeons, or through a key-unlock step for locked daily areas. Awake picks the normal, daily or
 * challenge set of list root, prefab and scroll components and decides tutorial mode; Start sends
 * the first request; Update is a per-frame state machine that waits on flags set by the network,
 * texture and window callbacks. Button and data indices run in opposite directions, so data entry
 * d is shown by the button at sibling position _buttonNum - 1 - d.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Evlalin;
using Game;
using MinoType;
using PlayData;
using Table;

namespace DungeonStageSelectScene
{
    /// <summary>
    /// Scene root for the stage list. All progress is kept in instance fields and advanced from
    /// Update. Several public methods are handed to network requests here as callbacks; the others
    /// are called from outside this class.
    /// </summary>
    public class Root : Game.RootMenuSceneRoot
    {
        /// <summary>
        /// ボタンの数を決めているのは、「またできます」等のリストの数
        /// ※絶対この数を守ってほしい訳ではないので、オーバーしたら33行目の値を変更してください
        /// </summary>
        [NonSerialized]
        public const int notScrollButtonNumNormal = 5;
        /// <summary>
        /// Button count at or below which a daily list is treated as fitting, so drag is disabled
        /// when it fits.
        /// </summary>
        [NonSerialized]
        public const int notScrollButtonNumDaily = 4;
        /// <summary>
        /// Upper bound of the inspector Range on _buttonNum; CreateDungeonData overwrites
        /// _buttonNum at runtime without this limit.
        /// </summary>
        [NonSerialized]
        public const int tmpDungeonNumMax = 99;

        //─────────────────────────────────────────────
        // コンポーネント省略設定用Define
        //─────────────────────────────────────────────
        #region Define
        [NonSerialized]
        private const int disableScrollBarParam = 5;
        #endregion

        //─────────────────────────────────────────────
        // Serialize 宣言
        //─────────────────────────────────────────────
        #region Serialize 宣言
        #region GUI上で設定している変数もどき

        //────────────────────
        // GUIセットアップ
        [HeaderAttribute("●Sceme Property")]
        [Range(1, tmpDungeonNumMax)]
        [SerializeField]
        [TooltipAttribute("ボタンの数（＝ステージ数）チェック用")]
        private int _buttonNum = 1;

        /// <summary>
        /// Set by CreateDungeonData when the top button of a non-event normal area is seen for the
        /// first time; WaitFadeIn then plays the open animation before going to Polling. The first
        /// tutorial forces it false.
        /// </summary>
        [NonSerialized]
        [TooltipAttribute("ダンジョン解放演出を確認する場合はチェックしてください")]
        private bool _enableNewDungeon = false;

        /// <summary>
        /// Awake overwrites whatever the inspector holds, using the saved tutorial progress.
        /// </summary>
        [SerializeField]
        [TooltipAttribute("チュートリアルを確認する場合はチェックを入れてください")]
        private bool _isTutorial = false;
        #endregion

        #region オブジェクト系変数
        /// <summary>
        /// Drives the switch in Update. Several steps advance it with ++, so the member order of
        /// State decides where those steps land.
        /// </summary>
        [HeaderAttribute("●System Property")]
        [SerializeField]
        [TooltipAttribute("シーンステート（確認用なので Boot 以外に変更しないでください）")]
        private State _sceneState;

        /// <summary>
        /// Built in Awake from the selected area; CreateDungeonData replaces an InvalidID with the
        /// first area of AreaTable.
        /// </summary>
        [NonSerialized]
        private DummyChoiceAreaID _areaID;

        /// <summary>
        /// One entry per shown dungeon, in data order; entry d is displayed by button _buttonNum -
        /// 1 - d.
        /// </summary>
        [NonSerialized]
        private DummyDungeonData[] _dungeonDataTbl;

        /// <summary>
        /// Buttons in sibling order, index 0 at the top. Only allocated when CreateDungeonData
        /// receives a valid list.
        /// </summary>
        [NonSerialized]
        private GameObject[] _listButtonTbl;

        [NonSerialized]
        private string _strOriginalListButtonName;

        [HeaderAttribute("●Object Property")]
        [SerializeField]
        [TooltipAttribute("ボタンを複製するためのプレハブ")]
        private GameObject _prefabListButtonNormal;

        [SerializeField]
        [TooltipAttribute("ボタンを複製するためのプレハブ")]
        private GameObject _prefabListButtonDaily;

        [SerializeField]
        [TooltipAttribute("ボタンを複製するためのプレハブ")]
        private GameObject _prefabListButtonChallenge;

        /// <summary>
        /// Chosen in Awake from the normal, daily or challenge prefab; in hard areas its sprite
        /// names are changed before it is copied.
        /// </summary>
        [NonSerialized]
        private GameObject _prefabListButton;

        [SerializeField]
        [TooltipAttribute("チュートリアルコンポーネント")]
        private Tutorial _componentTutorial;

        [SerializeField]
        [TooltipAttribute("")]
        private GameObject _rootScrollListNormal;

        [SerializeField]
        [TooltipAttribute("")]
        private GameObject _rootScrollListDaily;

        [SerializeField]
        [TooltipAttribute("")]
        private GameObject _rootScrollListChallenge;

        [SerializeField]
        [TooltipAttribute("")]
        private UIScrollView _scrollViewNormal;

        [SerializeField]
        [TooltipAttribute("")]
        private UIScrollView _scrollViewDaily;

        [SerializeField]
        [TooltipAttribute("")]
        private UIScrollView _scrollViewChallenge;

        [SerializeField]
        [TooltipAttribute("")]
        private UIScrollBar _componentScrollBarNormal;

        [SerializeField]
        [TooltipAttribute("")]
        private UIScrollBar _componentScrollBarDaily;

        [SerializeField]
        [TooltipAttribute("")]
        private UIScrollBar _componentScrollBarChallenge;

        /// <summary>
        /// The active list root, scroll view and scrollbar are chosen in Awake by area type; code
        /// after Awake only uses these three and not the per-type fields.
        /// </summary>
        [NonSerialized]
        private GameObject _listRoot;

        [NonSerialized]
        private UIScrollView _scrollView;

        [NonSerialized]
        private UIScrollBar _componentScrollBar;

        [SerializeField]
        [TooltipAttribute("リストの親オブジェクト")]
        private GameObject _listRootNormal;

        [SerializeField]
        [TooltipAttribute("リストの親オブジェクト")]
        private GameObject _listRootDaily;

        [SerializeField]
        [TooltipAttribute("リストの親オブジェクト")]
        private GameObject _listRootChallenge;

        [SerializeField]
        [TooltipAttribute("ダンジョン名ラベル")]
        private UILabel _labelDungeonNumTitle;

        [SerializeField]
        [TooltipAttribute("開放済みのダンジョン数区切りスラッシュラベル")]
        private UILabel _labelDungeonNumSlash;

        [SerializeField]
        [TooltipAttribute("開放済みのダンジョン数ラベル")]
        private UILabel _labelDungeonNum;

        [SerializeField]
        [TooltipAttribute("エリア内のダンジョンの最大数ラベル")]
        private UILabel _labelDungeonNumMax;

        /// <summary>
        /// Taken from _listRoot in CreateDungeonData, enabled at its end and repositioned again in
        /// Boot.
        /// </summary>
        [NonSerialized]
        private UIGrid _componentUIGrid;

        [SerializeField]
        [TooltipAttribute("入力制御用カメラ")]
        private UICamera _componentUICamera;

        [SerializeField]
        [TooltipAttribute("背景スプライト")]
        private UISprite _spriteBackGround;

        /// <summary>
        /// Fetched over at least two Boot frames: first the root menu object, then its Root
        /// component.
        /// </summary>
        [NonSerialized]
        private GameObject _objUiRootMenu;

        [NonSerialized]
        private RootMenuAddtiveScene.Root _componentRootMenu;

        /// <summary>
        /// Becomes true from LoadComplateBackGroundCallback in normal areas, or at once in daily
        /// and challenge areas whose background Awake already set; Boot and Error_WaitLoadBG wait
        /// for it.
        /// </summary>
        [NonSerialized]
        private bool _flagComplateLoadBG = false;

        /// <summary>
        /// True when AreaTable reports the area as Hard; it switches label colors and button
        /// sprites in CreateDungeonData.
        /// </summary>
        [NonSerialized]
        private bool _isModeHard = false;

        /// <summary>
        /// Built in the GetAreaList state and reused unchanged by the GetUserProfile state.
        /// </summary>
        [NonSerialized]
        private Network.NetworkCommand.RequestUserDungeonList _networkDungeonList;

        [NonSerialized]
        private Game.GameNetworkCommand.ResponseUserDungeonList _networkDungeonListData;

        /// <summary>
        /// Set by GetDungeonDataCallback on a bad response; it leads the scene through
        /// Error_WaitLoadBG and back to area select.
        /// </summary>
        [NonSerialized]
        private bool _isGetDungeonListError = false;

        /// <summary>
        /// Set in Awake only when an opened event owns the current area; _eventID and _bridgeInfoID
        /// then belong to that event.
        /// </summary>
        [NonSerialized]
        private bool _isEventArea = false;

        [NonSerialized]
        private uint _eventID = 0;

        /// <summary>
        /// Looked up in Awake from the banner table, for the event area or for the daily banner;
        /// passed to the notice window.
        /// </summary>
        [NonSerialized]
        private int _bridgeInfoID = 0;

        [SerializeField]
        [TooltipAttribute("お知らせボタン")]
        private UIButton _buttonInfo;

        [SerializeField]
        [TooltipAttribute("お知らせボタンコライダー")]
        private BoxCollider _colliderButtonInfo;

        [SerializeField]
        [TooltipAttribute("プロローグボタン")]
        private UIButton _buttonPrologue;

        [SerializeField]
        [TooltipAttribute("ウィンドウマネージャ")]
        private Evlalin.WindowManager _windowManager;

        [SerializeField]
        [TooltipAttribute("食材アイコン")]
        private GameObject _iconIngredient;

        [SerializeField]
        [TooltipAttribute("デイリーダンジョンバナー")]
        private UISprite _spriteBannerDailyDungeon;

        [TooltipAttribute("デイリーダンジョンで使用するカギ所持数")]
        [SerializeField]
        private UILabel _labelHaveKeyNum;

        [SerializeField]
        [TooltipAttribute("")]
        private UIAtlas _atlasDailyBg;

        [SerializeField]
        [TooltipAttribute("")]
        private UIAtlas _atlasChallengeBg;

        [SerializeField]
        [TooltipAttribute("")]
        private ProgramText _programText;

        [SerializeField]
        [TooltipAttribute("")]
        private UIDragScrollView _uiDragScrollView;

        [SerializeField]
        [TooltipAttribute("")]
        private BoxCollider _buttonBannerDailyDungeon;

        [TooltipAttribute("デイリーダンジョンで使用するカギ所持数")]
        [SerializeField]
        private GameObject _objectCampaignChallengeDungeon;

        [SerializeField]
        [TooltipAttribute("")]
        private UISprite _spriteCollaboArea2;

        [SerializeField]
        [TooltipAttribute("")]
        private UISprite _spriteCollaboArea4;

        // 通信終了待ち
        [NonSerialized]
        private bool _isGetAreaList = false;

        [NonSerialized]
        private bool _isGetUserProfile = false;

        /// <summary>
        /// Set in Awake for OnceDay and Challenge area types respectively; at most one of the two
        /// is true.
        /// </summary>
        [NonSerialized]
        private bool _isDailyDungeon = false;

        [NonSerialized]
        private bool _isChallengeDungeon = false;
        #endregion

        /// <summary>
        /// Keyed by seven daily area IDs. Awake indexes it with the current area ID for OnceDay
        /// areas, so an ID not listed here throws KeyNotFoundException there.
        /// </summary>
        [NonSerialized]
        private static Dictionary<uint, string> DictionaryNameDailyBanner = new Dictionary<uint, string>()
        {
            { Table.ConvertID.ToValue("ARA60001"), "dungeon_stage_select_banner_sunday" },
            { Table.ConvertID.ToValue("ARA60002"), "dungeon_stage_select_banner_monday" },
            { Table.ConvertID.ToValue("ARA60003"), "dungeon_stage_select_banner_tuesday" },
            { Table.ConvertID.ToValue("ARA60004"), "dungeon_stage_select_banner_wednesday" },
            { Table.ConvertID.ToValue("ARA60005"), "dungeon_stage_select_banner_thursday" },
            { Table.ConvertID.ToValue("ARA60006"), "dungeon_stage_select_banner_friday" },
            { Table.ConvertID.ToValue("ARA60007"), "dungeon_stage_select_banner_saturday" },
        };

        #region シーン固有変数

        /// <summary>
        /// Data index, not button index, of the last pressed dungeon button.
        /// </summary>
        [NonSerialized]
        private int _selectButtonIndex = 0;

        /// <summary>
        /// True by default; Awake sets it false for the second tutorial. Together with _isTutorial
        /// it means the single-button first tutorial.
        /// </summary>
        [NonSerialized]
        private bool _isFirstTutorial = true;
        #endregion

        #region その他オブジェクト代入変数

        /// <summary>
        /// Kept for the trial start callback, which writes it to the backup data.
        /// </summary>
        [NonSerialized]
        private uint _selectDungeonID = Defines.InvalidID;

        /// <summary>
        /// Which window this scene opened last; CloseWindowCallback acts only on Common and UseKey.
        /// Max means none.
        /// </summary>
        [NonSerialized]
        private WindowType _windowType = WindowType.Max;
        #endregion

        #region シーンで使用するデータ群

        /// <summary>
        /// Awake uses this banner ID to look up the bridge notice shown by the daily banner.
        /// </summary>
        [NonSerialized]
        private readonly uint BannerIDForDailyDungeon = Table.ConvertID.ToValue("BNR60000");

        /// <summary>
        /// Set by a successful unlock response and cleared by Update's DailyWait case once the
        /// animations end.
        /// </summary>
        [NonSerialized]
        private bool _isComplateSendUnlockKey = false;

        /// <summary>
        /// Fetched only in challenge areas, before the dungeon list is requested;
        /// CreateDungeonData's challenge branch reads reach floors from it.
        /// </summary>
        [NonSerialized]
        private Game.GameNetworkCommand.ResponseUserPlayer _userData;

        #endregion

        #endregion

        #region 内部型

        /// <summary>
        /// Window kinds tracked in _windowType; Max stands for no window.
        /// </summary>
        private enum WindowType
        {
            EventDetail,
            ObtainIngredient,
            DungeonClearReward,
            Common,
            UseKey,
            DungeonChallengeArrivalReward,
            Max
        }

        /// <summary>
        /// Order matters: ++ moves LoadTutorial to Boot, PlayAnimeNewStart through PlayAnimeNewEnd
        /// to Polling, SelectComplateStart through SelectComplateEnd, DataSendWait to DataSendEnd
        /// and DataSendEnd to TrialWait.
        /// </summary>
        private enum State
        {
            GetAreaList,      // エリア解放情報受信待ち
            GetUserProfile,

            #region 旧コード

            DataReceiveStart,   // 為替受信開始待ち
            DataReceiveWait,    // 為替受信中
            DataReceiveEnd,     // 為替受信終了待ち

            #endregion

            #region 旧コード
            LoadTutorial,       // チュートリアルシーンロード待ち
            #endregion

            Boot,               // 画面表示開始

            #region 旧コード

            /// <summary>
            /// Entered when the dungeon list was invalid; waits only for the background, then fades
            /// in so WaitFadeIn can leave for area select.
            /// </summary>
            Error_WaitLoadBG,

            #endregion

            WaitFadeIn,

            #region 旧コード

            PlayAnimeNewStart,
            PlayAnimeNewWait,
            PlayAnimeNewEnd,
            #endregion

            Polling,            // ポーリング

            #region 旧コード

            SelectComplateStart,// 操作完了（ディレイ回し）
            SelectComplateWait,
            SelectComplateEnd,

            DataSendStart,      // 達コード送信開始始待ち
            DataSendWait,       // 達コード送信中
            DataSendEnd,

            TrialWait,          // トライアル時通信待ち

            #endregion

            DailyWait,          // デイリー時通信待ち

            #region 旧コード

            /// <summary>
            /// Parked here after a scene change back to area select is requested; Update has no
            /// case for it, so nothing more runs.
            /// </summary>
            Error_ChangeScene,

            #endregion

            Wait_CloseInfo,     // 詳細ウィンドウが開いている

            End,                // 終了
        }

        #endregion

        #region コールバック関数
        /// <summary>
        /// Reacts to a button index according to _windowType. For the common message window,
        /// indices 2 and 3 return to Polling. For the daily key window, 0 starts the unlock request
        /// and 1 or 2 return to Polling. Any other type or index leaves the state as is, and
        /// Update's Wait_CloseInfo case returns to Polling once the window closes.
        /// </summary>
        public void CloseWindowCallback(int buttonIndex)
        {
            switch (_windowType)
            {
                case WindowType.Common:
                    if (buttonIndex == 2 || buttonIndex == 3)
                    {
                        _windowType = WindowType.Max;
                        _sceneState = State.Polling;
                    }
                    break;

                case WindowType.UseKey:
                    //　はじまるボタンが押された
                    if (buttonIndex == 0)
                    {
                        // Buttons and the banner collider are disabled before the request.
                        // DailyWait keeps Wait_CloseInfo from switching to Polling when the key
                        // window closes.
                        LockButtonIngredientAndReward();
                        _sceneState = State.DailyWait;

                        // The request carries the locally held key count and the current week
                        // type; the answer arrives in ResponseUnlockOnceDayDungeonCallback.
                        var request = new Network.NetworkCommand.RequestUserOncedayDungeonUnlock();
                        request.keyCount = PlayData.MenuData.userPropertyInfo.GetOnceDayDungeonKey();
                        request.weekType = (int)GameNetworkManager.GetNowWeekType();
                        Game.GameNetworkRequestSet.UnlockOnceDayDungeon(ResponseUnlockOnceDayDungeonCallback, request, Game.GameNetworkManager.ConnectingWindowType.Mask);
                    }
                    //　やめるボタンが押された
                    else if (buttonIndex == 1 || buttonIndex == 2)
                    {
                        _windowType = WindowType.Max;
                        _sceneState = State.Polling;
                    }
                    break;
            }
        }

        /// <summary>
        /// Plays the unlock animation on every list button that has a ListButtonInfo, skipping null
        /// entries, then plays the unlock sound once. IsComplatePlayAnimeUnlockKey polls the same
        /// buttons to learn when all have finished.
        /// </summary>
        public void PlayAnimeUnlockKey()
        {
            for (int i = 0; i < _listButtonTbl.Length; i++)
            {
                if (_listButtonTbl[i] == null)
                {
                    continue;
                }

                ListButtonInfo info = _listButtonTbl[i].GetComponent<ListButtonInfo>();
                if (info == null)
                {
                    continue;
                }

                info._animator.Play("Dungeon_List_UnLock");
            }

            Evlalin.SoundManager.PlaySE("SE_TOWN_DUNGEONSELECT_KEY_UNLOCK");
        }

        /// <summary>
        /// Returns false while any button's current layer-0 animation has a normalized time below
        /// 1. Buttons without ListButtonInfo are ignored, so a table with none returns true.
        /// </summary>
        public bool IsComplatePlayAnimeUnlockKey()
        {
            for (int i = 0; i < _listButtonTbl.Length; i++)
            {
                if (_listButtonTbl[i] == null)
                {
                    continue;
                }

                ListButtonInfo info = _listButtonTbl[i].GetComponent<ListButtonInfo>();
                if (info == null)
                {
                    continue;
                }

                if (info._animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// On success mirrors the server change locally: one key fewer (3 becomes 2 and the label
        /// shows 2), the area's daily play lock cleared, the dungeon badge refreshed, then the
        /// unlock animation starts. On failure the scene goes back to area select and parks in
        /// Error_ChangeScene.
        /// </summary>
        public void ResponseUnlockOnceDayDungeonCallback(bool success)
        {
            if (success)
            {
                PlayData.MenuData.userPropertyInfo.SetOnceDayDungeonKey(PlayData.MenuData.userPropertyInfo.GetOnceDayDungeonKey() - 1);
                _labelHaveKeyNum.text = PlayData.MenuData.userPropertyInfo.GetOnceDayDungeonKey().ToString();
                var info = PlayData.MenuData.GetSelectAreaDungeon();
                info.SetOncedayDungeonPlay(false);
                PlayData.MenuData.SetSelectAreaDungeonInfo(info);
                Game.RootMenu.GetInstance().SetupDungeonBadge();
                // Input returns here, but the list buttons stay disabled until UnlockDailyMask
                // runs from DailyWait.
                SetEnableControl(true);
                PlayAnimeUnlockKey();

                _isComplateSendUnlockKey = true;

                _sceneState = State.DailyWait;
            }
            else
            {
                ChangeSceneDungeonAreaSelect();
                _sceneState = State.Error_ChangeScene;
            }
        }

        /// <summary>
        /// ダンジョンスタート到達時
        /// </summary>
        public void ResponseStartedDungeonTrialCallback(bool success)
        {
            // On success, writes the start of the trial run to the backup data and saves it before
            // switching to the play scene. It stores the area, the dungeon, the floor of the
            // dungeon's first hierarchy, the event ID (0 outside event areas) and each mission
            // flag. On failure nothing happens here and the scene stays in TrialWait, which Update
            // leaves idle.
            if (success)
            {
                var areaID = _areaID._uniqueID;
                var dungeonID = _selectDungeonID;
                var hierarchyID = Table.DungeonTable.GetHierarchyID(dungeonID, 0);
                var floorID = Table.HierarchyTable.GetFloorID(hierarchyID, 0);
                var eventID = _eventID;

                Evlalin.Debug.Log(string.Format("[{0}][{1}][{2}][{3}][{4}]", areaID, dungeonID, hierarchyID, floorID, eventID));

                Backup.BackupData.dungeonProcessInfo.floorInfo.SetAreaID(areaID);
                Backup.BackupData.dungeonProcessInfo.floorInfo.SetDungeonID(dungeonID);
                // Stores 0; hierarchyID above only serves to look up floorID and for the log.
                Backup.BackupData.dungeonProcessInfo.floorInfo.SetHierarchyID(0);
                Backup.BackupData.dungeonProcessInfo.floorInfo.SetFloorID(floorID);
                Backup.BackupData.dungeonProcessInfo.floorInfo.SetEventID(eventID);

                // Reads the flags that CommonProcessReleaseDungeonButton stores into
                // PlayData.DungeonData right after the DungeonStart request is sent, one per
                // mission up to Defines.DungeonMissionNum.
                for (int i = 0; i < Defines.DungeonMissionNum; i++)
                {
                    Backup.BackupData.dungeonProcessInfo.floorInfo.SetMissionClearFlag(i, PlayData.DungeonData.GetMissionClearFlag((uint)i));
                }

                Backup.BackupData.GetUserInfo().Save();

                _sceneState = State.End;
                ChangeSceneDungeonPlay();
            }
        }

        /// <summary>
        /// ダンジョンスタート到達時
        /// </summary>
        public void ResponseStartedDungeonTrialCallbackEnd()
        {
            // Ends the same way as the success path of ResponseStartedDungeonTrialCallback, but
            // saves no backup data.
            _sceneState = State.End;
            ChangeSceneDungeonPlay();
        }

        /// <summary>
        /// ダンジョン解放情報到達時コールバック関数
        /// </summary>
        public void ResponseGetAreaListCallback(Game.GameNetworkCommand.ResponseUserAreaList areaList)
        {
        }

        /// <summary>
        /// ダンジョン解放情報到達時コールバック関数
        /// </summary>
        public void ResponseGetAreaListCallbackEnd()
        {
            // This flag alone moves the flow on; Update's GetAreaList case waits for it before
            // asking for the dungeon list.
            _isGetAreaList = true;
        }

        /// <summary>
        /// デイリーバナーを押下した時
        /// </summary>
        public void CallbackPushInfoDailyBanner()
        {
            // Ignored while any window is open. Opens the notice only in daily areas, with the
            // bridge ID that Awake took from the daily banner and no event ID.
            if (!_windowManager.IsOpenWindow())
            {
                if (_isDailyDungeon)
                {
                    //　お知らせウィンドウを開く
                    Game.Prefab.WindowNoticeDetail window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_NOTICE_DETAIL) as Game.Prefab.WindowNoticeDetail;

                    // 情報ID
                    window.SetInfoParameter(_bridgeInfoID, Defines.InvalidID);
                    // EventDetail has no case in CloseWindowCallback, so Update's Wait_CloseInfo
                    // returns to Polling when the window closes.
                    _sceneState = State.Wait_CloseInfo;
                    _windowType = WindowType.EventDetail;
                }
            }
        }

        /// <summary>
        /// お知らせボタンを押した時
        /// </summary>
        public void CallbackPushInfoButton()
        {
            // Same as the daily banner, but only in event areas and passing the event's ID found
            // in Awake.
            if (!_windowManager.IsOpenWindow())
            {
                if (_isEventArea)
                {
                    //　お知らせウィンドウを開く
                    Game.Prefab.WindowNoticeDetail window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_NOTICE_DETAIL) as Game.Prefab.WindowNoticeDetail;

                    // 情報ID
                    window.SetInfoParameter(_bridgeInfoID, _eventID);
                    _sceneState = State.Wait_CloseInfo;
                    _windowType = WindowType.EventDetail;
                }
            }
        }

        /// <summary>
        /// Ingredient IDs come from the dungeon table, not from the server list.
        /// </summary>
        private uint[] GetObtainIngredients(uint dungeonID)
        {
            return DungeonTable.GetIngredientIDs(dungeonID);
        }

        /// <summary>
        /// ダンジョン報酬ボタンを押した時
        /// </summary>
        public void CallbackPushObtainIngredientButton(Transform info)
        {
            // The sibling index is reversed into a data index; with _buttonNum 5, the top button
            // (sibling 0) maps to _dungeonDataTbl[4].
            int idx = info.GetSiblingIndex();
            if (!_windowManager.IsOpenWindow())
            {
                int buttonIndex = this._buttonNum - 1 - idx;
                Evlalin.Debug.Log("[ReleaseButton] property = " + idx + " dataIdx" + buttonIndex);
                //　ダンジョンステージ選択リワード説明ウィンドウを開く
                Game.Prefab.WindowObtainIngredient window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_OBTAIN_INGREDIENT) as Game.Prefab.WindowObtainIngredient;
                window.Initialize(_iconIngredient, GetObtainIngredients(this._dungeonDataTbl[buttonIndex]._dungeonID));
                window.Setup();
                _sceneState = State.Wait_CloseInfo;
                _windowType = WindowType.ObtainIngredient;
            }
        }

        /// <summary>
        /// ダンジョン報奨ボタンを押した時
        /// </summary>
        public void CallbackPushClearRewardButton(Transform info)
        {
            // Uses the same sibling-to-data reversal as the ingredient button; the reward window
            // receives the dungeon ID and its clear flag.
            int idx = info.GetSiblingIndex();
            if (!_windowManager.IsOpenWindow())
            {
                int buttonIndex = this._buttonNum - 1 - idx;
                Evlalin.Debug.Log("[ReleaseButton] property = " + idx + " dataIdx" + buttonIndex);
                //　ダンジョンステージ選択リワード説明ウィンドウを開く
                Game.Prefab.WindowDungeonStageSelectReward window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_DUNGEON_STAGE_SELECT_REWARD) as Game.Prefab.WindowDungeonStageSelectReward;
                window.SetParameter(this._dungeonDataTbl[buttonIndex]._dungeonID, this._dungeonDataTbl[buttonIndex]._clearFlag);
                _sceneState = State.Wait_CloseInfo;
                _windowType = WindowType.DungeonClearReward;
            }
        }

        /// <summary>
        /// Opens the challenge arrival reward window with no per-button data. The recorded type
        /// DungeonClearReward has no case in CloseWindowCallback, so only Update returns to
        /// Polling.
        /// </summary>
        public void CallbackPushChallengeArrivalRewardButton()
        {
            if (!_windowManager.IsOpenWindow())
            {
                //　ダンジョンステージ選択リワード説明ウィンドウを開く
                Game.Prefab.WindowDungeonStageSelectChallengeArrivalReward window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_DUNGEON_STAGE_SELECT_CHALLENGE_ARRIVAL_REWARD) as Game.Prefab.WindowDungeonStageSelectChallengeArrivalReward;
                window.SetInfo();
                _sceneState = State.Wait_CloseInfo;
                _windowType = WindowType.DungeonClearReward;
            }
        }
        #endregion

        #region シーン固有メソッド

        /// <summary>
        /// ダンジョン情報受信コールバック関数
        /// </summary>
        private void GetDungeonDataCallback(Game.GameNetworkCommand.ResponseUserDungeonList dungeonList)
        {
            //　受信データの不正チェック
            if (dungeonList == null)
            {
                // A null response, a null array and an empty array all count as failure. This
                // method only ever sets the flag and never clears it.
                _isGetDungeonListError = true;
            }
            else if (dungeonList._dungeonDatas == null)
            {
                _isGetDungeonListError = true;
            }
            else if (dungeonList._dungeonDatas.Length == 0)
            {
                _isGetDungeonListError = true;
            }

            if (_isGetDungeonListError)
            {
                _networkDungeonListData = null;
            }
            else
            {
                _networkDungeonListData = dungeonList;
            }

            Evlalin.Debug.Log("GetDungeonDataCallback");

            //　為替受信終了
            _sceneState = State.DataReceiveEnd;
        }

        /// <summary>
        /// 送信成功コールバック関数
        /// </summary>
        private void ResponseIsSuccessCallback(bool success)
        {
            // Handles the tutorial progress response. Only during the first tutorial does success
            // save GoalArea progress into the local backup; failure is only logged.
            if (success)
            {
                if (_isTutorial && _isFirstTutorial)
                {
                    // チュートリアルの踏破画面まで一度終了させる（UnLoadシーン完了待ちのため）
                    Backup.BackupData.GetUserInfo().SetTutorialProgress((int)TutorialProgress.GoalArea);
                    Backup.BackupData.GetUserInfo().Save();

                    Evlalin.Debug.Log("Success Send Data For Tutorial");
                }
            }
            else
            {
                Evlalin.Debug.LogError("Failed Send Data For Tutorial");
            }
        }

        /// <summary>
        /// 送信成功コールバック関数（そのまま次のシーンへ）
        /// </summary>
        private void ResponseIsSuccessCallbackEnd()
        {
            //　次のシーンへ移行
            ChangeSceneDungeonMemberSelect();
            // In the first tutorial CommonProcessReleaseDungeonButton left the state at
            // DataSendWait, so the increment moves it to DataSendEnd.
            _sceneState++;
            // Re-enables only the root menu and window cameras that ReleaseDungeonButton turned
            // off; this scene's own camera stays off.
            SetEnableControlForRootMenuCamera(true);
        }

        /// <summary>
        /// Plays the open animation on the top button, the only one that can set _enableNewDungeon
        /// in CreateDungeonData.
        /// </summary>
        private void PlayButtonAnimationNewMark()
        {
            // アニメーション再生
            ListButtonInfo tmp = _listButtonTbl[0].GetComponent<ListButtonInfo>();
            Evlalin.Debug.Assert(tmp != null);
            tmp._animator.Play("Dungeon_List_Open");

            Evlalin.SoundManager.PlaySE("SE_TOWN_DUNGEONSELECT_NEW_REREASE");
        }

        /// <summary>
        /// Reports the end as soon as layer 0 is in any state other than Base
        /// Layer.Dungeon_List_Open. PlayAnimeNewWait puts one frame between Play and the first
        /// check.
        /// </summary>
        private bool IsPlayEndAnimationNewMark()
        {
            ListButtonInfo tmp = _listButtonTbl[0].GetComponent<ListButtonInfo>();
            if (tmp._animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Dungeon_List_Open"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Daily areas only: removes the lock mask and re-enables every list button and the banner
        /// collider, undoing LockButtonIngredientAndReward after a successful unlock.
        /// </summary>
        public void UnlockDailyMask()
        {
            if (!_isDailyDungeon)
            {
                return;
            }

            for (int i = this._buttonNum - 1; i >= 0; i--)
            {
                ListButtonInfo info = _listButtonTbl[i].GetComponent<ListButtonInfo>();
                info._maskLockDaily.SetActive(false);
                info._releaseButton.enabled = true;
                info.SetEnableButton(true);
            }

            _buttonBannerDailyDungeon.enabled = true;
        }

        /// <summary>
        /// Daily areas only: disables each list button and the banner collider while the unlock
        /// request runs; the masks are left as they are.
        /// </summary>
        public void LockButtonIngredientAndReward()
        {
            if (!_isDailyDungeon)
            {
                return;
            }

            for (int i = this._buttonNum - 1; i >= 0; i--)
            {
                ListButtonInfo info = _listButtonTbl[i].GetComponent<ListButtonInfo>();
                info.SetEnableButton(false);
            }

            _buttonBannerDailyDungeon.enabled = false;
        }

        /// <summary>
        /// ネットワーク受信が終わって入ったデータを参照して、ダンジョン選択ボタンの設定を行う
        /// </summary>
        private void CreateDungeonData()
        {
            // With no valid list, the list, scrollbar and dungeon count are hidden and nothing is
            // built, so _listButtonTbl and _componentUIGrid stay unset. This path goes to
            // Error_WaitLoadBG and never reaches Boot, which uses the grid.
            if (_networkDungeonListData == null)
            {
                _componentScrollBar.gameObject.SetActive(false);
                _scrollView.gameObject.SetActive(false);
                _labelDungeonNum.transform.parent.gameObject.SetActive(false);
                return;
            }

            Evlalin.Debug.Log("CreateDungeonData");

            //　個数確認
            if (_areaID._uniqueID == Defines.InvalidID)
            {
                // An invalid selected area falls back to the first AreaTable entry so that the
                // rest of the build can run.
                _areaID._uniqueID = AreaTable.GetID(0);
                Evlalin.Debug.LogWarning("Not Invalid Area ID ! Set Tempolary ID.");
            }

            // Hard areas recolor the four count labels here and, further down, the prefab's button
            // sprites and each button's labels and backgrounds.
            _isModeHard = AreaTable.GetAreaType(_areaID._uniqueID) == AreaType.Hard;

            if (_isModeHard)
            {
                _labelDungeonNum.color = new Color32(84, 0, 0, 255);
                _labelDungeonNumMax.color = new Color32(84, 0, 0, 255);
                _labelDungeonNumSlash.color = new Color32(84, 0, 0, 255);
                _labelDungeonNumTitle.color = new Color32(84, 0, 0, 255);
            }

            // The server list length sets the count.
            int dungeonNum = _networkDungeonListData._dungeonDatas.Length;

            //　チュートリアルの場合は数を少なくする
            if (_isTutorial && _isFirstTutorial)
            {
                // The first tutorial shows only server entry 0, whatever the list length.
                // _buttonNum then holds the button and data count for the rest of the scene.
                dungeonNum = 1;
            }

            _buttonNum = dungeonNum;

            //　UIGridを取得しておく
            _componentUIGrid = _listRoot.GetComponent<UIGrid>();

            #region Allocate

            //　オブジェクトの配列を作成
            _listButtonTbl = new GameObject[_buttonNum];
            Evlalin.Debug.Assert(_listButtonTbl != null);

            //　ダンジョンデータの配列を作成
            _dungeonDataTbl = new DummyDungeonData[_buttonNum];
            Evlalin.Debug.Assert(_dungeonDataTbl != null);

            // Entries start empty and are filled in the data loop below.
            for (int i = 0; i < _buttonNum; i++)
            {
                _dungeonDataTbl[i] = new DummyDungeonData();
                Evlalin.Debug.Assert(_dungeonDataTbl[i] != null);
            }

            #endregion

            if (_isModeHard)
            {
                // Changes sprite names on the prefab object itself before any copy is made, so
                // every clone gets the hard sprites.
                ListButtonInfo info = _prefabListButton.GetComponent<ListButtonInfo>();

                UISprite itemSprite = info._gameObjectButtonIngredient.GetComponent<UISprite>();
                UISprite rewardSprite = info._gameObjectButtonReward.GetComponent<UISprite>();
                UIButton itemButton = info._gameObjectButtonIngredient.GetComponent<UIButton>();
                UIButton rewardButton = info._gameObjectButtonReward.GetComponent<UIButton>();

                if (itemSprite != null)
                {
                    itemSprite.spriteName = "dungeon_stage_select_Btn_ingredient_hard";
                }

                if (rewardSprite != null)
                {
                    rewardSprite.spriteName = "dungeon_stage_select_Btn_reward_hard";
                }

                if (itemButton != null)
                {
                    itemButton.normalSprite = "dungeon_stage_select_Btn_ingredient_hard";
                }

                if (rewardButton != null)
                {
                    rewardButton.normalSprite = "dungeon_stage_select_Btn_reward_hard";
                }
            }

            #region ボタンの挿入
            //　オブジェクトの複製
            if (_buttonNum > 1)
            {
                // Only _buttonNum - 1 copies are added. The foreach below therefore stays inside
                // _listButtonTbl only when _listRoot starts with exactly one child; for 4 dungeons
                // that is 1 existing child plus 3 copies.
                for (int i = 0; i < _buttonNum - 1; i++)
                {
                    GameObject obj = GameObject.Instantiate(_prefabListButton) as GameObject;
                    // Setting transform.parent keeps the world transform, so the local position
                    // and scale are reset right after.
                    obj.transform.parent = _listRoot.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = _prefabListButton.transform.localScale;
                }
            }
            #endregion

            //　ScrollBarの表示調整
            if (!_isDailyDungeon)
            {
                // Non-daily lists of notScrollButtonNumNormal buttons or fewer (5 or fewer) show
                // scrollbars only while dragging and hide the bar graphics; daily lists keep
                // theirs.
                if (_buttonNum <= notScrollButtonNumNormal)
                {
                    _scrollView.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
                    _componentScrollBar.backgroundWidget.gameObject.SetActive(false);
                    _componentScrollBar.foregroundWidget.gameObject.SetActive(false);
                }
            }

            #region オブジェクトの取得と配列化と識別ナンバー付加

            int i0 = 0;
            // Each button is renamed to this prefab name plus "_" and its index.
            _strOriginalListButtonName = new string(_prefabListButton.name.ToCharArray());

            //　UIGridの子にあるオブジェクトを代入
            foreach (Transform _transform in _listRoot.transform)
            {
                // Children are taken in hierarchy order. Sibling index and _sendProperty both get
                // the running index, so button i0 maps to data index _buttonNum - 1 - i0, the same
                // reversal ReleaseDungeonButton applies to its property.
                _listButtonTbl[i0] = _transform.gameObject;
                _listButtonTbl[i0].transform.SetSiblingIndex(i0);
                ReleaseButton releaseButton = _listButtonTbl[i0].GetComponent<ReleaseButton>();
                releaseButton._sendProperty = i0;
                _transform.gameObject.name = _strOriginalListButtonName + "_" + i0.ToString();

                i0++;
            }
            #endregion

            #region ダンジョンデータ代入

            for (int i = 0; i < dungeonNum; i++)
            {
                // Challenge areas read the server list backwards. With 3 dungeons, data 0 is
                // server entry 2, so after the button reversal below button b shows server entry
                // b. Other areas show server entry 2 on the top button.
                var index = _isChallengeDungeon ? dungeonNum - 1 - i : i;
                DummyDungeonData dummyDungeonData = this._dungeonDataTbl[i];
                Game.GameNetworkCommand.ResponseUserDungeonListDungeonData tmp = _networkDungeonListData._dungeonDatas[index];

                dummyDungeonData._dungeonID = tmp._dungeonID.value;
                dummyDungeonData._floorNum = (uint)Table.DungeonTable.GetFloorNum(tmp._dungeonID.value);
                dummyDungeonData._newFlag = tmp._newMark;
                dummyDungeonData._clearFlag = tmp._clearFlag;

                Evlalin.Debug.Log("[" + dummyDungeonData._dungeonID + "] isNew->" + dummyDungeonData._newFlag + ", isClear->" + dummyDungeonData._clearFlag);

                // Keeps as many mission flags as the server sent. The stones below read indices 0
                // to 2, and CommonProcessReleaseDungeonButton reads up to
                // Defines.DungeonMissionNum, so both rely on the server sending enough flags.
                int missionClearFlagNum = tmp._missionDatas.Length;
                dummyDungeonData._missionClearFlag = new bool[missionClearFlagNum];
                for (int j = 0; j < missionClearFlagNum; j++)
                {
                    dummyDungeonData._missionClearFlag[j] = tmp._missionDatas[j]._clearFlag;
                }

                //　テストネーム
                dummyDungeonData._testDungeonName = DungeonTable.GetName(dummyDungeonData._dungeonID);
            }

            #endregion

            // The campaign object next to the arrival reward button shows only while the challenge
            // reward event is open and its first score reward (index 0) has not been taken.
            bool isShowFieldCampaignButton = false;

            //　チャレンジキャンペーンの場合はボタンが出ている一定条件を満たした場合隠す
            if (EventTable.IsOpenEvent(Defines.EventIDChallengeDungeonReward, GameNetworkManager.GetNowTime()))
            {
                isShowFieldCampaignButton = !PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDChallengeDungeonReward, 0);
            }

            #region ダンジョン選択ボタンの内容決定
            // Walks buttons from the bottom up while data runs forward: with 3 buttons, button 2
            // gets data 0, button 1 data 1 and button 0 data 2.
            for (int buttonIndex = this._buttonNum - 1, dataIndex = 0; buttonIndex >= 0; buttonIndex--, dataIndex++)
            {
                ListButtonInfo listInfo = _listButtonTbl[buttonIndex].GetComponent<ListButtonInfo>();
                DummyDungeonData dummyDungeonData = this._dungeonDataTbl[dataIndex];

                //　表示名
                listInfo._labelDungeonName.text = dummyDungeonData._testDungeonName;

                //　階層数
                listInfo._labelFloorNum.text = dummyDungeonData._floorNum.ToString();

                if (_isModeHard)
                {
                    listInfo._labelDungeonName.effectColor = new Color32(61, 0, 0, 255);
                    listInfo._labelFloor.color = new Color32(39, 0, 0, 255);
                    listInfo._labelFloorNum.color = new Color32(39, 0, 0, 255);
                    listInfo._spriteEffe2.spriteName = "dungeon_stage_select_list_effect_hard";
                    listInfo._spriteBG.spriteName = "dungeon_stage_select_list_base_hard";
                }

                // First tutorial: no marks, no ingredient or reward buttons, and the open
                // animation is recorded as done, so it never plays for this dungeon later.
                if (_isTutorial && _isFirstTutorial)
                {
                    _enableNewDungeon = false;

                    listInfo._objectNew.SetActive(false);
                    listInfo._objectClear.SetActive(false);

                    listInfo._gameObjectButtonIngredient.SetActive(false);
                    listInfo._gameObjectButtonReward.SetActive(false);
                    Backup.BackupData.dungeonInfo.SetIsFinishedOpenAnime(dummyDungeonData._dungeonID, true);
                }
                else if (_isDailyDungeon)
                {
                    // Daily lists never show new or clear marks.
                    listInfo._objectNew.SetActive(false);
                    listInfo._objectClear.SetActive(false);
                }
                else if (_isChallengeDungeon)
                {
                    // Challenge lists take both marks straight from the server flags.
                    listInfo._objectNew.SetActive(dummyDungeonData._newFlag);
                    listInfo._objectClear.SetActive(dummyDungeonData._clearFlag);

                    var floorNum = DungeonTable.GetFloorNum(dummyDungeonData._dungeonID);

                    // One specific challenge dungeon ID gets the arrival reward button and the
                    // reach floor from _challengeDungeonReachingFloor. Any other gets the clear
                    // reward button and _challengeDungeon2ReachingFloor. Both read _userData,
                    // which Update fetches before the dungeon list in challenge areas.
                    if (dummyDungeonData._dungeonID == Table.ConvertID.ToValue("DNG99999"))
                    {
                        listInfo._buttonArrivalReward.gameObject.SetActive(true);
                        listInfo._buttonClearReward.gameObject.SetActive(false);
                        listInfo._labelReachFloorNum.text = _userData._challengeDungeonReachingFloor.value.ToString();
                        _objectCampaignChallengeDungeon.SetActive(isShowFieldCampaignButton);
                    }
                    else
                    {
                        listInfo._buttonArrivalReward.gameObject.SetActive(false);
                        listInfo._buttonClearReward.gameObject.SetActive(true);
                        listInfo._labelReachFloorNum.text = _userData._challengeDungeon2ReachingFloor.value.ToString();
                    }

                    listInfo._labelMaxFloorNum.text = floorNum.ToString();

                    // The group ranking marker appears only on the current group ranking target
                    // dungeon, and only when the backup records a group entry.
                    var isActivateGroupRankingIconDungeon = PlayData.MenuData.GetRankingInfo().GetGroupRankingTargetDungeonID() == dummyDungeonData._dungeonID && Backup.BackupData.rankingInfo.IsGroupEntry();
                    listInfo._gameObjectTargetGroupRanking.SetActive(isActivateGroupRankingIconDungeon);
                }
                else
                {
                    // Normal and event areas: a cleared dungeon shows the clear mark, and an
                    // uncleared one shows the new mark until its open animation is recorded as
                    // finished. On first sight of an uncleared dungeon, the top button of a
                    // non-event area starts hidden and sets _enableNewDungeon so the open
                    // animation plays after the fade-in. Every other case plays the plain wait
                    // animation.
                    if (!dummyDungeonData._clearFlag)
                    {
                        if (!Backup.BackupData.dungeonInfo.GetIsFinishedOpenAnime(dummyDungeonData._dungeonID))
                        {
                            if (!Backup.BackupData.dungeonInfo.GetIsFinishedFirstOpen(dummyDungeonData._dungeonID))
                            {
                                //　一番上（一番最後に解放したダンジョン？）
                                if (buttonIndex == 0)
                                {
                                    if (_isEventArea)
                                    {
                                        listInfo._animator.Play("Dungeon_List_Wait");
                                    }
                                    else
                                    {
                                        //　アニメーションを後で再生しきる
                                        listInfo._animator.Play("Dungeon_List_Hidden");
                                        _enableNewDungeon = true;
                                    }
                                }
                                else
                                {
                                    listInfo._animator.Play("Dungeon_List_Wait");
                                }

                                // Records the first sighting so the hidden-then-open sequence
                                // happens once; dungeonInfo.Save at the end persists it.
                                Backup.BackupData.dungeonInfo.SetIsFinishedFirstOpen(dummyDungeonData._dungeonID, true);
                            }
                            else
                            {
                                listInfo._animator.Play("Dungeon_List_Wait");
                            }
                            listInfo._objectNew.SetActive(true);
                            listInfo._objectClear.SetActive(false);
                        }
                        else
                        {
                            listInfo._objectNew.SetActive(false);
                            listInfo._objectClear.SetActive(false);
                        }
                    }
                    else
                    {
                        listInfo._objectNew.SetActive(false);
                        listInfo._objectClear.SetActive(true);
                    }
                }

                // Mission stones are hidden as a group in daily areas and set one by one from the
                // first three mission flags in normal areas. Challenge areas leave them as they
                // are here.
                if (_isDailyDungeon)
                {
                    listInfo._spriteMissonStone01.transform.parent.gameObject.SetActive(false);
                }
                else if (!_isChallengeDungeon)
                {
                    listInfo._spriteMissonStone01.SetActive(dummyDungeonData._missionClearFlag[0]);
                    listInfo._spriteMissonStone02.SetActive(dummyDungeonData._missionClearFlag[1]);
                    listInfo._spriteMissonStone03.SetActive(dummyDungeonData._missionClearFlag[2]);
                }

                // Trial dungeons hide the ingredient button and the mission stones. Other dungeons
                // hide the reward button when WindowDungeonStageSelectReward.IsShowWindow is false
                // for them.
                if (DungeonTable.GetDungeonType(dummyDungeonData._dungeonID) == DungeonType.Trial)
                {
                    listInfo._gameObjectButtonIngredient.SetActive(false);
                    listInfo._spriteMissonStone01.transform.parent.gameObject.SetActive(false);
                }
                else if (!Game.Prefab.WindowDungeonStageSelectReward.IsShowWindow(dummyDungeonData._dungeonID))
                {
                    listInfo._gameObjectButtonReward.SetActive(false);
                }

                if (_isDailyDungeon)
                {
                    // The area's daily play flag applies to every button alike. When set, all
                    // buttons are masked and their release buttons disabled until a key unlock
                    // clears the flag.
                    if (PlayData.MenuData.GetSelectAreaDungeon().IsOncedayDungeonPlay())
                    {
                        listInfo._releaseButton.enabled = false;
                        listInfo._maskLockDaily.SetActive(true);
                        listInfo._animator.Play("Dungeon_List_Wait_Mask");
                    }
                    else
                    {
                        listInfo._releaseButton.enabled = true;
                        listInfo._maskLockDaily.SetActive(false);
                        listInfo._animator.Play("Dungeon_List_Wait");
                    }
                }
            }

            // Challenge areas hide the count group. Elsewhere it shows the buttons built against
            // the area's total, e.g. 3 and 8.
            if (_isChallengeDungeon)
            {
                _labelDungeonNum.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                _labelDungeonNum.text = _buttonNum.ToString();
                _labelDungeonNumMax.text = AreaTable.GetDungeonNum(this._areaID._uniqueID).ToString();
            }

            // Drag turns off when the list fits, but only for short lists: notScrollButtonNumDaily
            // buttons or fewer in daily areas, notScrollButtonNumNormal or fewer elsewhere. Longer
            // lists keep the scroll view's own setting.
            if (_isDailyDungeon)
            {
                if (_buttonNum <= notScrollButtonNumDaily)
                {
                    _scrollView.disableDragIfFits = true;
                }
            }
            else
            {
                if (_buttonNum <= notScrollButtonNumNormal)
                {
                    _scrollView.disableDragIfFits = true;
                }
            }

            _scrollView.ResetPosition();

            // Enabling the grid lets it lay out the buttons; Boot repositions it again before the
            // fade-in.
            _componentUIGrid.enabled = true;
            #endregion

            Evlalin.Debug.Log("End CreateDungeonData");

            // Persists the first-open and open-animation flags set above.
            Backup.BackupData.dungeonInfo.Save();
        }

        /// <summary>
        /// Switches mouse, touch, keyboard and controller input on this scene's camera together
        /// with the root menu and window cameras.
        /// </summary>
        private void SetEnableControl(bool enable)
        {
            _componentUICamera.useMouse = enable;
            _componentUICamera.useTouch = enable;
            _componentUICamera.useKeyboard = enable;
            _componentUICamera.useController = enable;

            SetEnableControlForRootMenuCamera(enable);
        }

        /// <summary>
        /// Covers only the other cameras. The root menu camera is skipped until Boot has found
        /// _componentRootMenu, and the window camera is searched under an object named
        /// WindowTree(Clone) by name on every call.
        /// </summary>
        private void SetEnableControlForRootMenuCamera(bool enable)
        {
            if (_componentRootMenu)
            {
                UICamera cameraTmp = _componentRootMenu._cameraObj.GetComponent<UICamera>();
                if (cameraTmp)
                {
                    cameraTmp.useMouse = enable;
                    cameraTmp.useTouch = enable;
                    cameraTmp.useKeyboard = enable;
                    cameraTmp.useController = enable;
                }
            }

            GameObject canvasObject = GameObject.Find("WindowTree(Clone)");
            if (canvasObject)
            {
                UICamera cameraTmp = canvasObject.GetComponentInChildren<UICamera>();
                if (cameraTmp)
                {
                    cameraTmp.useMouse = enable;
                    cameraTmp.useTouch = enable;
                    cameraTmp.useKeyboard = enable;
                    cameraTmp.useController = enable;
                }
            }
        }

        /// <summary>
        /// ダンジョンボタンを基本処理
        /// </summary>
        private void CommonProcessReleaseDungeonButton()
        {
            // Keeps the scrollbar position for this area only when the chosen dungeon is already
            // cleared, and Boot restores it on the next visit to the same area. Choosing an
            // uncleared dungeon clears it, so the list then opens at its reset position.
            PlayData.MenuData.ScrollDungeonSelectInfo scrollDungeonSelectInfo = PlayData.MenuData.GetScrollDungeonSelectInfo();
            if (_dungeonDataTbl[_selectButtonIndex]._clearFlag)
            {
                scrollDungeonSelectInfo.areaID = _areaID._uniqueID;
                scrollDungeonSelectInfo.scrollPos = _componentScrollBar.value;
            }
            else
            {
                scrollDungeonSelectInfo.Clear();
            }

            PlayData.MenuData.SetScrollDungeonSelectInfo(scrollDungeonSelectInfo);

            Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");

            // In the first tutorial the progress update is sent here, and DataSendWait replaces
            // the SelectComplateStart state set by ReleaseDungeonButton.
            // ResponseIsSuccessCallbackEnd then changes the scene.
            if (_isTutorial && _isFirstTutorial)
            {
                Network.NetworkCommand.RequestUserTutorialProgressUpdate requestData = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
                requestData.tutorialProgress = (int)TutorialProgress.GoalArea;
                Game.GameNetworkRequestSet.SetTutorialProgress(ResponseIsSuccessCallback, requestData, GameNetworkManager.ConnectingWindowType.Mask, ResponseIsSuccessCallbackEnd);
                _sceneState = State.DataSendWait;

                _componentTutorial.AdvanceStep();
            }

            // The chosen dungeon and its mission flags go into PlayData.DungeonData for the
            // following scenes; the trial start callback reads them back from there.
            PlayData.DungeonData.SetDungeonID(_dungeonDataTbl[_selectButtonIndex]._dungeonID);

            for (uint i = 0; i < Defines.DungeonMissionNum; i++)
            {
                PlayData.DungeonData.SetMissionClearFlag(i, _dungeonDataTbl[_selectButtonIndex]._missionClearFlag[i]);
            }

            // Records on the shared selected-area info whether the chosen dungeon is cleared.
            PlayData.MenuData.SelectAreaDungeonInfo info = PlayData.MenuData.GetSelectAreaDungeon();
            info.SetDungeonCleared(_dungeonDataTbl[_selectButtonIndex]._clearFlag);
            PlayData.MenuData.SetSelectAreaDungeonInfo(info);
        }

        /// <summary>
        /// Opens the key-use confirmation; CloseWindowCallback's UseKey case handles its buttons.
        /// </summary>
        private void OpenWindowUseDailyKey()
        {
            _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_DUNGEON_STAGE_SELECT_DAILY_KEY);
            _sceneState = State.Wait_CloseInfo;
            _windowType = WindowType.UseKey;
        }

        /// <summary>
        /// Shown for a locked daily area when no key is held; CloseWindowCallback's Common case
        /// returns to Polling.
        /// </summary>
        private void OpenWindowLackDailyKey()
        {
            //　無いボタンを押した
            Game.Prefab.WindowCommon window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_COMMON) as Game.Prefab.WindowCommon;
            string message = _programText.GetText((uint)ProgramText.AudioTextSetting.strGetOnceDungeonKeyFailureWindow);
            string errorMessage = _programText.GetText((uint)ProgramText.AudioTextSetting.strGetOnceDungeonKeyFailureWindowError);
            window.SetWindowParamater(Game.Prefab.WindowCommon.ButtonSetType.OkOnly, message, errorMessage);
            _sceneState = State.Wait_CloseInfo;
            _windowType = WindowType.Common;
        }

        /// <summary>
        /// Shown when a locked daily dungeon is picked within ten minutes of the date change; no
        /// key is offered then.
        /// </summary>
        private void OpenWindowShortlyChangeDay()
        {
            //　無いボタンを押した
            Game.Prefab.WindowCommon window = _windowManager.ShowWindow(WindowManager.WindowType.WINDOW_COMMON) as Game.Prefab.WindowCommon;
            string message = _programText.GetText((uint)ProgramText.AudioTextSetting.strGetOnceDungeonKeyChangeDayMessage);
            string errorMessage = _programText.GetText((uint)ProgramText.AudioTextSetting.strGetOnceDungeonKeyChangeDayMessageError);
            window.SetWindowParamater(Game.Prefab.WindowCommon.ButtonSetType.OkOnly, message, errorMessage);
            _sceneState = State.Wait_CloseInfo;
            _windowType = WindowType.Common;
        }

        /// <summary>
        /// ダンジョン選択ボタンを押した時に呼ばれる
        /// </summary>
        public void ReleaseDungeonButton(int property)
        {
            SetEnableControl(false);

            // Buttons and data run in opposite order: with 5 buttons, property 0 selects data
            // entry 4.
            _selectButtonIndex = this._buttonNum - 1 - property;
            Evlalin.Debug.Log("[ReleaseButton] property = " + property + " dataIdx" + _selectButtonIndex);

            //　選択したダンジョンIDを格納しておく
            PlayData.MenuData.SelectAreaDungeonInfo areaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();
            // The selected dungeon and its background go into the shared selected-area info before
            // any branch.
            areaDungeonInfo.SetDungeonID(_dungeonDataTbl[_selectButtonIndex]._dungeonID);
            areaDungeonInfo.UpdateBackgroundTexture();
            _selectDungeonID = areaDungeonInfo.dungeonID;
            PlayData.MenuData.SetSelectAreaDungeonInfo(areaDungeonInfo);
            Evlalin.Debug.Log("Select Dungeon ID = " + areaDungeonInfo.dungeonID);

            //　次のシーンへ移行する際の必要なデータを代入
            if (DungeonTable.GetDungeonType(areaDungeonInfo.dungeonID) == DungeonType.Trial)
            {
                // Trial dungeons skip member select. A DungeonStart request goes out with party
                // set 0, no helper and no goods, and ResponseStartedDungeonTrialCallback leads to
                // play. This branch still runs CommonProcessReleaseDungeonButton below.
                _sceneState = State.TrialWait;

                Network.NetworkCommand.RequestUserDungeonStart requireData = new Network.NetworkCommand.RequestUserDungeonStart();
                requireData.areaID = _areaID._uniqueID;
                requireData.dungeonID = areaDungeonInfo.dungeonID;
                requireData.selectPartySetNumber = 0;
                requireData.selectHelperData = new Network.NetworkCommand.RequestUserDungeonStartHelperData();
                requireData.selectHelperData.helperPlayerID = 0;
                requireData.useGoodsIDs = new uint[] { };

                Game.GameNetworkRequestSet.DungeonStart(ResponseStartedDungeonTrialCallback, requireData, Game.GameNetworkManager.ConnectingWindowType.Plane);
            }
            else if (_isDailyDungeon)
            {
                // An unlocked daily area takes the usual select path. Otherwise one of three
                // windows opens and the method returns before CommonProcessReleaseDungeonButton.
                if (!PlayData.MenuData.GetSelectAreaDungeon().IsOncedayDungeonPlay())
                {
                    _sceneState = State.SelectComplateStart;
                }
                else
                {
                    var nowTime = GameNetworkManager.GetNowTime();
                    Evlalin.Debug.Log("GameNetworkManager.GetNowTime -> " + nowTime.ToLongTimeString());
                    // Looks ten minutes ahead: at 23:55 the sum is 00:05 of the next day, so the
                    // day differs and the date-change notice opens instead of the key window.
                    var soonTime = nowTime.AddMinutes(10);

                    if (nowTime.Day != soonTime.Day || nowTime.Month != soonTime.Month)
                    {
                        this.OpenWindowShortlyChangeDay();
                    }
                    else if (PlayData.MenuData.userPropertyInfo.GetOnceDayDungeonKey() > 0)
                    {
                        OpenWindowUseDailyKey();
                    }
                    else
                    {
                        OpenWindowLackDailyKey();
                    }

                    return;
                }
            }
            else
            {
                // Normal and challenge areas start the SelectComplate chain in Update, which ends
                // in DataSendEnd and member select.
                _sceneState = State.SelectComplateStart;
            }

            CommonProcessReleaseDungeonButton();
        }

        /// <summary>
        /// ダンジョンエリア選択シーンに戻る
        /// </summary>
        public void ChangeSceneDungeonAreaSelect()
        {
            Evlalin.SceneManager.GetInstance().LoadNewScene("DungeonAreaSelectScene", true, true);
        }

        /// <summary>
        /// ダンジョンメンバー選択シーンに戻る
        /// </summary>
        public void ChangeSceneDungeonMemberSelect()
        {
            Evlalin.SceneManager.GetInstance().LoadNewScene("DungeonMemberSelectScene", true, true);
        }

        /// <summary>
        /// ダンジョンプレイシーンに遷移する
        /// </summary>
        public void ChangeSceneDungeonPlay()
        {
            // Play scene loading uses the TIPS loading type and reserves release of the root menu,
            // which the area and member select transitions do not.
            Evlalin.SceneManager.GetInstance().SetNextLoadingTypeTIPS();
            Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
            Evlalin.SceneManager.GetInstance().LoadNewScene("DungeonPlayScene", true, true);
        }

        /// <summary>
        /// 戻るボタンを押した時　RootMenuのDelegateに登録している
        /// </summary>
        public void PushBackButtonCallback()
        {
            // End is set first so the state machine stops acting. The root menu's back action is
            // unregistered before it runs, and its cameras are then re-enabled.
            _sceneState = State.End;
            SetEnableControl(false);
            _componentRootMenu.ClearDelegateBackButtonAction();
            _componentRootMenu.OnClickButtonBack();

            SetEnableControlForRootMenuCamera(true);
        }

        /// <summary>
        /// プロローグボタンを押した時
        /// </summary>
        public void PushPrologueButtonCallback()
        {
            // Tells the prologue scene it was opened from dungeon select, then loads it with the
            // root menu reserved for release.
            PlayData.MenuData.SetAreaPrologueInfo(new PlayData.MenuData.AreaPrologueInfo()
            {
                sceneType = PlayData.MenuData.AreaPrologueInfo.SceneType.VisitFromDungeonSelect,
            });

            Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(true);

            Evlalin.SceneManager.GetInstance().LoadNewScene("DungeonAreaPrologueScene", true, true);
        }

        /// <summary>
        /// 背景読み込み完了時点コールバック
        /// </summary>
        public void LoadComplateBackGroundCallback(UIAtlas atlas, uint tableID)
        {
            // Target of the background load started in DataReceiveEnd; the flag lets Boot or
            // Error_WaitLoadBG continue.
            _spriteBackGround.atlas = atlas;
            _spriteBackGround.spriteName = Game.AreaBGTextureLoader.GetSpriteName(tableID);
            _flagComplateLoadBG = true;
        }

        /// <summary>
        /// プレイヤー情報受信コールバック関数
        /// </summary>
        private void ResponseGetPlayerDataCallback(Game.GameNetworkCommand.ResponseUserPlayer playerData)
        {
            // Requested only in challenge areas; the flag releases Update's GetUserProfile state.
            _userData = playerData;
            _isGetUserProfile = true;
        }
        #endregion

        //─────────────────────────────────────────────
        // MonoBehaviour 継承
        //─────────────────────────────────────────────
        #region MonoBehaviour 継承
        /// <summary>
        /// [MonoBehaviour] 起動時のフレームの更新前に呼び出されます
        /// </summary>
        protected override void Awake()
        {
            // Stays true unless an opened event owns this area and a prologue file exists for it.
            // It decides the prologue button at the end of Awake.
            bool isPrologueMissing = true;

            //　基底Awake
            base.Awake();

            _windowManager.Initialize();

            #region 代入
            //　シーン固有
            //　データ初期化
            PlayData.MenuData.SelectAreaDungeonInfo info = PlayData.MenuData.GetSelectAreaDungeon();
            // Clears any earlier dungeon choice so the background follows the area alone until a
            // dungeon is picked.
            info.SetDungeonID(Defines.InvalidID);
            info.UpdateBackgroundTexture();
            PlayData.MenuData.SetSelectAreaDungeonInfo(info);

            //　選択したエリアの情報をセットする
            _areaID = new DummyChoiceAreaID();
            _areaID._uniqueID = PlayData.MenuData.GetSelectAreaDungeon().areaID;
            //　その他オブジェクト

            var targetAreaType = AreaTable.GetAreaType(this._areaID._uniqueID);
            // Defaults to the normal set. Challenge and daily areas replace all four references
            // below, and code after Awake uses only these.
            _listRoot = _listRootNormal;
            _prefabListButton = _prefabListButtonNormal;
            _scrollView = _scrollViewNormal;
            _componentScrollBar = _componentScrollBarNormal;

            _spriteBannerDailyDungeon.gameObject.SetActive(false);
            _labelHaveKeyNum.gameObject.transform.parent.gameObject.SetActive(false);

            _rootScrollListNormal.SetActive(false);
            _rootScrollListDaily.SetActive(false);
            _rootScrollListChallenge.SetActive(false);

            // The collaboration banner needs both collaboration events open and appears only in
            // areas whose type is 0. It shows for two specific area IDs, each while its event's
            // first score reward is untaken, and both enable the shared parent through
            // _spriteCollaboArea2.
            bool isOpenCollabBanner = EventTable.IsOpenEvent(Defines.EventIDCollaboVer113Chara1, GameNetworkManager.GetNowTime()) && EventTable.IsOpenEvent(Defines.EventIDCollaboVer113Chara2, GameNetworkManager.GetNowTime());

            _spriteCollaboArea2.transform.parent.gameObject.SetActive(false);
            _spriteCollaboArea2.gameObject.SetActive(false);
            _spriteCollaboArea4.gameObject.SetActive(false);

            if (targetAreaType == 0 && isOpenCollabBanner)
            {
                if (this._areaID._uniqueID == Table.ConvertID.ToValue("ARA00002") && !PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDCollaboVer113Chara1, 0))
                {
                    _spriteCollaboArea2.transform.parent.gameObject.SetActive(true);
                    _spriteCollaboArea2.gameObject.SetActive(true);
                }
                else if (this._areaID._uniqueID == Table.ConvertID.ToValue("ARA00004") && !PlayData.EventData.IsReachScoreRewardAcquired(Defines.EventIDCollaboVer113Chara2, 0))
                {
                    _spriteCollaboArea2.transform.parent.gameObject.SetActive(true);
                    _spriteCollaboArea4.gameObject.SetActive(true);
                }
            }

            if (targetAreaType == AreaType.Challenge)
            {
                _isChallengeDungeon = true;
                _rootScrollListChallenge.SetActive(true);
                _listRoot = _listRootChallenge;
                _prefabListButton = _prefabListButtonChallenge;
                _scrollView = _scrollViewChallenge;
                _componentScrollBar = _componentScrollBarChallenge;
                _spriteBackGround.atlas = _atlasChallengeBg;
                _spriteBackGround.spriteName = "dungeon_stage_select_challenge_bg";
            }
            else if (targetAreaType == AreaType.OnceDay)
            {
                // Daily areas show the banner sprite from DictionaryNameDailyBanner and the key
                // count, look up the daily banner's bridge notice, and hide the info and prologue
                // buttons.
                _isDailyDungeon = true;
                _rootScrollListDaily.SetActive(true);
                _spriteBannerDailyDungeon.gameObject.SetActive(true);
                _spriteBannerDailyDungeon.spriteName = DictionaryNameDailyBanner[_areaID._uniqueID];
                _labelHaveKeyNum.gameObject.transform.parent.gameObject.SetActive(true);
                _listRoot = _listRootDaily;
                _prefabListButton = _prefabListButtonDaily;
                _scrollView = _scrollViewDaily;
                _componentScrollBar = _componentScrollBarDaily;
                _labelHaveKeyNum.text = PlayData.MenuData.userPropertyInfo.GetOnceDayDungeonKey().ToString();
                _spriteBackGround.atlas = _atlasDailyBg;
                _spriteBackGround.spriteName = "dungeon_stage_select_week_bg";
                BannerTable.GetBridgeNoticeID(this.BannerIDForDailyDungeon, out this._bridgeInfoID);
                _buttonInfo.gameObject.SetActive(false);
                _buttonPrologue.gameObject.SetActive(false);
            }
            else
            {
                _rootScrollListNormal.SetActive(true);

                //　現在エリアがイベントなら、プロローグのボタンを出す
                if (targetAreaType == AreaType.Event)
                {
                    // The first opened event whose area matches this one enables the info button,
                    // and its collider only if a bridge notice exists. It also checks whether a
                    // prologue file exists for this area.
                    List<uint> eventList = EventData.GetOpenedEventList();
                    foreach (var eventID in eventList)
                    {
                        if (this._areaID._uniqueID == EventTable.GetAreaID(eventID))
                        {
                            Evlalin.Debug.Log("event area ID");
                            _isEventArea = true;
                            _eventID = eventID;
                            uint bannerTableID = 0;
                            BannerTable.GetIDByRelationID(eventID, out bannerTableID);
                            _colliderButtonInfo.enabled = BannerTable.GetBridgeNoticeID(bannerTableID, out this._bridgeInfoID);
                            _buttonInfo.gameObject.SetActive(true);
                            isPrologueMissing = !Game.Utility.StoryTextUtility.IsExistPrologueFile(this._areaID._uniqueID);
                            break;
                        }
                    }
                }
            }

            // Drags on this object scroll whichever scroll view Awake picked.
            _uiDragScrollView.scrollView = _scrollView;

            if (!_isEventArea)
            {
                _buttonInfo.gameObject.SetActive(false);
                _buttonPrologue.gameObject.SetActive(false);
            }

            // Runs after the hide above, so the prologue button shows exactly when
            // isPrologueMissing became false.
            _buttonPrologue.gameObject.SetActive(!isPrologueMissing);

            //　チュートリアルセットアップ
            if ((TutorialProgress)Backup.BackupData.GetUserInfo().GetTutorialProgress() == TutorialProgress.GetArea
                && !Backup.BackupData.GetUserInfo().IsTutorialEnd(TutorialType.First))
            {
                // First tutorial: saved progress is GetArea and the first tutorial is unfinished,
                // and a local notification is also set. Second tutorial: the combo tutorial is
                // done but the restaurant proposal one is not, with _isFirstTutorial false. Any
                // other case clears the inspector value.
                Game.Utility.Plugin.SetLocalNotification(LocalNotificationType.UnStartedDungeon);
                _isTutorial = true;
            }
            else if (Backup.BackupData.GetUserInfo().IsTutorialEnd(TutorialType.DungeonCombo)
                && !Backup.BackupData.GetUserInfo().IsTutorialEnd(TutorialType.StageSelectProposalRestaurant))
            {
                _isTutorial = true;
                _isFirstTutorial = false;
            }
            else
            {
                _isTutorial = false;
            }

            if (_isTutorial)
            {
                // Passes 0 for the first tutorial and 1 for the second.
                _componentTutorial.LoadScene(true, _isFirstTutorial ? 0 : 1);
            }
            #endregion
        }

        /// <summary>
        /// [MonoBehaviour] 自分が有効になった時点で Start 前に１回呼び出されます
        /// </summary>
        protected override void Start()
        {
            //　基底Start
            base.Start();

            //　フェードインを手動（このスクリプト から）に行う
            SceneInFadeAutomatic = false;

            #region ネットワーク受信
            //　コントロールを受け付けないようにする
            SetEnableControl(false);
            //　エリア解放情報を取得する
            Game.GameNetworkRequestSet.GetAreaData(ResponseGetAreaListCallback, Game.GameNetworkManager.ConnectingWindowType.Mask, ResponseGetAreaListCallbackEnd);
            // Update's GetAreaList case waits for ResponseGetAreaListCallbackEnd. Fade-in is
            // started from Boot or Error_WaitLoadBG because SceneInFadeAutomatic is off.
            _sceneState = State.GetAreaList;
            #endregion
        }

        /// <summary>
        /// [MonoBehaviour] 毎フレームの描画処理より前に１回呼び出されます
        /// </summary>
        protected override void Update()
        {
            //　基底Update
            base.Update();

            #region シーンの思考処理メイン
            // Each case either waits for a callback or flag to move the state, or does one step
            // and moves on. The main path runs GetAreaList, GetUserProfile in challenge areas,
            // then DataReceiveStart until GetDungeonDataCallback, then DataReceiveEnd. After that
            // come LoadTutorial for tutorials, Boot, WaitFadeIn, the new-dungeon animation when
            // pending, and finally Polling.
            switch (_sceneState)
            {
                case State.GetAreaList:
                    if (_isGetAreaList)
                    {
                        _networkDungeonList = new Network.NetworkCommand.RequestUserDungeonList();
                        _networkDungeonList.areaID = _areaID._uniqueID;
                        Evlalin.Debug.Log("Get Network Area ID->" + _networkDungeonList.areaID);

                        // Challenge areas fetch the player profile first because CreateDungeonData
                        // reads reach floors from it.
                        if (_isChallengeDungeon)
                        {
                            _sceneState = State.GetUserProfile;
                            Game.GameNetworkRequestSet.GetMyUserData(ResponseGetPlayerDataCallback, GameNetworkManager.ConnectingWindowType.Mask);
                        }
                        else
                        {
                            _sceneState = State.DataReceiveStart;
                            Game.GameNetworkRequestSet.GetDungeonData(GetDungeonDataCallback, _networkDungeonList, GameNetworkManager.ConnectingWindowType.Mask);
                        }
                    }
                    break;

                case State.GetUserProfile:

                    if (_isGetUserProfile)
                    {
                        _sceneState = State.DataReceiveStart;
                        Game.GameNetworkRequestSet.GetDungeonData(GetDungeonDataCallback, _networkDungeonList, GameNetworkManager.ConnectingWindowType.Mask);
                    }

                    break;

                //　為替受信開始
                case State.DataReceiveStart:
                    // Waits for GetDungeonDataCallback to set DataReceiveEnd.
                    break;

                //　為替受信中
                case State.DataReceiveWait:
                    break;

                //　為替受信終了
                case State.DataReceiveEnd:

                    // Builds the list, or hides it on error. Only normal areas start the
                    // background load, since daily and challenge backgrounds were set in Awake.
                    CreateDungeonData();
                    if (!_isDailyDungeon && !_isChallengeDungeon)
                    {
                        Game.TextureLoader<AreaBGTextureLoader>.GetTexture(PlayData.MenuData.GetSelectAreaDungeon().backgroundAreaID, LoadComplateBackGroundCallback, true);
                    }
                    else
                    {
                        _flagComplateLoadBG = true;
                    }

                    // An error fades in through Error_WaitLoadBG before leaving, tutorials wait
                    // for their setup, and everything else goes straight to Boot.
                    if (_isGetDungeonListError)
                    {
                        _sceneState = State.Error_WaitLoadBG;
                    }
                    else if (_isTutorial)
                    {
                        _sceneState = State.LoadTutorial;
                        _componentTutorial.Setup(true);
                    }
                    else
                    {
                        _sceneState = State.Boot;
                    }
                    break;

                //　チュートリアルシーンロード待ち
                case State.LoadTutorial:
                    //　チュートリアルをセットアップ中
                    if (_componentTutorial.IsSetuped())
                    {
                        // Boot follows LoadTutorial in the enum. Setup is called again on each
                        // frame until the tutorial reports ready.
                        _sceneState++;
                    }
                    else
                    {
                        _componentTutorial.Setup(true);
                    }
                    break;

                // Takes at least two frames: the first fetches the root menu object, and later
                // frames find its Root component and keep input off.
                case State.Boot:
                    //　ルートメニューシーンを取得しておく
                    if (_objUiRootMenu != null)
                    {
                        _componentRootMenu = _objUiRootMenu.GetComponentInChildren<RootMenuAddtiveScene.Root>();

                        SetEnableControl(false);
                    }
                    else
                    {
                        _objUiRootMenu = Game.RootMenu.GetInstance().GetRootMenuObject();
                    }

                    // Goes on once the root menu component exists, the background is loaded and
                    // the root menu accepts scene settings. Until then the area name is set again
                    // each frame.
                    if (_componentRootMenu != null && _flagComplateLoadBG)
                    {
                        //　フロア名を取得
                        Game.RootMenu.GetInstance().SetMainText(AreaTable.GetName(PlayData.MenuData.GetSelectAreaDungeon().areaID));

                        if (_componentRootMenu.IsSceneSettingAvailable())
                        {
                            _componentRootMenu.SetDelegateBackButtonAction(PushBackButtonCallback);

                            _sceneState = State.WaitFadeIn;

                            _scrollView.ResetPosition();
                            _componentUIGrid.Reposition();

                            PlayData.MenuData.ScrollDungeonSelectInfo scrollDungeonSelectInfo = PlayData.MenuData.GetScrollDungeonSelectInfo();
                            // A saved scroll position is restored only for the same area;
                            // otherwise the saved info is cleared.
                            if (scrollDungeonSelectInfo.areaID != Defines.InvalidID && scrollDungeonSelectInfo.areaID == _areaID._uniqueID)
                            {
                                _componentScrollBar.value = scrollDungeonSelectInfo.scrollPos;
                            }
                            else
                            {
                                scrollDungeonSelectInfo.Clear();
                                PlayData.MenuData.SetScrollDungeonSelectInfo(scrollDungeonSelectInfo);
                            }

                            Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();

                            // The scroll view stays off during the fade and is turned back on with
                            // input.
                            _scrollView.enabled = false;
                        }
                    }
                    break;

                // Error path: waits only for the background, then fades in so WaitFadeIn can leave
                // for area select.
                case State.Error_WaitLoadBG:

                    if (_flagComplateLoadBG)
                    {
                        Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
                        _sceneState = State.WaitFadeIn;
                    }
                    break;

                case State.WaitFadeIn:
                    //　シーンフェードイン完了待ち
                    if (Evlalin.SceneManager.GetInstance().IsSceneChangeFade() == false)
                    {
                        // After the fade, an error leaves the scene and a pending new-dungeon
                        // reveal plays first. Otherwise input comes on and either the tutorial or
                        // the date change window starts.
                        if (_isGetDungeonListError)
                        {
                            ChangeSceneDungeonAreaSelect();
                            _sceneState = State.Error_ChangeScene;
                        }
                        else if (_enableNewDungeon)
                        {
                            _sceneState = State.PlayAnimeNewStart;
                        }
                        else
                        {
                            SetEnableControl(true);
                            _scrollView.enabled = true;

                            //　チュートリアルを開始する
                            if (_isTutorial)
                            {
                                _componentTutorial.StartTutorial();
                            }
                            //　チュートリアルじゃないときは、この関数で日付変更警告ウィンドウを表示する
                            else
                            {
                                Game.GameNetworkManager.ShowDateChangeWindow();
                            }

                            _sceneState = State.Polling;
                        }
                    }
                    break;

                // PlayAnimeNewStart, PlayAnimeNewWait and PlayAnimeNewEnd follow each other in the
                // enum; the Wait state only spends one frame.
                case State.PlayAnimeNewStart:
                    PlayButtonAnimationNewMark();
                    _sceneState++;
                    break;

                case State.PlayAnimeNewWait:
                    _sceneState++;
                    break;

                case State.PlayAnimeNewEnd:
                    if (IsPlayEndAnimationNewMark())
                    {
                        //　チュートリアルを開始する
                        if (_isTutorial)
                        {
                            _componentTutorial.StartTutorial();
                        }
                        else
                        {
                            Game.GameNetworkManager.ShowDateChangeWindow();
                        }

                        // Polling follows PlayAnimeNewEnd in the enum, so the scene settles there.
                        _sceneState++;

                        SetEnableControl(true);
                        _scrollView.enabled = true;
                    }
                    break;

                //　ポーリング
                case State.Polling:
                    // Idle; button, window and network callbacks move the state from here.
                    break;

                //　操作完了
                case State.SelectComplateStart:
                    // The SelectComplate chain spends two frames before reaching DataSendEnd.
                    _sceneState++;
                    break;

                //　操作完了待ち
                case State.SelectComplateWait:
                    _sceneState++;
                    break;

                //　操作完了終了
                case State.SelectComplateEnd:
                    _sceneState = State.DataSendEnd;
                    break;

                //　為替送信開始
                    #region 旧コード
                case State.DataSendStart:
                    break;

                //　為替送信中
                case State.DataSendWait:
                    break;

                //　為替送信終了
                case State.DataSendEnd:

                    //　次のシーンへ移行
                    ChangeSceneDungeonMemberSelect();
                    // TrialWait follows DataSendEnd in the enum and idles, so this case requests
                    // the scene change once.
                    _sceneState++;
                    SetEnableControlForRootMenuCamera(true);

                    break;
                #endregion

                // Returns to Polling when the window manager reports its window closed. A state
                // set by CloseWindowCallback first, such as DailyWait, is not overridden because
                // this case no longer runs.
                case State.Wait_CloseInfo:
                    if (this._windowManager.IsCloseWindow())
                    {
                        _sceneState = State.Polling;
                    }
                    break;

                case State.DailyWait:

                    // Waits for both the successful unlock response and the end of every button's
                    // unlock animation, then removes the daily masks and re-enables the buttons.
                    if (this._isComplateSendUnlockKey && this.IsComplatePlayAnimeUnlockKey())
                    {
                        this._isComplateSendUnlockKey = false;
                        _sceneState = State.Polling;
                        UnlockDailyMask();
                    }
                    break;

                // End and TrialWait keep Update idle while a scene change or network response is
                // pending.
                case State.End:
                    break;

                case State.TrialWait:
                    break;
            }
            #endregion
        }
        #endregion
    }
}
