/*
 * Pool-and-grid manager for Gold that subscribes one tap handler on every pooled and every placed
 * drop.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class GoldManager : FloorObjectManager<Gold>
	{
		#region Public Method
		public void AddTapedEvent( Gold.TapEventHandler Taped ) {

			foreach( Gold gold in GetUnused() ) {
				gold.Taped += Taped;
			}

			foreach( Gold[] line in _floorObjects ) {
				foreach( Gold gold in line ) {
					if ( gold != null ) {
						gold.Taped += Taped;
					}
				}
			}
		}
		#endregion
	}
}
