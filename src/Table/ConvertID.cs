using MinoType;

namespace Table
{
	/// <summary>
	/// Packed master IDs: code * 100000 + number, where the code of each ID kind is fixed below
	/// (e.g. AreaID 16, so 1660001 is "ARA60001"). The text form is the three-letter head of the
	/// kind followed by the five-digit number. Game.Defines.InvalidID (0) is no ID of any kind.
	/// </summary>
	public static class ConvertID
	{
		private const uint idTypeUnit = 100000;

		/// <summary>
		/// ID heads in the order of MinoType.IDType.
		/// </summary>
		private static readonly string[] _heads = new string[]
		{
			"CHR",	// CharaID
			"UCH",	// UniqueCharaID
			"CSK",	// CharaSkillID
			"CSP",	// CharaSkillPartsID
			"CAS",	// CharaAutoSkillID
			"PBF",	// PartyBuffID
			"PDB",	// PartyDebuffID
			"PBP",	// PartyBuffPartsID
			"MON",	// MonsterID
			"MSK",	// MonsterSkillID
			"MSP",	// MonsterSkillPartsID
			"MAS",	// MonsterAutoSkillID
			"MBF",	// MonsterBuffID
			"MDB",	// MonsterDebuffID
			"MBP",	// MonsterBuffPartsID
			"ARA",	// AreaID
			"DNG",	// DungeonID
			"HRC",	// HierarchyID
			"FLR",	// FloorID
			"MSN",	// MissionID
			"FBP",	// FixedBlockPlaceID
			"EQP",	// EquipmentID
			"EQF",	// EquipmentForceID
			"FOD",	// FoodID
			"ING",	// IngredientID
			"CKW",	// CookwareID
			"ITM",	// ItemID
			"LGB",	// LoginBonusID
			"GCH",	// GachaID
			"EVT",	// EventID
			"RWD",	// RewardID
			"DSH",	// DishID
			"CTL",	// CutleryID
			"RBP",	// RestaurantBackGroudPartsID
			"CSC",	// CharaSkillCategoryID
			"GDS",	// GoodsID
			"DPR",	// DungeonParameterID
			"GAR",	// GroupAchievementRewardID
			"LKB",	// LuckyBonusID
			"GEG",	// GemExchangeGoodsID
			"EVC",	// EventCounterID
			"GSR",	// GroupSteadyRankingRewardID
			"MSS",	// MonsterSpecialshapeID
			"CGR",	// CharaGraphicID
			"CNT",	// CounterID
			"SRQ",	// SolcheRequestID
			"SRR",	// SolcheRequestRewardID
			"ERS",	// EventReachScoreID
			"ECS",	// EventCompetitionScoreID
			"GES",	// GemExchangeGoodsSaleID
			"MST",	// MainSceneScrollTextID
			"TIP",	// TipsID
			"SCB",	// SpecialComboBonusID
			"STB",	// SpecialTacticalBonusID
			"SFB",	// SpecialFloorCompleteBonusID
			"PPM",	// PremiumPointMonthlyPrizeID
			"PPD",	// PremiumPointDailyPrizeID
			"CHP",	// ChargeProductID
			"BNR",	// BannerID
			"HLP",	// HelpID
			"BNG",	// BannerGraphicID
			"PNL",	// PanelID
			"CCT",	// CharaCategoryID
			"PPW",	// PremiumPointWeeklyPrizeID
			"PPS",	// PremiumPointStandingPrizeID
		};

		/// <summary>
		/// ID codes (the digits above the five-digit number) in the order of MinoType.IDType.
		/// </summary>
		private static readonly uint[] _codes = new uint[]
		{
			1,	// CharaID
			2,	// UniqueCharaID
			3,	// CharaSkillID
			4,	// CharaSkillPartsID
			5,	// CharaAutoSkillID
			6,	// PartyBuffID
			7,	// PartyDebuffID
			8,	// PartyBuffPartsID
			9,	// MonsterID
			10,	// MonsterSkillID
			11,	// MonsterSkillPartsID
			12,	// MonsterAutoSkillID
			13,	// MonsterBuffID
			14,	// MonsterDebuffID
			15,	// MonsterBuffPartsID
			16,	// AreaID
			17,	// DungeonID
			18,	// HierarchyID
			19,	// FloorID
			20,	// MissionID
			21,	// FixedBlockPlaceID
			22,	// EquipmentID
			23,	// EquipmentForceID
			26,	// FoodID
			27,	// IngredientID
			28,	// CookwareID
			29,	// ItemID
			30,	// LoginBonusID
			33,	// GachaID
			34,	// EventID
			35,	// RewardID
			36,	// DishID
			41,	// CutleryID
			42,	// RestaurantBackGroudPartsID
			43,	// CharaSkillCategoryID
			44,	// GoodsID
			45,	// DungeonParameterID
			46,	// GroupAchievementRewardID
			47,	// LuckyBonusID
			48,	// GemExchangeGoodsID
			49,	// EventCounterID
			50,	// GroupSteadyRankingRewardID
			51,	// MonsterSpecialshapeID
			52,	// CharaGraphicID
			53,	// CounterID
			54,	// SolcheRequestID
			55,	// SolcheRequestRewardID
			56,	// EventReachScoreID
			57,	// EventCompetitionScoreID
			58,	// GemExchangeGoodsSaleID
			59,	// MainSceneScrollTextID
			60,	// TipsID
			61,	// SpecialComboBonusID
			62,	// SpecialTacticalBonusID
			63,	// SpecialFloorCompleteBonusID
			64,	// PremiumPointMonthlyPrizeID
			65,	// PremiumPointDailyPrizeID
			68,	// ChargeProductID
			69,	// BannerID
			70,	// HelpID
			71,	// BannerGraphicID
			72,	// PanelID
			73,	// CharaCategoryID
			74,	// PremiumPointWeeklyPrizeID
			75,	// PremiumPointStandingPrizeID
		};

		public static bool IsValid( uint id )
		{
			return System.Array.IndexOf( _codes, id / idTypeUnit ) >= 0;
		}

		/// <summary>
		/// IDType.Max for an ID of no known kind.
		/// </summary>
		public static IDType GetIDType( uint id )
		{
			int index = System.Array.IndexOf( _codes, id / idTypeUnit );
			if( index < 0 )
			{
				return IDType.Max;
			}
			return (IDType)index;
		}

		public static bool IsIDType( uint id, IDType idType )
		{
			return GetIDType( id ) == idType;
		}

		public static string ToString( uint id )
		{
			IDType idType = GetIDType( id );
			if( idType == IDType.Max )
			{
				return string.Empty;
			}
			return _heads[(int)idType] + ( id % idTypeUnit ).ToString( "D5" );
		}

		/// <summary>
		/// "ARA60001" gives 1660001; a text of no known head gives Game.Defines.InvalidID.
		/// </summary>
		public static uint ToValue( string id )
		{
			for( int i = 0; i < _heads.Length; i++ )
			{
				if( id.StartsWith( _heads[i] ) )
				{
					return _codes[i] * idTypeUnit + uint.Parse( id.Substring( _heads[i].Length ) );
				}
			}
			Evlalin.Debug.LogFormat( "<color=red>[Table.ConvertID] ERROR! Unknown ID. -> {0}</color>", new object[]{ id } );
			return Game.Defines.InvalidID;
		}
	}
}
