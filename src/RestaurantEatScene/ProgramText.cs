/*
 * Single text key at value 0, so Max is 1.
 */
namespace RestaurantEatScene
{
	public enum ProgramText
	{
		Txt29506,
		Max
	}
}
