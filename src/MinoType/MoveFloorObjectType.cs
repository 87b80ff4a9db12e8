namespace MinoType
{
	/// <summary>
	/// フロア移動FloorObject種類
	/// </summary>
	public enum MoveFloorObjectType
	{
		Stair = 0,		// 階段
		ReternCircle,	// 帰還魔方陣
		/// <summary>
		/// Max is 2; Stair is 0 and ReternCircle is 1.
		/// </summary>
		Max,

		NotFind = Max,	// 使っていない枠
	}
}
