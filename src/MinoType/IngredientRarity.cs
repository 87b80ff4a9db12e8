namespace MinoType {
	/// <summary>
	/// 食材のレアリティ
	/// </summary>
	public enum IngredientRarity {
		Rare1 = 0,		// レア１.
		Rare2,			// レア２.
		Rare3,			// レア３.
		Rare4,			// レア４.
		Rare5,			// レア５.
		Rare6,			// レア６.
		Rare7,			// レア７.
		Rare8,			// レア８.
		Rare9,			// レア９.
		Rare10,			// レア１０.
		Rare11,			// レア１１.
		Rare12,			// レア１２.
		Rare13,			// レア１３.
		/// <summary>
		/// Rare99 takes the next position, 13, not 99; its name does not give its value.
		/// </summary>
		Rare99,			// レア９９.
		/// <summary>
		/// Max is 14, the count of rarity members.
		/// </summary>
		Max,			// MAX.
	}
}
