/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace RestaurantChefFormScene
{
	public enum ProgramText
	{
		Txt23200,
		Txt23206,
		Txt23211,
		Max
	}
}
