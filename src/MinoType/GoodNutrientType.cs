namespace MinoType {
	//! いいとこどり種類
	public enum GoodNutrientType {
		Meat = 0,		// 肉食ベース.
		Fish,			// 魚介ベース.
		Vegeta,			// ベジータベース.
		Balance,		// 配分ベース.
		/// <summary>
		/// Max is 4; Balance is 3.
		/// </summary>
		Max,			// MAX.

		Release = Max,	// 限界突破(いいとこどりなし、Maxの位置に並ぶ)
	}
}
