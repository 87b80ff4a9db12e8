namespace MinoType
{
	/// <summary>
	/// Fifteen members, All = 0 to FeverMonster = 14, so Max = 15.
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
		Max
	}
}
