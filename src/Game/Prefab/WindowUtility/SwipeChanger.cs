/*
 * Turns single-finger horizontal swipes and arrow button clicks into forward or reverse moves.
 * Initialize must run first: until then the state is Max and IsEnable is false. Initialize wires
 * the callbacks to the arrow buttons and tween finish events, then hides the arrow root, so
 * nothing happens until SetEnable(true). Update is polled each frame and follows one touch from
 * Began to Ended. On a long, mostly horizontal drag it calls the matching callback, plays that
 * arrow's tween forward and returns the result, and the tween is played back when it finishes.
 */
using Evlalin;
using UnityEngine;

namespace Game.Prefab.WindowUtility
{
	/// <summary>
	/// 左右のスワイプ処理をまとめたクラス
	/// </summary>
	[System.Serializable]
	public class SwipeChanger
	{
		//スワイプ判定の処理状態
		private enum SwipeState
		{
			//判定中
			Polling,
			//スワイプ処理の検証
			CheckSwipe,
			//ここにきてはならない
			Max,
		}

		//移動結果を返す
		public enum Result
		{
			//変更ナシ
			None,
			//先にすすめる
			Foward,
			//もどる
			Reverse,
		}

		[SerializeField]
		[Tooltip("左右矢印ルート")]
		private GameObject _rootButtonArrows;
		[SerializeField]
		[Tooltip("右矢印ボタン")]
		private UIButton _buttonArrowRight;
		[Tooltip("左矢印ボタン")]
		[SerializeField]
		private UIButton _buttonArrowLeft;
		[Tooltip("右矢印Tween")]
		[SerializeField]
		private UIPlayTween _tweenArrowRight;
		[Tooltip("左矢印Tween")]
		[SerializeField]
		private UIPlayTween _tweenArrowLeft;

		/// <summary>
		/// Reset to None at the start of every Update, so GetLastResult reports only the latest
		/// frame.
		/// </summary>
		private Result _lastResult = Result.None;

		/// <summary>
		/// Set when a swipe starts an arrow tween. The finish handler then plays the tween back
		/// once and clears the flag, so the finish of that reverse play is ignored.
		/// </summary>
		private bool _bTweenPlayEndCheckFoward = false;
		private bool _bTweenPlayEndCheckReverse = false;

		private EventDelegate.Callback _fowardCallback = null;
		private EventDelegate.Callback _reverseCallback = null;
		/// <summary>
		/// Max means not yet initialized; IsEnable returns false while it holds.
		/// </summary>
		private SwipeState _swipeState = SwipeState.Max;

		private bool _bFocus = true;

		//スワイプ開始位置
		private Vector2 _swipeStartedPos = Vector2.zero;

		//スワイプ判定サイズ（100を基準にプラットフォームごとに判断）
		private readonly float judgeLength = 100.0f * ((float)Screen.width / (float)Screen.height);

		//ドット積判定値
		private readonly float judgeDot = 0.6f;

		/// <summary>
		/// Tween再生終了の判定
		/// </summary>
		private void FinishTweenCore( ref bool bCheck, UIPlayTween tween )
		{
			if( bCheck )
			{
				tween.Play( false );
				bCheck = false;
			}
		}

		/// <summary>
		/// Tween再生終了の判定[戻り]
		/// </summary>
		private void FinishTweenReverse(){ FinishTweenCore( ref _bTweenPlayEndCheckReverse, _tweenArrowLeft ); }

		/// <summary>
		/// Tween再生終了の判定[行き]
		/// </summary>
		private void FinishTweenFoward(){ FinishTweenCore( ref _bTweenPlayEndCheckFoward, _tweenArrowRight ); }
		/// <summary>
		/// 初期化メソッド
		/// </summary>
		public void Initialize(EventDelegate.Callback fowardCallback = null, EventDelegate.Callback reverseCallback = null )
		{
			_swipeState = SwipeState.Polling;
			_lastResult = Result.None;

			_fowardCallback = fowardCallback;
			_reverseCallback = reverseCallback;

			_swipeStartedPos = Vector2.zero;

			if( _reverseCallback != null )
			{
				EventDelegate.Add( _buttonArrowLeft.onClick, _reverseCallback );
			}

			if( _fowardCallback != null )
			{
				EventDelegate.Add( _buttonArrowRight.onClick, _fowardCallback );
			}
			
			EventDelegate.Add( _tweenArrowLeft.onFinished, FinishTweenReverse );
			EventDelegate.Add( _tweenArrowRight.onFinished, FinishTweenFoward );

			// The arrow root is hidden here, so swipes and arrows stay off until the caller
			// enables them.
			SetFocus( true );
			SetEnable( false );
		}

		/// <summary>
		/// 有効化設定
		/// </summary>
		/// <param name="bFlag">If set to <c>true</c> b flag.</param>
		public void SetEnable( bool bFlag )
		{
			_rootButtonArrows.SetActive( bFlag );
		}

		/// <summary>
		/// フォーカス設定
		/// </summary>
		/// <param name="bFlag">If set to <c>true</c> b flag.</param>
		public void SetFocus( bool bFlag )
		{
			_bFocus = bFlag;
			if( !_bFocus )
			{
				_swipeStartedPos = Vector2.zero;
				// Losing focus drops any drag in progress, so tracking restarts from a new touch.
				_swipeState = SwipeState.Polling;
			}
		}


		/// <summary>
		/// アップデート
		/// </summary>
		public Result Update()
		{
			_lastResult = Result.None;

			if( !IsEnable() )
			{
				return _lastResult;
			}
			
			if( !_bFocus )
			{
				return _lastResult;
			}
			
			//途中で指の数が変わった場合にポーリングに戻す
			if( Input.touchCount != 1 )
			{
				// Any frame with zero or several touches abandons the tracked touch.
				_swipeState = SwipeState.Polling;
			}
			
			switch( _swipeState )
			{
			case SwipeState.Polling:
				if( Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began )
				{
					_swipeState = SwipeState.CheckSwipe;
					_swipeStartedPos = Input.touches[0].position;
				}
				break;
			case SwipeState.CheckSwipe:
				// The start point stays where the touch began, so dir measures the whole drag at
				// release.
				if( Input.touches[0].phase == TouchPhase.Canceled )
				{
					// A canceled touch is dropped without judging a swipe.
					_swipeStartedPos = Input.touches[0].position;
					_swipeState = SwipeState.Polling;
					break;
				}
				
				// Only the release frame is judged; until then the start point is kept.
				if( Input.touches[0].phase != TouchPhase.Ended ){ break; }
				Vector2 dir = Input.touches[0].position - _swipeStartedPos;
				// Position minus deltaPosition is the touch position on the previous frame;
				// SwipeLogicCore only logs its magnitude.
				Vector2 delta = Input.touches[0].position - Input.touches[0].deltaPosition;
				
				SwipeLogicCore( dir, delta );
				
				_swipeStartedPos = Input.touches[0].position;
				

				_swipeState = SwipeState.Polling;
				break;
			}
			
			return _lastResult;
			
		}

		private void SwipeLogicCore( Vector2 dir, Vector2 delta )
		{
			Evlalin.Debug.Log( string.Format( "[SwipeChanger] judgeLength={0}, dir mag={1}, delta mag={2}", judgeLength, dir.magnitude, delta.magnitude ));

			//指定したドラッグ量を越えてたら動作する
			if( dir.magnitude >= judgeLength )
			{
				//左にドラッグ（ドット積）
				if( Vector2.Dot( Vector2.left, dir.normalized ) >= judgeDot )
				{
					// A leftward drag means Foward. Example on 1920x1080: dir (-300, 100) has
					// magnitude 316, which is at least 177.8, and a dot of 0.949 with left, so it
					// passes. A drag of (-100, 200) has a dot of 0.447 and fails both tests.
					_lastResult = Result.Foward;
					if( _fowardCallback != null )
					{
						_fowardCallback();
					}
									
					// The raised flag makes this tween's finish play it back in reverse.
					_tweenArrowRight.Play( true );
					_bTweenPlayEndCheckFoward = true;
				}
				else if( Vector2.Dot( Vector2.right, dir.normalized ) >= judgeDot )
				{
					// A rightward drag means Reverse and animates the left arrow.
					_lastResult = Result.Reverse;
					if( _reverseCallback != null )
					{
						_reverseCallback();
					}
					_tweenArrowLeft.Play( true );
					_bTweenPlayEndCheckReverse = true;
				}
			}
		}

		/// <summary>
		/// 有効試験
		/// </summary>
		/// <returns><c>true</c> if this instance is enable; otherwise, <c>false</c>.</returns>
		public bool IsEnable()
		{
			if( _swipeState == SwipeState.Max )
			{
				return false;
			}
			
			// activeSelf checks only the root's own flag, not whether its parents are active.
			return _rootButtonArrows.activeSelf;
		}

		/// <summary>
		/// 最終の結果を取得
		/// </summary>
		public Result GetLastResult()
		{
			return _lastResult;
		}

	}
}
