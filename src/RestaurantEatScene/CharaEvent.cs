using UnityEngine;
namespace RestaurantEatScene
{
	/// <summary>
	/// Handlers are called by animation events by name; renaming them breaks the clips silently.
	/// </summary>
	public class CharaEvent : MonoBehaviour
	{

		[SerializeField][Tooltip("")]
		private Root _rootScript;
	
		public void AnimationEventCharaIn01( )
		{
			_rootScript.PlayParticleNutrient();
		}

		public void AnimationEventCharaIn02( )
		{
			_rootScript.SlideInNutrientGraph();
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
