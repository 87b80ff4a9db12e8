/*
 * Eight text keys valued 0 to 7 by position; Max is 8.
 */
namespace TitleScene
{
	public enum ProgramText
	{
		Txt01002,
		Txt01008,
		Txt01014,
		Txt01072,
		Txt01073,
		Txt01201,
		Txt01202,
		Txt01216,
		Max
	}
}
