/*
 * Asks whether to spend gold on a shared meal. It shows the current gold, the gold left after
 * paying and a price message, then closes with the ButtonKind index of the button pressed.
 */
using UnityEngine;
using Evlalin;
using MinoType;

namespace Game.Prefab
{
	public class WindowRestaurantShareEat : Window
	{
		//--------------------------------------------------------------------------------------
		// [ Private ]
		//--------------------------------------------------------------------------------------

		public enum ButtonKind
		{
			Eat,
			No,
			Close,
			Max
		}

		//--------------------------------------------------------------------------------------
		// [ SerializeField ]
		//--------------------------------------------------------------------------------------
		[SerializeField]	private	UILabel _labelGoldBefore = null;
		[SerializeField]	private	UILabel _labelGoldAfter = null;
		[SerializeField]	private	UILabel _labelText = null;

		[SerializeField]	private ProgramText _programText = null;

		//--------------------------------------------------------------------------------------
		// [ private ]
		//--------------------------------------------------------------------------------------
		protected override void Start()
		{
			base.Start();
		}
	
		protected override void Update()
		{
			base.Update();
		}

		protected override void OnOpen()
		{
			// オープン時

		}

		protected override void OnClose()
		{
			// クローズ時
		}

		//--------------------------------------------------------------------------------------
		// [ Public function ]
		//--------------------------------------------------------------------------------------
		public void SetWindowParamater( int price )
		{
			int gold = PlayData.MenuData.userPropertyInfo.GetGold();
			_labelGoldBefore.text = gold.ToString();
			// The after-paying figure is current gold minus the price; for example, 500 with a
			// price of 120 shows 380.
			_labelGoldAfter.text = ( gold - price ).ToString();

			// Text 0 of this component is used as a format string, with the price as its only
			// argument.
			_labelText.text = string.Format( _programText.GetText( 0 ), price );
		}

		//--------------------------------------------------------------------------------------
		// [ public function ]
		//--------------------------------------------------------------------------------------
		public void OnClickButton( string buttonName )
		{
			// Button names map to ButtonKind; an unknown name leaves -1, and the window still
			// closes with that index.
			int index = -1;
			switch( buttonName )
			{
				case "Btn_Eat":
					index = (int)ButtonKind.Eat;
					break;
				case "Btn_No":
					index = (int)ButtonKind.No;
					break;
				case "Sprite_Btn_Back":
					index = (int)ButtonKind.Close;
					break;
			}

			_manager.CloseWindow( index );
		}

		protected override void OnAndroidBackKey()
		{
			// The back key acts as the back button, closing with ButtonKind.Close.
			OnClickButton( "Sprite_Btn_Back" );
		}
	}
}
