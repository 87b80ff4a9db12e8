/*
 * Reward kinds Big 0, Small 1 and Fixed 2, so Max is 3.
 */
namespace MinoType
{
	public enum SolcheRequestRewardType
	{
		Big,
		Small,
		Fixed,
		Max
	}
}
