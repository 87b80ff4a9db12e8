namespace MinoType {
	/// <summary>
	/// テーブルから検索時のID種類
	/// </summary>
	public enum IDType {
		/// <summary>
		/// IDs take their position as value, with CharaID as 0; inserting a member shifts every
		/// later ID kind.
		/// </summary>
		CharaID = 0,						// キャラクターID
		UniqueCharaID,						// ユニークキャラクターID
		CharaSkillID,						// キャラクタースキルID
		CharaSkillPartsID,					// キャラクタースキルパーツID
		CharaAutoSkillID,					// キャラクター自動スキルID
		PartyBuffID,						// パーティバフID
		PartyDebuffID,						// パーティデバフID
		PartyBuffPartsID,					// パーティバフパーツID
		MonsterID,							// モンスターID
		MonsterSkillID,						// モンスタースキルID
		MonsterSkillPartsID,				// モンスタースキルパーツID
		MonsterAutoSkillID,					// モンスター自動スキルID
		MonsterBuffID,						// モンスターバフID
		MonsterDebuffID,					// モンスターデバフID
		MonsterBuffPartsID,					// モンスターバフパーツID
		AreaID,								// エリアID
		DungeonID,							// ダンジョンID
		HierarchyID,						// 階層ID
		FloorID,							// フロアID
		MissionID,							// ミッションID
		FixedBlockPlaceID,					// 固定ブロック配置ID
		EquipmentID,						// 装備ID
		EquipmentForceID,					// 装備強化ID
		FoodID,								// 料理ID
		IngredientID,						// 食材ID
		CookwareID,							// 調理器具ID
		ItemID,								// アイテムID
		LoginBonusID,						// ログインボーナスID
		GachaID,							// ガチャID
		EventID,							// イベントID
		RewardID,							// 報酬ID
		DishID,								// ディッシュID
		CutleryID,							// カトラリーID
		RestaurantBackGroudPartsID,			// レストラン背景パーツID
		CharaSkillCategoryID,				// キャラクタースキルカテゴリID
		/// <summary>
		/// GoodsID is 35 by position.
		/// </summary>
		GoodsID,							// グッズ
		DungeonParameterID,					// ダンジョンパラメーターID
		GroupAchievementRewardID,			// グループ達成報酬ID
		LuckyBonusID,						// ラッキーボーナス
		GemExchangeGoodsID,					// ソーシャルポイント交換所
		EventCounterID,						// イベントエリアカウンター
		GroupSteadyRankingRewardID,			// 順位固定報酬ID
		MonsterSpecialshapeID,				// モンスター特殊形態ID
		CharaGraphicID,						// キャラクターのグラフィックID
		CounterID,							// カウンターID
		SolcheRequestID,					// ソルシェの依頼ID
		SolcheRequestRewardID,				// ソルシェの依頼報酬ID
		EventReachScoreID,					// 到達スコア報酬ID
		EventCompetitionScoreID,			// 競争スコア報酬ID
		GemExchangeGoodsSaleID,				// ソーシャルポイント交換所（販売用）
		MainSceneScrollTextID,				// メインシーンのスクロールテキスト
		TipsID,								// Tips
		SpecialComboBonusID,				// スペシャルコンボボーナスID
		SpecialTacticalBonusID,				// スペシャル戦術ボーナスID
		SpecialFloorCompleteBonusID,		// スペシャルフロアコンプリートボーナスID
		PremiumPointMonthlyPrizeID,			// プレミアムポイント交換報酬月間用ID
		PremiumPointDailyPrizeID,			// プレミアムポイント交換報酬日間用ID
		ChargeProductID,					// チャージ課金商品ID
		BannerID,							// バナーID
		HelpID,								// ヘルプID
		BannerGraphicID,					// バナー画像ID
		PanelID,							// パネル情報ID
		CharaCategoryID,					// キャラカテゴリーID
		PremiumPointWeeklyPrizeID,			// プレミアムポイント交換報酬週間用ID
		PremiumPointStandingPrizeID,		// プレミアムポイント交換報酬定常用ID
		/// <summary>
		/// Max is 64, the number of ID kinds above it.
		/// </summary>
		Max,

		Character = CharaID,				// キャラクター(CharaIDの別名)
		Null = Max,							// 種類なし
	}
}
