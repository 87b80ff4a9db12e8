/*
 * Six text keys valued 0 to 5 by position; Max is 6.
 */
namespace RestaurantFoodSelectScene
{
	public enum ProgramText
	{
		Txt21002,
		Txt21008,
		Txt21009,
		Txt21010,
		Txt21011,
		Txt21012,
		Max
	}
}
