/*
 * Shows a legal text page in a web view. Start writes the text asset out as an HTML file and keeps
 * its URL. The first Update in which the window reports open then loads that URL and shows the
 * view. Closing hides the view again.
 */
using UnityEngine;

using Evlalin;


namespace Game.Prefab
{
	public class WindowLaw : Window
	{
		[Tooltip("")]
		[Header("●Object Property")]
		[SerializeField]	Evlalin.WebViewCtrlJALSATO	_componentWebView	= null;
		[Tooltip("")]
		[SerializeField]	TextAsset				_pageLaw			= null;


		/// <summary>
		/// Makes the load-and-show in Update happen a single time per window.
		/// </summary>
		[System.NonSerialized]	bool	_isOpenWindow	= false;

		[System.NonSerialized] string	_setURL	= null;



		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow( 0 );
			_componentWebView.SetVisible(false);
		}


		protected override void OnAndroidBackKey()
		{
			PushButtonCloseCallback();
		}
		

		protected override void Start()
		{
			base.Start( );
			
			_setURL = FileAccess.MakeHTMLFile( null, _pageLaw.name, _pageLaw.text, false );
		}


		protected override void Update()
		{
			base.Update();

			if( _isOpenWindow == false && IsOpen( ) == true ){
				_componentWebView.SetURL( _setURL );
				_componentWebView.SetVisible( true );
				_isOpenWindow = true;
			}
		}
	}
}
