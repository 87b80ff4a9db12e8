/*
 * Four text keys valued 0 to 3 by position; Max is 4.
 */
namespace RankingSuffix
{
	public enum ProgramText
	{
		Txt85000,
		Txt85001,
		Txt85002,
		Txt85003,
		Max
	}
}
