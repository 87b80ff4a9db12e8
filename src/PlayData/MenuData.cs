/**
 *  @file   MenuData.cs
 *  @brief  メニューデータ実装
 *  @date   2013/08/17
 */

using Backup;
using Evlalin;
using Game;
using Game.GameNetworkCommand;
using System;
using System.Collections.Generic;
using Table;

namespace PlayData
{
    // メニューデータを管理するクラス
    public static class MenuData
    {
        // 脱出の輪の使用確認ウィンドウのボタン
        public enum EscapeRingUseButton
        {
            Use = 0,        // 使う
            Cancel,         // 使わない
        }

        // アセットバンドル予備変数
        static AssetBundleCheckInfo _assetBundleCheckInfo;
        // 進捗管理用
        static ProgressInfo _progressInfo;
        // メイン情報
        static MainInfo _mainInfo;
        // エリア解説画面
        static AreaPrologueInfo _areaPrologueInfo;
        // エリア内のダンジョン選択画面
        static SelectAreaDungeonInfo _selectAreaDungeonInfo;
        // ダンジョン選択画面
        static ScrollDungeonSelectInfo _scrollDungeonSelectInfo;
        // 定食屋情報
        static RestaurantInfo _restaurantInfo;
        // ユーザー情報
        static UserPropertyInfo _userPropertyInfo = new UserPropertyInfo();
        // ログインシーン情報
        static LoginStatusInfo _loginStatusInfo;
        // ガチャ情報保持
        static GachaInfo _gachaInfo;
        // ランキング
        static RankingInfo _rankingInfo;
        // プレゼントボックス
        static PresentBoxInfo _presentBoxInfo;
        // フォロー
        static FollowInfo _followInfo;
        // 検索結果
        static SearchResultRealFriend _searchResultRealFriendInfo;
        // ショップ情報
        static ShopInfo _shopInfo;
        // パーティ編成情報
        static PartysetInfo _partysetInfo;

        // 初期化チェック
        static bool _initialize = false;

        // ユーザ情報
        public static UserPropertyInfo userPropertyInfo { get { return _userPropertyInfo; } }

        // 初期化
        public static void Initialize()
        {
            // Each Initialize call runs on the static field itself, not on a copy from a getter,
            // so the stored structs are reset in place. Calling this method again later wipes
            // every screen's state, including restaurant results, gacha lists and the goods table.
            _assetBundleCheckInfo.Initialize();
            _progressInfo.Initialize();
            _mainInfo.Initialize();
            _areaPrologueInfo.Initialize();
            _selectAreaDungeonInfo.Initialize();
            _scrollDungeonSelectInfo.Initialize();
            // RestaurantInfo.Initialize passes false to ResetCookingReciveData, so this step sets
            // rank 1 and exp 0 instead of reading them from BackupData.restaurantInfo.
            _restaurantInfo.Initialize();
            // _userPropertyInfo is the only class among these fields, and its field initializer
            // creates it, so this builds the goods dictionary on that one shared instance. Until
            // this call runs, the goods dictionary is null and every goods getter and setter
            // throws a NullReferenceException.
            _userPropertyInfo.Initialize();
            _loginStatusInfo.Initialize();
            _gachaInfo.Initialize();
            _rankingInfo.Initialize();
            _presentBoxInfo.Initialize();
            _followInfo.Initialize();
            _searchResultRealFriendInfo.Initialize();
            _shopInfo.Initialize();
            _partysetInfo.Initialize();
            // The flag is set only after all sixteen resets finish, so if any Initialize throws,
            // IsInitialize keeps returning false.
            _initialize = true;
        }

        // 初期化済みか
        public static bool IsInitialize()
        {
            // Reports only whether Initialize has completed at least once; nothing in this class
            // sets the flag back to false.
            return _initialize;
        }

        // アセットバンドルチェック用
        public static void SetAssetBundleCheckInfo(AssetBundleCheckInfo value) {_assetBundleCheckInfo = value;}
        /// <summary>
        /// AssetBundleCheckInfo is a struct, so this returns a copy; changes to the copy's fields
        /// have no effect on the stored data until the copy goes back through
        /// SetAssetBundleCheckInfo. Every struct getter below works the same way.
        /// </summary>
        public static AssetBundleCheckInfo GetAssetBundleCheckInfo() {return _assetBundleCheckInfo;}

        /// <summary>
        /// Replaces the whole stored struct. This is the only way to keep edits made to a copy
        /// returned by GetProgressInfo.
        /// </summary>
        public static void SetProgressInfo(ProgressInfo value) { _progressInfo = value; }
        /// <summary>
        /// Returns a copy, so setting one of the three progress flags on the result needs a
        /// matching SetProgressInfo call.
        /// </summary>
        public static ProgressInfo GetProgressInfo() { return _progressInfo; }

        // メイン情報
        public static void SetMainInfo(MainInfo value) { _mainInfo = value; }
        /// <summary>
        /// Any change to gold or escapeRingLastUseTime on the returned copy must be written back
        /// with SetMainInfo for later reads to see it.
        /// </summary>
        public static MainInfo GetMainInfo() { return _mainInfo; }
        // エリア解説情報
        public static void SetAreaPrologueInfo(AreaPrologueInfo value) { _areaPrologueInfo = value; }
        /// <summary>
        /// The returned copy carries sceneType; a caller that sets the transition source must store
        /// the copy again with SetAreaPrologueInfo.
        /// </summary>
        public static AreaPrologueInfo GetAreaPrologueInfo() { return _areaPrologueInfo; }
        // エリア内のダンジョン選択情報
        public static void SetSelectAreaDungeonInfo(SelectAreaDungeonInfo value) { _selectAreaDungeonInfo = value; }
        /// <summary>
        /// SetDungeonID and UpdateBackgroundTexture change the struct they are called on, so
        /// calling them on this returned copy changes only the copy. UpdateBackgroundTexture still
        /// loads or unloads textures, but the stored backgroundAreaID keeps its old value unless
        /// the copy goes back through SetSelectAreaDungeonInfo.
        /// </summary>
        public static SelectAreaDungeonInfo GetSelectAreaDungeon() { return _selectAreaDungeonInfo; }
        // ダンジョン選択情報
        public static void SetScrollDungeonSelectInfo(ScrollDungeonSelectInfo value){ _scrollDungeonSelectInfo = value; }
        /// <summary>
        /// areaID and scrollPos are plain fields, so a changed scroll position is kept only after
        /// SetScrollDungeonSelectInfo.
        /// </summary>
        public static ScrollDungeonSelectInfo GetScrollDungeonSelectInfo() { return _scrollDungeonSelectInfo; }
        // 定食屋シーン情報
        public static void SetRestaurantInfo(RestaurantInfo value) { _restaurantInfo = value; }
        /// <summary>
        /// RestaurantInfo holds arrays and class references, and a struct copy shares those with
        /// the stored value. Element edits made through the copy, such as foodDatas[i]._quality,
        /// therefore show in the stored value. Reassigned fields, such as a new foodDatas array,
        /// and value-type fields do not.
        /// </summary>
        public static RestaurantInfo GetRestaurantInfo() { return _restaurantInfo; }
        // ログインシーン情報
        public static void SetLoginStatusInfo(LoginStatusInfo value) { _loginStatusInfo = value; }
        /// <summary>
        /// Each login flag setter changes only the struct it is called on, so a copy from here must
        /// be passed back to SetLoginStatusInfo.
        /// </summary>
        public static LoginStatusInfo GetLoginStatusInfo() { return _loginStatusInfo; }
        // ガチャ情報 information
        public static void SetGachaInfo(GachaInfo value) { _gachaInfo = value; }
        /// <summary>
        /// The copy shares the openGachas list with the stored value, so CheckDailyLimitedGacha on
        /// a copy updates the shared OpenGacha objects. The copy's checkDailyLimitedGachaTime is
        /// what advances, so the stored value will repeat the check on its next call.
        /// </summary>
        public static GachaInfo GetGachaInfo() { return _gachaInfo; }

        // ランキング ranking
        public static void SetRankingInfo(RankingInfo value) { _rankingInfo = value; }
        /// <summary>
        /// Ranking mode and IDs are value fields, so a changed mode needs SetRankingInfo to
        /// persist.
        /// </summary>
        public static RankingInfo GetRankingInfo() { return _rankingInfo; }

        // プレゼントボックス present box
        public static void SetPresentBoxInfo(PresentBoxInfo value) { _presentBoxInfo = value; }
        /// <summary>
        /// The copy shares the ResponseUserPresentBoxList reference. ClearPresentBoxData on a copy
        /// still nulls the shared list's entries, but it resets only the copy's own fields.
        /// </summary>
        public static PresentBoxInfo GetPresentBoxInfo() { return _presentBoxInfo; }

        // フォロー follow
        public static void SetFollowInfo(FollowInfo value) { _followInfo = value; }
        /// <summary>
        /// Follow counts are plain ints, so updates must go back through SetFollowInfo.
        /// </summary>
        public static FollowInfo GetFollowInfo() { return _followInfo; }

        // SerchResultRealFriend
        public static void SetSearchResultRealFriendInfo(SearchResultRealFriend value) { _searchResultRealFriendInfo = value; }
        /// <summary>
        /// The struct holds only a reference to the search response, so the copy and the stored
        /// value point at the same response object.
        /// </summary>
        public static SearchResultRealFriend GetSearchResultRealFriendInfo() { return _searchResultRealFriendInfo; }

        // ショップ情報
        public static void SetShopInfo(ShopInfo value) { _shopInfo = value; }
        /// <summary>
        /// Purchase counters edited on the returned copy are kept only after SetShopInfo.
        /// </summary>
        public static ShopInfo GetShopInfo() { return _shopInfo; }

        // パーティ編成情報
        public static void SetPartysetInfo(PartysetInfo value) { _partysetInfo = value; }
        /// <summary>
        /// Sell-mode toggles changed on the copy need SetPartysetInfo to persist.
        /// </summary>
        public static PartysetInfo GetPartysetInfo() { return _partysetInfo; }

        /// <summary>
        /// Holds the outcome of an asset bundle check. After Initialize it reports no download and
        /// null version data, so readers of masterVersion or assetVersion must allow null before a
        /// check result has been stored.
        /// </summary>
        public struct AssetBundleCheckInfo
        {
            public bool isNeedDownload;          // ダウンロード必要かどうか
            /// <summary>
            /// Both counters are unsigned and start at zero after Initialize.
            /// </summary>
            public uint downloadFileNum;	      // DL対象ファイル数
            public uint totalDownloadSize;       // DL対象ファイルのサイズ
            public string masterVersion;         // マスタバージョン
            /// <summary>
            /// A jagged array, so each inner array may have its own length; it is null until a
            /// check result is stored.
            /// </summary>
            public string[][] assetVersion;      // アセットversion情報
            public void Initialize()
            {
                isNeedDownload = false;
                downloadFileNum = 0;
                totalDownloadSize = 0;
                masterVersion = null;
                assetVersion = null;
            }
        }

        /// <summary>
        /// Three progress flags; Initialize sets all of them to false.
        /// </summary>
        public struct ProgressInfo
        {
            public bool isDungeonPlaying;
            public bool isRestaurantBaseTutorial;
            public bool isFirstGachaTutorial;
            public void Initialize()
            {
                isDungeonPlaying = false;
                isRestaurantBaseTutorial = false;
                isFirstGachaTutorial = false;
            }
        }

        // MainSceneに持たせているメニューデータ
        public struct MainInfo
        {
            public bool gotAccount; // アカウント取得済みフラグ
            public int gold; // 所持金
            public int premiumPoint; // プレミアムポイント
            /// <summary>
            /// Compared against server time in IsUseEscapeRing, not against the device clock.
            /// </summary>
            public DateTime escapeRingLastUseTime; // エスケープリング最終使用日時
            public bool isReceivedMainSceneTodaysOnceOnly;  // MainSceneではその日の初回のみ発生するイベントに突入したかどうか
            public uint luckyBonus;
            public bool jumpMainToPremiumPointScene; // メインシーンのプレミアムポイント購入画面へジャンプするか

            /// <summary>
            /// Resets account, money, ring time and the daily-event flag. luckyBonus and
            /// jumpMainToPremiumPointScene are not assigned here and keep their previous values.
            /// </summary>
            public void Initialize()
            {
                gotAccount = false;
                gold = 0;
                premiumPoint = 0;
                // new DateTime() is DateTime.MinValue, so right after Initialize IsUseEscapeRing
                // reports the ring as usable.
                escapeRingLastUseTime = new DateTime();
                isReceivedMainSceneTodaysOnceOnly = false;
            }

            // 次回のエスケープリング（ワールドワープ）解禁時間を過ぎているか否か
            public bool IsUseEscapeRing()
            {
                // The recast span is added to the last use time. With a last use at 10:00 and,
                // say, a two-hour span, reuse opens at 12:00.
                DateTime nextReuseTime = escapeRingLastUseTime + Defines.EscapeRingRecastTime;
                // Remaining wait, measured against GameNetworkManager.GetNowTime. Continuing the
                // example, at 12:30 this is minus thirty minutes, and at 11:00 it is plus one
                // hour.
                TimeSpan resultNextTime = nextReuseTime - GameNetworkManager.GetNowTime();
                // Zero counts as available: exactly at 12:00 the span is zero and the method
                // returns true. At 11:00 the positive hour makes it return false.
                if (resultNextTime <= new TimeSpan(0, 0, 0, 0))
                {
                    return true;
                }
                return false;
            }
        }

        // エリア解説画面に持たせているメニューデータ
        public struct AreaPrologueInfo
        {
            public enum SceneType
            {
                /// <summary>
                /// The value Initialize restores.
                /// </summary>
                AreaFirstVisit = 0,			// そのエリアに初めてやってきたら解説
                DungeonAfter,				// ダンジョンクリア後などの解説
                RecordViewPrologue,			// 回想の物語
                RecordViewEpiLogue,			// 回想の物語
                RecordViewMainStory,		// 回想の物語
                VisitFromDungeonSelect,		// ダンジョンセレクトシーンからの遷移時は、コンティニューの処理を行わないように。
            }

            /// <summary>
            /// Resets only sceneType, the struct's one piece of state.
            /// </summary>
            public void Initialize()
            {
                sceneType = SceneType.AreaFirstVisit;
            }

            // 遷移元のシーンの種類
            public SceneType sceneType
            { get; set; }
        }

        // ダンジョン選択画面に持たせているメニューデータ
        public struct SelectAreaDungeonInfo
        {
            /// <summary>
            /// Sets the IDs to Defines.InvalidID and the flags to false; isDungeonCleared and
            /// forcusAreaIndex are not assigned here. backgroundAreaID becomes InvalidID without
            /// unloading the texture it named, so the next UpdateBackgroundTexture treats the
            /// background as empty and only loads.
            /// </summary>
            public void Initialize()
            {
                areaID = Defines.InvalidID;
                dungeonID = Defines.InvalidID;
                backgroundAreaID = Defines.InvalidID;
                eventID = Defines.InvalidID;

                useNostrum = false;
                useSpecialNostrum = false;
                oncedayDungeonPlayFlag = false;

                isSetForcusIndex = false;
            }

            // 現在開いているエリアのID
            public uint areaID
            { get; private set; }

            // 現在選択中のダンジョンID
            public uint dungeonID
            { get; private set; }

            // 現在の背景に設定しているエリアのID
            public uint backgroundAreaID
            { get; private set; }

            // 現在選択中のダンジョンがクリア済みかどうか
            public bool isDungeonCleared
            { get; private set; }

            // どのダンジョン画像にフォーカスが合っているか
            public uint forcusAreaIndex
            { get; set; }

            // 開くエリアのIDを設定
            public void SetAreaID(uint newAreaID)
            {
                // Only records the area. The background follows it only after
                // UpdateBackgroundTexture is called.
                this.areaID = newAreaID;
            }

            // ダンジョンIDを設定
            public void SetDungeonID(uint newDungeonID)
            {
                // Setting InvalidID or a different dungeon clears the cleared flag; setting the
                // same ID again keeps it. For example, with dungeon 5 stored and cleared,
                // SetDungeonID(5) keeps true, while SetDungeonID(7) or InvalidID makes it false.
                if (newDungeonID == Defines.InvalidID)
                {
                    SetDungeonCleared(false);
                    } else
                    if ( newDungeonID != dungeonID )
                    {
                        SetDungeonCleared(false);
                    }

                // Assigned after the checks, because the change test above must compare against
                // the old ID.
                dungeonID = newDungeonID;

            }

            // クリア済み情報を設定
            public void SetDungeonCleared(bool isCleared)
            {
                // Callers that want a cleared state must call this after SetDungeonID, since a
                // changed ID resets the flag to false.
                this.isDungeonCleared = isCleared;
            }

            // 背景を更新
            public void UpdateBackgroundTexture()
            {
                // Chooses the background in priority order: the selected dungeon's background
                // area, then the open area's, else none (InvalidID).
                uint newBGAreaID = Defines.InvalidID;

                if (dungeonID != Defines.InvalidID)
                {
                    // A dungeon whose table lookup yields InvalidID falls through to the area
                    // lookup below.
                    newBGAreaID = Table.DungeonTable.GetBGAreaID(dungeonID);
                }

                if (newBGAreaID == Defines.InvalidID)
                {
                    // Used when no dungeon is selected or the dungeon has no background of its
                    // own.
                    newBGAreaID = Table.AreaTable.GetBGAreaID(areaID);
                }

                // Four cases follow: nothing to show, nothing shown yet, a different background,
                // or the same one, which needs no work.
                if (newBGAreaID == Defines.InvalidID)
                {
                    if (backgroundAreaID != Defines.InvalidID)
                    {
                        // Nothing to show now, so the earlier background's bundle is released if
                        // one was loaded.
                        TextureLoader<AreaBGTextureLoader>.UnLoadAssetBundle(backgroundAreaID, true);
                    }
                }
                else if (backgroundAreaID == Defines.InvalidID)
                {
                    // No earlier background, so only an asynchronous load starts; the texture may
                    // not be ready when this method returns.
                    TextureLoader<AreaBGTextureLoader>.LoadAsyncTexture(newBGAreaID, false);
                }
                else
                    if (newBGAreaID != backgroundAreaID)
                    {
                        // The old bundle is unloaded before the new load starts. When the IDs
                        // match, neither call runs, so repeated calls with the same selection do
                        // not reload.
                        TextureLoader<AreaBGTextureLoader>.UnLoadAssetBundle(backgroundAreaID, true);
                        TextureLoader<AreaBGTextureLoader>.LoadAsyncTexture(newBGAreaID, false);
                    }

                // Stored last, so the next call compares against what was actually requested,
                // including InvalidID when nothing is shown.
                backgroundAreaID = newBGAreaID;
            }
			
			// 今日のダンジョンボタン表示
			public bool IsOncedayDungeonPlay()
			{
				// Same value as the public oncedayDungeonPlayFlag field, which callers may also
				// read directly.
				return oncedayDungeonPlayFlag;
			}

			public void SetOncedayDungeonPlay(bool oncedayDungeonPlayFlag)
			{
				// The parameter shares the field's name, so the field is reached through this.
				this.oncedayDungeonPlayFlag = oncedayDungeonPlayFlag;
			}
			
			// コンティニュー使用したかどうか
			public bool useNostrum;
			// コンティニュー使用したかどうか
			public bool useSpecialNostrum;
			/// <summary>
			/// Reset to false by Initialize; also reachable through IsOncedayDungeonPlay and
			/// SetOncedayDungeonPlay.
			/// </summary>
			public bool oncedayDungeonPlayFlag;
			// イベントID
			public uint eventID;
			// EventExで戻ってきた際のフォーカスを修正するか
			public bool isSetForcusIndex;
        }

        // ダンジョン選択画面に持たせているメニューデータ
        public struct ScrollDungeonSelectInfo
        {
            /// <summary>
            /// Delegates to Clear, so a first-time setup and a later clear leave the same state.
            /// </summary>
            public void Initialize()
            {
                Clear();
            }
            public void Clear()
            {
                areaID = Defines.InvalidID;
                // Scroll position returns to 0.0 along with an invalid area, so a reopened list
                // starts from its origin.
                scrollPos = 0.0f;
            }

            // 現在開いているエリアのID
            public uint areaID;

            // スクロールビューのスクロール位置
            public float scrollPos;
        }

        // 定食屋に持たせているメニューデータ
        public struct RestaurantInfo
        {
            // MenuDataに保持する食材数情報
            public struct SaveIngredientNumInfo
            {
                // 作成予定のレシピID
                public ValueUInt saveFoodID;

                // 作成個数
                public ValueInt saveCookNum;

                /// 食材の使用数 0=普通の為、1=高品質の為、2=超高品質の為
                public ValueInt[] saveIngredientNumHQ;

                // スパイスの使用数
                public ValueInt saveSpiceNum;

                // 調理器具の使用数
                public ValueInt saveCookwareNum;

                /// <summary>
                /// Allocates the holders and the three-slot array. Reset writes into that array, so
                /// Reset on a struct that never ran Initialize meets a null array.
                /// </summary>
                public void Initialize()
                {
                    saveFoodID = new ValueUInt();
                    saveCookNum = new ValueInt();
                    // Reset's loop hard-codes 3, matching this length.
                    saveIngredientNumHQ = new ValueInt[3];
                    saveSpiceNum = new ValueInt();
                    saveCookwareNum = new ValueInt();
                }

                /// <summary>
                /// Clears the saved selection while keeping the allocated array.
                /// </summary>
                public void Reset()
                {
                    saveFoodID.value = Defines.InvalidID;
                    // The cook count resets to 1, not 0, so a freshly reset selection stands for
                    // one dish.
                    saveCookNum.value = 1;
                    for (int i = 0; i < 3; ++i)
                    {
                        saveIngredientNumHQ[i].value = 0;
                    }
                    saveSpiceNum.value = 0;
                    saveCookwareNum.value = 0;
                }
            }

            // 材料選択画面next状態
            public enum EatPreSceneType
            {
                /// <summary>
                /// The default that ResetCookingReciveData restores; the Share and PresentBox entry
                /// points overwrite it.
                /// </summary>
                Ingredient = 0,     // 材料定食
                FoodSelect,         // 見取り定食
                Share,              // みんなの定食
                PresentBox,         // プレゼントボックス
            }

			// 高品質素材構造体
			public struct HQIngredient
			{
				// 食材ID
				public ValueUInt ingredientID;
				
				// 使用数
				public ValueInt num;
			}

			// プリセットで持つデータ
			// 選択食材数情報
			public SaveIngredientNumInfo selectIngredientInfo;
			// オートスキル獲得モード
			public enum GetAutoSkillMode
			{
				/// <summary>
				/// Default after Initialize. SetInfoForEatSceneCore also leaves this when the
				/// server's skill matches the slot's skill at the same or a lower level.
				/// </summary>
				None = 0,	// 非表示
				NewLearning, 	// 新規習得
				PowerUp,	// パワーアップ
				Change,		// 変更
			}
			// オートスキル獲得情報
			public struct GetAutoSkillInfo
			{
				// オートスキル獲得モード
				public GetAutoSkillMode getAutoSkillMode;
				// 獲得オートスキルID
				public ValueUInt getAutoSkillID;
				// 獲得オートスキルレベル
				public ValueInt getAutoSkillLevel;
				// 獲得前レベル
				public ValueInt getAutoSkillBeforeLevel;
				// 獲得オートスキルスロット番号
				public ValueInt getAutoSkillSlots;

                /// <summary>
                /// In the multi-entry path of SetInfoForEatSceneCore, each entry is Initialized
                /// before the server's ID, level and slot overwrite it, so getAutoSkillBeforeLevel
                /// stays 0 unless PowerUp fills it.
                /// </summary>
                public void Initialize()
                {
                    getAutoSkillMode = GetAutoSkillMode.None;
                    getAutoSkillID = new ValueUInt(Defines.InvalidID);
                    getAutoSkillLevel = new ValueInt(0);
                    getAutoSkillBeforeLevel = new ValueInt(0);
                    // -1 is also the slot value that SetInfoForEatSceneCore maps to
                    // GetAutoSkillMode.Change.
                    getAutoSkillSlots = new ValueInt(-1);
                }
            }
            // 選択レシピID
            public ValueUInt selectFoodID;
            // 選択調理器具ID
            public ValueUInt selectCookingWareID;
            // 選択調理器具 使用数
            public ValueInt useCookingWareNum;
            // 選択スパイス 使用数
            public ValueInt useSpicesNum;
            // 選択食材 使用数
            public HQIngredient[] hqIngredients;
            // 定食ランク
            public ValueInt rank;
            // 定食経験値
            public ValueInt exp;
            // 作成個数
            public ValueInt cookingFoodNum;
            // 獲得料理経験点（調理獲得個数）
            public ValueInt baseNutrient;
            // 調理結果定食ランク
            public ValueInt finalRank;
            // 調理結果定食経験値
            public ValueInt finalExp;
            // 調理結果データ
            public ResponseUserRestaurantFoodEatFoodData[] foodDatas;

            // 選択中のキャラ
            private Game.Character _eatCharacter;
            //ネットワーク受け取り時のデータ、ResponseUserShareFoodEat,ResponseUserRestaurantFoodEatのキャスト先
            private ConvertEatCharacterData _convertChara;
            // 食べさせた合計
            public ValueInt totalNutrientNum;
            // 食事シーンからの前プリセット名
            public EatPreSceneType eatPreSceneType;
            // 栄養値管理
            public bool isEnableNutrientDoubleFromLuckyBonus;
            // 栄養値管理
            public ValueInt finalLevel;
            /// <summary>
            /// Indexed by MinoType.NutrientType (Meat, Fish, Vegeta); Initialize allocates three
            /// entries, and SetInfoForEatSceneCore fills them from the refreshed character.
            /// </summary>
            public ValueInt[] finalNutrients;
            // 獲得オートスキルデータ
            public ValueUInt selectGetAutoSkillID;
            public ValueInt selectGetAutoSkillLevel;
            public ValueInt selectGetAutoSkillSlots;
            /// <summary>
            /// Null after ResetCookingReciveData. After SetInfoForEatSceneCore it always holds at
            /// least one entry, one per deduplicated server skill, or a single placeholder.
            /// </summary>
            public GetAutoSkillInfo[] getAutoSkillInfoes;
            // 食事させる前のレベル
            public ValueInt beforeLevel;
            // 食事させる前の栄養値
            public ValueInt beforeNutrientMeat;
            /// <summary>
            /// Set together with beforeNutrientMeat and beforeNutrientVegeta from the same display
            /// parameter, before the eating result is applied.
            /// </summary>
            public ValueInt beforeNutrientFish;
            public ValueInt beforeNutrientVegeta;
            // 開放するキャラのID
            public ValueUInt beforeReleaseCharaID;
            /// <summary>
            /// Both release IDs return to InvalidID in ResetCookingReciveData.
            /// </summary>
            public ValueUInt releaseCharaID;

            // サーバ時間
            public DateTime serverCurrentTime;
            /// <summary>
            /// Local clock minus server clock at the last SetServerCurrentTime that changed the
            /// stored time.
            /// </summary>
            public TimeSpan timeDifference;
            // 自動調理設定
            public bool IsAutoCookingUseIngredientHQ { get; set; }
            /// <summary>
            /// The three auto-cooking flags all start false in Initialize, unlike the share-food
            /// flags, which start true.
            /// </summary>
            public bool IsAutoCookingUseCookware { get; set; }
            public bool IsAutoCookingUseSpice { get; set; }

            // 作成は1品か10品か
            public bool IsCreateSingle { get; set; }

            // 食べ物の食材別共有フラグ：肉
            public bool IsEatShareFoodMeat { get; set; }

            // 食べ物の食材別共有フラグ：魚
            public bool IsEatShareFoodFish { get; set; }

            // 食べ物の食材別共有フラグ：野菜
            public bool IsEatShareFoodVegetable { get; set; }

            // 食べ物の食材別共有フラグ：バランス
            public bool IsEatShareFoodBalance { get; set; }


            // 素材の全回復時間
            public DateTime ingredientFullTime;

            // 売上の全回復時間
            public System.DateTime salesFullTime;

            // FoodSelectで持つデータ
            public ValueUInt _foodSelectEventID;
            /// <summary>
            /// FoodSelect screen state; Initialize resets the event ID to InvalidID and the scroll
            /// value to 0.0.
            /// </summary>
            public ValueFloat _foodSelectScrollValue;
            /// <summary>
            /// Restored to 0 by Initialize.
            /// </summary>
            public ValueInt _foodSelectRestaurantRank;

            /// <summary>
            /// The order matters: the arrays must exist before ResetCookingReciveData, which loops
            /// over foodDatas, hqIngredients and finalNutrients.
            /// </summary>
            public void Initialize()
            {
                selectIngredientInfo = new SaveIngredientNumInfo();
                selectIngredientInfo.Initialize();
                serverCurrentTime = new DateTime();
                timeDifference = new TimeSpan();
                // Ten result slots are allocated up front, each with three special-ingredient
                // bonus entries. The eat-scene setters later replace this array with one entry or
                // with the server's own array.
                foodDatas = new ResponseUserRestaurantFoodEatFoodData[10];
                for (int i = 0; i < foodDatas.Length; i++)
                {
                    foodDatas[i] = new ResponseUserRestaurantFoodEatFoodData();
                    foodDatas[i]._specialIngredientBonus = new ValueInt[3];
                }
                // Three high-quality ingredient slots, cleared to InvalidID and 0 by the reset
                // below.
                hqIngredients = new HQIngredient[3];
                finalNutrients = new ValueInt[3];
				// false keeps rank at 1 and exp at 0 instead of reading BackupData.restaurantInfo
				// during setup.
				ResetCookingReciveData(false);
				// DateTime.MaxValue is never reached, so both full-recovery times read as unset
				// until their setters store a real time.
				ingredientFullTime = System.DateTime.MaxValue;
				salesFullTime = System.DateTime.MaxValue;
				
				// The FoodSelect fields are reset here rather than in ResetCookingReciveData, so a
				// cooking reset keeps them.
				_foodSelectEventID.value = Defines.InvalidID;
                _foodSelectScrollValue.value = 0.0f;
                _foodSelectRestaurantRank.value = 0;
                IsAutoCookingUseIngredientHQ = false;
                IsAutoCookingUseCookware = false;
                IsAutoCookingUseSpice = false;

                // All four share-food category flags start enabled.
                IsEatShareFoodMeat = true;
                IsEatShareFoodFish = true;
                IsEatShareFoodVegetable = true;
                IsEatShareFoodBalance = true;
            }

            /// <summary>
            /// Captures the eating character and its level and nutrient totals before a share meal
            /// is applied. Call it before SetInfoForShareEatMulti: that path runs
            /// SetInfoForEatSceneCore with isShareEatMultiple true, which skips this capture but
            /// still reads _eatCharacter for auto-skill slot checks.
            /// </summary>
            public void SetCharacterDataForShareEatMulti(uint eatManagementID)
            {

                // The character is built from BackupData.restaurantInfo.eatManagementCharaID.
                _eatCharacter = Game.Character.CreateFromManagementChara(Backup.BackupData.restaurantInfo.eatManagementCharaID.value, null);
                // These totals are read before any eating result reaches BackupData, so they are
                // the "before" values shown next to the final ones.
                BackupData.NutrientInfo.DisplayParameter backParam = _eatCharacter.nutrientInfo.GetDisplayParameter(_eatCharacter.charaID, 0, 0, 0);
                this.beforeLevel.value = backParam.level;
                this.beforeNutrientMeat.value = backParam.meat.total;
                this.beforeNutrientFish.value = backParam.fish.total;
                this.beforeNutrientVegeta.value = backParam.vegetable.total;

            }

            /// <summary>
            /// みんなの定食でのデータ保存
            /// </summary>
            /// <param name="foodID">料理ID</param>
            /// <param name="totalNutrientNum">共有した料理経験点</param>    
            /// <param name="eatCharaManagementID">料理経験点を食べさせる対象のID</param>
            /// <param name="present">共有定食データ</param>
            public void SetInfoForShareEatMulti(uint foodID, int totalNutrientNum, uint eatCharaManagementID, ResponseUserShareFoodEat present)
            {
                // A shared meal arrives as one food entry, so the eat scene sees a one-dish
                // result.
                this.eatPreSceneType = EatPreSceneType.Share;
                this.selectFoodID.value = foodID;

                // Replaces the ten-slot array with a single entry, so the total in
                // SetInfoForEatSceneCore equals this one quality value.
                this.foodDatas = new ResponseUserRestaurantFoodEatFoodData[1];
                this.foodDatas[0] = new ResponseUserRestaurantFoodEatFoodData();
                // Negative totals clamp to zero: -3 stores 0, while 40 stores 40.
                this.foodDatas[0]._quality.value = totalNutrientNum > 0 ? totalNutrientNum : 0;
                // One dish, matching the single food entry.
                this.cookingFoodNum.value = 1;

                //共有の料理は共有フラグなし
                this.foodDatas[0]._shareFlag = false;
                //ソース素材による栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._originalityBonus.value = 0;
                //調理器具による栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._cookwareBonus.value = 0;
                // specialIngredientBonus初期化
                this.foodDatas[0]._specialIngredientBonus = new ValueInt[1];
                // specialIngredientBonus を 0 に
                this.foodDatas[0]._specialIngredientBonus[0].value = 0;
                //スパイスによる栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._spiceBonus.value = 0;
                //シェフのレアリティ/ランクによる栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._chefBonus.value = 0;

                // Kept in _convertChara, so the wrapper outlives this call; the present-box
                // overload keeps its wrapper only as a local.
                _convertChara = new ConvertEatCharacterData(present);

                //お手製定食と共通する値等を取得、設定
                SetInfoForEatSceneCore(eatCharaManagementID, _convertChara, true);
            }

            /// <summary>
            /// 食事シーンでのデータ保存
            /// </summary>
            /// <param name="foodID">料理ID</param>
            /// <param name="eatCharaManagementID">料理経験点を食べさせる対象のID</param>
            /// <param name="present">共有定食データ</param>
            public void SetInfoForEatScene(uint foodID, int totalNutrientNum, uint eatCharaManagementID, ResponseUserShareFoodEat present)
            {

                // Marks the source as Share, just like SetInfoForShareEatMulti; the difference is
                // the Core call below.
                this.eatPreSceneType = EatPreSceneType.Share;
                this.selectFoodID.value = foodID;

                this.foodDatas = new ResponseUserRestaurantFoodEatFoodData[1];
                this.foodDatas[0] = new ResponseUserRestaurantFoodEatFoodData();
                // Same clamp as the multi version: a negative total becomes 0.
                this.foodDatas[0]._quality.value = totalNutrientNum > 0 ? totalNutrientNum : 0;
                this.cookingFoodNum.value = 1;

                //共有の料理は共有フラグなし
                this.foodDatas[0]._shareFlag = false;
                //ソース素材による栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._originalityBonus.value = 0;
                //調理器具による栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._cookwareBonus.value = 0;
                // specialIngredientBonus初期化
                this.foodDatas[0]._specialIngredientBonus = new ValueInt[1];
                // specialIngredientBonus を 0 に
                this.foodDatas[0]._specialIngredientBonus[0].value = 0;
                //スパイスによる栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._spiceBonus.value = 0;
                //シェフのレアリティ/ランクによる栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._chefBonus.value = 0;

                
                // Also stored in _convertChara. Core runs with its default of false, so it
                // captures the before values itself.
                _convertChara = new ConvertEatCharacterData(present);

                //お手製定食と共通する値等を取得、設定
                SetInfoForEatSceneCore(eatCharaManagementID, _convertChara);
            }
            /// <summary>
            ///プレゼントボックスでのデータ保存
            /// </summary>
            /// <param name="foodID">料理ID</param>
            /// <param name="totalNutrientNum">プレゼントした料理経験点</param>    
            /// <param name="eatCharaManagementID">料理経験点を食べさせる対象のID</param>
            /// <param name="present">プレゼントボックスの食事データ</param>
            public void SetInfoForEatScene(uint foodID, int totalNutrientNum, uint eatCharaManagementID, ResponseUserPresentBoxFoodEat present)
            {

                // Marks the source as PresentBox, so the eat scene can tell this path from Share.
                this.eatPreSceneType = EatPreSceneType.PresentBox;
                this.selectFoodID.value = foodID;
                this.foodDatas = new ResponseUserRestaurantFoodEatFoodData[1];
                this.foodDatas[0] = new ResponseUserRestaurantFoodEatFoodData();
                // Negative present totals are clamped to zero, the same as the share path.
                this.foodDatas[0]._quality.value = totalNutrientNum > 0 ? totalNutrientNum : 0;
                this.cookingFoodNum.value = 1;

                //プレゼントの料理は共有フラグなし
                this.foodDatas[0]._shareFlag = false;
                //ソース素材による栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._originalityBonus.value = 0;
                //調理器具による栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._cookwareBonus.value = 0;
                // specialIngredientBonus初期化
                this.foodDatas[0]._specialIngredientBonus = new ValueInt[1];
                // specialIngredientBonus を 0 に
                this.foodDatas[0]._specialIngredientBonus[0].value = 0;
                //スパイスによる栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._spiceBonus.value = 0;
                //シェフのレアリティ/ランクによる栄誉点ボーナス（0%～300%）
                this.foodDatas[0]._chefBonus.value = 0;

                
                // A present-box response is wrapped. One valid skill becomes a one-element list,
                // which sends Core down its multi-entry branch.
                var convertChara = new ConvertEatCharacterData(present);
                //お手製定食と共通する値等を取得、設定
                SetInfoForEatSceneCore(eatCharaManagementID, convertChara);
            }
            
            /// <summary>
            /// お手製定食選択で食材選択時に渡すデータ
            /// </summary>
            /// <param name="eatCharaManagementID">お手製定食で食べる子のID</param>
            public void SetInfoForEatScene(uint eatCharaManagementID, ResponseUserRestaurantFoodEat result)
            {

				// Rank and exp are read for display before BackupData is overwritten below, so
				// rank and exp hold the pre-cooking values.
				var backUpRestaurantInfoMain = BackupData.restaurantInfo.GetDisplayParameterExp();
				this.rank.value = backUpRestaurantInfoMain.rank.value;
				this.exp.value = backUpRestaurantInfoMain.exp.value;
				//食事させる前の料理経験点に獲得料理経験点を加算
				BackupData.restaurantInfo.rank.value = result._restaurantRank.value;
                // Writes the server's new rank and exp into BackupData; the display values read
                // next therefore reflect the result.
                BackupData.restaurantInfo.exp.value = result._restaurantEXP.value;

                //調理のみで見る獲得経験点
                backUpRestaurantInfoMain = BackupData.restaurantInfo.GetDisplayParameterExp();
				// Reads the display values again after the overwrite, so finalExp and finalRank
				// show the post-cooking state.
				this.finalExp.value  = backUpRestaurantInfoMain.exp.value;
				this.finalRank.value = backUpRestaurantInfoMain.rank.value;

                // foodDatas now refers to the response's own array, so later resets of foodDatas
                // also change that response object.
                this.foodDatas = result._foodDatas;
                // Copies the server's base nutrient value for the eat scene.
                this.baseNutrient = result._nutrient;

                // This constructor removes repeated auto-skill entries before Core reads them.
                ConvertEatCharacterData convertChara = new ConvertEatCharacterData(result);

				//お手製定食と共通する値等を取得、設定
				SetInfoForEatSceneCore(eatCharaManagementID, convertChara);

                // 調理者のパラメータ更新を行う
                BackupData.GetMyCharaInfo().UpdateCookParameter(BackupData.restaurantInfo.cookManagementCharaID.value, result._cookCharaData);
                // Runs after Core, which has already called UpdateExperience on the same character
                // info, so this Save keeps both the cook's new parameters and the eater's new
                // experience.
                BackupData.GetMyCharaInfo().Save();
            }

            /// <summary>
            /// 食事シーン情報のセット（共通成分）
            /// </summary>
            /// <param name="eatCharaManagementID">料理経験点を食べさせる対象のID</param>
            /// <param name="result">食事キャラデータ</param>
            /// <param name="isShareEatMultiple">みんなの定食からの遷移の時はtrue</param>
            public void SetInfoForEatSceneCore(uint eatCharaManagementID, ConvertEatCharacterData result, bool isShareEatMultiple = false)
            {
                // Only the share-multi path skips this block, because
                // SetCharacterDataForShareEatMulti has already filled the same fields.
                if (!isShareEatMultiple)
                {
                    this._eatCharacter = Game.Character.CreateFromManagementChara(Backup.BackupData.restaurantInfo.eatManagementCharaID.value, null);
                    BackupData.NutrientInfo.DisplayParameter backParam = _eatCharacter.nutrientInfo.GetDisplayParameter(this._eatCharacter.charaID, 0, 0, 0);
                    this.beforeLevel.value = backParam.level;
                    this.beforeNutrientMeat.value = backParam.meat.total;
                    this.beforeNutrientFish.value = backParam.fish.total;
                    this.beforeNutrientVegeta.value = backParam.vegetable.total;
                }

                //料理経験点の合計
                this.totalNutrientNum.value = 0;
                // Sums the quality of every food entry. With qualities 30, 20 and 0 the total is
                // 50; on the one-entry paths it is that entry's clamped quality.
                for (var i = 0; i < this.foodDatas.Length; ++i)
                {
                    ResponseUserRestaurantFoodEatFoodData foodData = this.foodDatas[i];
                    totalNutrientNum.value += foodData._quality.value;
                }
                // レベルアップにあわせてオートースーキルの獲得済みチェックを行う
                if (result._getAutoSkillDatas == null) // １件ならこちら
                {
                    // ここで獲得したデータ取得
                    if (result._getAutoSkillID.value != Defines.InvalidID)
                    {
                        // The wrapper has no skill list, so at most one skill comes through the
                        // single fields.
                        this.getAutoSkillInfoes = new GetAutoSkillInfo[1];
                        // GetAutoSkillInfo is a struct, so this local is a copy. The assignment
                        // back into the array after the checks is what stores the result.
                        GetAutoSkillInfo getAutoSkillInfo = this.getAutoSkillInfoes[0];
                        getAutoSkillInfo.getAutoSkillID.value = result._getAutoSkillID.value;
                        getAutoSkillInfo.getAutoSkillLevel.value = result._getAutoSkillLevel.value;
                        getAutoSkillInfo.getAutoSkillSlots.value = result._getAutoSKillSlot.value;

                        if (result._getAutoSkillID.value != Defines.InvalidID)
                        {
                            // maxSlotNum feeds only the assertion on the next line.
                            int maxSlotNum = CharaTable.GetAutoSkillSlotNum(_eatCharacter.charaID);
                            // A debug check that the slot lies inside the character's slot count;
                            // -1 passes it.
                            Debug.Assert(getAutoSkillInfo.getAutoSkillSlots.value < maxSlotNum);
                            getAutoSkillInfo.getAutoSkillMode = GetAutoSkillMode.None;
                            // Slot -1 names no slot, and it is reported as Change.
                            if (getAutoSkillInfo.getAutoSkillSlots.value == -1)
                            {
                                getAutoSkillInfo.getAutoSkillMode = GetAutoSkillMode.Change;
                            }
                            else
                            {
                                // Looks at the character's current skill in that slot, as loaded
                                // before the eating result is applied.
                                BackupData.AutoSkillInfo slotInfo = _eatCharacter.autoSkillInfo[getAutoSkillInfo.getAutoSkillSlots.value];
                                // An empty slot means the skill is new there.
                                if (slotInfo.autoSkillID.value == Defines.InvalidID)
                                {
                                    getAutoSkillInfo.getAutoSkillMode = GetAutoSkillMode.NewLearning;
                                }
                                else
                                    if (getAutoSkillInfo.getAutoSkillID.value == slotInfo.autoSkillID.value)
                                    {
                                        // Same skill, higher level: PowerUp, recording the old
                                        // level. Same skill at an equal or lower level keeps None.
                                        // For example, slot level 2 and server level 3 give
                                        // PowerUp with before-level 2.
                                        if (getAutoSkillInfo.getAutoSkillLevel.value > slotInfo.level.value)
                                        {
                                            getAutoSkillInfo.getAutoSkillBeforeLevel.value = slotInfo.level.value;
                                            getAutoSkillInfo.getAutoSkillMode = GetAutoSkillMode.PowerUp;
                                        }
                                    }
                                    else
                                    {
                                        // A different skill already in the slot is also reported
                                        // as NewLearning.
                                        getAutoSkillInfo.getAutoSkillMode = GetAutoSkillMode.NewLearning;
                                    }
                            }
                        }
                        // Stores the modified copy back into the array.
                        this.getAutoSkillInfoes[0] = getAutoSkillInfo;
                    }
                    else
                    {
                        // データの存在性があるため、解放報酬の項目のみ作成する
                        this.getAutoSkillInfoes = new GetAutoSkillInfo[1];
                        // No skill was gained, but one Initialized entry with mode None is still
                        // created, so getAutoSkillInfoes is never null after this method.
                        this.getAutoSkillInfoes[0].Initialize();
                    }
                }
                else // ２件以上ならこちら
                {
                    // One entry per deduplicated server record; the wrapper's constructors leave
                    // this list either null or non-empty.
                    this.getAutoSkillInfoes = new GetAutoSkillInfo[result._getAutoSkillDatas.Length];

                    for (int i = 0; i < this.getAutoSkillInfoes.Length; i++)
                    {
                        this.getAutoSkillInfoes[i] = new GetAutoSkillInfo();
                        // The entry is Initialized first, so fields the server does not supply
                        // keep their defaults, such as before-level 0.
                        this.getAutoSkillInfoes[i].Initialize();
                        this.getAutoSkillInfoes[i].getAutoSkillID.value = result._getAutoSkillDatas[i]._getAutoSkillID.value;
                        this.getAutoSkillInfoes[i].getAutoSkillLevel.value = result._getAutoSkillDatas[i]._getAutoSkillLevel.value;
                        this.getAutoSkillInfoes[i].getAutoSkillSlots.value = result._getAutoSkillDatas[i]._getAutoSkillSlotNumber.value;

                        // The mode rules below match the single-entry branch: -1 gives Change, an
                        // empty slot or a different skill gives NewLearning, a higher level of the
                        // same skill gives PowerUp, and anything else gives None.
                        if (this.getAutoSkillInfoes[i].getAutoSkillID.value != Defines.InvalidID)
                        {
                            int maxSlotNum = CharaTable.GetAutoSkillSlotNum(_eatCharacter.charaID);
                            Debug.Assert(this.getAutoSkillInfoes[i].getAutoSkillSlots.value < maxSlotNum);
                            this.getAutoSkillInfoes[i].getAutoSkillMode = GetAutoSkillMode.None;
                            if (this.getAutoSkillInfoes[i].getAutoSkillSlots.value == -1)
                            {
                                this.getAutoSkillInfoes[i].getAutoSkillMode = GetAutoSkillMode.Change;
                            }
                            else
                            {
                                // The slot index comes from the server; only the debug assertion
                                // above bounds it.
                                BackupData.AutoSkillInfo slotInfo = _eatCharacter.autoSkillInfo[this.getAutoSkillInfoes[i].getAutoSkillSlots.value];
                                if (slotInfo.autoSkillID.value == Defines.InvalidID)
                                {
                                    this.getAutoSkillInfoes[i].getAutoSkillMode = GetAutoSkillMode.NewLearning;
                                }
                                else
                                    if (this.getAutoSkillInfoes[i].getAutoSkillID.value == slotInfo.autoSkillID.value)
                                    {
                                        if (this.getAutoSkillInfoes[i].getAutoSkillLevel.value > slotInfo.level.value)
                                        {
                                            this.getAutoSkillInfoes[i].getAutoSkillBeforeLevel.value = slotInfo.level.value;
                                            this.getAutoSkillInfoes[i].getAutoSkillMode = GetAutoSkillMode.PowerUp;
                                        }
                                    }
                                    else
                                    {
                                        this.getAutoSkillInfoes[i].getAutoSkillMode = GetAutoSkillMode.NewLearning;
                                    }
                            }
                        }
                    }
                }

                // Applies the server's after-level, per-type nutrients and skill list to the
                // stored character. The list is null on the single-skill paths.
                BackupData.GetMyCharaInfo().UpdateExperience(
                    BackupData.restaurantInfo.eatManagementCharaID.value,
                    result._afterLevel.value,
                    result._afterNutrientNum[(int)MinoType.NutrientType.Meat].value,
                    result._afterNutrientNum[(int)MinoType.NutrientType.Fish].value,
                    result._afterNutrientNum[(int)MinoType.NutrientType.Vegeta].value,
                    result._getAutoSkillDatas);

                // レベルに同期した各栄養値を取得
                Game.Character nutrientCharacter = Game.Character.CreateFromManagementChara(BackupData.restaurantInfo.eatManagementCharaID.value, null);
                // A new character is built after UpdateExperience, so the nutrient totals read
                // here are the updated ones rather than the before values captured earlier.
                BackupData.NutrientInfo.DisplayParameter afterParam = nutrientCharacter.nutrientInfo.GetDisplayParameter(nutrientCharacter.charaID, 0, 0, 0);
                // Level comes straight from the response, while the nutrients come from the
                // refreshed display parameter.
                this.finalLevel = result._afterLevel;
                this.finalNutrients[(int)MinoType.NutrientType.Meat].value = afterParam.meat.total;
                this.finalNutrients[(int)MinoType.NutrientType.Fish].value = afterParam.fish.total;
                this.finalNutrients[(int)MinoType.NutrientType.Vegeta].value = afterParam.vegetable.total;
            }

            /// <summary>
            /// サーバとの時刻差異セット
            /// </summary>
            /// <param name="time">tアクセスで取得したサーバ時刻</param>
            public void SetServerCurrentTime(DateTime time)
            {
                // The offset is recomputed only when a different server time arrives, so repeated
                // calls with the same time keep the first measured difference.
                int comparisonResult = serverCurrentTime.CompareTo(time);
                if (comparisonResult != 0)
                {
                    this.serverCurrentTime = time;
                    // For example, a local clock at 12:00:05 against a server time of 12:00:00
                    // gives a difference of +5 seconds.
                    this.timeDifference = DateTime.Now - serverCurrentTime;
                }
            }

            /// <summary>
            /// サーバとの時刻差異を加味して取得
            /// </summary>
            /// <returns>現在時刻</returns>
            public DateTime GetServerCurrentTime()
            {
                // Elapsed local time since the sync, minus the offset, equals the local time
                // elapsed since the sync call. Continuing the example, at local 12:10:05 this
                // gives 10:05 minus 0:05, which is ten minutes, and the method returns 12:10:00
                // server time.
                TimeSpan now = DateTime.Now - this.serverCurrentTime;
                now -= this.timeDifference;
                return this.serverCurrentTime + now;
            }

            /// <summary>
            /// With true (the default), rank and exp are reloaded from BackupData.restaurantInfo;
            /// Initialize passes false to use rank 1 and exp 0. The loops below need foodDatas,
            /// hqIngredients and finalNutrients to be allocated.
            /// </summary>
            public void ResetCookingReciveData(bool bLoadRank = true)
            {
                if (bLoadRank)
                {
                    this.rank.value = BackupData.restaurantInfo.GetRank();
                    this.exp.value = BackupData.restaurantInfo.GetExp();
                }
                else
                {
                    this.rank.value = 1;
                    this.exp.value = 0;
                }

                this.finalRank.value = 0;
                this.finalExp.value = 0;
                this.selectFoodID.value = Defines.InvalidID;
                this.selectCookingWareID.value = Defines.InvalidID;
                this.useCookingWareNum.value = 0;
                this.useSpicesNum.value = 0;
                this.cookingFoodNum.value = 0;
                this.baseNutrient.value = 0;
                for (int i = 0; i < this.foodDatas.Length; i++)
                {
                    this.foodDatas[i]._shareFlag = false;
                    this.foodDatas[i]._quality.value = 0;
                    this.foodDatas[i]._cookwareBonus.value = 0;
                    // Originality and spice bonuses reset to 100 while the cookware and chef
                    // bonuses reset to 0, so a cleared entry does not carry zero for every bonus.
                    this.foodDatas[i]._originalityBonus.value = 100;
                    this.foodDatas[i]._spiceBonus.value = 100;
                    this.foodDatas[i]._chefBonus.value = 0;
                    // Uses each entry's own bonus array length: three for Initialize's slots, one
                    // for entries built by the eat-scene setters.
                    for (int j = 0; j < this.foodDatas[i]._specialIngredientBonus.Length; j++)
                    {
                        this.foodDatas[i]._specialIngredientBonus[j].value = 0;
                    }
                }
                for (int i = 0; i < this.hqIngredients.Length; i++)
                {
                    this.hqIngredients[i].ingredientID.value = Defines.InvalidID;
                    this.hqIngredients[i].num.value = 0;
                }
                this.finalLevel.value = 0;
                for (int i = 0; i < finalNutrients.Length; i++)
                {
                    this.finalNutrients[i].value = 0;
                }
                // Null until SetInfoForEatSceneCore runs again, so readers between a reset and the
                // next meal must check for null.
                this.getAutoSkillInfoes = null;
                // The source returns to Ingredient; the Share and PresentBox setters change it
                // again.
                this.eatPreSceneType = EatPreSceneType.Ingredient;
                this.beforeLevel.value = 0;
                this.beforeNutrientMeat.value = 0;
                this.beforeNutrientFish.value = 0;
                this.beforeNutrientVegeta.value = 0;
                this.beforeReleaseCharaID.value = Defines.InvalidID;
                this.releaseCharaID.value = Defines.InvalidID;
            }

            /// <summary>
            /// 素材の全回復時間をセットする
            /// </summary>
            public void SetIngredientFullTime(DateTime time)
            {
                // Assigning only when the value differs gives the same result as a plain
                // assignment.
                int comparisonResult = this.ingredientFullTime.CompareTo(time);
                if (comparisonResult != 0)
                {
                    this.ingredientFullTime = time;
                }
            }

            /// <summary>
            /// 素材の全回復時間を取得する
            /// </summary>
            public DateTime GetIngredientFullTime()
            {
                // Returns DateTime.MaxValue until a time has been set.
                return this.ingredientFullTime;
            }

            /// <summary>
            // 売上の全回復時間をセットする
            /// </summary>
            public void SetSalesFullTime(System.DateTime time)
            {
                // Same compare-then-assign pattern as SetIngredientFullTime.
                int comparisonResult = this.salesFullTime.CompareTo(time);
                if (comparisonResult != 0)
                {
                    this.salesFullTime = time;
                }
            }

            /// <summary>
            // 売上の全回復時間を取得する
            /// </summary>
            public System.DateTime GetSalesFullTime()
            {
                // DateTime.MaxValue means no sales recovery time has been stored.
                return this.salesFullTime;
            }

            //料理選択by好み派生でのみ使用
            //みんなの定食、プレゼントボックスからの食事と通常調理の食事両方で値を受け取れるラップクラス
            public class ConvertEatCharacterData
            {
                /// <summary>
                /// The private parameterless constructor stops instances from being created without
                /// one of the three response types.
                /// </summary>
                private ConvertEatCharacterData() { }

                /// <summary>
                /// Share responses carry at most one skill in single fields. The list stays null,
                /// so Core takes its single-entry branch.
                /// </summary>
                public ConvertEatCharacterData(ResponseUserShareFoodEat data)
                {
                    this._afterLevel = data._eatCharaData._level;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Meat] = data._eatCharaData._meat;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Fish] = data._eatCharaData._fish;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Vegeta] = data._eatCharaData._vegetable;
                    this._getAutoSkillID = data._eatCharaData._getAutoSkillID;
                    this._getAutoSkillLevel = data._eatCharaData._getAutoSkillLevel;
                    this._getAutoSKillSlot = data._eatCharaData._getAutoSkillSlotNumber;
                    this._getAutoSkillDatas = null;
                }

                /// <summary>
                /// ResponseUserRestaurantFoodEatAutoSkillDataはサーバから重複を含めた返却が発生している(PANDORA-649)為
                /// 複数データの場合は、ここで事前に重複排除をかけておく
                /// </summary>
                /// <param name="data"></param>
                public ConvertEatCharacterData(ResponseUserRestaurantFoodEat data)
                {
                    // Level and nutrient values are copied first; the skill records then go
                    // through duplicate removal.
                    this._afterLevel = data._eatCharaData._level;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Meat] = data._eatCharaData._meat;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Fish] = data._eatCharaData._fish;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Vegeta] = data._eatCharaData._vegetable;
					//まだ重複が解消されていないサーバ回答
					if(data._eatCharaData._autoSkillDatas.Length > 0)
					{
						// Keyed by each record's index in the server array, so a record can be
						// added and removed by position.
						Dictionary<int, ResponseUserRestaurantFoodEatAutoSkillData> eatData = new Dictionary<int, ResponseUserRestaurantFoodEatAutoSkillData>();

						//重複あり
						if(data._eatCharaData._autoSkillDatas.Length > 1)
						{
							// Logged only when more than one skill record arrives.
							Debug.Log("[RestaurantIngredientSelectScene] GetAutoSkills");
							for (int i = 0; i < data._eatCharaData._autoSkillDatas.Length; i++)
							{
								bool continueFlag = false;
								ResponseUserRestaurantFoodEatAutoSkillData getData = null;
								// Only records after i are compared, so each record is checked
								// against the ones that follow it.
								for (int j = i + 1; j < data._eatCharaData._autoSkillDatas.Length; j++)
								{
									// Two records count as duplicates only when ID, level and slot
									// number all match.
									if (data._eatCharaData._autoSkillDatas[i]._getAutoSkillID.value == data._eatCharaData._autoSkillDatas[j]._getAutoSkillID.value &&
										data._eatCharaData._autoSkillDatas[i]._getAutoSkillLevel.value == data._eatCharaData._autoSkillDatas[j]._getAutoSkillLevel.value &&
										data._eatCharaData._autoSkillDatas[i]._getAutoSkillSlotNumber.value == data._eatCharaData._autoSkillDatas[j]._getAutoSkillSlotNumber.value)
									{
										// The entry is filled here and then removed just below,
										// because continueFlag is set; a matched record never
										// remains in the dictionary.
										if (!eatData.ContainsKey(i))
										{
											eatData.Add(i, new ResponseUserRestaurantFoodEatAutoSkillData());
										}
										getData = eatData[i];
										getData._getAutoSkillID = data._eatCharaData._autoSkillDatas[i]._getAutoSkillID;
										getData._getAutoSkillLevel = data._eatCharaData._autoSkillDatas[i]._getAutoSkillLevel;
										getData._getAutoSkillSlotNumber = data._eatCharaData._autoSkillDatas[i]._getAutoSkillSlotNumber;
										eatData[i] = getData;
										continueFlag = true;
										break;
									}
								}

								if (continueFlag)
								{
									// Drops record i because an identical one appears later, so
									// the last occurrence of each duplicate survives. For example,
									// [A, B, A] keeps indexes 1 and 2, giving B and A.
									eatData.Remove(i);
									continue;
								}
								else
								{
									// No later twin exists, so record i is kept. The last record
									// always reaches this branch, so a non-empty input never
									// yields an empty dictionary.
									if (!eatData.ContainsKey(i))
									{
										eatData.Add(i, new ResponseUserRestaurantFoodEatAutoSkillData());
									}
									getData = eatData[i];
									getData._getAutoSkillID = data._eatCharaData._autoSkillDatas[i]._getAutoSkillID;
									getData._getAutoSkillLevel = data._eatCharaData._autoSkillDatas[i]._getAutoSkillLevel;
									getData._getAutoSkillSlotNumber = data._eatCharaData._autoSkillDatas[i]._getAutoSkillSlotNumber;
									eatData[i] = getData;
								}
							}
						}
						else
						{//重複なし
							// A single record is copied as it is, with no comparison.
							ResponseUserRestaurantFoodEatAutoSkillData getData = null;
							if (!eatData.ContainsKey(0))
							{
								eatData.Add(0, new ResponseUserRestaurantFoodEatAutoSkillData());
							}
							getData = eatData[0];
							getData._getAutoSkillID = data._eatCharaData._autoSkillDatas[0]._getAutoSkillID;
							getData._getAutoSkillLevel = data._eatCharaData._autoSkillDatas[0]._getAutoSkillLevel;
							getData._getAutoSkillSlotNumber = data._eatCharaData._autoSkillDatas[0]._getAutoSkillSlotNumber;
							eatData[0] = getData;
						}


						// The single-skill fields are set to "none", so Core reads skills only
						// from _getAutoSkillDatas on this path.
						this._getAutoSkillID.value = Defines.InvalidID;
						this._getAutoSkillLevel.value = 0;
						this._getAutoSKillSlot.value = -1;

						if (eatData.Count > 0)
						{
							this._getAutoSkillDatas = new ResponseUserRestaurantFoodEatAutoSkillData[eatData.Count];
							// Copied in the dictionary's enumeration order, and this order decides
							// the order of getAutoSkillInfoes in Core.
							eatData.Values.CopyTo(this._getAutoSkillDatas, 0);
						}
						else
						{
							this._getAutoSkillDatas = null;
						}
					}
					else
					{
						// No records at all: the fields say "no skill" and the list is null, so
						// Core builds one placeholder entry.
						this._getAutoSkillID.value = Defines.InvalidID;
						this._getAutoSkillLevel.value = 0;
						this._getAutoSKillSlot.value = -1;
						this._getAutoSkillDatas = null;
					}
                }

                /// <summary>
                /// Present-box responses carry at most one skill in single fields, and this
                /// constructor turns a valid one into a list.
                /// </summary>
                public ConvertEatCharacterData(ResponseUserPresentBoxFoodEat data)
                {
                    this._afterLevel = data._eatCharaData._level;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Meat] = data._eatCharaData._meat;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Fish] = data._eatCharaData._fish;
                    this._afterNutrientNum[(int)MinoType.NutrientType.Vegeta] = data._eatCharaData._vegetable;
                    if (data._eatCharaData._getAutoSkillID.value != Defines.InvalidID)
                    {
                        // One valid skill becomes a one-element list, so Core takes its
                        // multi-entry branch even for a single skill.
                        this._getAutoSkillDatas = new ResponseUserRestaurantFoodEatAutoSkillData[1];
                        this._getAutoSkillDatas[0] = new ResponseUserRestaurantFoodEatAutoSkillData();
                        this._getAutoSkillDatas[0]._getAutoSkillID = data._eatCharaData._getAutoSkillID;
                        this._getAutoSkillDatas[0]._getAutoSkillLevel = data._eatCharaData._getAutoSkillLevel;
                        this._getAutoSkillDatas[0]._getAutoSkillSlotNumber = data._eatCharaData._getAutoSkillSlotNumber;
                    }
                    else
                    {
                        // An invalid skill ID is copied into the single fields with a null list,
                        // so Core takes its single-entry branch and makes a placeholder.
                        this._getAutoSkillID = data._eatCharaData._getAutoSkillID;
                        this._getAutoSkillLevel = data._eatCharaData._getAutoSkillLevel;
                        this._getAutoSKillSlot = data._eatCharaData._getAutoSkillSlotNumber;
                        this._getAutoSkillDatas = null;
                    }
                }

                //次にみるオートスキル獲得情報のために加算
                public void UpdateRefGetAutoSkillInfo()
                {
                    // Pre-increments, so the first call moves from index 0 to 1 and entry 0 is
                    // never loaded by this method. The list must be non-null. With two entries,
                    // the first call loads entry 1 and the second returns at index 2.
                    if (++_refIndexAutoSkills >= _getAutoSkillDatas.Length)
                        return;

                    // An entry with an invalid ID is skipped, but the index has already advanced,
                    // so the next call moves past it.
                    if (_getAutoSkillDatas[_refIndexAutoSkills]._getAutoSkillID.value == Defines.InvalidID)
                        return;

                    // Overwrites the single skill fields with the entry at the current index.
                    this._getAutoSkillID = _getAutoSkillDatas[_refIndexAutoSkills]._getAutoSkillID;
                    this._getAutoSkillLevel = _getAutoSkillDatas[_refIndexAutoSkills]._getAutoSkillLevel;
                    this._getAutoSKillSlot = _getAutoSkillDatas[_refIndexAutoSkills]._getAutoSkillSlotNumber;
                }


                //メモカードで獲得オートスキル一件のみの時に限り、ResponseUserRestaurantFoodEatAutoSkillDataを通さない実質変更なし
                public ResponseUserRestaurantFoodEatAutoSkillData[] _getAutoSkillDatas;

                /// <summary>
                /// The cursor for UpdateRefGetAutoSkillInfo starts at 0; the constructors do not
                /// change it.
                /// </summary>
                private int _refIndexAutoSkills = 0;

                /// <summary>
                /// Field initializers run before any constructor body, so _afterNutrientNum and
                /// these holders exist when the constructors index into them.
                /// </summary>
                public ValueInt _afterLevel = new ValueInt();
                /// <summary>
                /// Indexed by MinoType.NutrientType as meat, fish and vegetable, so it needs room
                /// for all three.
                /// </summary>
                public ValueInt[] _afterNutrientNum = new ValueInt[3];

                /// <summary>
                /// These defaults stay only when a constructor does not assign the field, for
                /// example the single fields when a present box yields a list.
                /// </summary>
                public ValueUInt _getAutoSkillID = new ValueUInt();
                public ValueInt _getAutoSkillLevel = new ValueInt();
                public ValueInt _getAutoSKillSlot = new ValueInt();


            }
        }

        // ユーザー情報
        public class UserPropertyInfo
        {
            // 初期化
            public void Initialize()
            {
                // Goods IDs are set first, since the dictionary below uses them as keys through
                // the public getters.
                _isRegistedBridge = false;
                _age.value = 0;
                _birthYearMonth = string.Empty;
                // Each goods ID is computed from a fixed code string on every Initialize.
                _goodsGemID.value = ConvertID.ToValue("GDS00000");
                _goodsGoldID.value = ConvertID.ToValue("GDS00001");
                _goodsResurrectionID.value = ConvertID.ToValue("GDS00002");
                _goodsNostrumID.value = ConvertID.ToValue("GDS00003");
                _goodsSpNostrumID.value = ConvertID.ToValue("GDS00004");
                _goodsSpicesID.value = ConvertID.ToValue("GDS00005");
                _goodsPremiumTicketID.value = ConvertID.ToValue("GDS00006");
                _goodsStarTicketID.value = ConvertID.ToValue("GDS00007");
                _goodsOnceDayDungeonKeyID.value = ConvertID.ToValue("GDS00008");
                // A new dictionary replaces any earlier one, so every count restarts at zero on
                // each Initialize.
                _goods = new Dictionary<ValueUInt, HoldingGoods>();
                // The gem ID is not added, since gems are counted in _paidGem and _freeGem;
                // GetGoodsNum with the gem ID returns 0.
                _goods.Add(goodsGoldID, new HoldingGoods());
                _goods.Add(goodsResurrectionID, new HoldingGoods());
                _goods.Add(goodsNostrumID, new HoldingGoods());
                _goods.Add(goodsSpNostrumID, new HoldingGoods());
                _goods.Add(goodsSpicesID, new HoldingGoods());
                _goods.Add(goodsPremiumTicketID, new HoldingGoods());
                _goods.Add(goodsStarTicketID, new HoldingGoods());
                _goods.Add(goodsOnceDayDungeonKeyID, new HoldingGoods());
                // Premium points and both gem pools start at zero.
                _premiumPoint.value = 0;
                _paidGem.value = 0;
                _freeGem.value = 0;
            }

            // 連携済み
            public bool isRegistedBridge
            {
                get { return _isRegistedBridge; }
            }

            // 年齢
            public ValueInt age
            {
                get { return _age; }
            }

            // 生年月
            public string birthYearMonth
            {
                get { return _birthYearMonth; }
            }

            // ジェムのID
            public ValueUInt goodsGemID
            {
                // Exposes the gem ID even though gems have no entry in the goods table.
                get { return _goodsGemID; }
            }

            // 金のID
            public ValueUInt goodsGoldID
            {
                get { return _goodsGoldID; }
            }

            // 蘇生薬のID
            public ValueUInt goodsResurrectionID
            {
                get { return _goodsResurrectionID; }
            }

            // 食材ならしのID
            public ValueUInt goodsNostrumID
            {
                get { return _goodsNostrumID; }
            }

            // 特別な食材ならしのID
            public ValueUInt goodsSpNostrumID
            {
                get { return _goodsSpNostrumID; }
            }

            // スパイスのID
            public ValueUInt goodsSpicesID
            {
                get { return _goodsSpicesID; }
            }

            // プレミアムチケットのID
            public ValueUInt goodsPremiumTicketID
            {
                get { return _goodsPremiumTicketID; }
            }

            // スターチケットのID
            public ValueUInt goodsStarTicketID
            {
                get { return _goodsStarTicketID; }
            }

            // 1日1回ダンジョンのID
            public ValueUInt goodsOnceDayDungeonKeyID
            {
                get { return _goodsOnceDayDungeonKeyID; }
            }

            /// <summary>
            /// 年齢チェック
            /// </summary>
            /// <returns>
            /// child_protect:true ... お子様
            /// child_protect:false	...	大人
            /// </returns>
            public bool IsKeds()
            {
                // Strictly below the border counts as a child. An age left at its initial 0 falls
                // below any positive border.
                return (_age.value < Defines.AgeBorderKidsSupport);
            }

            /// <summary>
            /// 年齢、生年の保存
            /// </summary>
            /// <param name="setAge">年齢</param>
            /// <param name="setBirth">生年</param>
            public void SetAge(int setAge, string setBirth)
            {

                // Stored as given; neither value is checked or derived from the other.
                this._age.value = setAge;
                this._birthYearMonth = setBirth;
            }

            /// <summary>
            /// goodsIdの所持数を取得
            /// 作成されていないキーに対しては0を返す
            /// </summary>
            /// <param name="goodsId">goodsIdのKey</param>
            public int GetGoodsNum(uint goodsId)
            {
                // A fresh key is built for the lookup, so matching relies on the key type's
                // equality, not on reference identity.
                ValueUInt key = new ValueUInt(goodsId);
                if (!_goods.ContainsKey(key)) return 0;
                // Reads the held count for a key registered in Initialize; unregistered IDs
                // returned 0 on the line above.
                return _goods[key]._num.value;
            }

            /// <summary>
            /// goodsIdの所持数を変化 作成されていないキーに対しては、何もしない
            /// </summary>
            /// <param name="goodsId">goodsIdのKey</param>
            /// <param name="value"></param>
            public void SetGoodsNum(uint goodsId, int value)
            {
                // Unknown IDs are ignored, so this can update only the eight goods registered in
                // Initialize and never adds a new one.
                ValueUInt key = new ValueUInt(goodsId);
                if (_goods.ContainsKey(key))
                {
                    // HoldingGoods is a class, so the count is changed in the instance stored in
                    // the dictionary.
                    _goods[key]._num.value = value;
                }
            }
            #region goods

            #region gold

            /// <summary>
            /// 所持金を取得
            /// </summary>
            /// <returns></returns>
            public int GetGold()
            {
                // Reads the gold entry from the goods table, the same count that SetGold writes.
                return GetGoodsNum(goodsGoldID.value);
            }

            /// <summary>
            /// 所持金を変化、表示を変える
            /// </summary>
            public void SetGold(int value)
            {
                SetGoodsNum(goodsGoldID.value, value);
                // The on-screen gold text is refreshed with the stored value, so this needs the
                // RootMenu instance to exist.
                RootMenu.GetInstance().SetGoldText(GetGold().ToString());
            }

            /// <summary>
            /// ResponseUserRestaurantReward値内のResponseUserRestaurantRewardData
            /// 定食屋からの収益データの無料売上金分を加算させる
            /// </summary>
            /// <param name="resutaurantUpdateData">定食屋からの収益データ</param>
            public void UpdateGoldFormRestaurantEarnings(ResponseUserRestaurantReward resutaurantUpdateData)
            {
                // The response's gold value becomes the new total through SetGold, which also
                // refreshes the display.
                SetGold(resutaurantUpdateData._gold.value);
            }

            /// <summary>
            /// みんなの定食からの共有料理を食べる際に、見取り金を差し引く
            /// </summary>
            /// <param name="foodEatData">みんなの定食からの食事情報</param>
            public void UpdateGoldFromRestaurantShareFoodEat(ResponseUserShareFoodEat foodEatData)
            {
                // Subtracts the share price with no lower bound: 500 gold and a price of 120 leave
                // 380.
                SetGold(GetGold() - foodEatData._price.value);
            }

            #endregion

            #region gem

            private void PrintGem(string funcName)
            {
                // Logs the total, paid and free gem counts under the given caller name.
                Debug.Log(string.Format("{0}:Total[{1}], Paid[{2}], Free[{3}]", funcName, GetGem(), GetPaidGem(), GetFreeGem()));
            }
            /// <summary>
            /// 所持ジェムを取得(無料分+有料分）
            /// </summary>
            /// <returns></returns>
            public int GetGem()
            {
                // The total is the sum of both pools: 100 paid and 30 free give 130.
                return _paidGem.value + _freeGem.value;
            }

            /// <summary>
            /// 所持ジェムを取得(有料）
            /// </summary>
            /// <returns></returns>
            public int GetPaidGem()
            {
                return _paidGem.value;
            }

            /// <summary>
            /// 所持ジェムを取得(無料）
            /// </summary>
            /// <returns></returns>
            public int GetFreeGem()
            {
                return _freeGem.value;
            }
            /// <summary>
            /// 所持ジェムをセット 社内API以外では使用禁止
            /// </summary>
            public void SetGem(int free, int paid)
            {
                // Both pools are replaced outright, not added to, and the gem text is refreshed.
                this._freeGem.value = free;
                this._paidGem.value = paid;
                RootMenu.GetInstance().SetGemText(GetGem().ToString());
            }

            public void AddGem(int free, int paid)
            {
                // Debug checks reject negative amounts; subtraction goes through SubGemAuto or
                // SubPaidGem instead.
                Debug.Assert(free >= 0);
                Debug.Assert(paid >= 0);
                this._freeGem.value += free;
                this._paidGem.value += paid;
                RootMenu.GetInstance().SetGemText(GetGem().ToString());
            }

            /// <summary>
            /// 所持ジェムから引かれた量を、有料無料の順に消費する 減算表示併用可
            /// </summary>
            /// <param name="value">消費したジェムの量</param>
            public void SubGemAuto(int value)
            {
                // Free gems are spent first. With 30 free and 100 paid, spending 20 leaves 10
                // free; spending 50 empties free and takes 20 from paid, leaving 80.
                Debug.Assert(value <= GetGem());
                if (this._freeGem.value >= value)
                {
                    this._freeGem.value -= value;
                }
                else
                {
                    // The paid pool must be reduced before free is zeroed, because the amount
                    // taken uses the current free count.
                    this._paidGem.value -= (value - this._freeGem.value);
                    this._freeGem.value = 0;
                }
                RootMenu.GetInstance().SetGemText(GetGem().ToString());
            }

            /// <summary>
            /// 所持ジェムから強制的に引かれた量を、有料限定で消費する 減算表示併用可
            /// </summary>
            /// <param name="value">消費したジェムの量</param>
            public void SubPaidGem(int value)
            {
                // Only the paid pool is reduced; a debug check requires enough paid gems.
                Debug.Assert(value <= _paidGem.value);
                this._paidGem.value -= value;
                RootMenu.GetInstance().SetGemText(GetGem().ToString());
            }

            #endregion

            #region resurrection

            /// <summary>
            /// 蘇生薬の所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetResurrection()
            {
                // Reads the resurrection entry from the goods table, and SetResurrection writes
                // the same entry.
                return GetGoodsNum(goodsResurrectionID.value);
            }

            /// <summary>
            /// 蘇生薬の所持数を変化
            /// </summary>
            public void SetResurrection(int value)
            {
                // Uses SetGoodsNum, so no display text is refreshed, unlike SetGold.
                SetGoodsNum(goodsResurrectionID.value, value);
            }
            #endregion

            #region nostrum

            /// <summary>
            /// 食材ならしの所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetIngredientNostrum()
            {
                // Reads the nostrum entry from the goods table.
                return GetGoodsNum(goodsNostrumID.value);
            }

            /// <summary>
            /// 食材ならしの所持数を変化
            /// </summary>
            public void SetIngredientNostrum(int value)
            {
                // Writes the count with no display refresh.
                SetGoodsNum(goodsNostrumID.value, value);
            }

            #endregion

            #region specialnostrum

            /// <summary>
            /// 特別な食材ならしの所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetSpecialIngredientNostrum()
            {
                // Reads the special nostrum entry, separate from the plain nostrum entry.
                return GetGoodsNum(goodsSpNostrumID.value);
            }

            /// <summary>
            /// 特別な食材ならしの所持数を変化
            /// </summary>
            public void SetSpecialIngredientNostrum(int value)
            {
                // Writes the special nostrum count with no display refresh.
                SetGoodsNum(goodsSpNostrumID.value, value);
            }

            #endregion

            #region spicies

            /// <summary>
            /// スパイスの所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetSpices()
            {
                // Reads the spice entry from the goods table.
                return GetGoodsNum(goodsSpicesID.value);
            }

            /// <summary>
            /// スパイスの所持数を変化
            /// </summary>
            public void SetSpices(int value)
            {
                // Writes the spice count with no display refresh.
                SetGoodsNum(goodsSpicesID.value, value);
            }
            #endregion

            #region premiumTicket

            /// <summary>
            /// プレミアムチケットの所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetPremiumTicket()
            {
                // Reads the premium ticket entry from the goods table.
                return GetGoodsNum(goodsPremiumTicketID.value);
            }

            /// <summary>
            /// プレミアムチケットの所持数を変化
            /// </summary>
            public void SetPremiumTicket(int value)
            {
                // Writes the premium ticket count with no display refresh.
                SetGoodsNum(goodsPremiumTicketID.value, value);
            }
            #endregion

            #region starTicket

            /// <summary>
            /// スターチケットの所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetStarTicket()
            {
                // Reads the star ticket entry from the goods table.
                return GetGoodsNum(goodsStarTicketID.value);
            }

            /// <summary>
            /// スターチケットの所持数を変化
            /// </summary>
            public void SetStarTicket(int value)
            {
                // Writes the star ticket count with no display refresh.
                SetGoodsNum(goodsStarTicketID.value, value);
            }
            #endregion

            #region prl
            /// <summary>
            /// プレミアムポイントの所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetPremiumPoint()
            {
                // Premium points live in their own field, not in the goods table.
                return _premiumPoint.value;
            }

            /// <summary>
            /// プレミアムポイントの所持数を変化
            /// </summary>
            public void SetPremiumPoint(int value)
            {
                // Only stored; unlike gold and gems, nothing on screen is refreshed here.
                _premiumPoint.value = value;
            }
            #endregion

            #region oncedaydungeonkey
            /// <summary>
            /// 1日1回ダンジョン鍵の所持数を取得
            /// </summary>
            /// <returns></returns>
            public int GetOnceDayDungeonKey()
            {
                // Reads the daily dungeon key entry from the goods table.
                return GetGoodsNum(goodsOnceDayDungeonKeyID.value);
            }

            /// <summary>
            /// 1日1回ダンジョン鍵の所持数を変化
            /// </summary>
            public void SetOnceDayDungeonKey(int value)
            {
                // Writes the key count with no display refresh.
                SetGoodsNum(goodsOnceDayDungeonKeyID.value, value);
            }
            #endregion

            /// <summary>
            /// 素材おくりアイテム等の獲得報酬による設定
            /// </summary>
            public void UpdateGoldFromRewardShareFoodGold(ResponseUserMyshareFoodReward shareFoodReward)
            {
                // Adds the reward to the current gold, unlike UpdateGoldFormRestaurantEarnings,
                // which sets the total.
                SetGold(GetGold() + shareFoodReward._gold.value);
            }

            #endregion

            #region class

            private class HoldingGoods
            {
                public HoldingGoods()
                {
                    // Every held count starts at zero when Initialize registers it.
                    this._num.value = 0;

                }
                public ValueInt _num;	// 個数
            }
            #endregion

            // 連携済みフラグ bridge
            public bool _isRegistedBridge;

            // 年齢 age
            public ValueInt _age;
            // 生年月 birth year month
            public string _birthYearMonth;
            // 所持品 goods
            private Dictionary<ValueUInt, HoldingGoods> _goods;

            /// <summary>
            /// Assigned in Initialize and read through goodsGemID.
            /// </summary>
            public ValueUInt _goodsGemID;

            public ValueUInt _goodsGoldID;

            public ValueUInt _goodsResurrectionID; // 蘇生薬のID

            public ValueUInt _goodsNostrumID; // 食材ならしのID

            public ValueUInt _goodsSpNostrumID; // 特別な食材ならしのID

            public ValueUInt _goodsSpicesID;	// スパイスのID

            public ValueUInt _goodsPremiumTicketID;	// プレミアムチケットのID

            public ValueUInt _goodsStarTicketID;	// スターチケットのID

            public ValueUInt _goodsOnceDayDungeonKeyID;	// 1日1回ダンジョン鍵のID

            /// <summary>
            /// Changed only through GetPremiumPoint and SetPremiumPoint.
            /// </summary>
            private ValueInt _premiumPoint;

            /// <summary>
            /// The paid and free pools are kept apart so SubGemAuto can spend free gems first and
            /// SubPaidGem can take only paid ones.
            /// </summary>
            private ValueInt _paidGem;
            private ValueInt _freeGem;
        }


        /// <summary>
        /// Login flow flags and the service version, stored as plain fields with paired getters and
        /// setters.
        /// </summary>
        public struct LoginStatusInfo
        {
            // 初期化 initialize
            public void Initialize()
            {
                firstStartFlag = false;
                isViewedInfo = false;
                loginSceneRestoreBackupFlag = false;
                loginSceneTableReInitializeFlag = false;
                loginSceneCheckConsistencyFlag = false;
                // Unlike the other flags, this one starts true. serviceVersion is not reset and
                // keeps its previous value.
                isMovieReturnTitle = true;
            }

            /// 初回起動フラグ
            public bool IsFirstStart()
            {
                return this.firstStartFlag;
            }
            /// 初回起動フラグの設定
            public void SetFirstStartFlag(bool firstStartFlag)
            {
                this.firstStartFlag = firstStartFlag;
            }

            /// 公開バージョン
            public string GetServiceVersion()
            {
                // Null until SetServiceVersion has been called on the stored value.
                return this.serviceVersion;
            }
            /// 公開バージョンの設定
            public void SetServiceVersion(string serviceVersion)
            {
                this.serviceVersion = serviceVersion;
            }

            /// LoginSceneでのバックアップ復元開始
            public bool IsLoginSceneRestoreBackup()
            {
                return this.loginSceneRestoreBackupFlag;
            }
            /// LoginSceneでのバックアップ復元
            public void SetLoginSceneRestoreBackup(bool loginSceneRestoreBackupFlag)
            {
                this.loginSceneRestoreBackupFlag = loginSceneRestoreBackupFlag;
            }

            /// LoginSceneでのマスター再構築開始
            public bool IsLoginSceneTableReInitialize()
            {
                return this.loginSceneTableReInitializeFlag;
            }
            /// LoginSceneでのマスター再構築
            public void SetLoginSceneTableReInitialize(bool loginSceneTableReInitializeFlag)
            {
                this.loginSceneTableReInitializeFlag = loginSceneTableReInitializeFlag;
            }

            /// LoginSceneでの整合性チェック開始
            public bool IsLoginSceneCheckConsistency()
            {
                return this.loginSceneCheckConsistencyFlag;
            }
            /// LoginSceneでの整合性チェック
            public void SetLoginSceneCheckConsistency(bool loginSceneCheckConsistencyFlag)
            {
                this.loginSceneCheckConsistencyFlag = loginSceneCheckConsistencyFlag;
            }

            public bool firstStartFlag;							// 初回起動フラグ
            public string serviceVersion;						// 公開バージョン
            public bool isViewedInfo;							// お知らせを閲覧か否かの判定（スマホは"TouchToStart"タップ中に取る為）
            public bool loginSceneRestoreBackupFlag;			// LoginSceneでのバックアップ復元開始がtrue
            public bool loginSceneTableReInitializeFlag; 		// LoginSceneでのマスター再構築開始がtrue
            public bool loginSceneCheckConsistencyFlag;			// LoginSceneでの整合性チェック開始がtrue
            public bool isMovieReturnTitle;						// ムービーからタイトルへ戻ってきた
        }

        // ガチャ情報 
        public struct GachaInfo
        {
            #region 内部enum
            // 通貨購入ガチャの詳細別Type
            public enum DetaileType
            {
                Gem,        // ジェムガチャ
                GemLimitSale,   // 限定ジェムガチャ
                PaidGem,    // 有償ジェムガチャ
                Ticket,     // チケットガチャ
                /// <summary>
                /// Used by ResetCurrentGacha as the "no detail type" value.
                /// </summary>
                Max,        // 終端
            }
            #endregion

            #region 構造体
            /// <summary>
            /// A class rather than a struct, so flags changed through openGachas[i] stick in the
            /// list.
            /// </summary>
            public class OpenGacha
            {
                public Evlalin.ValueUInt gachaID;			// ID
                public bool isDailyLimted;					// 日替わり限定か
                public bool dailyLimitedPlayFlag;			// 日替わり限定プレイフラグ
                public DateTime dailyLimitedBeginTime;		// 日替わり限定開始時刻
                public DateTime dailyLimitedEndTime;		// 日替わり限定終了時刻
            }
            #endregion

            // 結果のキャラ情報
            private uint[] resultCharaManagementIDs;
            // 結果のキャラNewアイコン用情報
            private bool[] isNews;
            // 現状プレイしてるガチャの情報
            public uint currentGachaID;
            public uint currentGachaGoodsID;
            /// <summary>
            /// Set to MinoType.GachaType.Max when no gacha is current.
            /// </summary>
            public MinoType.GachaType currentGachaType;
            public DetaileType currentGachaDetaileType;
            // ガチャ回数単価 金額
            public int currentGachaPriceNormal;
            public int currentGachaPriceSale;
            // ガチャ回数
            public int currentGachaCount;
            /// <summary>
            /// The three stopper values start at -1 in Initialize; nothing in this struct changes
            /// them.
            /// </summary>
            public int stopperLimit;
            public int stopperCountBefore;
            public int stopperCountAfter;
            // 有償ガチャを本日プレイしたか
            private bool isPaidLimitedGachaTodayPlay;
            // 有償ガチャボタンのアイコンを表示するかどうか
            public bool isShowPaidGachaBadge;
            // 開催中ガチャ情報
            public List<OpenGacha> openGachas;
            // 日替わり限定ガチャがプレイ可能かチェックを行った時間
            private DateTime checkDailyLimitedGachaTime;
            // 日替わり限定ガチャの結果を表示するのに必要な値
            public ValueInt beforePremiumPoint;

            // 初期化
            public void Initialize()
            {

                // Result arrays start null and stay null until their setters store arrays.
                resultCharaManagementIDs = null;
                isNews = null;
                isShowPaidGachaBadge = false;
                stopperLimit = -1;
                stopperCountBefore = -1;
                stopperCountAfter = -1;
                openGachas = new List<OpenGacha>();
                checkDailyLimitedGachaTime = new DateTime();
                beforePremiumPoint.value = 0;
                // The current-gacha fields are cleared through the same method callers use between
                // plays.
                ResetCurrentGacha();
            }

            #region データセット系
            // 現在プレイしてるガチャのリセット
            public void ResetCurrentGacha()
            {
                // IDs become InvalidID, both types become Max, and prices and count become 0.
                currentGachaID = Defines.InvalidID;
                currentGachaGoodsID = Defines.InvalidID;
                currentGachaType = MinoType.GachaType.Max;
                currentGachaDetaileType = DetaileType.Max;
                currentGachaPriceNormal = 0;
                currentGachaPriceSale = 0;
                currentGachaCount = 0;
            }
            // 現在プレイしてるガチャのデータセット
            public void SetCurrentGacha(MinoType.GachaType type, DetaileType detaileType, uint id, int count, uint goodsId, int priceNormal, int priceSale)
            {
                currentGachaID = id;
                currentGachaGoodsID = goodsId;
                currentGachaType = type;
                currentGachaDetaileType = detaileType;
                currentGachaPriceNormal = priceNormal;
                currentGachaPriceSale = priceSale;
                currentGachaCount = count;
            }
            // 現在プレイしてるガチャの回数単価（金額）
            public int GetCurrentGachaPrice()
            {
                // Any difference means a sale. Normal 300 with sale 250 returns 250; equal prices
                // return the normal one. A sale of 0 against a normal of 300 returns 0.
                if (currentGachaPriceNormal != currentGachaPriceSale)
                {
                    return currentGachaPriceSale;
                }
                else
                {
                    return currentGachaPriceNormal;
                }
            }

            // ガチャ結果キャラ情報
            public void SetResultCharaManagementIDs(uint[] IDs)
            {
                // The array reference is stored as given, so later changes to it by the caller
                // show here.
                resultCharaManagementIDs = IDs;
            }
            public uint[] GetResultCharaManagementIDs()
            {
                return resultCharaManagementIDs;
            }
            // ガチャ結果Newアイコン用情報
            public void SetIsNews(bool[] isNews)
            {
                this.isNews = isNews;
            }
            public bool[] GetIsNews()
            {
                return isNews;
            }

            // 有償ガチャを本日プレイしたか
            public void SetIsPaidLimitedGachaTodayPlay(bool isPaidLimitedGachaTodayPlay)
            {
                this.isPaidLimitedGachaTodayPlay = isPaidLimitedGachaTodayPlay;
            }
            // 有償ガチャを本日プレイしたか
            public bool GetIsPaidLimitedGachaTodayPlay()
            {
                // Reads the shared MenuData.userPropertyInfo. A child user always gets true,
                // whatever the stored flag says.
                if (MenuData.userPropertyInfo.IsKeds())
                {
                    // お子様は毎日プレイ可能
                    return true;
                }
                else
                {
                    return isPaidLimitedGachaTodayPlay;
                }
            }
            // 有償ジェムバッジ取得
            public bool IsShowPaidGachaBadge() { return isShowPaidGachaBadge; }
            // 有償ジェムバッジ設定
            public void SetPaidGachaBadge(bool isShow) { this.isShowPaidGachaBadge = isShow; }

            // 開催中ガチャの情報などを保存
            public void SetOpenGacha(ResponseUserGachaList gachaList, DateTime nowDateTime)
            {
                // The list is rebuilt from scratch, so gachas missing from the new response drop
                // out.
                openGachas = new List<OpenGacha>();
                for (int i = 0; i < gachaList._gachaDatas.Length; i++)
                {
                    ResponseUserGachaListGachaData tempData = gachaList._gachaDatas[i];
                    OpenGacha tempOpenGacha = new OpenGacha();
                    tempOpenGacha.gachaID = tempData._gachaID;
                    tempOpenGacha.dailyLimitedBeginTime = tempData._dailyLimitedBeginTime;
                    tempOpenGacha.dailyLimitedEndTime = tempData._dailyLimitedEndTime;
                    tempOpenGacha.dailyLimitedPlayFlag = tempData._dailyLimitedTodayPlayFlag;
                    // A gacha counts as daily-limited only when its daily price is above zero.
                    tempOpenGacha.isDailyLimted = tempData._dailyLimitedPrice.value > 0;
                    openGachas.Add(tempOpenGacha);
                }
                // Records the fetch time, so CheckDailyLimitedGacha skips work for the rest of
                // that calendar day.
                checkDailyLimitedGachaTime = nowDateTime;
            }
            // 保持ガチャ情報の中に日替わり限定ガチャがあるか
            public bool IsShowDailyLimitedGacha()
            {
                // True if any held gacha is both daily-limited and flagged playable.
                for (int i = 0; i < openGachas.Count; i++)
                {
                    if (openGachas[i].dailyLimitedPlayFlag && openGachas[i].isDailyLimted)
                    {
                        return true;
                    }
                }
                return false;
            }
            // IDに対応するガチャ情報の中に日替わり限定ガチャが含まれているか
            public bool IsShowDailyLimitedGacha(uint gachaID)
            {
                for (int i = 0; i < openGachas.Count; i++)
                {
                    // The first entry with a matching ID decides the result; later duplicates are
                    // not checked.
                    if (openGachas[i].gachaID.value == gachaID)
                    {
                        if (openGachas[i].dailyLimitedPlayFlag && openGachas[i].isDailyLimted == true)
                        {
                            return true;
                        }
                        return false;
                    }
                }
                return false;
            }
            // 対象のガチャが日替わり限定ガチャでかつ本日プレイ可能になっているかを調べる
            public bool IsEnableDailyLimitedGacha(uint gachaID, DateTime nowTime)
            {
                for (int i = 0; i < openGachas.Count; i++)
                {
                    if (openGachas[i].gachaID.value == gachaID)
                    {
                        // A gacha that is not daily-limited is never enabled by this check.
                        if (!openGachas[i].isDailyLimted)
                        {
                            // 日替わり限定ではないなら無条件でfalse
                            return false;
                        }
                        else
                        {
                            // The play flag alone is enough; the time window is checked only when
                            // the flag is false.
                            if (openGachas[i].dailyLimitedPlayFlag) return true;

                            // Both ends are strict: a time exactly equal to the begin or end time
                            // is outside the window.
                            if (openGachas[i].dailyLimitedBeginTime < nowTime && openGachas[i].dailyLimitedEndTime > nowTime)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
                return false;
            }
            // 日替わり限定の情報チェック 別の日付の場合はチェックしなおす
            public void CheckDailyLimitedGacha(DateTime nowTime)
            {
                // Compares calendar dates only, so calls within the same day return at once, even
                // hours apart.
                if (nowTime.Date == checkDailyLimitedGachaTime.Date)
                {
                    return;
                }
                // The new check time is stored before the loop, so the loop compares against it.
                checkDailyLimitedGachaTime = nowTime;

                for (int i = 0; i < openGachas.Count; i++)
                {
                    if (!openGachas[i].isDailyLimted)
                    {
                        continue;
                    }
                    // Flags are recomputed from the strict window. A gacha running 10:00 to 22:00
                    // is enabled when checked at noon and disabled when checked at 23:00.
                    if (openGachas[i].dailyLimitedBeginTime < checkDailyLimitedGachaTime && openGachas[i].dailyLimitedEndTime > checkDailyLimitedGachaTime)
                    {
                        openGachas[i].dailyLimitedPlayFlag = true;
                    }
                    else
                    {
                        openGachas[i].dailyLimitedPlayFlag = false;
                    }
                }
            }

            // 結果表示に必要な現在のプレミアムポイント
            public void SetBeforePremiumPoint(int point)
            {
                // Kept so the gacha result can show the premium point value from before the play.
                this.beforePremiumPoint.value = point;
            }

            public int GetBeforePremiumPoint() { return this.beforePremiumPoint.value; }
            #endregion
        }
        // ランキング情報 information
        public struct RankingInfo
        {
            // ランキング画面の表示モード
            public enum Mode
            {
                Normal = 0,
                ResultGroup,
                ResultEvent,
                Max,
            }
            // スコアタイプ
            public enum ScoreType
            {
                ShareFood = 0,
                Dungeon,
                Ingredient,
                Max,
            }
            // ランキング画面 ・・・ gType 0:NORMAL 1:グループ:２イベント:
            public Mode mode;
            public ScoreType scoreType;
            // 表示対象のグループID ・・・ MGroupID 通常はtopでセットされる
            public uint MGroupID;
            // イベントから開いた場合 ・・・ bOpenEventResult
            public bool bOpenEventResult;
            // グループから開いた場合 ・・・ bOpenGroupResult
            public bool bOpenGroupResult;
            // フォロワーのみランキング表示 ・・・ bFollowMem
            public bool bFollowMem;
            // ダンジョン進行状況の表示ダンジョンID DungeonID 
            public uint groupRankingTargetDungeonID;

            public void Initialize()
            {
                // Returns to the normal shared-food view; the target dungeon is reset to 0 rather
                // than to InvalidID.
                mode = Mode.Normal;
                scoreType = ScoreType.ShareFood;
                MGroupID = Defines.InvalidID;
                bOpenEventResult = false;
                bOpenGroupResult = false;
                bFollowMem = false;
                groupRankingTargetDungeonID = 0;
            }

            // グループランキング　表示おショートカットダンジョンIDのSET・GET
            public void SetGroupRankingTargetDungeonID(uint dungeonID)
            {
                // Stored as given, and read back unchanged by GetGroupRankingTargetDungeonID.
                groupRankingTargetDungeonID = dungeonID;
            }
            public uint GetGroupRankingTargetDungeonID()
            {
                return groupRankingTargetDungeonID;
            }
        }

        /// <summary>
        /// Holds the last present box response and which present is on screen; having a response is
        /// also the force-open signal.
        /// </summary>
        public struct PresentBoxInfo
        {
            // データ持ち回り
            private ResponseUserPresentBoxList _networkData;
            // 表示中のプレゼント
            private ValueUInt _currentMPresetntID;
            // プレゼントパーティクル演出を見せた
            private bool _isEndForceOpenWindow;

            public void Initialize()
            {
                _networkData = null;
                _currentMPresetntID.value = Defines.InvalidID;
                _isEndForceOpenWindow = false;

            }
            // データを獲得してるか
            public bool IsKeepPresentBoxData()
            {
                // True exactly when a response is held.
                return (this._networkData == null) ? false : true;
            }

            // PresentBoxを開くべきか 開く事が出来るかではない ただの強制オープン判定
            public bool IsForceOpenPresentBoxWindow()
            {
                // Delegates to IsKeepPresentBoxData, so any held response means the window should
                // open, without checking what it contains.
                return IsKeepPresentBoxData();
            }
            // PresentBoxを強制オープンさせるのが完了した
            public bool IsEndForceOpenPresentBoxWindow()
            {
                return this._isEndForceOpenWindow;
            }
            public void SetEndForceOpenPresentBoxWindow(bool bEnd)
            {
                // The stored value is read back by IsEndForceOpenPresentBoxWindow.
                this._isEndForceOpenWindow = bEnd;
            }
            // データ受け取り
            public void SetPresentBoxData(ResponseUserPresentBoxList list)
            {
                // Keeps the reference itself, so the caller and this struct share the same list
                // object.
                _networkData = list;
            }
            // データ参照
            public ResponseUserPresentBoxList GetPresentBoxData()
            {
                return _networkData;
            }
            // いまプレゼントボックス画面で表示させているプレゼントデータの記録
            public void SetCurrentMPresentID(uint id)
            {
                this._currentMPresetntID.value=id;
            }
            // いまプレゼントボックス画面で表示させているプレゼントデータの記録
            public uint GetCurrentMPresentID()
            {
                return this._currentMPresetntID.value;
            }
            public void ClearPresentBoxData()
            {
                // Entries are nulled in the shared list object, so any other holder of that
                // response also sees them cleared.
                if (_networkData != null)
                {
                    for (int i = 0; i < _networkData._presentDatas.Length; i++)
                    {
                        _networkData._presentDatas[i] = null;
                    }
                }
                // Initialize then drops the reference and resets the current ID and the force-open
                // flag.
                this.Initialize();
            }
        }

        public struct FollowInfo
        {
            public int followNum;		// フォロー数
            public int followerNum;		// フォロワー数
            public DateTime lastSceneInTime; // 最終シーン切り替え時間
            // 初期化
            public void Initialize()
            {
                followNum = 0;
                followerNum = 0;
                // The last scene-switch time resets to DateTime.MinValue.
                lastSceneInTime = new System.DateTime();
            }
        }

        // 主に共感の検索結果
        public struct SearchResultRealFriend
        {
            public ResponseUserFollowLocationSearch searchResult;
            // 初期化
            public void Initialize()
            {
                // Null means no search result is held.
                searchResult = null;
            }
        }

        // ショップ情報
        public struct ShopInfo
        {
            public ValueUInt numBuyGem; // ジェム購入数
            public ValueUInt numBuyResurrection; // 蘇生薬購入数
            public ValueUInt numBuyNostrum; // 食材ならし購入数
            public ValueUInt numBuySpNostrum; // 特別な食材ならし購入数
            public ValueUInt numBuySpice; // スパイス購入数
            // 初期化
            public void Initialize()
            {
                // Initialize creates the counters; Clear below only zeroes values that already
                // exist.
                numBuyGem = new ValueUInt(0);
                numBuyResurrection = new ValueUInt(0);
                numBuyNostrum = new ValueUInt(0);
                numBuySpNostrum = new ValueUInt(0);
                numBuySpice = new ValueUInt(0);
            }
            // 初期化
            public void Clear()
            {
                // Zeroes all five purchase counts without reallocating them.
                numBuyGem.value = 0;
                numBuyResurrection.value = 0;
                numBuyNostrum.value = 0;
                numBuySpNostrum.value = 0;
                numBuySpice.value = 0;
            }
        }

        // パーティ編成情報
        public struct PartysetInfo
        {
            /// <summary>
            /// Initialize makes copper the only sell-mode toggle switched on.
            /// </summary>
            public bool bSellModeRaritySilver; // 売却モード黒銀
            public bool bSellModeRarityCopper; // 売却モード青銅
            public bool bSellModeRarityPremiumSword; // 売却モード金以上
            public bool bSellModeChoiceAll; // 売却モードすべて

            // 初期化
            public void Initialize()
            {
                bSellModeRaritySilver = false;
                bSellModeRarityCopper = true; // 金属素材の売却を容易にする為、青銅は選択状態を初回起動から維持する
                bSellModeRarityPremiumSword = false;
                bSellModeChoiceAll = false;
            }
        }
    }
}
