/*
 * Passes an animation's start-in moment to a listener: Unity animation events can call
 * StartInEvent by name, and it forwards to whatever SetEventListener stored, doing nothing while
 * none is set.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class BuffInAnimationEvent : MonoBehaviour {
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
		
		public void StartInEvent()
		{
			if( _animeEventListener != null )
			{
				_animeEventListener.OnStartIn();
			}	
		}
		
		public interface IAnimationEventListener
		{
			void OnStartIn();	
		}
	}
}
