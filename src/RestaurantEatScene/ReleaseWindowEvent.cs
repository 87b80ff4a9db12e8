/*
 * Relays an animation event from the release window to Root, so the break-through effect is forced
 * to play at that frame of the clip.
 */
using UnityEngine;

namespace RestaurantEatScene
{
	public class ReleaseWindowEvent : MonoBehaviour 
	{
		public Root _rootScript;

		void Start () 
		{

		}
		
		void Update () 
		{

		}

		public void EventForcePlayEffectBreakThrough()
		{
			_rootScript.ForcePlayEffectBreakThrough();	
		}
	}
}
