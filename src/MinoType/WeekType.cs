namespace MinoType
{
	/// <summary>
	/// Sunday starts at 1, so Saturday is 7 and Max is 8.
	/// </summary>
	public enum WeekType
	{
		Sunday = 1,
		Manday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Max
	}
}
