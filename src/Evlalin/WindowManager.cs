/*
 * Owns one window tree, a prefab copy holding a UI camera, a panel for window content and an
 * optional input-blocking shield, and shows one window prefab in it at a time. Initialize must run
 * first and assigns the next free layer, which names the tree and, for trees with their own
 * camera, positions it. After a window is instantiated and opened, Update watches its state, lifts
 * the shield once it is open and, after CloseWindow, destroys it once closed and notifies
 * _reactionTarget. Static fields hold every initialized manager, the next layer and the live
 * window count.
 */
using System.Collections.Generic;

namespace Evlalin
{
	public class WindowManager : UnityEngine.MonoBehaviour
	{
		public UnityEngine.GameObject[]	_windowPrefab;

		// シーンのルートメニュー.
		public UIRoot					_sceneRoot;

		// ボタン押下通知先.
		public UnityEngine.GameObject	_reactionTarget;

		public string					_pushReactionFunctionName;
		public string					_closeReactionFunctionName;

		// ウィンドウ管理.
		public UnityEngine.GameObject	_windowTreePrefab;

		// カメラ.
		private UICamera				_parentWindowCamera;
		private UICamera				_myUICamera;
		private UnityEngine.Camera		_myMainCamera;

		// 座標となるパネル.
		private UIPanel					_windowPanel;
		private UIPanel					_windowShieldOver;

		// 実体.
		private UnityEngine.GameObject	_windowObject;
		private UnityEngine.GameObject	_windowTreeObject;

		// オープン/クローズ動作中.
		private bool					_bWindowOpening;
		private bool					_bWindowClose;

		// 初期化.
		private bool					_bInitialized;

		/// <summary>
		/// This index is sent with both reaction messages. It is -1 after Initialize.
		/// </summary>
		private int						_reactionButtonIndex;
		private int						_layer;
		private int						_windowType = WindowTypeNone;

		private Window					_window;

		public int						_windowTreeDepth = 100;

		/// <summary>
		/// Set when the tree is kept across scene loads. CountdownLayerMax keeps such layers
		/// reserved.
		/// </summary>
		private bool					_bDontDestroy;

		public const int				WindowTypeNone = -1;
		public const int				WindowTreeDepth = 100;

		/// <summary>
		/// Windows of a scene's _windowPrefab, by index.
		/// </summary>
		public enum WindowType
		{
			WINDOW_COMMON,
			WINDOW_NOTICE_DETAIL,
			WINDOW_OBTAIN_INGREDIENT,
			WINDOW_DUNGEON_STAGE_SELECT_REWARD,
			WINDOW_DUNGEON_STAGE_SELECT_CHALLENGE_ARRIVAL_REWARD,
			WINDOW_DUNGEON_STAGE_SELECT_DAILY_KEY,
		}

		public UnityEngine.GameObject windowTreeObject
		{
			get { return _windowTreeObject; }
		}

		private static int										_layerMax = 0;
		private static int										_opendWindowCount = 0;

		private static List<WindowManager>						_list = new List<WindowManager>();

		private static void CountupLayerMax()
		{
			_layerMax++;
		}

		/// <summary>
		/// Lowers the next free layer by one, but never to or below the layer of a tree that
		/// survives scene loads. Example: with layers 0, 1 and 2 in use and layer 2 kept,
		/// destroying layer 1 gives 3 - 1 = 2, which is raised to 2 + 1 = 3. This runs after the
		/// destroyed manager has left _list.
		/// </summary>
		private static void CountdownLayerMax()
		{
			int layer = 0;
			for (int i = 0; i < _list.Count; ++i)
			{
				if (_list[i]._bDontDestroy)
				{
					layer = UnityEngine.Mathf.Max(layer, _list[i]._layer);
				}
			}

			_layerMax--;
			_layerMax = UnityEngine.Mathf.Max(_layerMax, layer + 1);

			Debug.Assert(_layerMax >= 0);
		}

		private void	Start()
		{
		}

		private void	Update()
		{
			if (!_bInitialized)
			{
				return;
			}

			// The shield blocks input inside the tree until the window reaches its fully open
			// state.
			if ( _bWindowOpening == true && IsOpenWindow() )
			{
				OperationControlWindow( true );
				_bWindowOpening = false;
			}
			else if ( _bWindowClose == true && IsCloseWindow() )
			{
				// 多重防止.
				UnityEngine.GameObject windowObject = _windowObject;

				// Once the window reports Hide, or its object is gone, several steps run in order:
				// input returns to the parent camera, the window gets Closed, the tree is hidden
				// and the close reaction is sent; only then is the saved object destroyed. Nulling
				// _windowObject first makes IsCloseWindow and IsDestroyWindow report true.
				OperationControlWindowMaster( false );
				_window.Closed();

				_windowObject = null;
				_bWindowClose = false;

				_windowTreeObject.SetActive( false );

				if ( _reactionTarget != null && _closeReactionFunctionName.Length > 0 )
				{
					_reactionTarget.SendMessage( _closeReactionFunctionName, (int)_reactionButtonIndex, UnityEngine.SendMessageOptions.DontRequireReceiver );
				}

				UnityEngine.Object.Destroy(windowObject);
			}
		}

		private void	OnDestroy()
		{
			if (!_bInitialized)
			{
				return;
			}

			_list.Remove(this);

			CountdownLayerMax();

			if ( _windowTreeObject != null )
			{
				UnityEngine.Object.Destroy( _windowTreeObject );
				_windowTreeObject = null;
			}

			_bInitialized = false;
		}

		/// <summary>
		/// A second call does nothing. A parent manager matters only for trees with their own
		/// Camera, and it must already be initialized, since its tree is read.
		/// </summary>
		public void	Initialize( WindowManager parentWindowManager = null )
		{
			if (_bInitialized)
			{
				return;
			}

			_bDontDestroy = false;

			_bWindowOpening = false;
			_bWindowClose = false;

			_windowObject = null;
			_reactionButtonIndex = -1;

			_list.Add(this);

			_layer = _layerMax;
			CountupLayerMax();

			////////////////// 子ウインドウ用初期化.

			_sceneRoot = null;

			// 親ウインドウカメラの初期化.
			_parentWindowCamera = null;

			// ウインドウ管理初期化.
			_windowTreeObject = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate( _windowTreePrefab );
			_windowTreeObject.name = (_windowTreePrefab.name + string.Format( "{0:D2}", _layer ) );

			_myUICamera = _windowTreeObject.GetComponentInChildren<UICamera>();
			_myMainCamera = _windowTreeObject.GetComponentInChildren<UnityEngine.Camera>();

			UIPanel[]	children;
			children = _windowTreeObject.GetComponentsInChildren<UIPanel>();

			_windowPanel = null;
			_windowShieldOver = null;

			// Panels are found by exact name, and if several share a name the last one found wins.
			for ( int i = 0; i < children.Length; i++ )
			{
				if ( children[i].name.CompareTo( "Panel" ) == 0 )
				{
					_windowPanel = children[i];
				}
				else if ( children[i].name.CompareTo( "ShieldOver" ) == 0 )
				{
					_windowShieldOver = children[i];
				}
			}

			Debug.Assert( _windowPanel != false );

			// Without its own Camera, the tree is drawn under this manager and ordered by panel
			// depth, with the shield one above (101 over 100 by default).
			if ( _myMainCamera == null )
			{
				// カメラでの描画を行わない.
				_windowTreeObject.transform.SetParent( this.transform, false );
				_windowPanel.depth = _windowTreeDepth;
				if ( _windowShieldOver != null )
				{
					_windowShieldOver.depth = _windowPanel.depth + 1;
				}
			}
			else
			{
				// カメラでの描画を行う.
				UIRoot	root;
				root = _windowTreeObject.GetComponent<UIRoot>();
				Debug.Assert( root != null );

				UnityEngine.Vector3	localVector3;
				localVector3 = _windowTreeObject.transform.localScale;

				float	width;
				float	height;
				// The tree moves to (layer + 1) times its size on x and y. Example: manualWidth
				// 640 at scale 0.0025 gives width 1.6, so layer 0 sits at x 1.6 and layer 2 at x
				// 4.8.
				width = root.manualWidth * localVector3.x;
				height = root.manualHeight * localVector3.y;

				_windowTreeObject.transform.localPosition = new UnityEngine.Vector3( _layer * width + width, _layer * height + height, 0.0f );

				if( parentWindowManager != null )
				{
					// ルート以外はカメラ設定を行う.
					_parentWindowCamera = parentWindowManager.windowTreeObject.GetComponentInChildren<UICamera>();
				}
			}

			OperationControlWindowMaster( false );
			_windowTreeObject.SetActive( false );

			_bInitialized = true;
		}

		public void SetRootMenuCamera( UICamera camera )
		{
		}

		public Window ShowWindow(int windowType)
		{
			Debug.Assert( _bInitialized );

			// indexになにもはいっていないときは処理しない.
			if ( _windowPrefab == null || _windowPrefab.Length <= windowType )
			{
				return null;
			}

			// タップ防止.
			_windowTreeObject.SetActive( true );
			// Until the window is open, this tree's camera takes input instead of the parent's,
			// and the shield is shown.
			OperationControlWindowMaster( true );
			OperationControlWindow( false );

			_bWindowOpening = true;
			_bWindowClose = false;
			_windowType = windowType;

			// 多重防御.
			Debug.Assert( _windowObject == null );
			// インスタンス生成しレイヤーを子孫に設定する.
			_windowObject = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate( _windowPrefab[windowType] );
			_windowObject.transform.parent = _windowPanel.transform;
			_windowObject.transform.localScale = UnityEngine.Vector3.one;
			_windowObject.transform.localPosition = UnityEngine.Vector3.zero;
			Utility.SetLayerChildrenAll( _windowObject, _windowPanel.gameObject.layer );

			_window = _windowObject.GetComponent<Window>();
			_window.OpenWindow( this );

			DontDestroyTreeObject();

			return _window;
		}

		public Window ShowWindow( WindowType windowType )
		{
			return ShowWindow( (int)windowType );
		}

		public Window ShowWindow( string name )
		{
			Debug.Assert( _bInitialized );
			int	windowType;

			windowType = GetWindowType( name );

			Window ret;
			if ( windowType != WindowManager.WindowTypeNone ) {
				ret = ShowWindow ( windowType );
			} else {
				ret = null;
				Debug.Log ( "There is no specified window name" );
			}

			return ret;
		}

		public void CloseWindow( int reactionButtonIndex )
		{
			Debug.Assert( _bInitialized );
			// The push reaction goes out now; the close reaction follows from Update after the
			// close animation, with the same index.
			OperationControlWindow( false );
			_window.CloseWindow();

			_reactionButtonIndex = reactionButtonIndex;

			if ( _reactionTarget != null && _pushReactionFunctionName.Length > 0 )
			{
				_reactionTarget.SendMessage( _pushReactionFunctionName, (int)_reactionButtonIndex, UnityEngine.SendMessageOptions.DontRequireReceiver );
			}

			_bWindowOpening = false;
			_bWindowClose = true;
			_windowType = WindowTypeNone;
		}

		//! ウインドウと関係ない反応処理
		public void ReactionWindow( int reactionButtonIndex )
		{
			Debug.Assert( _bInitialized );
			_reactionButtonIndex = reactionButtonIndex;

			if ( _reactionTarget != null && _pushReactionFunctionName.Length > 0 )
			{
				_reactionTarget.SendMessage( _pushReactionFunctionName, (int)_reactionButtonIndex, UnityEngine.SendMessageOptions.DontRequireReceiver );
			}
		}

		public bool IsShowWindow()
		{
			if ( _windowObject == null )
			{
				return false;
			}

			return _window.IsOpening();
		}

		public bool IsOpenWindow()
		{
			if( _windowObject == null )
			{
				return false;
			}

			return _window.IsOpen();
		}

		public bool IsCloseWindow()
		{
			if( _windowObject == null )
			{
				return true;
			}

			return _window.IsClose();
		}

		public bool IsDestroyWindow()
		{
			// Stays false between CloseWindow and the Update that destroys the window.
			if (_bWindowClose == true)
			{
				return false;
			}

			if ( _windowObject == null )
			{
				return true;
			}

			return false;
		}

		private void OperationControlWindowMaster( bool enable )
		{
			if( _myUICamera != null )
			{
				_myUICamera.enabled = enable;
			}

			if( _parentWindowCamera != null )
			{
				// When both cameras exist, exactly one of them is enabled, so input goes either to
				// this tree or to its parent tree.
				_parentWindowCamera.enabled =  enable ? false : true;
			}
		}

		public void OperationControlWindow( bool enable )
		{
			if( _windowShieldOver != null )
			{
				_windowShieldOver.gameObject.SetActive( enable ? false : true );
			}
		}

		public bool IsOperationControlWindow()
		{
			// Input is allowed when there is no UICamera, or when the camera is enabled and the
			// shield is absent or inactive.
			if( _myUICamera == null )
			{
				return true;
			}

			if( _myUICamera.enabled == false )
			{
				return false;
			}

			if( _windowShieldOver == null )
			{
				return true;
			}

			return _windowShieldOver.gameObject.activeSelf ? false : true;
		}

		public int GetWindowType()
		{
			return _windowType;
		}

		public int GetWindowType( string name )
		{
			for ( int i = 0; i < _windowPrefab.Length; i++ )
			{
				if ( _windowPrefab[i].transform.name == name )
				{
					return i;
				}
			}
			return -1;
		}

		public string GetWindowName( int windowType )
		{
			if (_windowPrefab.Length <= windowType)
			{
				return "Error";
			}

			return _windowPrefab[windowType].transform.name;
		}

		//! ウインドウのオブジェクトをシーン切り替え時に破棄しないようにする
		public void DontDestroyTreeObject()
		{
			// Only trees with their own Camera are kept across scene loads.
			if ( _myMainCamera == null )
			{
				return;
			}

			UnityEngine.Object.DontDestroyOnLoad( _windowTreeObject );
			_bDontDestroy = true;
		}

		public void SetTreeCameraDepth( int depth )
		{
			if ( _myMainCamera != null )
			{
				_myMainCamera.depth = depth;
			}
		}

		public static int GetOpenWindowCount()
		{
			return _opendWindowCount;
		}

		public static void CountupOpenWindowCount()
		{
			_opendWindowCount++;
		}

		static public void CountdownOpenWindowCount()
		{
			Debug.Assert( _opendWindowCount > 0 );

			_opendWindowCount--;
		}

		/// <summary>
		/// Does the same setup as ShowWindow but returns the Window unopened, so the caller can
		/// configure it before calling ShowWindowForCreate.
		/// </summary>
		public Window CreateWindow( int windowType )
		{
			// indexになにもはいっていないときは処理しない.
			if (_windowPrefab == null || _windowPrefab.Length <= windowType)
			{
				return null;
			}

			// タップ防止.
			_windowTreeObject.SetActive( true );
			OperationControlWindowMaster( true );
			OperationControlWindow( false );

			_bWindowOpening = true;
			_bWindowClose = false;
			_windowType = windowType;

			// 多重防御.
			Debug.Assert( _windowObject == null );
			// インスタンス生成しレイヤーを子孫に設定する.
			_windowObject = (UnityEngine.GameObject)UnityEngine.GameObject.Instantiate( _windowPrefab[windowType] );
			_windowObject.transform.parent = _windowPanel.transform;
			_windowObject.transform.localScale = UnityEngine.Vector3.one;
			_windowObject.transform.localPosition = UnityEngine.Vector3.zero;
			Utility.SetLayerChildrenAll( _windowObject, _windowPanel.gameObject.layer );

			_window = _windowObject.GetComponent<Window>();

			return _window;
		}

		public void ShowWindowForCreate( Window window )
		{
			_window = window;
			_window.OpenWindow( this );

			DontDestroyTreeObject();
		}
	}

}//end namespace.
