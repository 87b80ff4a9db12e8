namespace MinoType {
	/// <summary>
	/// 料理のカテゴリー
	/// </summary>
	public enum FoodCategory {
		Normal = 0,		// 通常
		LimitBreak,		// 限界突破
		Event,			// イベント
		ExchangePremiumPoint,   // プレミアムポイント交換
		ChallengeDungeon2,      // ボルーシュ強敵ダンジョン２
		/// <summary>
		/// Max is 5, the count of food categories.
		/// </summary>
		Max,			// MAX.
	}
}
