namespace Game
{
	/// <summary>
	/// Constants shared by the windows, passed as flags to ProgramText.GetText.
	/// </summary>
	public static class GameGlobalConst
	{
		public const bool FALSE = false;
	}
}
