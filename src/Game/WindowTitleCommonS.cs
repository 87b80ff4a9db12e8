/*
 * Title-screen dialog for completion notices, errors, the kids notice and the player name
 * confirmation. For a name, Yes checks length and characters locally, sends the name, reads the
 * user info back and saves it. It then closes at once when opened from the menu, or first raises
 * the tutorial progress when opened from the title. For the delete and takeover completions, OK
 * clears the network cache, flags the login scene to restore backup data and returns to it.
 */
using UnityEngine;
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		public class WindowTitleCommonS : WindowTitleCommonBase
		{
			public enum Type
			{
				CompleteDalete,
				CompleteTakeover,
				CompleteBirthday,
				ConfirmationName,
				KidsSupport,
				ErrorNameOver8,	//本当は別パターンでエラー受け取る予定
				ErrorBirthday,
				ErrorNotAgree,
				CompleteRegistration,	//個人情報同意確認
			}

			//タイトル画面の手順ごとの表示(Typeの別名)
			public static class MethodType
			{
				public const int Copy						= ( int )Type.CompleteTakeover;		//引き継ぎ(データコピー)完了
				public const int NewGame_Agreement_Error	= ( int )Type.ErrorNotAgree;
				public const int Birth_Error				= ( int )Type.ErrorBirthday;
				public const int Birth_Complete				= ( int )Type.CompleteBirthday;
				public const int Kids						= ( int )Type.KidsSupport;
				public const int Name_Long_Error			= ( int )Type.ErrorNameOver8;
				public const int TakeOver_Complete			= ( int )Type.CompleteRegistration;	//引き継ぎ登録完了
				public const int Delete_Complete			= ( int )Type.CompleteDalete;
			}

			//メニューから開く時の表示(Typeの別名)
			public static class PrefabType
			{
				public const int BACKUP_ROLLBACK_COMPLETE	= ( int )Type.CompleteTakeover;
			}

			public UILabel _labelPlayerName;

			private string _playerName;
			private bool _isMenu;

			//シーン切り替え前の二度押しに対応
			private bool _end4ChangeScene;

			protected override void Start()
			{
				base.Start();
			}

			protected override void Update()
			{
				base.Update();
			}

			public void SetPlayerName( string text, bool isMenu, Animator mask = null )
			{
				_playerName = text;
				_isMenu = isMenu;

				_labelPlayerName.text = _playerName;

				// Selecting ConfirmationName means Yes takes the name-sending branch.
				SetWindowType( ( int )Type.ConfirmationName, mask );
			}

			public void SetPlayerName( ProgramText programText )
			{
				// This overload only stores the program text, as SetProgramText does.
				_programText = programText;
			}

	        //***********ボタン動作*************

	        //OK動作
	        public void OnButtonReactionOK()
			{
				switch( ( Type )_windowType )
				{
				case Type.CompleteDalete:
				case Type.CompleteTakeover:
					//２度押し対策――しないで遷移してほしい
					if( !_end4ChangeScene )
					{
						GameNetworkManager.ClearAllCacheData();

						PlayData.MenuData.LoginStatusInfo loginStatus = PlayData.MenuData.GetLoginStatusInfo();
						loginStatus.SetLoginSceneRestoreBackup( true );
						PlayData.MenuData.SetLoginStatusInfo( loginStatus );

						// The guard is set before the scene change so a second press in this
						// window does nothing.
						_end4ChangeScene = true;
						SceneManager.GetInstance().BackToLoginScene();
					}
					break;
				default:
					base.OnButtonReactionOK();
					break;
				}
			}

			//Yes動作
			public void OnButtonReactionYes()
			{
				switch( ( Type )_windowType )
				{
				case Type.ConfirmationName:
					// Over-long names close with Error_NameOverLength and invalid characters with
					// Error_NameNGCode_WindowSelf, both without any request.
					if( _playerName.Length > Defines.PlayerNameLengthMax )
					{
						CloseWindow( ReplyType.Error_NameOverLength );
						break;
					}

					if( !CharacterCodeChecker.IsValid( _playerName ) )
					{
						CloseWindow( ReplyType.Error_NameNGCode_WindowSelf );
						break;
					}

					//名前を送信
					Network.NetworkCommand.RequestUserInfoUpdate request = new Network.NetworkCommand.RequestUserInfoUpdate();
					request.playerName = _playerName;
					GameNetworkRequestSet.SetUserName( ResponseSetUserNameIsSuccessCallback, request, GameNetworkManager.ConnectingWindowType.Mask );

					break;
				default:
					base.OnButtonReactionYes();
					break;
				}
			}

			public void ResponseSetUserNameIsSuccessCallback( bool success )
			{
				//失敗時はダイアログを出す――ここにたどり着く時点でローカルで引っかかるはずなので実質ここには到達しない
				if( success )
				{
					// On success the name and ID are read back from the server rather than taken
					// from the local text.
					GameNetworkRequestSet.GetUserInfo( ResponseGetUserInfoCallback, GameNetworkManager.ConnectingWindowType.Mask );
				}
				else
				{
					CloseWindow( ReplyType.Error_NameNGCode_WindowAuto );
				}
			}

			//ボタンから来たら（メニュー）ウィンドウ閉じる
			//タイトルから来たら（リスタート）は失敗しかないので閉じる
			public void ResponseGetUserInfoCallback( GameNetworkCommand.ResponseUserInfo userInfo )
			{
				//ローカルに保存
				Backup.BackupData.userInfo.SetPlayerName( userInfo._playerName );
				// The server's name and player ID overwrite the local backup before Save.
				Backup.BackupData.userInfo.SetPlayerID( userInfo._playerID.value );
				Backup.BackupData.userInfo.Save();

				//メニューから来たら、チュートリアル進行度は更新しない
				if( _isMenu )
				{
					CloseWindow( ReplyType.OK );
					return;
				}

				//あとはタイトルから来たら
				//チュートリアル中の場合はここで進行度加算
				//チュートリアル進行度を加算
				Network.NetworkCommand.RequestUserTutorialProgressUpdate request = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
				// Title flow only: server progress is set to 3, and the window closes in
				// EndSetTutorialProgressCallback.
				request.tutorialProgress = 3;
				GameNetworkRequestSet.SetTutorialProgress( ResponseSetTutorialProgressIsSuccessCallback, request, GameNetworkManager.ConnectingWindowType.Mask, EndSetTutorialProgressCallback );
			}

			public void ResponseSetTutorialProgressIsSuccessCallback( bool success )
			{
				// The local progress goes up by one whatever success says.
				Backup.BackupData.userInfo.AddTutorialProgress( 1 );
				Backup.BackupData.userInfo.Save();
			}

			public void EndSetTutorialProgressCallback()
			{
				CloseWindow( ReplyType.OK );
			}
		}
	}
}
