/*
 * Shows a maintenance notice whose update button retries session creation and, on success, returns
 * to the login scene. Pressing update disables the button, sends the request and opens a
 * connecting mask in a nested window manager. The response callback only records the outcome.
 * Update re-enables the button after 3 seconds, closes the mask once the response is in and 1
 * second has passed, and on success closes this window and goes back to login.
 */
using System.Collections.Generic;
using Evlalin;
using UnityEngine;
using Network;
using GameNetworkManager = Game.GameNetworkManager;

namespace Game.Prefab
{
	public class WindowMaintenance : Window
	{	
		public enum ButtonKind
		{
			Maintenance,
			Update,
			Twitter,
			
			Max
		}
		
		
		private enum WIndowType
		{
			Connecting,
			
			Max
		}
		
		
		private const float _updateButtonWaitTime = 3.0f;
		private const float _connectingShowTime = 1.0f;
		
		
		private float _updateButtonPushTime = 0.0f;
		private float _connectingStartTime = 0.0f;
		
		private bool _isConnecting = false;
		private bool _isShowConnecingWindow = false;
		private bool _isSuccess = false;
		
		public UIButton _updateButton = null;
		private bool _updateButtonActive = false;
		
		public UILabel _labelTitle = null;
		public UILabel _labelMain1 = null;
		public UILabel _labelMain2 = null;
		public UILabel _labelMaintenanceButton = null;
		public UILabel _labelUpdateButton = null;
		public UILabel _labelTwitterButton = null;
		
		public WindowManager _windowManager = null;
		public WindowConnectingMask _windowConneciting = null;
		
		
		public void SetupText( string title, string main1, string main2, string maintenanceButton, string updateButton, string twitterButton )
		{
			_labelTitle.text = title;
			_labelMain1.text = main1;
			_labelMain2.text = main2;
			_labelMaintenanceButton.text = maintenanceButton;
			_labelUpdateButton.text = updateButton;
			_labelTwitterButton.text = twitterButton;
		}
		
		
		/// <summary>
		/// Sets up the nested manager that hosts the connecting mask, under the given parent, with
		/// camera depth 17.
		/// </summary>
		public void SetWindowManager( WindowManager manager )
		{
			_windowManager.Initialize( manager );
			_windowManager.SetTreeCameraDepth(17);
		}
		
		
		protected override void Start()
		{
			_updateButtonActive = true;
			_updateButton.enabled = true;
			base.Start();
		}
		
		
		protected override void Update()
		{
			// Example: if the button was pushed at t=10, it is enabled again on the first frame
			// after t=13.
			if( _updateButtonActive == false && _updateButtonPushTime < ( Time.time - _updateButtonWaitTime ) ){
				_updateButtonActive = true;
				_updateButton.isEnabled = true;
				_labelUpdateButton.color = new Color32( 255, 255, 255, 255 );
			}
			
			// The mask stays at least 1 second even when the response is quicker. A response at
			// t=10.3 still leaves it up until after t=11.
			if( _isConnecting == false && _isShowConnecingWindow == true && _connectingStartTime < ( Time.time - _connectingShowTime ) ){
				_isShowConnecingWindow = false;
				_windowConneciting.WindowCloseReserve( );
			}
			
			// Also waits until the nested manager's IsDestroyWindow is true before closing and
			// returning to login.
			if( _isSuccess == true && _windowManager.IsDestroyWindow( ) == true ){
				_manager.CloseWindow( 0 );
				_isSuccess = false;
				
				SceneManager.GetInstance().SetRootMenuReleaseReserve( true );
				
				// 読み込み演出抜け対策
				SceneManager.GetInstance().SetShowLoading( false );
				SceneManager.GetInstance().BackToLoginScene();
			}
			
			base.Update();
		}
		
		//ボタンコールバック
		public void OnClickButton( string buttonName )
		{
			switch( buttonName ){
				case "Btn_Maintenance":
					Application.OpenURL("http://www.game-info.example/dungeon/");
					break;
				case "Btn_Twitter":
					Application.OpenURL("https://twitter.com/examplegameaccount");
					break;
				case "Btn_Update":
					_updateButtonActive = false;
					_updateButton.isEnabled = false;
					_labelUpdateButton.color = new Color32( 128, 128, 128, 255 );
					_updateButtonPushTime = Time.time;
					
					// The request is sent before the mask is shown. The callback only sets flags,
					// so both are followed up in Update.
					NetworkManager.RequestSessionCreate( new NetworkHandler.ResponseSessionCreate( this.ResponseSessionCreate ) );
					_windowConneciting = (WindowConnectingMask)_windowManager.ShowWindow( 0 );
					_windowConneciting.SetType( WindowConnectingBase.Type.Connecting );
					_connectingStartTime = Time.time;
					_isConnecting = true;
					_isShowConnecingWindow = true;
					break;
			}
		}
		
		private void ResponseSessionCreate( NetworkCommand.ResponseResult result )
		{
			_isConnecting = false;
			
			// Success is either a 201 status or a failure whose error code maps to
			// UpdateApplication in the error behaviour list. Anything else, including a success
			// with another status, leaves the window open for a retry.
			if( result.success == true ){
				if( result.getStatusCode() == 201 ){
					_isSuccess = true;
				}else{
					_isSuccess = false;
				}
			}else{
				Dictionary<string, GameNetworkManager.ErrorBehaviorType> dictionary = GameNetworkManager.GetErrorBehaviorList();
				if( dictionary.ContainsKey( result.errorCode ) == true ){
					if( dictionary[ result.errorCode ] == GameNetworkManager.ErrorBehaviorType.UpdateApplication ){
						_isSuccess = true;
					}else{
						_isSuccess = false;
					}
				}else{
					_isSuccess = false;
				}
			}
		}
	}
}
