/*
 * Three text keys valued 0 to 2 by position; Max is 3.
 */
namespace RestaurantChefSelectScene
{
	public enum ProgramText
	{
		Txt23005,
		Txt23008,
		Txt23009,
		Max
	}
}
