/*
 * Holds the game's fixed limits, counts, IDs and enums in one static class, mostly as get-only
 * properties that return literals, so every read gives the same value and nothing can assign it. A
 * few values are built from others: the party total and helper index come from the member count,
 * the floor panel total from its width and height, and the help area list from the normal area
 * start. The properties that return arrays build a new array on each read, while OncedayAreaIDs is
 * one field built once and shared by every reader.
 */
using System;

namespace Game
{
	/// <summary>
	/// Being static, the class has no instances, and every member is reached as Defines.Name.
	/// </summary>
	public static class Defines
	{
        /// <summary>
        /// Slot 0 holds InvalidID, which is 0, so the seven area IDs 1660001 to 1660007 sit at
        /// indexes 1 to 7. Reading InvalidID during static setup works because that getter returns
        /// a literal and needs no other static field to be ready.
        /// </summary>
        public static uint[] OncedayAreaIDs = new uint[] { InvalidID, 1660001, 1660002, 1660003, 1660004, 1660005, 1660006, 1660007 };

        /// <summary>
        /// Both names are returned as fixed strings, so any comparison with them must match the
        /// exact text and case.
        /// </summary>
        public static string PlatformNameiOS { get { return "iOS"; } }
        public static string PlatformNameAndroid { get { return "Android"; } }

        // ノーマルとハードで拡張していく場合はここを変更
        public static int NutrientTypeMax			{ get { return 3; } }
		public static int SoulChefTypeMax			{ get { return 3; } }

		// 持ち物のMAX数
		public static int HoldingMyCharaMax			{ get { return 999; } }
		public static int HoldingMyEquipmentMax		{ get { return 999; } }
		/// <summary>
		/// Ingredients and cookware each have two limits, a Max and a NumMax, with different values
		/// (300 and 999, 50 and 99), so a caller must pick the one that matches what it counts.
		/// </summary>
		public static int HoldingMyIngredientMax	{ get { return 300; } }
		public static int HoldingMyIngredientNumMax { get { return 999; } }
		public static int HoldingMyCookwareMax		{ get { return 50; } }
		public static int HoldingMyCookwareNumMax	{ get { return 99; } }
		public static int HoldingFoodMax			{ get { return 999; } }
		/// <summary>
		/// The three reward totals share the cap 99999, the same value as CharacterHPMax and
		/// PartyHPMax.
		/// </summary>
		public static int RewardTotalSoulMax		{ get { return 99999; } }
		public static int RewardTotalKilledMonsterMax { get { return 99999; } }
		public static int RewardTotalGoldMax		{ get { return 99999; } }
		/// <summary>
		/// At 9999999, seven digits, this is the largest cap in the class and still fits easily in
		/// an int.
		/// </summary>
		public static int PremiumpointMax			{ get { return 9999999; } }

        /// <summary>持ち物(素材、料理、装備、調理器具)の種類の数</summary>
		public static int ItemTypeMax				{ get { return 4; } }

        /// <summary>パーティに編成できる素材キャラ人数</summary>
		public static int PartyMyCharaNum			{ get { return 5; } }
		/// <summary>パーティに編成できるヘルプキャラ人数</summary>
		public static int PartyHelperCharaNum		{ get { return 1; } }
		/// <summary>パーティキャラ初期値(素材キャラ + ヘルプキャラ)</summary>
		public static int PartyCharaNum				{ get { return PartyMyCharaNum + PartyHelperCharaNum; } }
        /// <summary>パーティセットは一つのプレイヤーデータに対して最大数いくつ持てるか</summary>
		public static int PartyCharacterSetNum		{ get { return 10; } }
        /// <summary>ヘルプキャラは5番目（ゼロ始まり）になる</summary>
		public static int PartyCharacterHelperIndex { get { return PartyMyCharaNum; } }
        /// <summary>パーティHPの最大値</summary>
        public static int PartyHPMax                { get { return 99999; } }

        /// <summary>
        /// Attack and defense cap at 9999, one digit fewer than the 99999 HP caps.
        /// </summary>
        public static int CharacterAttackMax		{ get { return 9999; } }
        public static int CharacterDefenseMax		{ get { return 9999; } }
        public static int CharacterHPMax			{ get { return 99999; } }
		/// <summary>
		/// Two equipment slots and three auto skill slots per character; CharaSkillStockMax below
		/// is also 3 but is a separate value.
		/// </summary>
		public static int CharacterEquipmentSlotNum	{ get { return 2; } }
		public static int CharacterAutoSkillSlotNum	{ get { return 3; } }
		/// <summary>
		/// Two float volume levels, the SE one being twice the voice one.
		/// </summary>
		public static float CharacterVoiceDuckingVolume { get { return 0.2f; } }
		public static float CharacterVoiceDuckingSEVolume { get { return 0.4f; } }

		/// <summary>一つの報酬データに対して所持できるアイテム素材の数</summary>
		public static int RewardIngredientNum		{ get { return 99; } }

		/// <summary>一つの報酬データに対して所持できる装備の数</summary>
		public static int RewardEquipmentNum		{ get { return 99; } }

		/// <summary>一つの報酬データに対して所持できる調理器具の数</summary>
		public static int RewardCookwareNum			{ get { return 99; } }

		/// <summary>ミセロンの欠片の数（100年時計）</summary>
		public static int HouseIngredientNum		{ get { return 150; } }

        /// <summary>一階層中のダンジョンミッションの数</summary>
        public static int DungeonMissionNum         { get { return 3; } }

        /// <summary>一階層中ダンジョン復活の祭壇の数</summary>
        public static int ResarrectionNum         { get { return 3; } }

		/// <summary>一つの変数エリアの中の難度違いのダンジョン数（1 変数エリア : N 難度 のN）</summary>
		/// @attention	現在のところエリアが増えても難度違いの許容数は上限がひとつ
		public static int AreaDungeonNum			{ get { return 1; } }
		/// <summary>ゲーム全体で選択できるエリアの数（マスターから把握）</summary>
		public static int AreaNum					{ get { return 13; } }
		/// <summary>gameUserのダンジョン数を確保するための配列の長さ</summary>
		public static int AreaNumGameMax			{ get { return 130; } }
		/// <summary>ゲーム全体で選択できるダンジョンの数（マスターから把握）</summary>
		public static int DungeonNum				{ get { return 16; } }
		/// <summary>gameUserのダンジョン数を確保するための配列の長さ</summary>
		public static int DungeonNumGameMax			{ get { return 750; } }

		/// <summary>各フロアはFloorPanel空間で構成される。その空間のX方向の最大数</summary>
		public static int DungeonFloorPanelNumX		{ get { return 5; } }
		/// <summary>各フロアはFloorPanel空間で構成される。その空間のY方向の最大数</summary>
		public static int DungeonFloorPanelNumY		{ get { return 6; } }
		/// <summary>各フロアはFloorPanel空間で構成される。その空間の最大数</summary>
		public static int DungeonFloorPanelNum		{ get { return DungeonFloorPanelNumX * DungeonFloorPanelNumY; } }

		/// <summary>ダンジョン生成テーブルからダンジョンを生成する際の配置可能モンスター数最大値</summary>
		public static int DungeonFloorMonsterMax	{ get { return 30; } }
		/// <summary>ダンジョン生成テーブルからダンジョンを生成する際の配置可能アイテム数最大値</summary>
		public static int DungeonFloorItemMax		{ get { return 30; } }
		/// <summary>ダンジョン生成テーブルからダンジョンを生成する際の配置可能素材数最大値</summary>
		public static int DungeonFloorIngredientMax	{ get { return 30; } }
		/// <summary>ダンジョン生成テーブルからダンジョンを生成する際の配置可能器具数最大値</summary>
		public static int DungeonFloorCookwareMax	{ get { return 30; } }
		/// <summary>ダンジョン生成テーブルからダンジョンを生成する際の配置可能所持金数最大値</summary>
		public static int DungeonFloorGoldMax		{ get { return 30; } }
		/// <summary>ダンジョン生成テーブルからダンジョンを生成する際の配置可能装備数最大値</summary>
		public static int DungeonFloorEquipmentMax	{ get { return 30; } }
		/// <summary>
		/// The corpse and moving-object limits reuse the 30 that every other floor placement cap
		/// above uses.
		/// </summary>
		public static int DungeonFloorCorpseMax     { get { return 30; } }
		public static int DungeonFloorMoveObjectMax { get { return 30; } }

		/// <summary>戦闘メッセージの表示数</summary>
		public static int SituationMessageMax { get { return 200; } }
		/// <summary>戦闘メッセージログのバックアップ数（この数まで保存できる）</summary>
		public static int SituationMessageBackupMax { get { return 50; } }


		/// <summary>指定モンスターの登場、ボス戦時のカットイン演出（登場シーン等）表示数最大値</summary>
		public static int ShownCutInMonsterIDMax	{ get { return 20; } }

		/// <summary>キャラの持つスキル（気力ゲージ溜まると発動）の数（ゲーム全体の共通値と考える）</summary>
        public static int CharaSkillStockMax		{ get { return 3; } }

		/// <summary>所持ソウルを上限放置保持する時間um固定上限</summary>
		public static int KeepSoulMax				{ get { return 9999; } }

		/// <summary>ソウルブーストを現保持ソウル1に対して求める個数</summary>
		public static int SoulBoostNecessarySoulNum	{ get { return 10; } }

		/// <summary>ソウルブーストを一つの現在ソウルに対して回す回数</summary>
		public static int SoulBoostCountMax			{ get { return 999; } }

		/// <summary>
		/// ComboBonusDefaultMax, 30, is half of ComboRankMax, 60.
		/// </summary>
		public static int ComboRankMax				{ get { return 60; } }
		public static int ComboBonusDefaultMax		{ get { return 30; } }

		public static int MonsterDropIngeredientNum	{ get { return 3; } }

		public static int BuffSlotNum				{ get { return 5; } }
		public static int DebuffSlotNum				{ get { return 5; } }


		/// <summary>
		/// RecordIngredientNumMax and RecordCookwareNumMax equal the holding caps
		/// HoldingMyIngredientMax (300) and HoldingMyCookwareMax (50), while the character record
		/// cap of 1000 is above the holding cap of 999.
		/// </summary>
		public static int RecordCharacterNumMax		{ get { return 1000; } }
		public static int RecordFoodNumMax			{ get { return 250; } }
		public static int RecordIngredientNumMax	{ get { return 300; } }
		public static int RecordEquipmentNumMax		{ get { return 100; } }
		public static int RecordCookwareNumMax		{ get { return 50; } }
		public static int RecordMonsterNumMax		{ get { return 200; } }


		public static int SortOrderNumMax			{ get { return 10; } }

		/// <summary>
		/// PresentNumMax counts presents, up to 99, while PresentStockDaysMax below counts days.
		/// </summary>
		public static int PresentNumMax				{ get { return 99; } }

		/// <summary>プレゼントの保管可能数（個数ではなく日にち）</summary>
		public static int PresentStockDaysMax		{ get { return 30; } }

		public static int SolcheChangePrice			{ get { return 3000; } }

        #region AreaAndDungeonID

        /// <summary>
        /// Hard area IDs start 10000 above the normal ones, and AreaIDAskReview is the normal start
        /// plus 1, the ID right after it.
        /// </summary>
        public static uint AreaIDNormalAreaStart{ get { return 1600001; } }
        public static uint AreaIDHardAreaStart  { get { return 1610001; } }
        public static uint AreaIDCharange       { get { return 1699999; } }
        public static uint AreaIDAskReview      { get { return 1600002; } }
        public static uint DungeonIDFirstTutorial { get { return 1700000; } }
        public static uint DungeonIDChallengeDungeon1 { get { return 1799999; } }

        #endregion

        #region Gacha

        /// <summary>
        /// Each event ID here is paired with the banner ID on the next line; the two are separate
        /// literals, so changing one does not change the other.
        /// </summary>
        public static uint EventIDGemRewardVer107 { get { return 3480001; } }
        public static uint BannerIDGemRewardVer107 { get { return 6900002; } }

        public static uint EventIDChallengeDungeonReward { get { return 3480002; } }
        public static uint BannerIDChallengeDungeonReward { get { return 6900005; } }

        public static uint EventIDCollaboVer113Chara1   { get { return 3490001; } }
        public static uint EventIDCollaboVer113Chara2   { get { return 3490002; } }

        public static uint GachaIDTutorial { get { return 3390001; } }

        #endregion

		/// <summary>
		/// This count is a uint while the counts around it are int, so arithmetic that mixes them
		/// needs a cast.
		/// </summary>
		public static uint SolcheRequestNum	   	{ get { return 3; } }
		/// <summary>
		/// Each read builds a new TimeSpan of 6 hours, 0 minutes and 0 seconds.
		/// </summary>
		public static TimeSpan EscapeRingRecastTime	{ get { return new TimeSpan(6, 0, 0); } }

		public static int PlayerNameLengthMax		{ get { return 8; } }
		public static int PartySetNameLengthMax		{ get { return 10; } }

		/// <summary>
		/// Two ages, 16 and then 20; whether a border age itself falls inside a band is decided
		/// where the values are compared.
		/// </summary>
		public static int AgeBorderKidsSupport		{ get { return 16; } }
		public static int AgeBorderNoLimit			{ get { return 20; } }


        #region FreeGoodsID

        /// <summary>
        /// Goods IDs for the gem and the two ticket kinds; the ticket IDs are consecutive, 4400006
        /// and 4400007.
        /// </summary>
        public static uint GoodsIDGem					{ get { return 4400000; } }
        public static uint GoodsIDPremiumGachaTicket	{ get { return 4400006; } }
        public static uint GoodsIDStarGachaTicket		{ get { return 4400007; } }

        #endregion

        public static uint FirstCharaNum
        {
            get { return 4; }
        }

        #region Review

        // レビュー依頼表示できる最大数
        public static int RevisibleReviewWindowCount
        {
            get { return 10; }
        }

        #endregion

        #region Relation

        public static int FollowerRecordMax
        {
            get { return 100; }
        }

        public static int GruopMemberMax
        {
            get { return 10; }
        }

        /// <summary>
        /// InvalidID is 0, a value that none of the real IDs in this class use; it also fills slot
        /// 0 of OncedayAreaIDs.
        /// </summary>
        public static uint InvalidID
        {
            get { return 0; }
        }

        #endregion

        #region FoodInfo

        /// <summary>料理の道具(カトラリー)</summary>
        public static class FoodCookConstant
        {
            /// <summary>カトラリー枠の並び</summary>
            public enum EquipType
            {
                /// <summary>
                /// Knife, Fork and Spoon take 0, 1 and 2, so Max is 3, the slot count, which can
                /// serve as an array length.
                /// </summary>
                Knife = 0,
                Fork,
                Spoon,
                Max,
            }
        }

        #endregion

        #region DungeonPlay

        /// <summary>ダメージの原因</summary>
        public enum DamageType
        {
            /// <summary>
            /// None is 0 here and in the next two enums, so a field of these types left at its
            /// default reads as None.
            /// </summary>
            None = 0,
            NormalAttack,
            Skill,
            Item,
            Buff,
        }

        /// <summary>ダメージ数値の色</summary>
        public enum DamageColorType
        {
            None = 0,
            Normal,
            Poison,
        }

        /// <summary>マスにあるフロアオブジェクトの種類</summary>
        public enum FloorObjectManagerType
        {
            None = 0,
            Monster,
            Stairs,
            ReturnCircle,
        }

        /// <summary>ダンジョンのウィンドウ(ウィンドウマネージャーの番号)</summary>
        public enum WindowType
        {
            Common = 0,
            UseItem,
            PlayerInfo,
            SoulBoost,
            ReturnCircle,
            PlaySkill,
            FloorChange,
            MonumentInfo,
            MonsterInfo,
            CutInSettingHelp,
            CharacterInfo,
            /// <summary>
            /// Max comes after eleven windows, Common through CharacterInfo at 0 to 10, so it
            /// equals 11, the window count.
            /// </summary>
            Max,
        }

        /// <summary>ダンジョンの吹き出し(吹き出しマネージャーの番号)</summary>
        public enum BalloonType
        {
            ItemInfo = 0,
            IngredientInfo,
            EquipmentInfo,
            CookwareInfo,
            BuffInfo,
            /// <summary>
            /// Max equals 5, the number of balloon kinds listed before it.
            /// </summary>
            Max,
        }

        /// <summary>
        /// Where the party HP gauge and the kept item sit, in the effect layer's local space; the
        /// effects aimed at them start there.
        /// </summary>
        public static UnityEngine.Vector3 playerHPPosition	{ get { return UnityEngine.Vector3.zero; } }
        /// <summary>
        /// Equal to playerHPPosition, since both are Vector3.zero, so effects aimed at either one
        /// start at the layer's origin; Vector3 is a struct, so each read is a copy.
        /// </summary>
        public static UnityEngine.Vector3 keepItemPosition	{ get { return UnityEngine.Vector3.zero; } }

        /// <summary>弱点10倍の表示をするモンスター(なし)</summary>
        public static uint[] week10ShowMonsterIDs			{ get { return new uint[] { }; } }

        /// <summary>新しい設定のヘルプを出すエリア(最初のエリアを開いた後)</summary>
        public static uint[] newSettingHelpAreaIDs			{ get { return new uint[] { AreaIDNormalAreaStart }; } }

        #endregion
    }
}
