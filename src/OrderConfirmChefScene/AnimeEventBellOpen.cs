/*
 * Forwards the AnimeEventBellSign animation event to _gameObjectRoot by message name.
 */
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class AnimeEventBellOpen : MonoBehaviour
	{
		public GameObject _gameObjectRoot;

		private void AnimeEventBellSign()
		{
			_gameObjectRoot.SendMessage("AnimeEventBellSign");
		}
	}
}
