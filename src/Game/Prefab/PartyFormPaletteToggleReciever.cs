/*
 * When enabled, asks the linked list to run any default-page setup that it had deferred.
 */
using UnityEngine;


namespace Game.Prefab
{
	public class PartyFormPaletteToggleReciever : MonoBehaviour
	{
		[SerializeField]
		PartyFormPaletteListBase _listBase = null;

		protected virtual void OnEnable()
		{
			if (_listBase != null)
			{
				_listBase.ChangeReservePage();
			}
		}
	}
}
