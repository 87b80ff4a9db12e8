/*
 * Scene root for changing the player name. The input starts with the saved name, and Update
 * enables the change button only while the name label is non-empty and differs from the saved
 * name. Pressing the button checks the characters, then sends the new name to the server. Only a
 * successful response stores and saves the name locally and opens the confirmation window.
 */
using UnityEngine;

namespace MenuPlayerNameChangeScene
{
	// ルート
	public class Root : Game.RootMenuSceneRoot 
	{
		private enum WindowType
		{
			ChangeName = 0,
			NameNG,
		};
		/// <summary>
		/// Zero is ChangeName; only the success path assigns this field.
		/// </summary>
		private WindowType _windowType = 0;

		// 名前テキスト
		public UILabel _labelName = null;

		// 入力欄
		public UIInput _input = null; 

		// 変更ボタン
		public UIButton _buttonChange = null;
		
		// ウィンドウマネージャ
		public Evlalin.WindowManager _windowManager = null;

		// 入力フラグ
		private bool _isInputNow = false;

		// Awake.
		override protected void Awake()
		{
			// 基本Awake
			base.Awake();
		}
		// Use this for initialization
		override protected void Start () 
		{
			base.Start();

			_windowManager.Initialize (null);

			// 入力欄の初期値に現在のプレイヤー名を挿入
			_input.value = Backup.BackupData.userInfo.GetPlayerName();
		}
		// Update is called once per frame
		override protected void Update () 
		{
			base.Update();

			// 入力開始
			if( !_isInputNow )
			{
				// _isInputNow tracks focus, so the length cut below runs once, on the frame the
				// input loses selection.
				if( _input.isSelected )
					_isInputNow = true;
			}
			// 変更完了
			else
			{
				if( !_input.isSelected )
				{
					_isInputNow = false;

					// 名前長がMAXを超えていたら切る
					if( _labelName.text.Length > Game.Defines.PlayerNameLengthMax )
						_labelName.text = _labelName.text.Substring( 0, Game.Defines.PlayerNameLengthMax );
				}
			}


			// 現在の名前と変わっており変更可能文字数なら
			if( _labelName.text.Length != 0 && 
			    _labelName.text != Backup.BackupData.userInfo.GetPlayerName() )
			{
				// ボタンを操作可能にする
				_buttonChange.GetComponent<BoxCollider>().enabled = true;
				// The collider alone stops clicks, and SetState shows the button as normal or
				// disabled; both are reapplied every frame.
				_buttonChange.SetState( UIButtonColor.State.Normal, true );
			}
			// 変更できない
			else
			{
				// ボタンを操作不可能にする
				_buttonChange.GetComponent<BoxCollider>().enabled = false;
				_buttonChange.SetState( UIButtonColor.State.Disabled, false );
			}
		}

		// 変更ボタン反応処理
		public void ButtonReactionChange()
		{
			// キーコード確認し異常があるなら
			if( !Evlalin.CharacterCodeChecker.IsValid( _labelName.text ) )
			{
				// ウィンドウ表示
				_windowManager.ShowWindow( (int)WindowType.NameNG );
				// An invalid name opens the NameNG window and sends no request.
				return;
			}

			// プレイヤー名更新
			Network.NetworkCommand.RequestUserInfoUpdate request = new Network.NetworkCommand.RequestUserInfoUpdate();
			request.playerName = _labelName.text;

			// The reply arrives in ResponseSetUserNameIsSuccessCallback.
			Game.GameNetworkRequestSet.SetUserName(
				new Game.GameNetworkHandler.ResponseIsSuccessCallback( ResponseSetUserNameIsSuccessCallback),
				request , Game.GameNetworkManager.ConnectingWindowType.Mask );
		}

		// 名前変更結果
		public void ResponseSetUserNameIsSuccessCallback( bool success )
		{
			// 成功であれば
			if( success )
			{
				// ユーザー情報にプレイヤー名設定
				Backup.BackupData.userInfo.SetPlayerName( _labelName.text );
				// The local name is stored only after the server accepts it; on failure nothing
				// changes here.
				Backup.BackupData.userInfo.Save();

				// 成功時ウィンドウ表示
				_windowType = WindowType.ChangeName;
				Game.Prefab.WindowMenuChangeName menuChangeName = _windowManager.ShowWindow( (int)_windowType) as Game.Prefab.WindowMenuChangeName;
				menuChangeName.SetPlayerName( _labelName.text );
			}
		}

		// ウィンドウボタン押し処理
		public void WindowCloseReaction( int buttonIndex )
		{
			switch( _windowType )
			{
			case WindowType.NameNG:
				break;
			}
		}
	}
}
