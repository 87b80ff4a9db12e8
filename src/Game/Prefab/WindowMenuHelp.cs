/*
 * Shows one help entry's title and text from the help table in a scrolling view. It closes on the
 * back button or the Android back key.
 */
using UnityEngine;
using Evlalin;
using Table;


namespace Game.Prefab
{
	/// <summary>
	/// 新 ヘルプ.
	/// </summary>
	public class WindowMenuHelp : Window
	{
		public enum ButtonKind
		{
			Close,
			None = -1,
		}
		
		[SerializeField] UILabel		_labelTitle		= null;
		[SerializeField] UILabel		_labelText		= null;

		[SerializeField] UIScrollView	_scrollView		= null;

		/// <summary>
		/// Set through SetWindowParamater, which must run before Start reads it.
		/// </summary>
		uint			_helpID			= Defines.InvalidID;

		protected override void Start()
		{
			base.Start();

			_labelTitle.text = HelpTable.GetTitle( _helpID );
			_labelText.text = HelpTable.GetText( _helpID );
			
			// Returns the scroll view to its start for the new text.
			_scrollView.ResetPosition();
		}


		protected override void Update()
		{
			base.Update();
		}
		
		protected override void OnOpen()
		{
		}
		
		protected override void OnClose()
		{
		}
		
		public void OnClickButton( string buttonName )
		{
			// Any name other than the back sprite passes None, that is -1, to CloseWindow.
			ButtonKind index = ButtonKind.None;
			switch( buttonName ){
				case "Sprite_Btn_Back":
					index = ButtonKind.Close;
					break;
			}
			_manager.CloseWindow( (int)index );
		}

		protected override void OnAndroidBackKey()
		{
			OnClickButton( "Sprite_Btn_Back" );
		}
		
		public void SetWindowParamater( uint helpID )
		{
			_helpID = helpID;
		}
		
	}

}
