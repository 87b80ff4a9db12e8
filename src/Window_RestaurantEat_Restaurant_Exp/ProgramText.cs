/*
 * Single text key at value 0, so Max is 1.
 */
namespace Window_RestaurantEat_Restaurant_Exp
{
	public enum ProgramText
	{
		Txt29533,
		Max
	}
}
