/*
 * Relays the tactical bonus animation's appear-effect and appear-item events to the listener set
 * through SetEventListener. Each method can be called by an animation event and does nothing until
 * a listener is stored.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class TacticalBonusAnimationEvent : MonoBehaviour {
		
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
		
		public void AppearEffectEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnAppearEffect();
			}
		}
		public void AppearBonusItemEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnAppearBonusItem();
			}
		}
		
		public interface IAnimationEventListener
		{
			void OnAppearEffect();
			void OnAppearBonusItem();
		}
	}
}
