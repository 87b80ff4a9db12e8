using UnityEngine;
namespace RestaurantEatScene
{
	public class ReleaseEffectEvent : MonoBehaviour
	{
		[SerializeField]
		private Root _rootScript;
	

		/// <summary>
		/// Empty handlers are kept so clips calling these events find a receiver.
		/// </summary>
		public void PlayAnimationEvent01 ()
		{

		}


		public void PlayAnimationEvent02 ( )
		{

		}
	
		/// <summary>
		/// Animation event that changes the body atlas at the right frame.
		/// </summary>
		public void PlayAnimationEventChangeAfterCharaBody ()
		{
			_rootScript.SetAtlasAfterCharaBody();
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
