/*
 * Tutorial window that shows the character sprite for the user's saved character type and closes
 * with result 0.
 */
using Evlalin;
using UnityEngine;

namespace Game.Prefab
{
	public class WindowTutorialRestaurantFoodSelectScene : Window
	{
		[SerializeField]
		private UISprite _spriteSolche;
		private UIAtlas _atlasSolche;


		public WindowTutorialRestaurantFoodSelectScene()
		{
		}

		void LoadTextureSolcheEndCallback( UIAtlas atlas, uint tableID )
		{
			_spriteSolche.atlas = atlas;
		}


		public void ResponsePushCloseButton()
		{
			_manager.CloseWindow( 0 );
		}
		

		protected override void Start()
		{
			base.Start();

			_atlasSolche = TextureLoader<SolcheLargeTextureLoader>.GetTexture( (uint)Backup.BackupData.userInfo.GetSolcheType(), LoadTextureSolcheEndCallback, true );
			// If GetTexture already returns an atlas, the callback is called directly, so the
			// sprite gets its atlas whether or not loading finishes at once.
			if( _atlasSolche )
			{
				LoadTextureSolcheEndCallback( _atlasSolche, (uint)Backup.BackupData.userInfo.GetSolcheType());
			}
		}

		protected override void Update()
		{
			base.Update();
		}
	}
}
