namespace MinoType
{
	/// <summary>
	/// Empower = 0 and ShorteningCharge = 1, so Max = 2.
	/// </summary>
	public enum SkillGrowthType
	{
		Empower,
		ShorteningCharge,
		Max
	}
}
