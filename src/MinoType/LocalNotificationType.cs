namespace MinoType {
	// ローカル通知の種類
	public enum LocalNotificationType {
		/// <summary>
		/// Values start at 0 in declaration order.
		/// </summary>
		UnFixedSolche = 0,						// ソルシェからの未確定チャット
		UnStartedDungeon,						// 行く先を決めていない
		PlayingDungeon,							// ダンジョンが終性していない
		UnPlayedGacha,							// ガチャ引き忘れ
		UnFormedParty,							// パーティー編成され忘れ
		UnStartedNewDungeon,					// 新ダンジョン告知
		UnCooked,								// 料理され中のクエストの忘れ物
		UnEatShareFood,							// 共有された料理放置
		UnEntryRanking,							// 終了まで1日切った警告
		/// <summary>
		/// The three Logout members are separate values, 9 to 11.
		/// </summary>
		Logout3Days,							// 未ログイン3日目
		Logout7Days,							// 未ログイン7日目
		Logout14Days,							// 未ログイン14日目
		ChargedEscapeRing,						// 充電された脱出の指輪
		ChargedRestaurantEarnings,				// レストランの売り上げ貯まってるのに回収忘れ
		ChargedRestaurantHarvest,				// レストランの収穫できるのに回収忘れ
		UnAcquiredArea2RewardShort,				// まだ取っていない到達チャレンジ報酬(３日毎)
		/// <summary>
		/// The Short and Long variants of the same reward are distinct values, 15 and 16.
		/// </summary>
		UnAcquiredArea2RewardLong,				// まだ取っていない到達チャレンジ報酬(１０日以上未ログイン)

		/// <summary>
		/// Max is 17, the count of notification types.
		/// </summary>
		Max,
	}
}
