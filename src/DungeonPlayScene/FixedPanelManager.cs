/*
 * Pool-and-grid manager for FixedPanel that subscribes one touch handler on every pooled and every
 * placed panel; repeated calls subscribe it again.
 */
namespace DungeonPlayScene
{
	public class FixedPanelManager : FloorObjectManager<FixedPanel>
	{
		#region Public Method
		public void AddTouchedEvent( FixedPanel.TouchEventHandler Touched ) {

			foreach( FixedPanel panel in GetUnused() ) {
				panel.Touched += Touched;
			}

			foreach( FixedPanel[] line in _floorObjects ) {
				foreach( FixedPanel panel in line ) {
					if ( panel != null ) {
						panel.Touched += Touched;
					}
				}
			}
		}
		#endregion
	}
}
