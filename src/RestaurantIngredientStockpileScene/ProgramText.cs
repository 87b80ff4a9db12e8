/*
 * Two text keys valued 0 and 1; Max is 2.
 */
namespace RestaurantIngredientStockpileScene
{
	public enum ProgramText
	{
		Txt28006,
		Txt28012,
		Max
	}
}
