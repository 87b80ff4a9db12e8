/*
 * Eleven text keys valued 0 to 10 by position; Max is 11.
 */
namespace RestaurantIngredientSelectScene
{
	public enum ProgramText
	{
		Txt24005,
		Txt24009,
		Txt24010,
		Txt24011,
		Txt24012,
		Txt24016,
		Txt24025,
		Txt24026,
		Txt24027,
		Txt24029,
		Txt24044,
		Max
	}
}
