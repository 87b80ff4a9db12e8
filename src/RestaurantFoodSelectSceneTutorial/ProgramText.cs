/*
 * Twelve keys by position, not name digits: Txt51064 is 1; Max 12.
 */
namespace RestaurantFoodSelectSceneTutorial
{
	public enum ProgramText
	{
		Txt51020,
		Txt51064,
		Txt51065,
		Txt51066,
		Txt51067,
		Txt51022,
		Txt51024,
		Txt51026,
		Txt51030,
		Txt51032,
		Txt51034,
		Txt51036,
		Max
	}
}
