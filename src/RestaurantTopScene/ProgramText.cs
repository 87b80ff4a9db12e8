/*
 * One text key at value 0, so Max is 1.
 */
namespace RestaurantTopScene
{
	public enum ProgramText
	{
		Txt20014,
		Max
	}
}
