namespace DungeonResultScene
{
	/// <summary>
	/// ミッションの状態
	/// </summary>
	internal enum MissionStatus
	{
		/// <summary>
		/// None is 0, so a zeroed field reads as no mission state.
		/// </summary>
		None = 0,
		Already,
		/// <summary>
		/// Implicit value 2; Already is 1.
		/// </summary>
		New,
	}
}
