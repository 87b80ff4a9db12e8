/*
 * Drives a character info window. A caller passes one character or an array of them, and the
 * controller fills the window's helper widgets from table and backup data. An Update-driven state
 * machine then waits for each window open or close to finish before it enables buttons, swiping
 * and voice playback. With an array, arrow buttons or swipes cycle through the non-null entries,
 * and each entry's lock change is tracked into static arrays that callers can read after the
 * window closes. Child windows (zoom view, equipment and auto-skill balloons, serif window,
 * pre-limit-break view) are shown through window managers, and each one moves the state machine
 * through an open or close sequence that ends back in Polling. The rarity star and nutrient graph
 * prefabs are instantiated on the first open and reused on later opens.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
    /// <summary>
    /// A Window subclass with a fixed order of setup. Awake sets _flagIniitalized so the
    /// SetWindowCharaInfo overloads can run. Start initializes the window manager and the swipe
    /// callbacks. Update advances _sceneState once per frame.
    /// </summary>
    public class CharaInfoController : Evlalin.Window
    {
        #region NEW MEMBER
        /// <summary>
        /// Parent panel for the rarity star instance. Each open resets its layer to the root
        /// window's layer and its local position and scale to zero and one. The back button moves
        /// its parent back to this controller's transform.
        /// </summary>
        [Header("●Object Property")]
        [Tooltip("レアリティ表示の親パネル")]
        [SerializeField]
        private UIPanel _panelRerity = null;

        /// <summary>
        /// Parent panel that hosts the instantiated nutrient graph. It gets the same layer,
        /// position and scale reset on each open, and the same reparenting on back.
        /// </summary>
        [Tooltip("グラフ表示の親パネル")]
        [SerializeField]
        private UIPanel _panelGraph = null;

        /// <summary>
        /// Entry 1u of this text is used as a format string whose {0} receives the character's
        /// cooking count.
        /// </summary>
        [Tooltip("プログラムテキスト")]
        [SerializeField]
        private Evlalin.ProgramText _componentProgramText = null;

        /// <summary>
        /// Entries 0u to 3u supply the favourite-nutrient label for Meat, Fish, Vegeta and Balance,
        /// in that order.
        /// </summary>
        [Tooltip("プログラムテキスト")]
        [SerializeField]
        private Evlalin.ProgramText _componentNutrientProgramText = null;

        /// <summary>
        /// Entries 0u and 1u fill _stringSkillGrowthType on every open, and that array is indexed
        /// by the integer value of SkillGrowthType.
        /// </summary>
        [Tooltip("プログラムテキスト")]
        [SerializeField]
        private Evlalin.ProgramText _componentGrowthProgramText = null;

        [Tooltip("現在の経験値グラフ")]
        [SerializeField]
        private CurrentNutrientGraph _graphCurrentNutrient = null;

        /// <summary>
        /// Receives the shown character in SetDataForCharaInfo, and again from Polling whenever the
        /// helper raises its battle-tab flag.
        /// </summary>
        [Tooltip("現在の経験値グラフ")]
        [SerializeField]
        private UseBuffView _componentUseBuffView = null;

        /// <summary>
        /// Local position given to the instantiated rarity star object under _panelRerity.
        /// </summary>
        [Tooltip("レアリティの座標")]
        [Header("●RerityStar Property")]
        [SerializeField]
        private Vector2 _positionRerityStar = new Vector2();

        /// <summary>
        /// Instantiated into _objectRarityStar, but only while that field is still null.
        /// </summary>
        [Header("●Prefab Property")]
        [Tooltip("レアリティのプレハブ")]
        [SerializeField]
        private GameObject _prefabRerity = null;

        /// <summary>
        /// Instantiated into _objectNutrientGraph while that field is null. Its local position and
        /// scale are copied onto the instance, and its scale is also applied to the rarity star
        /// instance.
        /// </summary>
        [Tooltip("栄養素グラフのプレハブ")]
        [SerializeField]
        private GameObject _prefabGraph = null;

        [Tooltip("現在値グラフのプレハブ")]
        [SerializeField]
        private GameObject _prefabCurrentGraph = null;

        /// <summary>
        /// Initialized with the base _manager in Start. Window index 2 is the serif window and
        /// index 1 the pre-limit-break view. Its open state decides whether swiping has focus in
        /// Polling and whether BGM volume is adjusted at the end of Update.
        /// </summary>
        [Tooltip("ウィンドウマネージャ")]
        [Header("●Window Property")]
        [SerializeField]
        private Evlalin.WindowManager _windowManager = null;

        /// <summary>
        /// Only its open state is read, in Polling, to keep swipes from changing the character
        /// while a balloon is up.
        /// </summary>
        [Tooltip("バルーンマネージャ")]
        [SerializeField]
        private Evlalin.WindowManager _balloonManager = null;

        /// <summary>
        /// Offset handed to the helper for both equipment and auto-skill balloons once the info
        /// window reports open.
        /// </summary>
        [Header("●Balloon Property")]
        [Tooltip("バルーンオフセット")]
        [SerializeField]
        private float _offsetBalloon = 50.0f;

        /// <summary>
        /// Initialized in Start with the forward and reverse arrow callbacks and left disabled.
        /// OpenCharaInfoEnd enables it only in list mode, and every Start state of a transition
        /// removes its focus.
        /// </summary>
        [Tooltip("スワイプ処理関連")]
        [SerializeField]
        private WindowUtility.SwipeChanger _swipeChanger = new WindowUtility.SwipeChanger();

        /// <summary>
        /// シーンのステート
        /// </summary>
        private enum State
        {
            /// <summary>
            /// Boot does nothing in Update; the machine stays idle until an open call sets
            /// OpenCharaInfoStart.
            /// </summary>
            Boot,
            Polling,

            /// <summary>
            /// Each Start, Wait and End triple advances with _sceneState++, so the members must
            /// stay in this order. Inserting a member between them would make the increment land on
            /// the wrong state.
            /// </summary>
            OpenCharaInfoStart,
            OpenCharaInfoWait,
            OpenCharaInfoEnd,

            CloseCharaInfoStart,
            CloseCharaInfoWait,
            CloseCharaInfoEnd,

            /// <summary>
            /// The common-window states serve every child window (zoom and balloons). Their Wait
            /// steps poll the helper's own window manager, not _windowManager.
            /// </summary>
            OpenCommonWindowStart,
            OpenCommonWindowWait,
            OpenCommonWindowEnd,

            CloseCommonWindowStart,
            CloseCommonWindowWait,
            CloseCommonWindowEnd,


            /// <summary>
            /// Entered from OpenWindowCharaInfoForBeforeLimitBreak. Its Wait step polls
            /// _windowManager until the pre-limit-break window has closed.
            /// </summary>
            CloseLimitBreakStart,
            CloseLimitBreakWait,
            CloseLimitBreakEnd,
            Max,
        }

        /// <summary>
        /// ウィンドウマネージャのインデックス
        /// </summary>
        public enum WindowManagerIndex
        {
            /// <summary>
            /// ZoomWindow is the window index passed to ShowWindow on the first WindowManager
            /// component of this object. Balloon is the position of the balloon manager in this
            /// object's GetComponents array. Max in _indexOpenedWindow means no zoom window is
            /// open.
            /// </summary>
            ZoomWindow = 0,
            Balloon = 1,
            Max,
        }

        /// <summary>
        /// アイコンの種類
        /// </summary>
        public enum IconType
        {
            Equipment = 0,
            Autoskill = 1,

            Max,
        }

        /// <summary>
        /// 共通データ
        /// </summary>
        public struct CommonData
        {
            public uint charaID;
            public int level;
            public int soulBoostNum;
            public Table.CharaTable.BattleParameter battleParameter;
            public Backup.BackupData.NutrientInfo nutrient;
            public Backup.BackupData.AutoSkillInfo[] autoSkill;
            public Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookingArts;
        }

        /// <summary>
        /// 自身がもつキャラのデータ
        /// </summary>
        public struct ImportMyCharaDataInfo
        {
            /// <summary>
            /// CommonData is embedded as a field, so each import struct carries the shared
            /// character values plus its own equipment data: management IDs for the player's own
            /// characters, and full equipment records for characters owned by others.
            /// </summary>
            public CommonData common;
            public uint managementID;
            public uint[] managementEquipmentIDs;
        }

        /// <summary>
        /// 他者がもつキャラのデータ
        /// </summary>
        public struct ImportOtherCharaDataInfo
        {
            public CommonData common;
            public Backup.BackupData.EquipmentInfo[] equipment;
        }

        /// <summary>
        /// シーンのステート
        /// </summary>
        [System.NonSerialized]
        private State _sceneState = State.Boot;


        /// <summary>
        /// 生成したプレハブを判別する
        /// </summary>
        [System.NonSerialized]
        private bool _flagIniitalized = false;

        /// <summary>
        /// レアリティの群
        /// </summary>
        [System.NonSerialized]
        private GameObject _objectRarityStar = null;

        /// <summary>
        /// 栄養素グラフ郡
        /// </summary>
        [NonSerialized]
        private GameObject _objectNutrientGraph = null;

        /// <summary>
        /// 複数配置
            /// </summary>
        [NonSerialized]
        private CharaRarityStar _componentRarityStar = null;

        /// <summary>
        /// 栄養素データ
        /// </summary>
        [NonSerialized]
        private NutrientGraphController _componentNutrientGraph = null;

        /// <summary>
        /// 現在の栄養素データ
        /// </summary>
        [NonSerialized]
        private CurrentNutrientGraph _componentCurrentNutrientGraph = null;

        /// <summary>
        /// キャラ情報画面用ヘルパー
        /// </summary>
        [System.NonSerialized]
        private WindowHelperCharaInfo _helperWindowCharaInfo;

        /// <summary>
        /// キャラ拡大画面用ヘルパー
        /// </summary>
        [System.NonSerialized]
        private WindowHelperCharaZoom _helperWindowCharaZoom;

        /// <summary>
        /// インポートフラグ
        /// </summary>
        [System.NonSerialized]
        private bool _flagImportData = false;

        /// <summary>
        /// 自分のキャラフラグ
        /// </summary>
        [System.NonSerialized]
        private bool _flagMyChara = false;

        /// <summary>
        /// 所有キャラフラグ
        /// </summary>
        [System.NonSerialized]
        private bool _flagPossessChara = false;

        /// <summary>
        /// インポートキャラIDテーブル
        /// </summary>
        [System.NonSerialized]
        private Character _infoCharacter;

        /// <summary>
        /// キャラの成長タイプのテキスト
        /// </summary>
        [System.NonSerialized]
        private string[] _stringSkillGrowthType;


        /// <summary>
        /// 生成したプレハブを判別する
        /// </summary>
        [System.NonSerialized]
        private bool _initialized = false;

        /// <summary>
        /// ペットウィンドウ重なり回避用メンバ
        /// </summary>
        [System.NonSerialized]
        private Evlalin.Window _rootWindow;
        /// <summary>
        /// Last child window shown: the zoom view, a balloon or the pre-limit-break view. Each show
        /// overwrites it.
        /// </summary>
        [System.NonSerialized]
        private Evlalin.Window _childWindow;

        /// <summary>
        /// 錠前処理
        /// </summary>
        [System.NonSerialized]
        private bool _isVisibleLock;

        /// <summary>
        /// 変身前の表示を行うかどうか
        /// </summary>
        [System.NonSerialized]
        private bool _isDifferGraphicAroundLimitBreak = false;
        /// <summary>
        /// When true, SetDataForCharaInfo shows the character as the player's own with the lock
        /// button hidden, and the pre-limit-break button callback does nothing.
        /// </summary>
        [System.NonSerialized]
        private bool _isPreviewBeforeLimitBreak = false;
        /// <summary>
        /// Chara ID whose limit-break next ID is the shown character and whose graphic ID differs
        /// from it. It is InvalidID when there is no such character, and it is passed to the
        /// pre-limit-break window.
        /// </summary>
        [System.NonSerialized]
        private uint _charaIDBeforeLimitBreak = Defines.InvalidID;

        /// <summary>
        /// ウィンドウ配置
        /// </summary>
        [System.NonSerialized]
        private readonly int depthBalloon = 7;
        /// <summary>
        /// Depth given to the zoom window's parent panel. Balloons use depthBalloon, which is
        /// larger, so in NGUI they draw above the zoom view.
        /// </summary>
        [System.NonSerialized]
        private readonly int depthPanelWindowZoom = 5;

        /// <summary>
        /// 画面のアスペクト
        /// </summary>
        private readonly float aspectScreen = Screen.width / Screen.height;

        /// <summary>
        /// 判定に使われる長さと内積
        /// </summary>
        private readonly float judgeLength = 100.0f * Screen.width / Screen.height;
        private readonly float judgeDot = 0.6f;

        /// <summary>
        /// 開いているウィンドウのインデックス
        /// </summary>
        private WindowManagerIndex _indexOpenedWindow = WindowManagerIndex.Max;

        /// <summary>
        /// ボイス
        /// </summary>
        [NonSerialized]
        private UInt32[] _tableVoiceCharacterID = null;
        /// <summary>
        /// Voice types paired with _tableVoiceCharacterID. They are Gacha, Skill and Cook when a
        /// gacha voice exists, otherwise Skill and Cook. They are passed to the serif window and to
        /// the BGM volume calls.
        /// </summary>
        [NonSerialized]
        private Utility.CharaVoice.VoiceType[] _tableVoiceType = null;
        /// <summary>
        /// When set, the gacha voice plays once as the opening transition reaches OpenCharaInfoEnd.
        /// </summary>
        [NonSerialized]
        private bool _isExistVoiceGacha = false;

        /// <summary>
        /// 確認中のキャラ情報配列
        /// </summary>
        [NonSerialized]
        private Character[] _infoCharacters = null;

        /// <summary>
        /// 参照しているキャラのインデックス
        /// </summary>
        [NonSerialized]
        private int _referenceInfoCharacterIndex = 0;

        /// <summary>
        /// Index held before the last arrow step. ChangeInfoCharacter uses it to commit the lock
        /// state of the character being left.
        /// </summary>
        [NonSerialized]
        private int _prevReferenceInfoCharacterIndex = 0;


        /// <summary>
        /// 鍵状態の最初に開いてるキャラを開いた際の情報
        /// </summary>
        private bool[] _lockInfoes = null;
        /// <summary>
        /// Copy of _lockInfoes taken when a list is opened. UpdateChangeLock compares against it to
        /// decide whether an entry's lock really changed.
        /// </summary>
        private bool[] _openedLockInfoes = null;
        /// <summary>
        /// Static per-index flags, reallocated on each list open. An entry is true when that
        /// character's current lock differs from its state at opening. They are exposed through
        /// GetIsChangedLocks.
        /// </summary>
        private static bool[] isChangedLocks = null;

        /// <summary>
        /// 見た目が違う使用した場合
        /// </summary>
        private static bool[] isLookedCharacters = null;

        /// <summary>
        /// 最初に開いたときの初期のロック情報
        /// </summary>
        private bool _isOpenedLockChara = false;

        /// <summary>
        /// 記録の中のキャラ情報
        /// </summary>
        private bool _isRecordScene = false;
        #endregion

        /// <summary>
        /// 切り替え可能かどうか
        /// </summary>
        private bool IsEnableChangeCharacter { get { return (_infoCharacters != null); } }

        /// <summary>
        /// 鍵状態に変更されているかどうか
        /// </summary>
        public static bool[] GetIsChangedLocks { get { return isChangedLocks; } }

        /// <summary>
        /// 使用したが見終わってるか 
        /// </summary>
        public static bool[] GetIsLookedCharacters { get { return isLookedCharacters; } }


        #region BASE



        /// <summary>
        /// 共通処理の表示HACK関数
        /// </summary>
        private void CommonProcessShowWindow(WindowCharaWords.TypeSerif type)
        {
            // Window index 2 of _windowManager is cast to WindowCharaWords and given the current
            // chara ID, the serif type and both voice tables.
            var pencil = _windowManager.ShowWindow(2) as WindowCharaWords;
            pencil.SetInfo(_infoCharacter.charaID, type, _tableVoiceCharacterID, _tableVoiceType);

            // コモンウィンドウを展開
            _sceneState = State.CloseCommonWindowStart;
        }

        /// <summary>
        /// スキル名前のボタンコールバック
        /// </summary>
        public void ResponsePushButtonSerifSkill()
        { CommonProcessShowWindow(WindowCharaWords.TypeSerif.Skill); }

        /// <summary>
        /// 調理ボタンコールバック
        /// </summary>
        public void ResponsePushButtonSerifCooking()
        { CommonProcessShowWindow(WindowCharaWords.TypeSerif.Cooking); }

        /// <summary>
        /// ガチャボタンコールバック
        /// </summary>
        public void ResponsePushButtonSerifGacha()
        { CommonProcessShowWindow(WindowCharaWords.TypeSerif.Gacha);}

        /// <summary>
        /// キャラ情報のウィンドウインポート
        /// </summary>
        public void SetWindowCharaInfo(Character[] characters, int displayIndex, bool isVisibleLock = false, bool[] lockInfoes = null, bool isRecordScene = false)
        {
            // Stored so the single-character overload, and later arrow steps, pass the
            // record-scene mode on.
            _isRecordScene = isRecordScene;

            _infoCharacters = characters;
            // Clamps the start index into the array. For example, -3 becomes 0, and 10 with Length
            // 4 becomes 3. The array must be non-empty, because Length - 1 would otherwise give
            // -1.
            _referenceInfoCharacterIndex = ((displayIndex < 0) ? 0 : ((displayIndex >= characters.Length) ? characters.Length - 1 : displayIndex));
            // A null start slot moves forward, wrapping around, to the next non-null entry. At
            // least one entry must be non-null, since the search stops only on one.
            if(characters[_referenceInfoCharacterIndex] == null)
            {
                ChangeReferIndexFoward();
            }

            // Fresh tracking arrays sized to this list replace the static ones from any earlier
            // list.
            isChangedLocks = new bool[characters.Length];
            isLookedCharacters = new bool[characters.Length];
            // A caller-supplied array is stored as the same reference, so UpdateChangeLock later
            // flips entries in the caller's array.
            _lockInfoes = lockInfoes;


            // Without caller data, each lock flag is derived per slot. Null slots and helper
            // characters get false. Own characters read lockFlag from their backup entry, looked
            // up by management ID.
            if (_lockInfoes == null)
            {
                _lockInfoes = new bool[characters.Length];
                for (int i = 0; i < characters.Length; ++i)
                {
                    // Only this branch writes isChangedLocks here; the entries are already false
                    // from allocation.
                    isChangedLocks[i] = false;
                        
                    if (characters[i] == null)
                    {
                        _lockInfoes[i] = false;
                    }
                    else if(characters[i].IsHelper())
                    {
                        _lockInfoes[i] = false;
                    }
                    else
                    {
                        Backup.BackupData.MyCharaInfo.MyChara pairChara;
                        Backup.BackupData.GetMyCharaInfo().GetMyChara(_infoCharacters[i].managementCharaID, out pairChara);
                        // An InvalidID charaID means the backup holds no character for that
                        // management ID, so the slot counts as unlocked.
                        if(pairChara.charaID.value != Defines.InvalidID)
                        {
                            _lockInfoes[i] = pairChara.lockFlag;
                        }
                        else
                        {
                            _lockInfoes[i] = false;
                        }
                    }
                }
            }

            // Snapshot of the opening lock states, copied element by element so that later edits
            // to _lockInfoes do not change it.
            _openedLockInfoes = new bool[_lockInfoes.Length];
            _lockInfoes.CopyTo(_openedLockInfoes, 0);
            
            // The first character shown counts as looked at. Arrow steps mark the others in
            // ChangeInfoCharacter.
            isLookedCharacters[_referenceInfoCharacterIndex] = true;
            // Hands off to the single-character overload with that character's lock flag and
            // loadAsync false.
            SetWindowCharaInfo(_infoCharacters[_referenceInfoCharacterIndex], isVisibleLock, _lockInfoes[_referenceInfoCharacterIndex], false, _isRecordScene);
        }

        public void SetWindowCharaInfo(Character character, bool isVisibleLock = false, bool isLockCharacter = false,bool loadAsync = false, bool isRecordScene = false)
        {
            // _flagIniitalized is set in Awake. Before that, calls only log and return, leaving
            // the window untouched.
            if (_flagIniitalized == false)
            {
                Evlalin.Debug.Log("Not Initialized CharaInfoController");
                return;
            }
        
            _infoCharacter = character;

            _isRecordScene = isRecordScene;
            // Helper characters count as belonging to someone else. Every other character is
            // treated as the player's own.
            if (_infoCharacter.IsHelper() == false)
            {
                _flagMyChara = true;
            }
            else
            {
                _flagMyChara = false;
            }

            // 所有キャラフラグ
            _flagImportData = true;
            // Ownership comes from the record info by chara ID, not by management ID.
            // SetDataForCharaInfo may later force it to true for record scenes or previews.
            _flagPossessChara = Backup.BackupData.recordInfo.IsGetCharacterID(character.charaID);

            // 見た目変化に使用
            _isDifferGraphicAroundLimitBreak = false;
            // These are reset first so that a character without an earlier form never keeps the
            // preview target of the previous character.
            _charaIDBeforeLimitBreak = Defines.InvalidID;
            uint nextCharaID = Table.CharaTable.GetLimitBleakNextCharaID(_infoCharacter.charaID);
            // Only a character with no next form is searched. The table is scanned for the first
            // character whose next form is this one. For example, with A→B in the table and B
            // shown, the scan finds A, and if A's graphic ID differs from B's, A becomes the
            // preview target.
            if (nextCharaID == Defines.InvalidID)
            {
                int tableSize = Table.CharaTable.GetSize();
                uint limitBreakCharaID = Defines.InvalidID;
                for (uint i = 0; i < tableSize; ++i)
                {
                    uint matchCharaID = Table.CharaTable.GetID(i);
                    if(Table.CharaTable.GetLimitBleakNextCharaID(matchCharaID) == _infoCharacter.charaID)
                    {
                        limitBreakCharaID = matchCharaID;
                        break;
                    }
                }
                if (limitBreakCharaID != Defines.InvalidID)
                {
                    uint limitBreakCharaIndex = Table.CharaTable.GetCharaGraphicID(limitBreakCharaID);
                    uint characterIndex = Table.CharaTable.GetCharaGraphicID(_infoCharacter.charaID);
                    if (limitBreakCharaIndex != characterIndex)
                    {
                        _isDifferGraphicAroundLimitBreak = true;
                        _charaIDBeforeLimitBreak = limitBreakCharaID;
                    }
                }
            }

            // Must run before any helper access below, because it assigns _helperWindowCharaInfo.
            // It also fills every widget and sets OpenCharaInfoStart.
            OpenWindowCharaInfo(this, isVisibleLock, isLockCharacter);

            // The pre-limit-break button appears only for the player's own character when a
            // differently drawn earlier form exists.
            _helperWindowCharaInfo._buttonBeforeLimitBreak.gameObject.SetActive(_flagMyChara && _isDifferGraphicAroundLimitBreak);

            // 譲ったり比べれるキャラは排除
            if (_flagMyChara && _flagPossessChara)
            {
                _helperWindowCharaInfo._rootSerifButtones.SetActive(true);

                // 持っているキャラかどうかで分ける
                uint charaID = _infoCharacter.charaID;
                // The voice block is shown if any one of the cooking, gacha or skill voices exists
                // for this ID.
                bool existVoice = ((Table.CharaTable.IsExistVoiceCook(charaID) || Table.CharaTable.IsExistVoiceGacha(charaID) || Table.CharaTable.IsExistVoiceSkill(charaID)));

                _helperWindowCharaInfo._rootObjectVoice.SetActive(existVoice);
                if (existVoice)
                {
                    //ここから
                    _tableVoiceCharacterID = new UInt32[] { charaID };
                    _isExistVoiceGacha = Table.CharaTable.IsExistVoiceGacha(charaID);
                    // The gacha type leads the table only when a gacha voice exists. The same flag
                    // later triggers autoplay in OpenCharaInfoEnd.
                    if (_isExistVoiceGacha == true)
                    {
                        _tableVoiceType = new Utility.CharaVoice.VoiceType[] { Utility.CharaVoice.VoiceType.Gacha, Utility.CharaVoice.VoiceType.Skill, Utility.CharaVoice.VoiceType.Cook };
                    }
                    else
                    {
                        _tableVoiceType = new Utility.CharaVoice.VoiceType[] { Utility.CharaVoice.VoiceType.Skill, Utility.CharaVoice.VoiceType.Cook };
                    }
                    //少し処理  優先度：ガチャ、ビックリ、調理
                    Utility.CharaVoice.Load(charaID, Utility.CharaVoice.VoiceType.Gacha);
                    Utility.CharaVoice.Load(charaID, Utility.CharaVoice.VoiceType.Skill);
                    Utility.CharaVoice.Load(charaID, Utility.CharaVoice.VoiceType.Cook);

                    Evlalin.Debug.Log("[CharaInfoController] Exist Voice And VoiceActor");
                    //ここまで
                    _helperWindowCharaInfo._labelVoiceActor.text = Table.UniqueCharaTable.GetVoiceActorName(Table.CharaTable.GetUniqueCharaID(charaID));
                }


                // When the table's gacha word is the string "0", the gacha button is hidden and
                // the skill and cooking buttons sit at x = -55 and 55. Otherwise the three buttons
                // share the row, with skill at -112 and cooking at 0.
                if(Table.CharaTable.GetWordGacha(charaID) == "0")
                {
                    _helperWindowCharaInfo._buttonSerifGacha.gameObject.SetActive(false);

                    Vector2 tmp = _helperWindowCharaInfo._buttonSerifSkill.transform.localPosition;
                    tmp.x = -55.0f;
                    _helperWindowCharaInfo._buttonSerifSkill.transform.localPosition = tmp;
                    tmp = _helperWindowCharaInfo._buttonSerifCooking.transform.localPosition;
                    tmp.x = 55.0f;
                    _helperWindowCharaInfo._buttonSerifCooking.transform.localPosition = tmp;
                }
                else
                {
                    _helperWindowCharaInfo._buttonSerifGacha.gameObject.SetActive(true);

                    Vector2 tmp = _helperWindowCharaInfo._buttonSerifSkill.transform.localPosition;
                    tmp.x = -112.0f;
                    _helperWindowCharaInfo._buttonSerifSkill.transform.localPosition = tmp;
                    tmp = _helperWindowCharaInfo._buttonSerifCooking.transform.localPosition;
                    tmp.x = 0.0f;
                    _helperWindowCharaInfo._buttonSerifCooking.transform.localPosition = tmp;
                }

                // _flagMyChara is true whenever this branch runs, so both buttons are shown here.
                _helperWindowCharaInfo._buttonSerifSkill.gameObject.SetActive(_flagMyChara);
                _helperWindowCharaInfo._buttonSerifCooking.gameObject.SetActive(_flagMyChara);
            }
            else
            {
                _helperWindowCharaInfo._rootSerifButtones.SetActive(false);
            }





            // For characters with a limit-break food, recipe 0 of that food gives the needed
            // ingredient and count. For example, with need 5 and have 3, the labels read "3" and
            // "/5", and the count takes the first colour because 3 < 5.
            uint limitBreakFoodID = Table.CharaTable.GetLimitBleakFoodID(character.charaID);
            if (limitBreakFoodID != Defines.InvalidID)
            {
                Table.FoodTable.RecipeInfo recipe = Table.FoodTable.GetRecipeInfo(limitBreakFoodID, 0);
                int numHaveIngredient = Backup.BackupData.GetMyIngredientInfo().GetMyIngredientNumNormal(recipe._ingredientID.value);

                Evlalin.Debug.Log(string.Format("[CharaInfoController] Enable LimitBreakFood need={0}, have={1}", recipe._num.value, numHaveIngredient));

                _helperWindowCharaInfo._labelHaveReleaseIngredient.text = numHaveIngredient.ToString();
                Color color = new Color();
                ColorUtility.TryParseHtmlString(numHaveIngredient < recipe._num.value ? "#B01B0AFF" : "#187B06FF", out color);
                _helperWindowCharaInfo._labelHaveReleaseIngredient.color = color;
                _helperWindowCharaInfo._labelNeedReleaseIngredient.text = "/" + recipe._num.value.ToString();
                _helperWindowCharaInfo._labelReleaseFoodName.text = Table.IngredientTable.GetName(recipe._ingredientID.value);
            }
            // The release-ingredient group is hidden for Rare1 characters and for characters
            // already limit-broken, and shown in every other case.
            _helperWindowCharaInfo._labelHaveReleaseIngredient.transform.parent.gameObject.SetActive((Table.CharaTable.GetCharaRarity(character.charaID) == MinoType.CharaRarity.Rare1) ? false : (Table.CharaTable.IsLimitBrokeChara(character.charaID) == false));
        }

        /// <summary>
        /// Builds a table-default character at its maximum level and shows it as an owned character
        /// of the player, with the lock hidden and unlocked. The initialization check is left to
        /// OpenWindowCharaInfo.
        /// </summary>
        public void SetWindowCharaInfoForBeforeLimitBreak( uint beforeCharaID)
        {
            _infoCharacter = Character.CreateFromTable(beforeCharaID);
            _infoCharacter.level = Table.CharaTable.GetMaxLevel(beforeCharaID);
            _flagMyChara = true;
            _flagImportData = true;
            _flagPossessChara = Backup.BackupData.recordInfo.IsGetCharacterID(beforeCharaID);
            OpenWindowCharaInfo(this, false, false);
        }

        /// <summary>
        /// ウィンドウが開いているか判定する
        /// </summary>
        public bool IsOpenWindow()
        {
            // Unity's bool conversion makes this false for both a null and a destroyed window, so
            // neither reaches IsOpen.
            if (_rootWindow == false) { return false; }
            return _rootWindow.IsOpen();
        }

        /// <summary>
        /// After this call, SetDataForCharaInfo takes its no-import branch and shows a Rare1 frame.
        /// </summary>
        public void ResetImportFlag()
        {
            _flagImportData = false;
            _flagMyChara = false;
            _flagPossessChara = false;
        }

        public void CommonSetCharaDataForWindow()
        {
            // The loading sprite stays up until ComplateLoadAtlasCallback receives the body atlas.
            _helperWindowCharaInfo._spriteChara.gameObject.SetActive(false);
            _helperWindowCharaInfo._spriteLoading.gameObject.SetActive(true);
            // Reads from the nutrient graph instance, so OpenWindowCharaInfo must have
            // instantiated it before this runs.
            _componentCurrentNutrientGraph = _componentNutrientGraph._componentCurrentGraph;

            Character infoCharacter = _infoCharacter;
            int maxLevel = Table.CharaTable.GetMaxLevel(infoCharacter.charaID);

            // 顔画像を設定
            uint charaTableID = Table.CharaTable.GetCharaGraphicID(infoCharacter.charaID);

            // The async load starts first. When GetTexture returns an atlas right away it is
            // applied here; otherwise the callback is handed to the loader.
            TextureLoader<BodyTextureLoader>.LoadAsyncTexture(charaTableID, true);
            UIAtlas atlasTribe = TextureLoader<BodyTextureLoader>.GetTexture(charaTableID, ComplateLoadAtlasCallback, true);
            if(atlasTribe != null)
            {
                ComplateLoadAtlasCallback(atlasTribe, infoCharacter.charaID);
            }

            // 名前を設定
            _helperWindowCharaInfo._labelCharaName.text = Table.CharaTable.GetName(infoCharacter.charaID);
            _helperWindowCharaInfo._labelNickName.text = Table.CharaTable.GetNickName(infoCharacter.charaID);

            // 補助スキル枠数の設定
            int tableAutoSkillSlotNum = Table.CharaTable.GetAutoSkillSlotNum(infoCharacter.charaID);
            int numIndex = 0;
            // A zero slot count from the table hides the whole auto-skill component.
            if (tableAutoSkillSlotNum == 0)
            {
                _helperWindowCharaInfo._componentCharaAutoSkills.gameObject.SetActive(false);
            }
            else
            {
                _helperWindowCharaInfo._componentCharaAutoSkills.gameObject.SetActive(true);
                // Walks every slot in Defines. Slots below the table count get the saved skill ID
                // with a level option. Later slots are set to InvalidID with no options, which
                // leaves them empty.
                for (int autoSkillIndex = 0; autoSkillIndex < Defines.CharacterAutoSkillSlotNum; ++autoSkillIndex)
                {
                    if (autoSkillIndex < tableAutoSkillSlotNum)
                    {
                        Backup.BackupData.AutoSkillInfo autoSkillInfo = infoCharacter.autoSkillInfo[autoSkillIndex];
                        _helperWindowCharaInfo._componentCharaAutoSkills.gameObject.SetActive(true);
                        int[] option = IconCharaAutoSkill.Options.Generate(autoSkillInfo.level.value, null);
                        _helperWindowCharaInfo._componentCharaAutoSkills.Set(autoSkillIndex, infoCharacter.charaID, autoSkillInfo.autoSkillID.value, option);
                        _helperWindowCharaInfo._componentCharaAutoSkills.SetLongPressTime(numIndex, 0.0f);
                    }
                    else
                    {
                        _helperWindowCharaInfo._componentCharaAutoSkills.Set(autoSkillIndex, infoCharacter.charaID, Defines.InvalidID, null);
                    }
                }
            }

            // スキルのテキストと名前を設定 
            uint skillID = Table.CharaTable.GetCharaSkillID(infoCharacter.charaID);
            // The skill text depends on current level, max level and soul boost count, so the same
            // skill reads differently per character.
            _helperWindowCharaInfo._labelSkillText.text = Table.CharaSkillTable.GetText(skillID, infoCharacter.level, maxLevel, infoCharacter.soulBoostCount, null, false);
            _helperWindowCharaInfo._labelSkillName.text = Table.CharaSkillTable.GetName(skillID);
            _helperWindowCharaInfo._labelChargeNum.text = infoCharacter.skillChargeTime.ToString();

            // スキル成長タイプの設定
            MinoType.SkillGrowthType skillGrowthType = Table.CharaSkillTable.GetSkillGrowthType(skillID);
            // Max means no growth type, and the label keeps its previous text.
            // _stringSkillGrowthType holds two entries, so only values 0 and 1 index it.
            if (skillGrowthType != MinoType.SkillGrowthType.Max)
            {
                _helperWindowCharaInfo._labelSkillGrowthType.text = _stringSkillGrowthType[(int)skillGrowthType];
                SkillGrowthTypeText skillTypeText = _helperWindowCharaInfo._labelSkillGrowthType.gameObject.GetComponent<SkillGrowthTypeText>();
                if (skillTypeText != null)
                {
                    skillTypeText.SetSkillGrowthType(skillGrowthType);
                }
            }

            // キャラのパラメーターの設定
            Table.CharaTable.BattleParameter battleParameter = infoCharacter.GetBattleParameter();
            _helperWindowCharaInfo._labelAttackNum.text = battleParameter._attack.value.ToString();
            _helperWindowCharaInfo._labelDefenceNum.text = battleParameter._deffence.value.ToString();
            _helperWindowCharaInfo._labelHPNum.text = battleParameter._maxHP.value.ToString();

            // 調理関連の設定
            Backup.BackupData.MyCharaInfo.MyChara.CookingArtsInfo cookArt = infoCharacter.cookingArtsInfo;
            int totalCookingNum = 0;
            int originalityNum = 0;
            int cookingCounttNum = 0;
            // For helpers, each technique is the table deftness plus the arts value, and the six
            // are summed. For example, a bake deftness of 10 plus arts 3 shows 13. The label order
            // bake, simmer, setout, fly, boil, mix matches deftness indices 0 to 5.
            if (infoCharacter.IsHelper())
            {
                Table.CharaTable.CookParameter cookParamter = Table.CharaTable.GetCookParameter(infoCharacter.charaID);
                int bake = cookParamter._deftnesss[0].value + cookArt.bake.value;
                int boil = cookParamter._deftnesss[4].value + cookArt.boil.value;
                int fly = cookParamter._deftnesss[3].value + cookArt.fly.value;
                int mix = cookParamter._deftnesss[5].value + cookArt.mix.value;
                int setout = cookParamter._deftnesss[2].value + cookArt.setout.value;
                int simmer = cookParamter._deftnesss[1].value + cookArt.simmer.value;

                totalCookingNum = bake + boil + fly + mix + setout + simmer;

                _helperWindowCharaInfo._labelCookParameter[0].text = bake.ToString();
                _helperWindowCharaInfo._labelCookParameter[1].text = simmer.ToString();
                _helperWindowCharaInfo._labelCookParameter[2].text = setout.ToString();
                _helperWindowCharaInfo._labelCookParameter[3].text = fly.ToString();
                _helperWindowCharaInfo._labelCookParameter[4].text = boil.ToString();
                _helperWindowCharaInfo._labelCookParameter[5].text = mix.ToString();

                originalityNum = cookArt.originality.value;
                cookingCounttNum = cookArt.cookingCount.value;
            }
            else
            {
                // Own characters show the raw arts values, and the total comes from
                // GetNumCookingTequnique instead of a local sum.
                totalCookingNum = cookArt.GetNumCookingTequnique();

                _helperWindowCharaInfo._labelCookParameter[0].text = cookArt.bake.value.ToString();
                _helperWindowCharaInfo._labelCookParameter[1].text = cookArt.simmer.value.ToString();
                _helperWindowCharaInfo._labelCookParameter[2].text = cookArt.setout.value.ToString();
                _helperWindowCharaInfo._labelCookParameter[3].text = cookArt.fly.value.ToString();
                _helperWindowCharaInfo._labelCookParameter[4].text = cookArt.boil.value.ToString();
                _helperWindowCharaInfo._labelCookParameter[5].text = cookArt.mix.value.ToString();

                originalityNum = cookArt.originality.value;
                cookingCounttNum = cookArt.cookingCount.value;
            }
            // 名前関連の表記
            _helperWindowCharaInfo._labelCookingNum.text = totalCookingNum.ToString();
            _helperWindowCharaInfo._labelCookingTimesNum.text = string.Format(_componentProgramText.GetText(1u, false), cookingCounttNum);
            _helperWindowCharaInfo._labelOriginalityNum.text = originalityNum.ToString();

            // 解放素材
            uint releaseIngredientID = Table.CharaTable.GetLimitBleakFoodID(infoCharacter.charaID);
            // With a release ingredient, its name and icon replace the max-experience label.
            // Without one (InvalidID), only the max-experience label is shown.
            if (releaseIngredientID != Defines.InvalidID)
            {
                _helperWindowCharaInfo._labelArousalCook.gameObject.SetActive(true);
                _helperWindowCharaInfo._labelMaxExperience.gameObject.SetActive(false);
                _helperWindowCharaInfo._spriteArousalCook.gameObject.SetActive(true);
                _helperWindowCharaInfo._spriteBaseArousalCook.gameObject.SetActive(true);
                _helperWindowCharaInfo._labelArousalCook.text = Table.FoodTable.GetName(releaseIngredientID);
                _helperWindowCharaInfo._spriteArousalCook.SetSprite(releaseIngredientID);
            }
            else
            {
                _helperWindowCharaInfo._labelArousalCook.gameObject.SetActive(false);
                _helperWindowCharaInfo._labelMaxExperience.gameObject.SetActive(true);
                _helperWindowCharaInfo._spriteArousalCook.gameObject.SetActive(false);
                _helperWindowCharaInfo._spriteBaseArousalCook.gameObject.SetActive(false);
            }
            // 好みの栄養素
            MinoType.GoodNutrientType goodNutrientType = Table.CharaTable.GetCookParameter(infoCharacter.charaID)._goodNutrientType;
            // Only the four listed nutrient types change the sprite and label. Any other value
            // leaves both as they were.
            switch (goodNutrientType)
            {
                case MinoType.GoodNutrientType.Meat:
                    _helperWindowCharaInfo._spriteGoodNutrientType.spriteName = "Nutrient_Meat";
                    _helperWindowCharaInfo._labelGoodNutrientType.text = _componentNutrientProgramText.GetText(0u, false);
                    break;
                case MinoType.GoodNutrientType.Fish:
                    _helperWindowCharaInfo._spriteGoodNutrientType.spriteName = "Nutrient_Fish";
                    _helperWindowCharaInfo._labelGoodNutrientType.text = _componentNutrientProgramText.GetText(1u, false);
                    break;
                case MinoType.GoodNutrientType.Vegeta:
                    _helperWindowCharaInfo._spriteGoodNutrientType.spriteName = "Nutrient_Vegeta";
                    _helperWindowCharaInfo._labelGoodNutrientType.text = _componentNutrientProgramText.GetText(2u, false);
                    break;
                case MinoType.GoodNutrientType.Balance:
                    _helperWindowCharaInfo._spriteGoodNutrientType.spriteName = "Nutrient_Balance";
                    _helperWindowCharaInfo._labelGoodNutrientType.text = _componentNutrientProgramText.GetText(3u, false);
                    break;
            }

            // プロフィールの説明文を設定
            _helperWindowCharaInfo._labelParsonText.text = Table.CharaTable.GetText(infoCharacter.charaID);

            // 性別、血液型、年齢、誕生日を設定
            _helperWindowCharaInfo._labelSexType.text = Table.CharaTable.GetSex(infoCharacter.charaID);
            _helperWindowCharaInfo._labelBloodType.text = Table.CharaTable.GetBloodType(infoCharacter.charaID);
            _helperWindowCharaInfo._labelAge.text = Table.CharaTable.GetAge(infoCharacter.charaID);
            _helperWindowCharaInfo._labelBirthDay.text = Table.CharaTable.GetBirthDay(infoCharacter.charaID);


            // 栄養素のグラフ設定
            _componentNutrientGraph.SetData(infoCharacter, null);

            // レアリティ設定
            SetRarity(Table.CharaTable.GetCharaRarity(infoCharacter.charaID));
        }
    
        /// <summary>
        /// Ignored unless an earlier form with a different graphic exists and this window is not
        /// already showing such a preview.
        /// </summary>
        public void PushButtonCharaInfoBeforeLimitBreakCallback()
        {
            if (_isDifferGraphicAroundLimitBreak && _isPreviewBeforeLimitBreak == false)
            {
                OpenWindowCharaInfoForBeforeLimitBreak();
            }
        }

        /// <summary>
        /// OpenWindowCharaZoom already sets the same state, so both paths enter the common-window
        /// open sequence.
        /// </summary>
        public void PushButtonCharaInfoZoomCallback()
        {
            OpenWindowCharaZoom();

            // 共通ウィンドウを開くステートに変更
            _sceneState = State.OpenCommonWindowStart;
        }

        public void PushButtonCharaInfoBackCallback()
        {
            // Repeated presses while closing are ignored, which keeps the close call and the flag
            // reset from running twice.
            if (_sceneState == State.CloseCharaInfoStart)
            {
                return;
            }

            // In list mode the current entry's lock is committed before closing, so isChangedLocks
            // is complete for the caller.
            if(IsEnableChangeCharacter)
            {
                UpdateChangeLock(_referenceInfoCharacterIndex);
            }

            // ゲームオブジェクトを非表示
            _objectRarityStar.SetActive(false);
            // Hidden before the window closes; OpenCharaInfoWait activates them again on the next
            // open.
            _objectNutrientGraph.SetActive(false);

            // エフェクト消すために親スクリプトにしちゃう
            _panelGraph.transform.parent = this.transform;
            // The panels move back under this controller before the window closes, so they leave
            // the window's hierarchy.
            _panelRerity.transform.parent = this.transform;

            // 状態遷移
            // 情報欄を切り替えていたり、鍵の処理の変更があった場合は、
            // 再計算情報を受け取る必要があるため、返し値を変える
            _manager.CloseWindow((IsEnableChangeCharacter) ? 0 : (_isOpenedLockChara != _helperWindowCharaInfo._isLock) ? 1 : 0);
            ResetImportFlag();

            _sceneState = State.CloseCharaInfoStart;

            //音が流れっぱなしになる対応
            if (Utility.CharaVoice.IsPlay(_infoCharacter.charaID, Utility.CharaVoice.VoiceType.Gacha))
            {
                Utility.CharaVoice.Stop(_infoCharacter.charaID, Utility.CharaVoice.VoiceType.Gacha);
                Utility.CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
            }
        }

        protected override void OnAndroidBackKey()
        {
            // The Android back key follows the same path as the back button, including its guard
            // against repeats.
            PushButtonCharaInfoBackCallback();
        }

        /// <summary>
        /// ボタンプッシュ時の音を発生する
        /// </summary>
        /// <param name="label">SEのラベル</param>
        private void PlaySe(string label)
        {
            // An empty label plays nothing. The label must be non-null, since Length is read
            // first.
            if (label.Length != 0)
            {
                Evlalin.SoundManager.PlaySE(label, 0.0f, -1);
            }
        }

        /// <summary>
        /// アトラスの完了コールバック
        /// </summary>
        /// <param name="atrlas"></param>
        private void ComplateLoadAtlasCallback(UIAtlas atlas,uint tableID)
        {
            // The first sprite in the atlas becomes the body image, and the loading indicator is
            // swapped off.
            _helperWindowCharaInfo._spriteChara.atlas = atlas;
            _helperWindowCharaInfo._spriteChara.spriteName = atlas.spriteList[0].name;
            _helperWindowCharaInfo._spriteChara.gameObject.SetActive(true);
            _helperWindowCharaInfo._spriteLoading.gameObject.SetActive(false);
        }

        /// <summary>
        /// ウィンドウにキャラのデータを設定する
        /// </summary>
        private void SetOtherCharaDataInWindow()
        {
            // 共用で使う情報の設定
            CommonSetCharaDataForWindow();

            // 装備アイコンを入れる
            Evlalin.Debug.Assert(_infoCharacter.equipmentInfos.Length == Defines.CharacterEquipmentSlotNum);

            // The table's category count decides how many slots get a category, equipment and
            // quality option. The remaining slots up to the Defines count are emptied and given a
            // long-press time of 0.
            int tableEquipmentCategoryNum = Table.CharaTable.GetEquipmentCategoryNum(_infoCharacter.charaID);
            int index = 0;
            for (index = 0; index < tableEquipmentCategoryNum; ++index)
            {
                MinoType.EquipmentCategory category = Table.CharaTable.GetEquipmentCategory(_infoCharacter.charaID, index);
                int[] option = IconEquipment.Options.Generate(false, _infoCharacter.equipmentInfos[index].qualityValue.value, null);
                _helperWindowCharaInfo._componentCharaEquipments.Set(index, category, _infoCharacter.equipmentInfos[index].equipmentID.value, Defines.InvalidID, option);
            }
            for (; index < Defines.CharacterEquipmentSlotNum; ++index)
            {
                _helperWindowCharaInfo._componentCharaEquipments.Set(index, MinoType.EquipmentCategory.None, Defines.InvalidID, Defines.InvalidID, null);
                _helperWindowCharaInfo._componentCharaEquipments.SetLongPressTime(index, 0);
            }
        }

        /// <summary>
        /// ウィンドウのステータスもってる側の表示情報をセットする
        /// </summary>
        private void SetMyCharaDataInWindow()
        {
            // 共用で使う情報の設定
            CommonSetCharaDataForWindow();

            // 装備アイコンを入れる
            int tableEquipmentCategoryNum = Table.CharaTable.GetEquipmentCategoryNum(_infoCharacter.charaID);
            int index = 0;
            for (index = 0; index < tableEquipmentCategoryNum; ++index)
            {
                MinoType.EquipmentCategory category = Table.CharaTable.GetEquipmentCategory(_infoCharacter.charaID, index);
                // A null equipment array is accepted here. Each category slot then shows no
                // equipment with a quality option of 0.
                if (_infoCharacter.equipmentInfos != null)
                {
                    int[] option = IconEquipment.Options.Generate(false, _infoCharacter.equipmentInfos[index].qualityValue.value, null);
                    _helperWindowCharaInfo._componentCharaEquipments.Set(index, category, _infoCharacter.equipmentInfos[index].equipmentID.value, Defines.InvalidID, option);
                }
                else
                {
                    int[] option = IconEquipment.Options.Generate(false, 0, null);
                    _helperWindowCharaInfo._componentCharaEquipments.Set(index, category, Defines.InvalidID, Defines.InvalidID, option);
                }
            }
            // Slots beyond the character's categories are cleared exactly as for other players'
            // characters.
            for (; index < Defines.CharacterEquipmentSlotNum; ++index)
            {
                _helperWindowCharaInfo._componentCharaEquipments.Set(index, MinoType.EquipmentCategory.None, Defines.InvalidID, Defines.InvalidID, null);
                _helperWindowCharaInfo._componentCharaEquipments.SetLongPressTime(index, 0.0f);
            }
        }

        /// <summary>
        /// キャラ編集メニューのデータを設定
        /// </summary>
        private void SetDataForCharaInfo()
        {
            // 各色のリセット
            _componentNutrientGraph.ResetTextColor();

            // 情報が渡されているか？
            if (_flagImportData)
            {
                // In a record scene the character counts as owned, so the profile parts below are
                // shown.
                if (_isRecordScene)
                {
                    Evlalin.Debug.Log("[CharaInfoController] this scene is RecordScene");
                    _flagPossessChara = true;
                }

                // 必殺効果で塗り替えのダミーキャラID
                if(_isPreviewBeforeLimitBreak)
                {
                    // みんなの記録では情報は自分のだが、背景カットやプロフィールがみれない
                    SetMyCharaDataInWindow();
                    // Preview mode shows the data as the player's own, with zoom available and the
                    // lock hidden, and forces ownership to true.
                    _helperWindowCharaInfo._buttonZoom.gameObject.SetActive(true);
                    _helperWindowCharaInfo._buttonLock.gameObject.SetActive(false);
                    _flagPossessChara = true;
                }
                // 自分のキャラは自身のもので表示
                else if (_flagMyChara)
                {
                    // Own characters show the lock button only when the opener asked for it. The
                    // final zoom SetActive overrides the earlier true, so zoom appears only for
                    // owned characters.
                    SetMyCharaDataInWindow();
                    _helperWindowCharaInfo._buttonZoom.gameObject.SetActive(true);
                    _helperWindowCharaInfo._buttonLock.gameObject.SetActive(_isVisibleLock);
                    _helperWindowCharaInfo.SetLock(_helperWindowCharaInfo._isLock,true);
                    _helperWindowCharaInfo._buttonZoom.gameObject.SetActive(_flagPossessChara);
                }
                // なんかほかのキャラを参照したい人もいるんだって
                else
                {
                    // Other players' characters never show the lock. Zoom appears only when the
                    // record info marks them as obtained.
                    SetOtherCharaDataInWindow();
                    _helperWindowCharaInfo._buttonZoom.gameObject.SetActive((_flagPossessChara) ? true : false);
                    _helperWindowCharaInfo._buttonLock.gameObject.SetActive(false);
                }

                // Profile text, status, blood type, age, birthday and sex parts follow ownership.
                // _spriteNotHave shows the opposite state.
                _helperWindowCharaInfo._labelParsonText.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteParsonStatus.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteParsonInfo.gameObject.SetActive(_flagPossessChara);
                
                _helperWindowCharaInfo._spriteBloodTitle.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteAgeTitle.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteBirthDayTitle.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteBloodBase.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteAgeBase.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteBirthDayBase.gameObject.SetActive(_flagPossessChara);

                _helperWindowCharaInfo._spriteNotHave.gameObject.SetActive(!_flagPossessChara);
                _helperWindowCharaInfo._spriteSexBase.gameObject.SetActive(_flagPossessChara);
                _helperWindowCharaInfo._spriteSexTitle.gameObject.SetActive(_flagPossessChara);
            }
            else
            {
                // Without imported data the body sprite is shown as it is, and the frame falls
                // back to Rare1.
                _helperWindowCharaInfo._spriteChara.gameObject.SetActive(true);
                _helperWindowCharaInfo._spriteLoading.gameObject.SetActive(false);
                SetRarity(MinoType.CharaRarity.Rare1);
            }

            // 補助効果の設定
            _componentUseBuffView.SetParameter(_infoCharacter);
        }

        /// <summary>
        /// キャラ拡大アニメーションの逆処理終わったタイミングのコールバック
        /// </summary>
        public void PushButtonCharaZoomBackCallback()
        {
            // 態の遷移
            _sceneState = State.CloseCommonWindowStart;
        }

        /// <summary>
        /// キャラウィンドウを開くときのコールバック
        /// </summary>
        private void OpenWindowCharaInfo(Evlalin.Window window, bool isVisibleLock = false, bool isLockCharacter = false)
        {
            // 初期化周りが終了していなければスキップ
            if (_flagIniitalized == false)
            {
                // Skips everything, including state changes, when Awake has not run.
                return;
            }

            // ヘルパーを取得
            _rootWindow = window;
            // Sound stays off until OpenCharaInfoEnd, so filling the widgets makes no UI sounds.
            _helperWindowCharaInfo = _rootWindow.GetComponent<WindowHelperCharaInfo>();
            _helperWindowCharaInfo.SoundEnable = false;
            // The helper's lock and the opening snapshot start equal, so the back button returns 0
            // unless the user toggles the lock.
            _helperWindowCharaInfo._isLock = isLockCharacter;
            _isOpenedLockChara = isLockCharacter;
            _isVisibleLock = isVisibleLock;

            // ウィンドウが開くまではボタンは無効
            _helperWindowCharaInfo._buttonBack.enabled = false;
            // Zoom is enabled again in OpenCharaInfoWait and back in OpenCharaInfoEnd, once the
            // window has finished opening.
            _helperWindowCharaInfo._buttonZoom.enabled = false;

            // レイヤーを変更
            _panelGraph.gameObject.layer = _rootWindow.gameObject.layer;
            // Both panels take the root window's layer and a neutral local transform on every
            // open, because the back button reparents them.
            _panelRerity.gameObject.layer = _rootWindow.gameObject.layer;
            _panelGraph.transform.localPosition = Vector3.zero;
            _panelRerity.transform.localPosition = Vector3.zero;
            _panelGraph.transform.localScale = Vector3.one;
            _panelRerity.transform.localScale = Vector3.one;

            // 栄養素コントローラの生成
            if (_objectNutrientGraph == null)
            {

                // Instantiated only on the first open; later opens reuse this instance until
                // OnDestroy destroys it.
                GameObject objectGraph = (GameObject)Instantiate(_prefabGraph);
                _objectNutrientGraph = objectGraph;
                _componentNutrientGraph = objectGraph.GetComponent<NutrientGraphController>();

                _componentNutrientGraph._offsetPositionCurrentGraph = new Vector2(0, 0);
                _componentNutrientGraph.UpdateOffset();

                // Transform.FindChild looks up a direct child by name. When it is found, the
                // triangle sprite moves to z -10.
                Transform child = _objectNutrientGraph.transform.FindChild("Sprite_Triangle");
                if (child != null)
                {
                    Vector3 pos = child.localPosition;
                    pos.z = -10.0f;
                    child.localPosition = pos;
                }

                // 現在の棒グラフのレンダリングを無効にする
                UIUnityRenderer unityRenderer = _componentNutrientGraph._componentCurrentGraph.gameObject.GetComponent<UIUnityRenderer>();
                if (unityRenderer != null)
                {
                    unityRenderer.enabled = false;

                    Vector3 position = unityRenderer.transform.localPosition;
                    position.z = -1.0f;
                    unityRenderer.transform.localPosition = position;
                }

                // インスタンス化したゲームオブジェクトをUIリストに入れる
                _objectNutrientGraph.transform.parent = _panelGraph.transform;
                // Once parented under the graph panel, the instance copies the prefab's own local
                // position and scale.
                _objectNutrientGraph.transform.localPosition = _prefabGraph.transform.localPosition;
                _objectNutrientGraph.transform.localScale = _prefabGraph.transform.localScale;

                // レイヤーをウィンドウに一致
                Transform[] parentTransforms = _objectNutrientGraph.GetComponentsInChildren<Transform>(true);
                // Every transform under the instance, inactive ones included, gets the rarity
                // panel's layer. That layer was just set equal to the root window's layer.
                foreach (Transform t in parentTransforms)
                {
                    t.gameObject.layer = _panelRerity.gameObject.layer;
                    Transform[] childTransforms = t.gameObject.GetComponentsInChildren<Transform>(true);
                    foreach (Transform childT in childTransforms)
                    {
                        childT.gameObject.layer = _panelRerity.gameObject.layer;
                    }
                }

                // 非表示
                _objectNutrientGraph.SetActive(false);
                // Hidden until OpenCharaInfoWait activates the graph once the window is open.
                _componentNutrientGraph._gameObjectTitleNutrientGraph.SetActive(false);
            }

            // キャラのレアリティ表示
            if (_objectRarityStar == null)
            {
                GameObject objectRewardIcon = (GameObject)GameObject.Instantiate(_prefabRerity);
                Evlalin.Debug.Assert(objectRewardIcon);
                _objectRarityStar = objectRewardIcon;
                _componentRarityStar = objectRewardIcon.GetComponent<CharaRarityStar>();

                // インスタンス化したゲームオブジェクトをUIリストに入れる
                _objectRarityStar.gameObject.layer = _panelRerity.gameObject.layer;
                _objectRarityStar.transform.parent = _panelRerity.transform;
                // The rarity instance takes the graph prefab's scale, not a scale of its own
                // prefab.
                _objectRarityStar.transform.localScale = _prefabGraph.transform.localScale;

                // レイヤーをウィンドウに一致
                Transform[] parentTransforms = _objectRarityStar.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in parentTransforms)
                {
                    t.gameObject.layer = _panelRerity.gameObject.layer;
                    Transform[] childTransforms = t.GetComponentsInChildren<Transform>(true);
                    foreach (Transform childT in childTransforms)
                    {
                        childT.gameObject.layer = _panelRerity.gameObject.layer;
                    }
                }

                // 表示位置を決める
                _objectRarityStar.transform.localPosition = _positionRerityStar;

                _objectRarityStar.SetActive(false);
            }

            // Rebuilt on every open from the growth program text, entries 0 and 1.
            _stringSkillGrowthType = new string[2];
            _stringSkillGrowthType[0] = _componentGrowthProgramText.GetText(0u, false);
            _stringSkillGrowthType[1] = _componentGrowthProgramText.GetText(1u, false);

            // 初期化
            _flagIniitalized = true;

            // 内容設定
            SetDataForCharaInfo();

            // state遷移
            _sceneState = State.OpenCharaInfoStart;
        }

        private void OpenWindowCharaInfoForBeforeLimitBreak()
        {
            // Window index 1 is cast to WindowCharaInfoBefore and given the earlier-form ID found
            // by SetWindowCharaInfo.
            var pencil = _windowManager.ShowWindow(1) as WindowCharaInfoBefore;
            pencil.SetInfo(_charaIDBeforeLimitBreak);
            _childWindow = pencil;
            // state遷移
            _sceneState = State.CloseLimitBreakStart;
        }

        private void OpenWindowCharaZoom()
        {
            // ウィンドウ引っ張ってる関係で配置回避
            Evlalin.WindowManager manager = this.GetComponents<Evlalin.WindowManager>()[0];
            // The first WindowManager component on this object shows the zoom window. Its parent
            // panel then gets the zoom depth.
            _childWindow = manager.ShowWindow((int)WindowManagerIndex.ZoomWindow);

            // 親の親のパネルの深度変更
            UIPanel parentPanel = _childWindow.GetComponentInParent<UIPanel>();
            parentPanel.depth = depthPanelWindowZoom;

            // ヘルパーを取得
            _helperWindowCharaZoom = _childWindow.GetComponent<WindowHelperCharaZoom>();
            // The zoom helper gets this controller as its root script and reuses the info window's
            // atlas and sprite name, so no second texture load is needed.
            _helperWindowCharaZoom._rootScript = this;

            // 顔を生成
            _helperWindowCharaZoom._spriteChara.atlas = _helperWindowCharaInfo._spriteChara.atlas;
            _helperWindowCharaZoom._spriteChara.spriteName = _helperWindowCharaInfo._spriteChara.spriteName;

            _sceneState = State.OpenCommonWindowStart;

            // Recording the zoom as open keeps BGM volume adjustment running at the end of Update
            // even though _windowManager may report a window.
            _indexOpenedWindow = WindowManagerIndex.ZoomWindow;
        }

        private void OpenBalloonForEquipment(IconBase.ParameterForBalloon param)
        {
            // ウィンドウ引っ張ってる関係で配置回避
            Evlalin.WindowManager manager = this.GetComponents<Evlalin.WindowManager>()[(int)WindowManagerIndex.Balloon];
            // The balloon manager is this object's second WindowManager component. Its window 0 is
            // the equipment balloon, moved to the icon's world Y while SetPosition takes the
            // icon's world X.
            _childWindow = manager.ShowWindow(0);
            _childWindow.transform.position = new Vector3(_childWindow.transform.position.x, param._worldPosY, _childWindow.transform.position.z);

            BalloonEquipment balloonequipment = _childWindow.GetComponent<BalloonEquipment>();
            balloonequipment.SetPosition(param._worldPosX, balloonequipment.transform.position.y);


            // 親の親のパネルの深度変更
            UIPanel parentPanel = _childWindow.GetComponentInParent<UIPanel>();
            parentPanel.depth = depthBalloon;

            // オプションの探索
            int[] option = param._options;
            // The quality value comes back out of the option array built by
            // IconEquipment.Options.Generate.
            int qualityValue = IconEquipment.Options.GetQualityValue(option);

            // ヘルパーを取得
            BalloonEquipment script = _childWindow.GetComponent<BalloonEquipment>();
            script.SetParameter(param._tableID, qualityValue);

            // 態の遷移
            _sceneState = State.OpenCommonWindowStart;
        }


        /// <summary>
        /// 補助スキルバルーンを開く
        /// </summary>
        /// <param name="param"></param>
        private void OpenBalloonForAutoSkill(IconBase.ParameterForBalloon param)
        {
            // ウィンドウ引っ張ってる関係で配置回避
            Evlalin.WindowManager manager = _rootWindow.GetComponents<Evlalin.WindowManager>()[(int)WindowManagerIndex.Balloon];
            // Window 1 of the same balloon manager is the auto-skill balloon. Here the manager
            // comes from _rootWindow, which both open paths set to this controller.
            _childWindow = manager.ShowWindow(1);
            _childWindow.transform.position = new Vector3(_childWindow.transform.position.x, param._worldPosY, _childWindow.transform.position.z);

            BalloonCharaAutoSkill balloonAutoSkill = _childWindow.GetComponent<BalloonCharaAutoSkill>();
            balloonAutoSkill.SetPosition(param._worldPosX, balloonAutoSkill.transform.position.y);


            // 親の親のパネルの深度変更
            UIPanel parentPanel = _childWindow.GetComponentInParent<UIPanel>();
            parentPanel.depth = depthBalloon;

            // オプションの探索
            int[] option = param._options;
            // The level is decoded from the options produced by
            // IconCharaAutoSkill.Options.Generate when the slots were filled.
            int level = IconCharaAutoSkill.Options.GetLevel(option);

            // ヘルパーを取得
            BalloonCharaAutoSkill script = _childWindow.GetComponent<BalloonCharaAutoSkill>();
            script.SetParameter(param._tableID, level);

            // 態の遷移
            _sceneState = State.OpenCommonWindowStart;
        }

        /// <summary>
        /// 装備バルーンを閉じる
        /// </summary>
        private void CloseBalloonForEquipment()
        {
            // Releasing the helper's long press first, then running the common close sequence,
            // lets back be re-enabled once the balloon manager reports closed.
            _helperWindowCharaInfo.ReleaseLongPressEquipmentCallback();
            _sceneState = State.CloseCommonWindowStart;
        }

        /// <summary>
        /// 補助スキルのバルーンのを閉じる
        /// </summary>
        private void CloseBalloonForAutoSkill()
        {
            _helperWindowCharaInfo.ReleaseLongPressAutoSkillCallback();
            _sceneState = State.CloseCommonWindowStart;
        }

        /// <summary>
        /// レアリティを設定
        /// </summary>
        /// <param name="rerityNum"></param>
        private void SetRarity(MinoType.CharaRarity rerityNum)
        {
            // 背景・枠
            _helperWindowCharaInfo._spriteRerityBaseLight.spriteName = _helperWindowCharaInfo._nameRerityBaseTbl[(int)rerityNum];
            // The rarity value indexes both sprite-name tables, and the Light and Right sprites
            // share the same names.
            _helperWindowCharaInfo._spriteRerityBaseRight.spriteName = _helperWindowCharaInfo._nameRerityBaseTbl[(int)rerityNum];
            _helperWindowCharaInfo._spriteRerityFrameLight.spriteName = _helperWindowCharaInfo._nameRerityFrameTbl[(int)rerityNum];
            _helperWindowCharaInfo._spriteRerityFrameRight.spriteName = _helperWindowCharaInfo._nameRerityFrameTbl[(int)rerityNum];

            CharaRarityStar objectRarity = _objectRarityStar.GetComponent<CharaRarityStar>();
            // Fetches the star component from the instance again. It needs _objectRarityStar,
            // which is created in OpenWindowCharaInfo.
            objectRarity.SetRarity(rerityNum, CharaRarityStar.Pivot.Left);

            // Value 4 and above shows the rarity root, and 5 and above adds the rainbow particles.
            // For example, a value of 4 turns on the root but not the rainbow.
            _helperWindowCharaInfo._objectRerityRoot.SetActive(((int)rerityNum >= 4) ? true : false);
            _helperWindowCharaInfo._objectParticleRainbow.SetActive(((int)rerityNum >= 5) ? true : false);
        }

        /// <summary>
        /// パネルの親を自身に戻す
        /// </summary>
        private void DestroyWindowCharaZoom()
        {
            // エフェクトを消去する関係で親スクリプトにしちゃう
            _panelGraph.transform.parent = this.transform;
            // Same reparenting as the back button: the graph and rarity panels go back under this
            // controller's transform.
            _panelRerity.transform.parent = this.transform;
        }

        /// <summary>
        /// 参照するキャラのインデックスを前に移す
        /// </summary>
        private void ChangeReferIndexFoward()
        {
            // Does nothing outside list mode. Otherwise it remembers the old index, then steps
            // forward with wrap-around until it hits a non-null entry. For example, with Length 4
            // at index 3 and slot 0 null, it stops at 1.
            if(IsEnableChangeCharacter == false) { return; }

            _prevReferenceInfoCharacterIndex = _referenceInfoCharacterIndex;

            while (true)
            {
                ++_referenceInfoCharacterIndex;
                if (_referenceInfoCharacterIndex >= _infoCharacters.Length)
                {
                    _referenceInfoCharacterIndex = 0;
                }

                if (_infoCharacters[_referenceInfoCharacterIndex] != null)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 参照するキャラのインデックスを前に戻す
        /// </summary>
        private void ChangeReferIndexReverse()
        {
            // Mirror of the forward step: it wraps from 0 to Length - 1 and skips null entries. If
            // only the current entry is non-null, it lands back on the same index.
            if (IsEnableChangeCharacter == false) { return; }

            _prevReferenceInfoCharacterIndex = _referenceInfoCharacterIndex;
            while (true)
            {
                --_referenceInfoCharacterIndex;
                if (_referenceInfoCharacterIndex < 0)
                {
                    _referenceInfoCharacterIndex = _infoCharacters.Length - 1;
                }

                if (_infoCharacters[_referenceInfoCharacterIndex] != null)
                {
                    break;
                }
            }
        }

        private void UpdateChangeLock(int index)
        {
            // Brings _lockInfoes in line with the helper's lock toggle, then marks the entry
            // changed only if it now differs from the opening snapshot. Opened locked, then
            // unlocked, gives changed. Locked again gives not changed.
            bool isChangedFlag = !(_helperWindowCharaInfo._isLock == _lockInfoes[index]);
            if (isChangedFlag)
            {
                _lockInfoes[index] = !_lockInfoes[index];
            }

            isChangedLocks[index] = (_lockInfoes[index] == _openedLockInfoes[index]) ? false : true;
        }

        /// <summary>
        /// 矢印ボタンコールバック
        /// </summary>
        public void ResponseButtonArrowFowardCallback()
        {
            // The index moves before the window is refilled, so ChangeInfoCharacter reads the new
            // index and the previous one.
            ChangeReferIndexFoward();
            ChangeInfoCharacter();
        }

        /// <summary>
        /// 矢印ボタンコールバック
        /// </summary>
        public void ResponseButtonArrowReverseCallback()
        {
            ChangeReferIndexReverse();
            ChangeInfoCharacter();
        }

        /// <summary>
        /// 差し込む情報キャラの変更
        /// </summary>
        private void ChangeInfoCharacter()
        {
            //音が流れっぱなしになる対応
            if (Utility.CharaVoice.IsPlay(_infoCharacter.charaID, Utility.CharaVoice.VoiceType.Gacha))
            {
                // The character being left still holds _infoCharacter here, so its gacha voice is
                // the one stopped.
                Utility.CharaVoice.Stop(_infoCharacter.charaID, Utility.CharaVoice.VoiceType.Gacha);
                Utility.CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
            }

            // The helper still shows the previous character's lock, so it is committed before
            // SetWindowCharaInfo overwrites the helper's lock state.
            UpdateChangeLock(_prevReferenceInfoCharacterIndex);
            isLookedCharacters[_referenceInfoCharacterIndex] = true;

            // Reopens through the single-character overload, which refills every widget and
            // restarts the opening states for the new entry.
            SetWindowCharaInfo(_infoCharacters[_referenceInfoCharacterIndex], _isVisibleLock, _lockInfoes[_referenceInfoCharacterIndex],false,_isRecordScene);

            Evlalin.SoundManager.PlaySE("SE_UICOMMON_SLIDE_01", 0.0f, -1);
        }

        /// <summary>
        /// キャラが切り替え可能な場合の処理
        /// </summary>
        private void CommonProcessChangeCharacter()
        {
            // Runs only from Polling while neither manager has a window open.
            _swipeChanger.Update();
        }

        #endregion

        #region UNITY_FUNCTION
        /// <summary>
        /// 初期設定
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // This flag gates both SetWindowCharaInfo and OpenWindowCharaInfo, so they work any
            // time after Awake.
            _flagIniitalized = true;
        }

        /// <summary>
        /// 開始
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // _manager comes from the Window base, and the serif and pre-limit-break windows are
            // shown through it.
            _windowManager.Initialize(_manager);

            _helperWindowCharaInfo._buttonZoom.enabled = false;


            // Swipes call the same arrow callbacks. They stay disabled until an opening sequence
            // completes in list mode.
            _swipeChanger.Initialize(ResponseButtonArrowFowardCallback,ResponseButtonArrowReverseCallback);
            _swipeChanger.SetEnable(false);
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // ステートに合わせて動作変更
            switch (_sceneState)
            {
                // Idle until an open call moves the machine to OpenCharaInfoStart.
                case State.Boot:
                    break;
                case State.Polling:

                    // The helper raises this flag on a battle-tab change; it is cleared after the
                    // buff view is refreshed.
                    if (_helperWindowCharaInfo._isChangeBattleTab)
                    {
                        _componentUseBuffView.SetParameter(_infoCharacter);
                        _helperWindowCharaInfo._isChangeBattleTab = false;
                    }

                    // Swiping keeps focus only while neither the main manager nor the balloon
                    // manager shows a window.
                    if (_windowManager.IsOpenWindow() == false && _balloonManager.IsOpenWindow() == false)
                    {
                        _swipeChanger.SetFocus(true);
                        CommonProcessChangeCharacter();
                    }
                    else
                    {
                        _swipeChanger.SetFocus(false);
                    }

                    break;
                case State.OpenCharaInfoStart:
                    _sceneState++;
                    break;
                case State.OpenCharaInfoWait:
                    // ウィンドウの生成が終わるまで待つ
                    if (_rootWindow.IsOpen() == true)
                    {
                        // Once the root window reports open, the graph and stars become visible
                        // and zoom is re-enabled.
                        _objectRarityStar.SetActive(true);
                        _objectNutrientGraph.SetActive(true);
                        _helperWindowCharaInfo._buttonZoom.enabled = true;

                        _helperWindowCharaInfo.SetOffsetForEquipment(_offsetBalloon);
                        _helperWindowCharaInfo.SetOffsetForAutoSkill(_offsetBalloon);
                        // Balloon open and close are reached by method name strings, so renaming
                        // these private methods breaks the long-press balloons.
                        _helperWindowCharaInfo.SetMessageParameterForEquipment(this.gameObject, "OpenBalloonForEquipment", "CloseBalloonForEquipment");
                        _helperWindowCharaInfo.SetMessageParameterForAutoSkill(this.gameObject, "OpenBalloonForAutoSkill", "CloseBalloonForAutoSkill");

                        _sceneState++;
                    }

                    break;
                case State.OpenCharaInfoEnd:
                    // Stays in this state while any voice is loading, so the gacha voice and the
                    // back button wait for it.
                    if (Utility.CharaVoice.IsLoading()) { break; }
                    if (_isExistVoiceGacha) { Utility.CharaVoice.Play(_infoCharacter.charaID, Utility.CharaVoice.VoiceType.Gacha); }
                    _helperWindowCharaInfo._buttonBack.enabled = true;
                    _sceneState = State.Polling;
                    _helperWindowCharaInfo.SoundEnable = true;
                    // Swiping is enabled only when a character array was supplied.
                    _swipeChanger.SetEnable(IsEnableChangeCharacter);
                    break;
                case State.CloseCharaInfoStart:
                    _swipeChanger.SetFocus(false);
                    _sceneState++;
                    break;
                case State.CloseCharaInfoWait:
                    // ウィンドウが終了するまで待つ
                    if (_rootWindow.IsClose() == true)
                    {
                        _sceneState++;
                    }
                    break;
                case State.CloseCharaInfoEnd:
                    _sceneState = State.Polling;
                    // The machine returns to Polling with sound disabled after the window closes.
                    _helperWindowCharaInfo.SoundEnable = false;
                    break;
                case State.OpenCommonWindowStart:
                    _swipeChanger.SetFocus(false);
                    _sceneState++;
                    break;
                case State.OpenCommonWindowWait:
                    // Common windows are polled on the helper's own window manager until it
                    // reports an open window.
                    if (_helperWindowCharaInfo._windowManager.IsOpenWindow() == true)
                    {
                        _sceneState++;
                    }
                    break;
                case State.OpenCommonWindowEnd:
                    _sceneState = State.Polling;
                    _swipeChanger.SetFocus(true);
                    break;
                case State.CloseCommonWindowStart:
                    _swipeChanger.SetFocus(false);
                    _sceneState++;
                    break;
                case State.CloseCommonWindowWait:
                    // Once the helper's window manager reports closed, back is re-enabled and the
                    // zoom marker is cleared.
                    if (_helperWindowCharaInfo._windowManager.IsCloseWindow() == true)
                    {
                        _sceneState++;
                    }
                    break;
                case State.CloseCommonWindowEnd:
                    _helperWindowCharaInfo._buttonBack.enabled = true;
                    _sceneState = State.Polling;
                    _indexOpenedWindow = WindowManagerIndex.Max;
                    break;


                // キャラ情報開いてるときに変身前開く
                case State.CloseLimitBreakStart:
                    // Focus drops while the pre-limit-break window is up and returns only after
                    // _windowManager reports it closed.
                    _swipeChanger.SetFocus(false);
                    _sceneState++;
                    break;
                case State.CloseLimitBreakWait:
                    if (_windowManager.IsCloseWindow() == true)
                    {
                        _sceneState++;
                    }
                    break;
                case State.CloseLimitBreakEnd:
                    _helperWindowCharaInfo._buttonBack.enabled = true;
                    _sceneState = State.Polling;
                    _swipeChanger.SetFocus(true);
                    break;
            }
            // Runs every frame after the state machine once voice tables exist. Volume is
            // recalculated when _windowManager has nothing open or the zoom view is marked open.
            if (_tableVoiceCharacterID != null && _tableVoiceType != null)
            {
                if (_windowManager.IsOpenWindow() == false || _indexOpenedWindow == WindowManagerIndex.ZoomWindow)
                {
                    Utility.CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
                }
            }
        }

        /// <summary>
        /// 破棄関数
        /// </summary>
        protected override void OnDestroy()
        {
            // Logs, runs the base cleanup, then destroys the nutrient graph instance created on
            // the first open.
            Evlalin.Debug.Log("[CharaInfoController] OnDestroy");

            base.OnDestroy();

            // オブジェクト破棄
            Destroy(_objectNutrientGraph);
        }
        #endregion
    }
}
