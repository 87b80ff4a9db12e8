/*
 * Ten text keys valued 0 to 9 by position; Max is 10.
 */
namespace RankingTopScene
{
	public enum ProgramText
	{
		Txt40021,
		Txt40022,
		Txt40023,
		Txt40027,
		Txt40036,
		Txt40037,
		Txt40038,
		Txt40039,
		Txt40044,
		Txt40051,
		Max
	}
}
