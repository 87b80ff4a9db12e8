/*
 * Relays an animation event from the level-up window to Root, so the character level-up particle
 * is forced to play at that frame of the clip.
 */
using UnityEngine;

namespace RestaurantEatScene
{
	public class LevelUpWindowEvent : MonoBehaviour
	{
		public Root _rootScript;
		
		void Start()
		{
	
		}
		
		void Update()
		{
	
		}

		public void EventForcePlayParticle ()
		{
			_rootScript.ForcePlayParticleCharaLevelUp();
		}

	}
}
