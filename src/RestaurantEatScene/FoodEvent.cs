using UnityEngine;
using Evlalin;

namespace RestaurantEatScene
{
	/// <summary>
	/// このスクリプトはルートのGameObjectにつけること
	/// </summary>
	public class FoodEvent : MonoBehaviour
	{
		/// <summary>
		/// Handlers below are animation event targets; the method names must match the event names
		/// in the clips.
		/// </summary>
		[SerializeField][Tooltip("")]
		private Root _rootScript;

		/// <summary>
		/// 食器をセットした瞬間
		/// </summary>
		public void AnimationEventFoodInSetCutleryCallback( )
		{
			_rootScript.PlaySEEntryCutlery();
				
		}
    
		/// <summary>
		/// 食事が出てきた時のタイミング
		/// </summary>
		public void AnimationEventFoodInCallback( )
		{
			_rootScript.PlayParticleFood( );
												
		}	

		/// <summary>
		/// 食事演出中
		/// </summary>
		public void AnimationEventFoodIn02Callback( )
		{
			// Plays the sound itself instead of going through _rootScript.
			SoundManager.PlaySE("SE_TOWN_EAT_ENTRY_FOOD");			
		}

		/// <summary>
		/// 食事中
		/// </summary>
		public void AnimationEventEat01Callback( )
		{
			_rootScript.PlayParticleEating( );
			
		}
    
		/// <summary>
		/// 食事終わりの袖で隠れた時
		/// </summary>
		public void AnimationEventEat02Callback( )
		{
			_rootScript.PlayParticleEatEnd( );

		}	

		/// <summary>
		/// 食事が終わって食器だけになったタイミング
		/// </summary>
		public void AnimationEventEat03Callback( )
		{
			_rootScript.PlayParticleDish( );
	
		}
		// Use this for initialization
		void Start()
		{
	
		}
		
		// Update is called once per frame
		void Update()
		{
	
		}
	}
}
