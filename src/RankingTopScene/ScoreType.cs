/*
 * Score kinds ShareFood 0, Dungeon 1, Ingredient 2; Max is 3.
 */
namespace RankingTopScene
{
	public enum ScoreType
	{
		ShareFood,
		Dungeon,
		Ingredient,
		Max
	}
}
