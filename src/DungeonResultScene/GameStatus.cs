namespace DungeonResultScene
{
	/// <summary>
	/// ゲーム結果の状態
	/// </summary>
	internal enum GameStatus
	{
		/// <summary>
		/// Explicit 0 anchors the order; GameOver is 1 and Escape is 2.
		/// </summary>
		Clear = 0,
		/// <summary>
		/// Implicit value 1; adding a member above this line renumbers it.
		/// </summary>
		GameOver,
		Escape,
	}
}
