/*
 * Shows one gacha package as a small banner. SetPackage stores the index, takes the atlas and
 * sprite name from the package's gacha ID, and toggles the sale and new marks.
 */
using UnityEngine;

namespace OrderTopScene
{
	public class BannarS : MonoBehaviour
	{
		private UISprite				_spriteBanner;
		private int						_index;
		public GameObject				_saleMark;
		public GameObject				_newMark;
		

		
		private int GetIndex()
		{
			return _index;
		}
		
		void Start()
		{
		}
		
		void Update()
		{

		}

		public void SetPackage( GachaPackage package, int index )
		{
			_index = index;
			// The sprite is looked up here rather than in Start, so SetPackage works even when it
			// is called before Start runs.
			_spriteBanner = gameObject.GetComponent<UISprite>();

			_spriteBanner.atlas = package.atlasBanner;
			_spriteBanner.spriteName = Game.BannerBasicTextureLoader.GetSpriteNameGachaS( package.gachaID );

			_saleMark.SetActive( package.isSale() );
			_newMark.SetActive( package.isNew );
		}

	}
	
}
