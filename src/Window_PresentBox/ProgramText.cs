/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace Window_PresentBox
{
	public enum ProgramText
	{
		Txt06001,
		Txt06003,
		Txt06004,
		Max
	}
}
