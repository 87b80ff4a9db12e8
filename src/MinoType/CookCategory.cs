namespace MinoType {
	/// <summary>
	/// 調理区分
	/// </summary>
	public enum CookCategory {
		/// <summary>
		/// -1 lies outside the 0-based range, so it can mark "no category" without clashing with an
		/// index.
		/// </summary>
		None = -1,		// -1:区分無し
		Bake = 0,		// 焼く
		Simmer,			// 煮る
		Setout,			// 盛り付け
		Fry,			// 炒める
		Boil,			// 茹でる
		Mix,			// 掻き混ぜる
		/// <summary>
		/// Max is 6, the count of real categories; None is not counted.
		/// </summary>
		Max,			// MAX
	}
}
