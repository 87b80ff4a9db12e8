/*
 * One text key at value 0, so Max is 1.
 */
namespace Window_RestaurantEat_Share_Overwrite
{
	public enum ProgramText
	{
		Txt29527,
		Max
	}
}
