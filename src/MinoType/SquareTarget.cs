namespace MinoType
{
	/// <summary>
	/// Sixteen members, All = 0 to Keeping = 15, so Max = 16.
	/// </summary>
	public enum SquareTarget
	{
		All,
		Monster,
		StairsOrReturnCircle,
		Item,
		Ingredient,
		Gold,
		SameMonster,
		NoMonster,
		CookWare,
		Equipment,
		Stairs,
		ReturnCircle,
		Panel,
		Empty,
		FeverMonster,
		Keeping,
		Max
	}
}
