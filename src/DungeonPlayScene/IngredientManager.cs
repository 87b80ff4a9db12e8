/*
 * Pool-and-grid manager for Ingredient that subscribes one tap handler on every pooled and every
 * placed ingredient; each call adds another subscription.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class IngredientManager : FloorObjectManager<Ingredient>
	{
		#region Public Method
		public void AddTapedEvent( Ingredient.TapEventHandler Taped ) {

			foreach( Ingredient ingredient in GetUnused() ) {
				ingredient.Taped += Taped;
			}

			foreach( Ingredient[] line in _floorObjects ) {
				foreach( Ingredient ingredient in line ) {
					if ( ingredient != null ) {
						ingredient.Taped += Taped;
					}
				}
			}
		}
		#endregion
	}
}
