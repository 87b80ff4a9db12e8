/*
 * Shows a restaurant rank-up notice. SetParameter writes the rank label and plays the rank-up
 * music effect at once. OK or the Android back key closes the window with the rank itself as the
 * button index, so the closing handler receives the new rank.
 */
using UnityEngine;
using Evlalin;
using MinoType;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowRestaurantRankup : Window
	{
		//--------------------------------------------------------------------------------------
		// [ SerializeField ]
		//--------------------------------------------------------------------------------------
		[SerializeField]	private UILabel _labelRank = null;

		//--------------------------------------------------------------------------------------
		// [ private ]
		//--------------------------------------------------------------------------------------
		private int _rank;
		private string _rankupME = "ME_TOWN_RESTAURANT_RANKUP";

		//--------------------------------------------------------------------------------------
		// [ MonoBehaviour ]
		//--------------------------------------------------------------------------------------
		protected override void Awake(  )
		{
			Debug.Assert( _labelRank != null );

			base.Awake();
		}

		protected override void Update(  )
		{
			base.Update();
		}

		//--------------------------------------------------------------------------------------
		// [ Public function ]
		//--------------------------------------------------------------------------------------
		public void SetParameter( int rank )
		{
			_rank = rank;
			_labelRank.text = string.Format( "{0}", _rank );

			// The music effect plays on every SetParameter call, not when the window opens.
			Evlalin.SoundManager.PlayME( _rankupME );
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void OnClickButtonOK(  )
		{
			// The rank, not a fixed button number, is passed as the close index.
			_manager.CloseWindow( _rank );
		}

		protected override void OnAndroidBackKey()
		{
			OnClickButtonOK();
		}

	}
}
