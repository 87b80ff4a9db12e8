/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_RestaurantEat_AutoSkill_Learning
{
	public enum ProgramText
	{
		Txt29517,
		Max
	}
}
