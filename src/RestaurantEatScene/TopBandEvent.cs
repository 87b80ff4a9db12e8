/*
 * Relays animation events from the top band animator to the root script's level-up particle and
 * break-through effect, and starts the band in its hidden animation state.
 */
using UnityEngine;

namespace RestaurantEatScene
{
	public class TopBandEvent : MonoBehaviour
	{
		#region - SerializeField -

		[SerializeField]
		private Root _rootScript = null;

		[SerializeField]
		private Animator _animatorTopBand = null;

		#endregion

		#region - AnimationEvent -

		public void AnimationEventLevelUp()
		{
			_rootScript.PlayParticleCharaLevelUp();
		}

		public void AnimationEventBreakThrough()
		{
			_rootScript.PlayEffectBreakThrough();
		}

		#endregion

		void Start () 
		{
			_animatorTopBand.Play( "RestaurantEatScene_TopBand_Hide" );
		}
		
		void Update () 
		{
		}
	}
}
