/*
 * Loads every game data table through one static entry point and records that the load finished.
 * LoadAllTable calls Initialize on 62 tables in a fixed sequence and passes the same reload flag
 * to each. Only after the last call returns does it set the static _bInitialize flag.
 * IsLoadAllTable reports that flag, so it tells whether LoadAllTable has completed at least once,
 * not whether any single table holds data. The flag is never set back to false, and each table's
 * own Initialize decides what to do with the reload flag.
 */
namespace Game.Utility
{
	/// <summary>
	/// テーブル管理クラス
	/// </summary>
	public class TableLoad
	{
		/// <summary>
		/// 初期化されているかどうか
		/// </summary>
		private static bool _bInitialize = false;
        	/// <summary>
        	/// テーブル全部ロード
        	/// </summary>
        	/// <param name="reload">再読み込み</param>
        	public static void LoadAllTable(bool reload = false)
        	{
            // reload is forwarded unchanged to every table. A second call with false still reaches
            // each Initialize, and a call with true asks all of them to reload. A new table must
            // get its Initialize call in this list; otherwise IsLoadAllTable returns true while
            // that table has never been initialized here.
            Table.FoodDictionaryTable.Initialize(reload);
            Table.FoodTable.Initialize(reload);
            Table.RewardTable.Initialize(reload);
            Table.EventReachScoreTable.Initialize(reload);
            Table.SteadyRankingRewardTable.Initialize(reload);
            Table.CookwareRarityTable.Initialize(reload);
            Table.CookwareTable.Initialize(reload);
            Table.EquipmentForceTable.Initialize(reload);
            Table.EquipmentTable.Initialize(reload);
            Table.SpecialComboBonusTable.Initialize(reload);
            Table.IngredientTable.Initialize(reload);
            Table.GoodsTable.Initialize(reload);
            Table.FixedBlockPlaceTable.Initialize(reload);
            Table.FixedPartyTable.Initialize(reload);
            Table.EventCompetitionScoreTable.Initialize(reload);
            Table.HierarchyTable.Initialize(reload);
            Table.ChargeProductTable.Initialize(reload);
            Table.LoginBonusTable.Initialize(reload);
            Table.RestaurantBGPartsTable.Initialize(reload);
            Table.RestaurantRankTable.Initialize(reload);
            Table.LuckyBonusTable.Initialize(reload);
            Table.UniqueCharaTable.Initialize(reload);
            // The monster tables run as one adjacent block, as do the party, dungeon and character
            // tables further down. Any reordering keeps every call but changes which tables are
            // initialized before which.
            Table.MonsterSpecialShapeTable.Initialize(reload);
            Table.MonsterDictionaryTable.Initialize(reload);
            Table.MonsterBuffPartsTable.Initialize(reload);
            Table.MonsterBuffTable.Initialize(reload);
            Table.MonsterDebuffTable.Initialize(reload);
            Table.MonsterTable.Initialize(reload);
            Table.MonsterSkillPartsTable.Initialize(reload);
            Table.MonsterSkillTable.Initialize(reload);
            Table.MonsterAutoSkillTable.Initialize(reload);
            Table.MainSceneNoticeBannerTable.Initialize(reload);
            Table.MissionTable.Initialize(reload);
            Table.HelpTable.Initialize(reload);
            Table.FloorTable.Initialize(reload);
            Table.PremiumPointStandingPrizeTable.Initialize(reload);
            Table.BannerTable.Initialize(reload);
            Table.PartyBuffPartsTable.Initialize(reload);
            Table.PartyBuffTable.Initialize(reload);
            Table.PartyDebuffTable.Initialize(reload);
            Table.DungeonParameterTable.Initialize(reload);
            Table.DungeonTable.Initialize(reload);
            Table.SolcheRequestRewardTable.Initialize(reload);
            Table.SolcheRequestTable.Initialize(reload);
            Table.GemExchangeGoodsSaleTable.Initialize(reload);
            Table.GemExchangeGoodsTable.Initialize(reload);
            Table.CharaGrowthTypeExpTable.Initialize(reload);
            Table.CharaDictionaryTable.Initialize(reload);
            Table.CharaTable.Initialize(reload);
            Table.CharaSkillPartsTable.Initialize(reload);
            Table.CharaSkillTable.Initialize(reload);
            Table.CharaSkillCategoryTable.Initialize(reload);
            Table.CharaAutoEquipPrioritizeTable.Initialize(reload);
            Table.CharaAutoSkillTable.Initialize(reload);
            Table.CutleryTable.Initialize(reload);
            Table.CounterTable.Initialize(reload);
            Table.DishTable.Initialize(reload);
            Table.AreaTable.Initialize(reload);
            Table.EventTable.Initialize(reload);
            Table.EventCounterTable.Initialize(reload);
            Table.ItemTable.Initialize(reload);
            // If any Initialize call above throws, the method exits before the flag below is set,
            // so IsLoadAllTable keeps returning whatever it returned before this call.
            Table.TipsTable.Initialize(reload);

            //初期化済にする
            _bInitialize = true;
        }

		/// <summary>
		/// 全部のテーブルがロードされているのかどうか
		/// </summary>
		public static bool IsLoadAllTable()
		{
			//初期化されているかどうか
			return _bInitialize;
		}
	}
}
