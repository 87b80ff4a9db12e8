/*
 * Seven text keys valued 0 to 6 by position; Max is 7.
 */
namespace RestaurantCookScene
{
	public enum ProgramText
	{
		Txt29002,
		Txt29007,
		Txt29008,
		Txt29009,
		Txt29010,
		Txt29011,
		Txt29016,
		Max
	}
}
