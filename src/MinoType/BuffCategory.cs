namespace MinoType {
	/// <summary>
	/// バフのカテゴリー
	/// </summary>
	public enum BuffCategory {
		/// <summary>
		/// Max is 3, the count of buff categories.
		/// </summary>
		Damage = 0,		// ダメージ系
		Recovery,		// 回復系
		Etc,			// その他
		Max,			// MAX
	}
}
