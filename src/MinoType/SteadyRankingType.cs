/*
 * Three steady ranking kinds valued 0 to 2, so Max is 3.
 */
namespace MinoType
{
	public enum SteadyRankingType
	{
		ShareFoodRanking,
		ChallengeDungeonRanking,
		AcquiredIngredientRanking,
		Max
	}
}
