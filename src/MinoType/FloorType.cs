namespace MinoType {
	/// <summary>
	/// 階層の種類
	/// </summary>
	public enum FloorType
	{
		Normal=0,		// 通常フロア
		MonsterFloor=1,	// モンスターフロア
		GoldenFloor=2,	// 黄金フロア
		SerpentFloor=3,	// 蛇フロア
		/// <summary>
		/// Max is 4; the floor kinds are numbered 0 to 3.
		/// </summary>
		Max,			// MAX
	}
}
