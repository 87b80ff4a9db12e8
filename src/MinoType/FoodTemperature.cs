namespace MinoType {
	/// <summary>
	/// 料理の温度種類
	/// </summary>
	public enum FoodTemperature {
		Hot = 0,	// 熱い
		Ice,		// 冷たい
		/// <summary>
		/// Max is 2; Hot is 0.
		/// </summary>
		Max,		// MAX.
	}
}
