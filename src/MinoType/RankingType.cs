/*
 * Only AllUser exists, at value 0, so Max is 1.
 */
namespace MinoType
{
	public enum RankingType
	{
		AllUser,
		Max
	}
}
