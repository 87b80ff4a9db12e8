namespace MinoType {
	//!	栄養素
	public enum NutrientType {
		Meat = 0,			// 肉.
		Fish,				// 魚.
		Vegeta,				// 野菜.
		/// <summary>
		/// Max is 3, the count of nutrient types.
		/// </summary>
		Max,				// MAX.
	}
}
