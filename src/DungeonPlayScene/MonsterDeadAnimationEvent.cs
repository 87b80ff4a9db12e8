/*
 * Relays three moments of a monster's death animation to the listener set by SetEventListener: the
 * death, turning into food and placing the food. Each method can be called by an animation event
 * and is ignored while no listener is set.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class MonsterDeadAnimationEvent : MonoBehaviour {
		private IAnimationEventListener _animeEventListener;
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	
		public void SetEventListener(IAnimationEventListener listener)
		{
			_animeEventListener = listener;
		}
		
		public void DeadEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnDeadMonster();
			}
		}
		public void ToFoodEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnToFood();
			}
		}
		public void PutFoodEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnPutFood();
			}
		}
		
		public interface IAnimationEventListener
		{
			void OnDeadMonster();	
			void OnToFood();	
			void OnPutFood();	
			
		}
	}
}
