namespace Game
{
	/// <summary>
	/// 性別
	/// </summary>
	public enum SexType
	{
		/// <summary>
		/// Male is 0, so an unset field reads as Male.
		/// </summary>
		Male = 0,
		Female,
	}
}
