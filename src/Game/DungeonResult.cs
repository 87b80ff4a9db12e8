namespace Game
{
	/// <summary>
	/// ダンジョンの結果
	/// </summary>
	public enum DungeonResult
	{
		/// <summary>
		/// Clear is 0; GiveUp is 2 and Escape is 3. This ordering differs from
		/// DungeonResultScene.GameStatus, where Escape is 2.
		/// </summary>
		Clear = 0,
		GameOver,
		GiveUp,
		Escape,
	}
}
