namespace MinoType {
	/// <summary>
	/// ログインボーナス後光タイプ
	/// </summary>
	public enum LoginBonusHaloType{
		Normal = 0,		// 通常
		Gorgeous,		// きらきら
		UltraGorgeous,	// ゴージャス
		/// <summary>
		/// Max is 3, the count of halo kinds.
		/// </summary>
		Max,			// MAX.
	}
}
