/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_RestaurantShareEat
{
	public enum ProgramText
	{
		Txt25019,
		Max
	}
}
