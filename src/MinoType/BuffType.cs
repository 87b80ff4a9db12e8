namespace MinoType {
	/// <summary>
	/// スキルバフタイプ
	/// </summary>
	public enum BuffType {
		/// <summary>
		/// Always is 0, so an unset buff reads as permanent.
		/// </summary>
		Always = 0,		// 永続
		Interrupt,		// 割り込み
		Max,			// MAX
	}
}
