/*
 * Single text key at value 0, so Max is 1.
 */
namespace RestaurantShareScene
{
	public enum ProgramText
	{
		Txt25002,
		Max
	}
}
