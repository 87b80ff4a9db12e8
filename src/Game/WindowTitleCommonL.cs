/*
 * Title-screen dialog for the delete confirmation, the account takeover web pages and the terms
 * page. SetWindowType loads the matching web view with its URL but keeps it hidden; Update shows
 * it once the Window_Open animation has stopped. Closing a takeover page hides the web view and
 * starts network work instead of closing: continue logs in, while registration reads the user ID
 * and claims the bridge entry reward. The callbacks record the registration state in play and
 * backup data and then close, and the back key is refused while that work runs.
 */
using UnityEngine;
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		public class WindowTitleCommonL : WindowTitleCommonBase
		{
			public enum Type
			{
				ConfirmationDelete,
				WebView_TakeOver_Continue,	//引き継ぎここから
				WebView_TakeOver_Registration,	//引き継ぎ新規登録
				WebView_Agreement,	//規約表示
			}

			//タイトル画面の手順ごとの表示(Typeの別名)
			public static class MethodType
			{
				public const int DALTALORBridge				= ( int )Type.WebView_TakeOver_Continue;
				public const int DALTALORBridge_TakeOver	= ( int )Type.WebView_TakeOver_Registration;
				public const int OneLine					= ( int )Type.WebView_Agreement;
				public const int Delete_Check				= ( int )Type.ConfirmationDelete;
			}

			//メニューから開く時の表示(Typeの別名)
			public static class PrefabType
			{
				public const int TERMS		= ( int )Type.WebView_Agreement;
				public const int ROLLBACK	= ( int )Type.WebView_TakeOver_Continue;
			}

			//デバッグメニューから開く時の表示(Typeの別名)
			public static class WindowType
			{
				public const int Continue		= ( int )Type.WebView_TakeOver_Continue;
				public const int Registration	= ( int )Type.WebView_TakeOver_Registration;
			}

			//ウェブビュー
			public Evlalin.WebViewCtrlJALSATO _webViewCtrlTakeOver;
			public Evlalin.WebViewCtrlJALSATO _webViewCtrlAgreement;
			public TextAsset _textAssetAgreement;

			private bool _webviewVisible;

			private uint _userID;

			/// <summary>
			/// Set to false once a takeover close starts its network request and never set back in
			/// this class.
			/// </summary>
			private bool _isEnableBackKey = true;

			protected override void Start()
			{
				base.Start();
			}

			public void SetWindowType( int type, Animator mask = null )
			{
				base.SetWindowType( type, mask );

				//ウェブビューの場合は引き継ぎ開始時にも表示する
				if( _windowType == ( int )Type.WebView_TakeOver_Continue || _windowType == ( int )Type.WebView_TakeOver_Registration )
				{
					_gameObjectContents[type].SetActive( true );
				}

				switch( ( Type )_windowType )
				{
				case Type.WebView_TakeOver_Continue:
					//UUIDは致命的なエラーでない限り取得しているはず
					_webViewCtrlTakeOver.SetURL( Setting.GetBridgeDataBackupUpdateURL( Backup.BackupData.userInfo.GetUUID() ) );
					_webviewVisible = false;
					break;
				case Type.WebView_TakeOver_Registration:
					//UUIDは致命的なエラーでない限り取得しているはず
					_webViewCtrlTakeOver.SetURL( Setting.GetBridgeDataBackupRegistrationURL( Backup.BackupData.userInfo.GetUUID() ) );
					_webviewVisible = false;
					break;
				case Type.WebView_Agreement:
					//規約表示
					_webViewCtrlAgreement.SetURL( FileAccess.MakeHTMLFile( string.Empty, _textAssetAgreement.name, _textAssetAgreement.text ) );
					_webviewVisible = false;
					break;
				}
			}

			protected override void Update()
			{
				base.Update();

				//ウェブビューが表示されていなかったら
				if( _webviewVisible )
				{
					return;
				}

				if( _animator )
				{
					// Waits for Window_Open to stop playing before showing the web view; with no
					// animator the web view is never shown here.
					if( !Evlalin.Utility.AnimatorIsPlaying( _animator, "Window_Open" ) )
					{
						_webviewVisible = true;
						switch( ( Type )_windowType )
						{
						case Type.WebView_TakeOver_Continue:
						case Type.WebView_TakeOver_Registration:
							_webViewCtrlTakeOver.SetVisible( true );
							break;
						case Type.WebView_Agreement:
							_webViewCtrlAgreement.SetVisible( true );
							break;
						}
					}
				}
			}

			//引き継ぎ用――閉じたらログイン
			public void OnButtonReactionClose()
			{
				// Both takeover cases return without closing; the window closes later from a
				// network callback.
				switch( ( Type )_windowType )
				{
				case Type.WebView_TakeOver_Continue:
					//クライアントを初期化する？ログイン前なので大丈夫なのでしない
					_webViewCtrlTakeOver.SetVisible( false );
					{
						//ログインしてメニューへ
						GameNetworkRequestSet.Login( IsUserLoginSuccess, GameNetworkManager.ConnectingWindowType.Mask );
					}
					_isEnableBackKey = false;
					return;
				case Type.WebView_TakeOver_Registration:
					//クライアントを初期化する？ログイン前なので大丈夫なのでしない
					_webViewCtrlTakeOver.SetVisible( false );
					{
						//引き継ぎの場合特に登録処理はない？
						Network.NetworkCommand.RequestUserSystemGet request = new Network.NetworkCommand.RequestUserSystemGet();
						// Only the user ID is requested; the other data flags are off.
						request.getAgeDataFlag = false;
						request.getMoneyDataFlag = false;
						request.getDeviceDataFlag = false;
						request.getUserIDFlag = true;
						GameNetworkRequestSet.GetUserData( ResponseGetUserDataCallback, request, GameNetworkManager.ConnectingWindowType.Mask );
					}
					_isEnableBackKey = false;
					return;
				case Type.WebView_Agreement:
					//規約表示
					_webViewCtrlAgreement.SetVisible( false );
					break;
				}

				base.OnButtonReactionClose();
			}

			protected override bool IsEnableAndroidBackKeyExtention()
			{
				return _isEnableBackKey;
			}

			protected override void OnAndroidBackKey()
			{
				OnButtonReactionClose();
			}

			/// <summary>
			/// Only a successful login marks the bridge as registered and resets the saved reward
			/// flag to false; the window closes with Close in every case.
			/// </summary>
			private void IsUserLoginSuccess( GameNetworkManager.LoginStatus status )
			{
				//登録成功したか
				if( status == GameNetworkManager.LoginStatus.Login )
				{
					PlayData.MenuData.userPropertyInfo._isRegistedBridge = true;

					Backup.BackupData.userInfo.SetReceivedRegistBridgeReward( false );
					Backup.BackupData.userInfo.Save();
				}

				base.OnButtonReactionClose();
			}

			private void ResponseGetUserDataCallback( GameNetworkCommand.ResponseUserSystemGet userData )
			{
				_userID = userData._userID.value;

				// A user ID of zero counts as no account, and the window closes with Close.
				bool userIDExist = ( _userID != 0 );

				//IDが取得できなかったら
				if( !userIDExist )
				{
					base.OnButtonReactionClose();
					return;
				}

				//ブリッジへの初回登録報酬を受け取る
				GameNetworkRequestSet.ReceiveBridgeEntryReward( ResponseReceiveBridgeEntryRewardCallback, GameNetworkManager.ConnectingWindowType.Mask );
			}

			/// <summary>
			/// Closes with Close if the bridge was already registered or no ID came back. Otherwise
			/// it marks the registration, saves the reward flag only when the reward call
			/// succeeded, and closes with FirstRegistration.
			/// </summary>
			private void ResponseReceiveBridgeEntryRewardCallback( bool success )
			{
				bool userIDExist = ( _userID != 0 );

				//もう初回登録していたなら
				if( PlayData.MenuData.userPropertyInfo._isRegistedBridge || !userIDExist )
				{
					base.OnButtonReactionClose();
					return;
				}

				//Bridgeに登録完了している
				PlayData.MenuData.userPropertyInfo._isRegistedBridge = userIDExist;

				if( success )
				{
					//ブリッジへの初回登録報酬設定が完了
					Backup.BackupData.userInfo.SetReceivedRegistBridgeReward( true );
					Backup.BackupData.userInfo.Save();
				}

				CloseWindow( ReplyType.FirstRegistration );
			}
		}
	}
}
