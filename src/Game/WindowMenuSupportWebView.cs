using System;
using UnityEngine;
using Evlalin;
using Backup;

namespace Game
{
	namespace Prefab
	{
		///<summary>
		///WebViewによるサポートページを表示する
		///</summary>
		public class WindowMenuSupportWebView : Window
		{
			// ローカル変数

			#region [serialize_field_policy] ( PointOfInterest : (注目場所) : 概要 : フィールド変数(内容の説明) )
			[Header( "●Object Property" )]
			[Tooltip( "" )]
			[SerializeField]
			Evlalin.WebViewCtrlJALSATO _componentWebView;
			[SerializeField]
			UILabel _labelCode;
			#endregion

			[Tooltip( "" )]
			[SerializeField] TextAsset	_pageLaw;			//ページ本体
			[NonSerialized] const string replaceTag1 = "UnityReplace1";
			[NonSerialized] const string replaceTag2 = "UnityReplace2";
			[NonSerialized] const string testSalt = "SALT_PLACEHOLDER";
			[NonSerialized] private string _setURL;
			[NonSerialized] private bool _isOpenWindow = false;


			#region webview利用準備
			/// <summary>
			/// Returns the MD5 digest of the UTF-8 bytes as lowercase hex, two characters per byte,
			/// so always 32 characters; a null input throws inside GetBytes.
			/// </summary>
			private string calcMd5( string srcStr ){
				System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
				byte[] srcBytes = System.Text.Encoding.UTF8.GetBytes( srcStr );
				byte[] destBytes = md5.ComputeHash( srcBytes );
				
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				foreach ( byte i in destBytes ) {
					strBuilder.Append( i.ToString( "x2" ) );
				}
				
				return strBuilder.ToString();
			}
			#endregion


			public void PushButtonCloseCallback()
			{
				_manager.CloseWindow( 0 );
				// The native web view is hidden separately, since closing the window alone does
				// not hide it.
				_componentWebView.SetVisible( false );
			}

			protected override void OnAndroidBackKey()
			{
				PushButtonCloseCallback();
			}


			protected override void Start()
			{
				base.Start();
				
				string tag_name = BackupData.userInfo.nativeTagName;
				// Every occurrence of the first placeholder in the page text becomes the player's
				// tag; the second placeholder is filled below with the hash of the salt followed
				// by the tag.
				string law = _pageLaw.text.Replace(replaceTag1, tag_name);
			
			
					law = law.Replace(replaceTag2, calcMd5(testSalt+tag_name));
				
				// The built page is written out once in Start and its location kept, so Update
				// only has to point the web view at it.
				_setURL = Evlalin.FileAccess.MakeHTMLFile(null, _pageLaw.name, law, false);
			}
			

			protected override void Update()
			{
				base.Update();
				
				//#webview
				if( _isOpenWindow == false ){
					// The URL is set only once the window reports open, and the flag keeps it from
					// being set again on later frames.
					if( IsOpen() ){
						_componentWebView.SetURL(_setURL);
						_componentWebView.SetVisible(true);
						_isOpenWindow = true;
					}
				}
			}

			public void SetParameter(string code)
			{
				_labelCode.text = code;
			}
		}
	}
}
