/*
 * Shows a rights text in a web view. Start turns the text asset into an HTML file and keeps its
 * URL. The first Update in which the window is open loads that URL and makes the view visible.
 * Closing also hides the view.
 */
using UnityEngine;

using Evlalin;


namespace Game.Prefab
{
	public class WindowMenuRightsWebView : Window
	{
		[Tooltip("")]
		[Header("●Object Property")]
		[SerializeField]	Evlalin.WebViewCtrlJALSATO	_componentWebView	= null;
		[SerializeField] [Tooltip("")]	TextAsset				_pageLaw			= null;
		
		[System.NonSerialized]	string	_setURL				= null;
		[System.NonSerialized]	bool	_isOpenWindow		= false;


		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow( 0 );
			_componentWebView.SetVisible( false );
		}


		protected override void OnAndroidBackKey()
		{
			PushButtonCloseCallback();
		}


		protected override void Start()
		{
			base.Start();
			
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
