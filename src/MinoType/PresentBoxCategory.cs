/*
 * Present box categories, Administration 0 through Reward 6, so Max is 7.
 */
namespace MinoType
{
	public enum PresentBoxCategory
	{
		Administration,
		LoginBonus,
		Event,
		Ranking,
		Helper,
		System,
		Reward,
		Max
	}
}
