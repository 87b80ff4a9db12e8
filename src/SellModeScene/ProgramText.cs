/*
 * Five text keys valued 0 to 4 by position; Max is 5.
 */
namespace SellModeScene
{
	public enum ProgramText
	{
		Txt03402,
		Txt03403,
		Txt03407,
		Txt03413,
		Txt03415,
		Max
	}
}
