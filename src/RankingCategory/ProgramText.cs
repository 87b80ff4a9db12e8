/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace RankingCategory
{
	public enum ProgramText
	{
		Txt84000,
		Txt84001,
		Txt84002,
		Max
	}
}
