/*
 * Plain pool-and-grid manager for Indication markers, adding nothing to the base.
 */
namespace DungeonPlayScene
{
	public class IndicationManager : FloorObjectManager<Indication>
	{
	}
}
