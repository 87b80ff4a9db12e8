/*
 * Pool-and-grid manager for Item that subscribes one tap handler on every pooled and every placed
 * item.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class ItemManager : FloorObjectManager<Item>
	{
		#region Public Method
		public void AddTapedEvent( Item.TapEventHandler Taped ) {

			foreach( Item item in GetUnused() ) {
				item.Taped += Taped;
			}

			foreach( Item[] line in _floorObjects ) {
				foreach( Item item in line ) {
					if ( item != null ) {
						item.Taped += Taped;
					}
				}
			}
		}
		#endregion
	}
}
