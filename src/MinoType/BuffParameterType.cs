namespace MinoType {
	/// <summary>
	/// バフパラメータの種類.
	/// </summary>
	public enum BuffParameterType {
		/// <summary>
		/// Max is 3, the count of parameter kinds.
		/// </summary>
		Count = 0,		// 回数.
		VaryPower,		// 威力可変エフェクト.
		EnemyHideTreasure,	// 敵不可視宝.
		Max,			// MAX.
	}
}
