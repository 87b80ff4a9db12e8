/*
 * Pool-and-grid manager for Cookware that adds AddTapedEvent, which subscribes one tap handler on
 * every pooled and every placed cookware; calling it twice subscribes the handler twice.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class CookwareManager : FloorObjectManager<Cookware>
	{
		#region Public Method
		public void AddTapedEvent( Cookware.TapEventHandler Taped ) {

			foreach( Cookware cookware in GetUnused() ) {
				cookware.Taped += Taped;
			}

			foreach( Cookware[] line in _floorObjects ) {
				foreach( Cookware cookware in line ) {
					if ( cookware != null ) {
						cookware.Taped += Taped;
					}
				}
			}
		}
		#endregion
	}
}
