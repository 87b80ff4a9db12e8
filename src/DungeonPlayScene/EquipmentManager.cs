/*
 * Pool-and-grid manager for Equipment whose AddTapedEvent subscribes one tap handler on every
 * pooled and every placed object; repeated calls stack duplicate subscriptions.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class EquipmentManager : FloorObjectManager<Equipment>
	{
		#region Public Method
		public void AddTapedEvent( Equipment.TapEventHandler Taped ) {

			foreach( Equipment equipment in GetUnused() ) {
				equipment.Taped += Taped;
			}

			foreach( Equipment[] line in _floorObjects ) {
				foreach( Equipment equipment in line ) {
					if ( equipment != null ) {
						equipment.Taped += Taped;
					}
				}
			}
		}
		#endregion
	}
}
