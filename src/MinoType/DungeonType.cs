namespace MinoType
{
	/// <summary>
	/// ダンジョンの種類
	/// </summary>
	public enum DungeonType
	{
		Standard = 0,			// 標準ダンジョン.
		Trial,					// 試練ダンジョン.
		OnceDay,                // 毎日ダンジョン.
		/// <summary>
		/// Max is 3, the count of dungeon types.
		/// </summary>
		Max,					// MAX
	}
}
