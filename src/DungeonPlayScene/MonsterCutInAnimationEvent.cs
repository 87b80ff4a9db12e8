/*
 * Passes a monster cut-in animation's attack-effect event to the listener stored by
 * SetEventListener; while no listener is set, AttackEffectEvent does nothing.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class MonsterCutInAnimationEvent : MonoBehaviour {
		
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
		
		public void AttackEffectEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnCutInAttackEffect();
			}
		}
		
		public interface IAnimationEventListener
		{
			void OnCutInAttackEffect();
		}
	}
}
