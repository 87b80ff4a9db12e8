/*
 * Scene root for the solche change menu. Start shows the current solche's large image, name, text
 * and mark, and picks the first-change or other text from the locally saved flag. While that flag
 * says the first change has not happened, ReceiveMessage asks the server for the profile, and
 * ProfileDataCallback can correct the flag and the text. Update starts the fade-in only after the
 * receive is done and the image has loaded. The change button moves the state machine on to
 * loading the solche select scene.
 */
using UnityEngine;

namespace MenuSolcheChangeScene
{
	// ルート
	public class Root : Game.RootMenuSceneRoot 
	{
		private enum State
		{
			Setup = 0,
			ReceiveMessage,
			FadeIn,
			Main,
			ChangeScene,
			Exit,
		};
		private State _state = State.Setup;
		private enum ReceiveState
		{
			GetIsChangeFirst = 0,
			WaitIsChangeFirst,
			End,
		};
		private ReceiveState _receiveState = ReceiveState.GetIsChangeFirst;

		// 受信成功
		private bool _bReceiveSuccess = false;

		[SerializeField] private Evlalin.ProgramText _programTextScene = null;
		[SerializeField] private Evlalin.ProgramText _programTextSolcheName = null;

		[SerializeField] private UISprite _spriteSolche = null;
		[SerializeField] private UILabel _labelName = null;
		[SerializeField] private UILabel _labelText = null;
		[SerializeField] private UISprite _spriteMark = null;

		[SerializeField] private GameObject[] _goTexts = new GameObject[ (int)TextType.Max ];
		/// <summary>
		/// Both tables are indexed by SolcheType, and their three initializers fix SolcheType.Max
		/// at 3. The text table swaps the last two: type 1 gets text 2 and type 2 gets text 1.
		/// </summary>
		private readonly uint[] SolcheNames = new uint[(int)MinoType.SolcheType.Max]
		{
			0,
			1,
			2,
		};
		private readonly uint[] SolcheTexts = new uint[(int)MinoType.SolcheType.Max]
		{
			0,
			2,
			1,
		};

		// ローカル変数
		private bool _bLoadSolche = false;
		private bool _bChangeFirst = false;
		
		// タイプ
		private enum TextType
		{
			ChangeFirst = 0,
			Other,
			Max,
		};

		// Awake.
		override protected void Awake()
		{
			// 基本Awake
			base.Awake();

			// Automatic fade-in is turned off; Update starts the fade once the data and the image
			// are ready.
			SceneInFadeAutomatic = false;
		}
		// Use this for initialization
		override protected void Start () 
		{
			// 基本処理
			base.Start();

			// Solche表示
			MinoType.SolcheType type = Backup.BackupData.userInfo.GetSolcheType();
			UIAtlas tex = Game.TextureLoader<Game.SolcheLargeTextureLoader>.GetTexture( 
				(uint)type, LoadSolcheCallback, true );
			// A non-null return is handled at once through the same callback that sets
			// _bLoadSolche.
			if( tex != null )  LoadSolcheCallback( tex, (uint)type );

			// 名前設定
			_labelName.text = _programTextSolcheName.GetText( SolcheNames[(int)type] );

			// テキスト設定
			_labelText.text = _programTextScene.GetText( SolcheTexts[(int)type] );

			// マーク設定
			_spriteMark.spriteName = "Nutrient_" + type.ToString();

			// 切り替え時初回かを確認
			bool bChangeFirst = Backup.BackupData.userInfo.IsSolcheFirstChanged();
			// The saved flag is negated: a change not yet recorded locally means showing the
			// first-change text and fetching the profile.
			IsChangeSolche( !bChangeFirst );
		}
		// Update is called once per frame
		override protected void Update () 
		{
			base.Update();

			switch( _state )
			{
			case State.Setup:
				_state = State.ReceiveMessage;
				break;
			case State.ReceiveMessage:
			{
				// Both conditions are required, so a slow image load also holds back the fade-in.
				if( ReceiveMessage() && _bLoadSolche )
				{
					// フェードイン
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_state = State.FadeIn;
				}
			}break;
			case State.FadeIn:
			{
				// Main is entered once IsSceneChangeFade reports false.
				if( !Evlalin.SceneManager.GetInstance().IsSceneChangeFade() )
					_state = State.Main;
			}break;
			case State.Main:
				break;
			case State.ChangeScene:
			{
				// 再度ルートメニューを生成する事が分かっているため解放を次回生成まで保留する
				Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve( true );
				Evlalin.SceneManager.GetInstance().LoadNewScene("SolcheSelectScene");
				// Moving straight to Exit means the scene load is requested only once.
				_state = State.Exit;
			}break;
			case State.Exit:
				break;
			}
		}
		// メッセージ受信
		private bool ReceiveMessage()
		{
			switch( _receiveState )
			{
			case ReceiveState.GetIsChangeFirst:
				// 切り替え初回の場合のみプロフィールを取りにいく
				if( _bChangeFirst )
				{
					Game.GameNetworkRequestSet.GetProfileData( new Game.GameNetworkHandler.ResponseGetProfileDataCallback( ProfileDataCallback ),
					                                          Game.GameNetworkManager.ConnectingWindowType.Mask );

					_receiveState = _receiveState + 1;
				}
				else
				{
					// With no profile to fetch, the receive finishes at once in its first state.
					return true;
				}
				break;

			// 受信待ち
			case ReceiveState.WaitIsChangeFirst:
				if( _bReceiveSuccess )
				{
					_receiveState = _receiveState + 1;
					_bReceiveSuccess = false;
				}
				break;

			// 終了
			case ReceiveState.End:
				return true;
			}
			return false;
		}
		// 切り替え時初回とそれ以外のテキスト切り替え
		private void IsChangeSolche( bool bChangeFirst )
		{
			for( int i = 0; i < _goTexts.Length; i++ )
				_goTexts[i].SetActive( false );

			if( bChangeFirst )	_goTexts[(int)TextType.ChangeFirst].SetActive( true );
			else				_goTexts[(int)TextType.Other].SetActive( true );

			// ReceiveMessage reads this to decide whether to fetch the profile.
			_bChangeFirst = bChangeFirst;
		}

		// サムネイル読み込み
		public void LoadSolcheCallback( UIAtlas atlas, uint tableID )
		{
			_spriteSolche.atlas = atlas;
			
			_bLoadSolche = true;
		}
		// 交換ボタン選択
		public void OnClickChangeButton()
		{
			_state = State.ChangeScene;
		}
		// プロフィールデータ
		public void ProfileDataCallback( Game.GameNetworkCommand.ResponseUserProfile profileData )
		{
			// ソルシェ初回変更済みであれば、ユーザー書き込みに書き込み。他の項目変えられない状態へ
			if( profileData._solcheFirstChangedFlag )
			{
				Backup.BackupData.userInfo.SetSolcheFirstChanged( true );
				Backup.BackupData.userInfo.Save();

				IsChangeSolche( false );
			}
			// The flag is set whatever the server says, so the wait ends as soon as any reply
			// arrives.
			_bReceiveSuccess = true;
		}
	}
}
