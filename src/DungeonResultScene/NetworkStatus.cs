namespace DungeonResultScene
{
	/// <summary>
	/// 通信の状態
	/// </summary>
	internal enum NetworkStatus
	{
		/// <summary>
		/// Wait is 0, so a zeroed field starts in the waiting state.
		/// </summary>
		Wait = 0,
		Helper,
		/// <summary>
		/// Implicit value 2; Helper is 1.
		/// </summary>
		End,
	}
}
