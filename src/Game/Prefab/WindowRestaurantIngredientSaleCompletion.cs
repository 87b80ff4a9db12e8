/*
 * Shows the gold earned by an ingredient sale and plays a gold sound once the window reaches the
 * Wait state. Initialize re-arms the sound for reuse, SetParameter writes the amount, and OK
 * closes the window with index 0.
 */
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowRestaurantIngredientSaleCompletion : Window
	{
		//--------------------------------------------------------------------------------------
		// [ SerializeField ]
		//--------------------------------------------------------------------------------------
		[SerializeField]	private UILabel		_labelGetGold = null;

		/// <summary>
		/// Starts true, so a window that never gets Initialize still plays the sound once.
		/// </summary>
		private bool		_playEffectSound = true;

		//--------------------------------------------------------------------------------------
		// [ MonoBehaviour ]
		//--------------------------------------------------------------------------------------
		protected override void Awake(  )
		{
			Debug.Assert( _labelGetGold != null );
			base.Awake();
		}

		protected override void Update(  )
		{
			base.Update();

			// The sound plays on the first Update in which the window is in Wait; the flag then
			// stops it from repeating until Initialize sets it again.
			if( _state == WindowState.Wait && _playEffectSound )
			{
				SoundManager.PlaySE( "SE_TOWN_RESTAURANT_GOLD_GET" );
				_playEffectSound = false;
			}
		}

		//--------------------------------------------------------------------------------------
		// [ Public function ]
		//--------------------------------------------------------------------------------------
		// ウインドウを初期化
		public void Initialize(  )
		{
			_playEffectSound = true;
		}

		// 外部から値を設定する（大本のシーン、ウインドウから呼ばれます）
		public void SetParameter( int getGold )
		{
			_labelGetGold.text = string.Format( "{0}", getGold );
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void OnClickButtonOk(  )
		{
			_manager.CloseWindow( 0 );
		}
	}
}
