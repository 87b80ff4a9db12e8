/*
 * Player kinds None 0, You 1, Follow 2, Friend 3; Max is 4.
 */
namespace RankingTopScene
{
	public enum PlayerType
	{
		None,
		You,
		Follow,
		Friend,
		Max
	}
}
