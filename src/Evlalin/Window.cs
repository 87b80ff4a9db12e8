/*
 * Runs one pop-up window through four states: OpenWindow moves it from Hide to Open and plays the
 * open animation, Update moves it to Wait after that animation has been entered and then left,
 * CloseWindow moves it to Close, and Update moves it to Hide in the same way. The owning
 * WindowManager calls OpenWindow and CloseWindow and polls IsOpen and IsClose to finish its own
 * steps. On Android the back key reaches OnAndroidBackKey only while the window is fully open and
 * its manager accepts input.
 */
namespace Evlalin
{
	/// <summary>
	/// ウィンドウクラス.
	/// </summary>
	public class Window : UnityEngine.MonoBehaviour
	{
		public UnityEngine.Animator _animator;

		protected WindowManager _manager;
		protected WindowManager _pileUpManager;

		protected enum WindowState
		{
			Hide,
			Open,
			Wait,
			Close,
		}

		protected WindowState		_state;
		protected string			_currentAnimeName;
		protected string			_nextAnimeName;

		public string	_openAnimeStateName		= "Window_Open";
		public string	_closeAnimeStateName	= "Window_Close";

		public string	_openSELabelName		= "SE_UICOMMON_WINDOW_OPEN";
		public string	_closeSELabelName		= string.Empty;

		/// <summary>
		/// 生成時.
		/// </summary>
		protected virtual void Awake()
		{
			// Paired with the countdown in OnDestroy, so the static count on WindowManager tracks
			// live window instances.
			WindowManager.CountupOpenWindowCount();

			_pileUpManager = null;

			// CloseWindow fetches this component and disables it without a null check, so it is
			// added here when the prefab lacks it.
			if (null == this.gameObject.GetComponent<AnimatorAlphaUpdater>())
			{
				this.gameObject.AddComponent <AnimatorAlphaUpdater>();
			}
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		protected virtual void Start()
		{
		}

		/// <summary>
		/// 破棄時.
		/// </summary>
		protected virtual void OnDestroy()
		{
			WindowManager.CountdownOpenWindowCount();
		}

		/// <summary>
		/// Androidの戻るキーが有効で、ボタンを押せるか？
		/// </summary>
		protected bool IsEnableAndroidBackKey()
		{
			if (_manager == null)
			{
				return false;
			}

			if (!_manager.IsOperationControlWindow())
			{
				return false;
			}

			if (SceneManager.GetInstance().GetLoadingClass().IsConnectingWindowActive())
			{
				return false;
			}

			if ( ! IsOpen() )
			{
				return false;
			}

			return IsEnableAndroidBackKeyExtention();
		}

		/// <summary>
		/// Androidの戻るキーが有効で、ボタンを押せるか？
		/// 拡張用.
		/// </summary>
		protected virtual bool IsEnableAndroidBackKeyExtention()
		{
			return true;
		}

		/// <summary>
		/// Androidの戻るキーが押された時.
		/// </summary>
		protected virtual void OnAndroidBackKey()
		{
		}

		/// <summary>
		/// 更新.
		/// </summary>
		protected virtual void Update()
		{
			// While the window is Open or Close, Update first waits for the animator to actually
			// enter the requested state, and only then copies _nextAnimeName into
			// _currentAnimeName. IsAnimationEnd reports true whenever the animator is not in the
			// named state, so checking it earlier would end the step on the frame it starts. With
			// no animator, both checks pass at once.
			if (_state != WindowState.Wait && _state != WindowState.Hide)
			{
				if (CheckAnimeUpdate())
				{
					_currentAnimeName = _nextAnimeName;
				}
			}

			if (_nextAnimeName == _currentAnimeName)
			{
				switch (_state)
				{
				case WindowState.Open:
					if (IsAnimationEnd(_openAnimeStateName))
					{
						// Clearing the name makes it differ from the current one, so this switch
						// stays idle until CloseWindow sets a new target.
						_nextAnimeName = string.Empty;
						_state = WindowState.Wait;
					}
					break;

				case WindowState.Close:
					if (IsAnimationEnd(_closeAnimeStateName))
					{
						_nextAnimeName = string.Empty;
						_state = WindowState.Hide;
					}
					break;
				}
			}

			if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				if(UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
				{
					if(IsEnableAndroidBackKey())
					{
						OnAndroidBackKey();
					}
				}
			}
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		/// <param name="manager">管理しているWindowManager</param>
		public void OpenWindow( WindowManager manager )
		{
			_state			= WindowState.Open;
			_manager		= manager;

			OnOpen();

			if (_openAnimeStateName != null
			    && _openAnimeStateName != string.Empty)
			{
				// アニメーションの再生設定.
				_nextAnimeName = _openAnimeStateName;
				if (_animator != null)
				{
					// Unscaled time keeps the animation running when Time.timeScale is zero. The
					// manual Update evaluates its first frame right away.
					_animator.updateMode = UnityEngine.AnimatorUpdateMode.UnscaledTime;

					_animator.Play(_openAnimeStateName);
					_animator.Update(UnityEngine.Time.deltaTime);
				}
			}

			if (_openSELabelName != null
			    && _openSELabelName != string.Empty)
			{
				// オープンSE再生.
				SoundManager.PlaySE(_openSELabelName);
			}
		}

		/// <summary>
		/// ウィンドウを閉じる.
		/// </summary>
		public void CloseWindow()
		{
			_state = WindowState.Close;

			// The alpha updater and every child UIButton and ReleaseButton are disabled before
			// OnClose runs and the close animation starts.
			UnityEngine.Behaviour	behaviour;

			behaviour = this.gameObject.GetComponent<AnimatorAlphaUpdater>();
			behaviour.enabled = false;

			UIButton[]	buttons;
			buttons = this.gameObject.GetComponentsInChildren<UIButton>();
			foreach( UIButton button in buttons )
			{
				behaviour = button;
				behaviour.enabled = false;
			}

			ReleaseButton[]	releaseButtons;
			releaseButtons = this.gameObject.GetComponentsInChildren<ReleaseButton>();
			foreach(ReleaseButton rButton in releaseButtons)
			{
				rButton.enabled = false;
			}

			OnClose();

			if (_closeAnimeStateName != null
			    && _closeAnimeStateName != string.Empty)
			{
				_nextAnimeName = _closeAnimeStateName;
				if (_animator != null)
				{
					_animator.Play (_closeAnimeStateName);
				}
			}

			if (_closeSELabelName != null
			    && _closeSELabelName != string.Empty)
			{
				// クローズSE再生.
				SoundManager.PlaySE(_closeSELabelName);
			}
		}

		public bool IsOpening()
		{
			return _state == WindowState.Open;
		}

		public bool IsOpen()
		{
			return _state == WindowState.Wait;
		}

		public bool IsClose()
		{
			return _state == WindowState.Hide;
		}

		/// <summary>
		/// Returns false only while layer 0 is in the named state and that name is also
		/// _currentAnimeName, so "end" means the animator has moved on, not that playback time ran
		/// out. With an empty name it instead returns false whenever layer 0 is not in
		/// _currentAnimeName. With no animator it returns true.
		/// </summary>
		public bool IsAnimationEnd(string animeName = "")
		{
			if( _animator == null )
			{
				return true;
			}

			UnityEngine.AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo(0);

			if (animeName == string.Empty || animeName.Length == 0)
			{
				if (!state.IsName(_currentAnimeName))
				{
					return false;
				}
			}
			else
			{
				if (state.IsName(animeName))
				{
					if (_currentAnimeName == animeName)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// True once layer 0 has entered the pending state, or always when there is no animator.
		/// False once the two names already match.
		/// </summary>
		private bool CheckAnimeUpdate()
		{
			if (_animator == null)
			{
				return true;
			}

			if (_currentAnimeName != _nextAnimeName)
			{
				if (_animator.GetCurrentAnimatorStateInfo(0).IsName(_nextAnimeName))
				{
					return true;
				}
			}

			return false;
		}

		protected virtual void OnOpen() { }
		protected virtual void OnClose() { }

		public virtual void Closed() { }

		/// <summary>
		/// Passes this window's manager as the parent, so showing a stacked window switches input
		/// off that manager's camera. Call this after OpenWindow has set _manager.
		/// </summary>
		protected void InitializePileUpManager( WindowManager manager )
		{
			_pileUpManager = manager;
			_pileUpManager.Initialize( _manager );
		}
	}
}// end namespace.
