namespace MinoType {
	/// <summary>
	/// 食材の品質
	/// </summary>
	public enum IngredientGrade {
		Normal = 0,		// 普通
		Permit,			// 素材級
		Quality1,		// 特級
		Quality2,		// 最高級
		Quality3,		// 超最高級
		Quality4,		// 伝説級
		Quality5,		// 最果ての宝玉
		/// <summary>
		/// Max is 7; Permit is 1, so Quality1 is 2.
		/// </summary>
		Max,			// MAX.
	}
}
