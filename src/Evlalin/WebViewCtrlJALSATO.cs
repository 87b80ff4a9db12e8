/*
 * Embeds a native web view in the screen area of a UIWidget and shows it only once a page has
 * finished loading. Awake finds or creates one shared, named GameObject carrying a WebViewObject,
 * sets the view's margins from the widget and hides it. SetVisible(true) clears the cache,
 * resizes, loads the stored URL and sets a reservation flag. Update polls that flag each frame and
 * either reveals the view or switches to the error page built in Start. Update also reports
 * keyboard hiding to the Android activity, and messages from the page go to touchLinkCallback
 * before any are opened externally.
 */
using UnityEngine;

namespace Evlalin
{
    public class WebViewCtrlJALSATO : MonoBehaviour
    {
        //--------------------------------------------------------------------------------
        //!@name define parameters
        //--------------------------------------------------------------------------------
        // Display aspect ratio upper limit.
        [System.NonSerialized]
        private const float AspectMax = 0.668f;
        // WebViewObjectName.
        private const string WebViewObjectName = "WebViewCtrlJALSATO";
        // CountLoad upper limit.
        [System.NonSerialized]
        private const int CountLoadMax = 30;

        //--------------------------------------------------------------------------------
        //!@name vars
        //--------------------------------------------------------------------------------		
        // webview obj.
        [System.NonSerialized]
        protected GameObject _webViewObject = null;
        // WebViewObject component.
        [System.NonSerialized]
        protected WebViewObject _webViewComponent = null;
        // WebView margin top pix.
        [System.NonSerialized]
        protected int _viewMarginTop = 0;
        // WebView margin bottom pix.
        [System.NonSerialized]
        protected int _viewMarginBottom = 0;
        // WebView margin left pix.
        [System.NonSerialized]
        protected int _viewMarginLeft = 0;
        // WebView margin right pix.
        [System.NonSerialized]
        protected int _viewMarginRight = 0;
        // Base screen width pix
        [System.NonSerialized]
        protected int _screenBaseWidth = 0;
        // Base screen height pix
        [System.NonSerialized]
        protected int _screenBaseHeight = 0;

        /// <summary>
        /// Its width, height and local y position are the only inputs to the margin calculation; it
        /// must be assigned before Awake runs, because Awake calls SetViewSize.
        /// </summary>
        [SerializeField, Tooltip("WebViewを表示する矩形となるWidget")]
        protected UIWidget _viewPosition;
        protected bool _isKeyboardVisible = false;

        /// <summary>
        /// Replaced only through SetURL, which keeps the old value when the new one lacks an http,
        /// https or file scheme.
        /// </summary>
        [SerializeField, Tooltip("表示するページのURL")]
        protected string _loadURL = "https://www.google.co.jp/";


        #region CallBack

        /// <summary>
        /// Returning true marks the message as handled, so the default step of opening it with
        /// Application.OpenURL is skipped.
        /// </summary>
        public delegate bool TouchLinkCallback(string msg);
        public TouchLinkCallback touchLinkCallback = null;

        #endregion CallBack

        #region Error Page

        [Header("●Error Page Property")]
        [Tooltip("")]
        [SerializeField]
        private TextAsset _pageError;
        /// <summary>
        /// Stays empty until Start builds the error page, so it is set only when _pageError is
        /// assigned.
        /// </summary>
        [System.NonSerialized]
        private string _errorURL = "";

        #endregion Error Page
        #region Android bkg.
        //--------------------------------------------------------------------------------
        //!@name android bkg
        //--------------------------------------------------------------------------------
        // java class accessor string.
        private static readonly string javaActivityClassName = Game.Utility.Plugin.JavaActivityClassName;
        /// <summary>
        /// Its static ClearWebViewCache method is called on every SetVisible call.
        /// </summary>
        private static readonly string javaMinoActivityClassName = Game.Utility.Plugin.JavaMinoActivityClassName;
        private static readonly string javaWebViewClassName = "android.webkit.WebView";
        //--------------------------------------------------------------------------------
        //!@brief	キャッシュの削除
        //--------------------------------------------------------------------------------	
        private void ClearCache()
        {
            using (var cls = new AndroidJavaClass(javaMinoActivityClassName))
            {
                cls.CallStatic("ClearWebViewCache");
            }
        }

        #endregion
        //--------------------------------------------------------------------------------
        //!@name methods
        //--------------------------------------------------------------------------------		
        /// <summary>
        /// ApplicationAdapter.csから新幅を受け取る
        /// </summary>
        /// <param name="width"></param>
        public void SetScreenBaseWidth(int width)
        {
            _screenBaseWidth = width;
        }
        /// <summary>
        /// ApplicationAdapter.csから新高を受け取る
        /// </summary>
        /// <param name="height"></param>
        public void SetScreenBaseHeight(int height)
        {
            _screenBaseHeight = height;
        }
        //--------------------------------------------------------------------------------
        //!@brief	webview サイズ調整処理
        //--------------------------------------------------------------------------------
        private void SetViewSize()
        {
            if (!_webViewComponent || !_webViewObject)
            {
                return;
            }

            // These overwrite any values given through SetScreenBaseWidth or SetScreenBaseHeight,
            // so the current screen size is always what gets used here.
            _screenBaseWidth  = Screen.width;
            _screenBaseHeight = Screen.height;


            // Game画面
            float devceRatioW = 750f;
            float devceRatioH = 1334f;
            // view size
            float viewWidth = _viewPosition.width;
            float viewHeight = _viewPosition.height;
            // viewサイズ比率
            float viewRatioW = viewWidth / devceRatioW;
            float viewRatioH = viewHeight / devceRatioH;

            float baseScreenWidth;
            float baseScreenHeight;
            float adjustedScreenWidth;
            float adjustedScreenHeight;
            float adjustedScreenPosX;


            // 縦長比率で固定する
            baseScreenWidth = devceRatioW * Screen.height / devceRatioH;
            baseScreenHeight = Screen.height;

            // webview画面はviewサイズと同じ比率
            adjustedScreenWidth = baseScreenWidth * viewRatioW;
            adjustedScreenHeight = baseScreenHeight * viewRatioH;

            // posYはview位置のY
            adjustedScreenPosX = _viewPosition.gameObject.transform.localPosition.y * (Screen.height / devceRatioH);

            // The int casts truncate before halving. Example: a 750x1000 widget on a 1080x1920
            // screen gives a width of ≈1079.5 → 1079 and a height of ≈1439.3 → 1439, so left and
            // right are both (1080-1079)/2 = 0.
            _viewMarginLeft = _viewMarginRight = (Screen.width - (int)adjustedScreenWidth) / 2;
            // Continuing the example with y 100: top = (1920-1439)/2 - 143 = 97 and bottom = 240 +
            // 143 = 383. A positive y moves the view up.
            _viewMarginTop = (Screen.height - (int)adjustedScreenHeight) / 2 - (int)adjustedScreenPosX;
            _viewMarginBottom = (Screen.height - (int)adjustedScreenHeight) / 2 + (int)adjustedScreenPosX;

            _webViewComponent.SetMargins(_viewMarginLeft, _viewMarginTop, _viewMarginRight, _viewMarginBottom);
        }

		private void Awake()
        {
            // Reusing an existing object means Init, and with it the message handler, is
            // registered only by the instance that created it; later instances just fetch the
            // component.
            _webViewObject = GameObject.Find(WebViewObjectName);

            if (_webViewObject == null)
            {
                _webViewObject = new GameObject(WebViewObjectName);
                _webViewComponent = _webViewObject.AddComponent<WebViewObject>();
                _webViewComponent.Init(msg =>
                {
                    // The handler reads touchLinkCallback on each message, so a callback assigned
                    // after Awake still takes effect on the creating instance.
                    if (touchLinkCallback != null && touchLinkCallback(msg))
                    {
                        return;
                    }
                    if (!msg.StartsWith("http://") && !msg.StartsWith("https://") && !msg.StartsWith("file://"))
                    {
                        Debug.LogWarning("this string is not URL!");
                        return;
                    }
                    Application.OpenURL(msg);
                }, true, null);
            }
            else
            {
                _webViewComponent = _webViewObject.GetComponent<WebViewObject>();
            }

            SetViewSize();

            // This seeds the previous-frame keyboard state, so Update does not report a change on
            // its first frame.
            _isKeyboardVisible = _webViewComponent.IsKeyboardVisible;

            // spriteが影になるような気がするので直接falseにしない
            _webViewComponent.SetVisibility(false);
        }

        private void Start()
        {
            if ( _pageError != null )
            {
                // エラー画面作成
                _errorURL = FileAccess.MakeHTMLFile( null,  _pageError.name, _pageError.text, false);
            }
        }

        [System.NonSerialized]
        private bool _isReserveVisible = false;

		/// <summary>
		/// Runs each frame. It detects keyboard transitions and resolves a pending show once the
		/// load has succeeded or failed.
		/// </summary>
		private void Update()
        {
            if (_webViewComponent == null || _webViewObject == null)
            {
                return;
            }

            if ( _isKeyboardVisible != _webViewComponent.IsKeyboardVisible )
            {
                // Only the visible-to-hidden transition is reported. A keyboard appearing triggers
                // no call.
                if ( _isKeyboardVisible )
                {
                    using ( var cls = new AndroidJavaClass(javaActivityClassName) )
                    {
                        using ( var obj = cls.GetStatic<AndroidJavaObject>("currentActivity") )
                        {
                            Debug.Log(">>> AfterHideSoftInput");
                            obj.Call("AfterHideSoftInput");
                            Debug.Log("<<< AfterHideSoftInput");
                        }
                    }                
                }
            }
            _isKeyboardVisible = _webViewComponent.IsKeyboardVisible;

            // Showing is deferred here so the view never appears before its page has loaded.
            // Clearing the flag on either result stops further polling.
            if ( _isReserveVisible )
            {
                // エラー読み込み失敗の場合はエラーページに移行し、完了した場合は描き出す
                if ( _webViewComponent.IsLoadFailed() )
                {
                    Debug.Log("WebPage Load Failed");
                    _isReserveVisible = false;
                    // エラー画面に移行する
                    DisplayErrorPage();
                }
                else if ( _webViewComponent.IsLoadComplate() )
                {
                    Debug.Log("WebPage Load Complate");
                    _isReserveVisible = false;
                    _webViewComponent.SetVisibility( true );
                }
            }
		}


        /// <summary>
        /// エラー画面に移行する
        /// </summary>
        private void DisplayErrorPage()
        {
            if (!_webViewComponent || !_webViewObject)
            {
                return;
            }                

            // エラーページを表示させます
            if ( _pageError != null )
            {
                // The error URL is stored through SetURL, so if its scheme is accepted, a later
                // SetVisible(true) loads the error page again. LoadURL runs either way.
                SetURL( _errorURL );
                _webViewComponent.LoadURL( _errorURL );
                _webViewComponent.SetVisibility( true );                
            }
        }


        /// <summary>
        /// 表示するURLを更新する
        /// </summary>
        public void SetURL( string newURL )
        {
            // newURL must not be null, because StartsWith is called on it directly.
            if ( !newURL.StartsWith("http://") && !newURL.StartsWith("https://") && !newURL.StartsWith("file://")) 
            {
                Debug.LogWarning("this string is not URL!");
                return;
            } 

            _loadURL = newURL;
        }

        /// <summary>
        /// visibility設定
        /// </summary>
        /// <param name="bVisible">VisibleFlag.</param>
		public virtual void SetVisible(bool bVisible)
        {
            if (!_webViewComponent || !_webViewObject)
            {
                return;
            }

            // webviewキャッシュを削除する
            ClearCache();

            // 出現時のときにview情報の更新とurlのセット
			if ( bVisible ) 
            {
                // Margins are recomputed before loading so that the view matches the widget's
                // current size and position when it appears.
                SetViewSize();
                _webViewComponent.LoadURL( _loadURL );
            }

            // 出現時は予約状態にする
            if ( bVisible && !_isReserveVisible ) 
            {
                _isReserveVisible = true;
            }
            // 引下時はwebviewLoad完了前でも、直接消す
            else if ( !bVisible && _webViewObject )
            {
                // Hiding is immediate and cancels any pending show, so a load that finishes later
                // will not make the view reappear.
                _webViewComponent.SetVisibility( bVisible );
                _isReserveVisible = false;                    
            }
		}
    }
}
