/*
 * Scene root for the help menu. Start builds a scrolling list from the help table, adding a
 * heading whenever the category changes and one entry per help ID. The headline and item objects
 * in the scene act as templates: the first use fills the template itself, and later uses clone it.
 * Update waits for the root menu, then takes its UI camera and starts the fade-in. Selecting an
 * entry opens the help window and hands it the help ID.
 */
using UnityEngine;

namespace MenuHelpScene
{
	// ルート
	public class Root : Game.RootMenuSceneRoot 
	{
		private enum State
		{
			Setup = 0,
			FadeIn,
			Main,
			ChangeScene,
			Exit,
		};
		private State _state = State.Setup;

		private enum WindowType
		{
			Help = 0,
			None,
		};
		private WindowType _openWindowType = WindowType.None;

		[SerializeField] private UICamera _camera = null;

		// 生成元
		[SerializeField] private GameObject _goHeadline = null;
		[SerializeField] private GameObject _goItem = null;
		[SerializeField] private GameObject _goSpace = null;

		// スクロールビュー
		[SerializeField] private UIScrollView _scrollView = null;

		// ウィンドウマネージャ
		[SerializeField] private Evlalin.WindowManager _windowManager = null;

		// Awake.
		override protected void Awake()
		{
			// 基本Awake
			base.Awake();
		}
		// Use this for initialization
		override protected void Start () 
		{
			// 基本処理
			base.Start();

			// カメラ設定
			_windowManager.Initialize(null);
			_windowManager.SetRootMenuCamera( _camera );

			// 情報項目を生成
			GameObject goParent = DettachHierarchy( _goSpace );
			// Max matches no table category, so the first entry always opens with a heading.
			MinoType.HelpCategory lastCategory = MinoType.HelpCategory.Max;
			bool headlineFlag = false;
			bool itemFlag = false;
			for( int i = 0; i < Table.HelpTable.GetSize(); i++ )
			{
				uint helpID = Table.HelpTable.GetID( (uint)i ); 
				// Headings follow consecutive runs: categories 0, 0, 1 give heading, item, item,
				// heading, item, so the grouping depends on the table's order.
				MinoType.HelpCategory helpCategory  = Table.HelpTable.GetNoValue( helpID );

				// 見出しとして表示
				if( helpCategory != lastCategory )
				{
					// 初回以降は複製する
					GameObject go = headlineFlag ? CloneObject( _goHeadline ) : _goHeadline;
					// 見出し名前設定
					go.GetComponent<Headline>().Set( helpID );

					headlineFlag = true;
					lastCategory = helpCategory;
				}

				// 主項目を生成
				GameObject goItem = itemFlag ? CloneObject( _goItem ) : _goItem;
				// 主項目名前設定
				goItem.GetComponent<Item>().Set( helpID );
				itemFlag = true;
			}
			AttachHierarchy( _goSpace, goParent );

			// 情報項目をリセットしておく
			_scrollView.ResetPosition();
		}
		// Update is called once per frame
		override protected void Update () 
		{
			base.Update();

			switch( _state )
			{
			case State.Setup:
				
				// Stays in Setup until the root menu is ready, then replaces the camera set in
				// Start with the root menu's UI camera.
				if( Game.RootMenu.GetInstance().IsSceneSettingAvailable() )
				{
					// カメラ設定
					_windowManager.SetRootMenuCamera( Game.RootMenu.GetInstance().GetUICamera() );

					// フェードイン
					Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
					_state = State.FadeIn;
				}
				break;
			case State.FadeIn:
			{
				if( Evlalin.SceneManager.GetInstance().IsSceneChangeFade() )
					_state = State.Main;
			}break;
			case State.Main:
				break;
			case State.ChangeScene:
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}
		// オブジェクトを複製する
		private GameObject CloneObject( GameObject go )
		{
			// The clone gets the template's parent, local position and local scale.
			GameObject goResult = Instantiate( go ) as GameObject;
			
			// ヒエラルキー構造に含める
			goResult.transform.parent = go.transform.parent;
			
			// ヒエラルキー構造上の変換座標をコピーする
			goResult.transform.localPosition = go.transform.localPosition;

			// ヒエラルキー構造上のスケールをコピーする
			goResult.transform.localScale = go.transform.localScale;
			return goResult;
		}

		// 子供をアタッチする
		private void AttachHierarchy( GameObject go, GameObject parent )
		{
			go.transform.parent = parent.transform;
		}

		// 子供をデタッチする
		private GameObject DettachHierarchy( GameObject go )
		{
			GameObject goResult = go.transform.parent.gameObject;
			go.transform.parent = null;
			return goResult;
		}

		// 項目選択
		public void OnClickButtonHelp( uint helpID )
		{
			// The Help window type's value 0 is also the index passed to ShowWindow.
			_openWindowType = WindowType.Help;

			// ウィンドウ表示
			Evlalin.Window window = _windowManager.ShowWindow( (int)_openWindowType );
			
			// ヘルプIDを設定
			Game.Prefab.WindowMenuHelp windowMenuHelp = window.GetComponent<Game.Prefab.WindowMenuHelp>();
			windowMenuHelp.SetWindowParamater( helpID );
		}
		// ウィンドウボタン押し反応 
		public void CloseReactionWindow( int value )
		{
			switch( _openWindowType )
			{
			case WindowType.Help:
				break;
			}
		}
	}
}
