namespace MinoType {
	/// <summary>
	/// イベントタイプ
	/// </summary>
	public enum EventType {
		Dungeon = 0,		// ダンジョン.
		Restaurant,			// レストラン.
		Other,				// 他.
		/// <summary>
		/// Implicit value 3, the count of event types.
		/// </summary>
		Max,				// MAX.
	}
}
