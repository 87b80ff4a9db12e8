/*
 * View kinds Around 0 and Top 1, so Max is 2.
 */
namespace RankingTopScene
{
	public enum ViewEventType
	{
		Around,
		Top,
		Max
	}
}
