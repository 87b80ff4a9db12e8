/*
 * Six keys by position, not name digits: Txt07270 is 4; Max is 6.
 */
namespace Window_Buy_Goods
{
	public enum ProgramText
	{
		Txt07218,
		Txt07219,
		Txt07220,
		Txt07221,
		Txt07270,
		Txt07222,
		Max
	}
}
