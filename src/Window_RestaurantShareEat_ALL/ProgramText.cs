/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_RestaurantShareEat_ALL
{
	public enum ProgramText
	{
		Txt25029,
		Max
	}
}
