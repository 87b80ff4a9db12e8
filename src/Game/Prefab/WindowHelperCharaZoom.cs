/*
 * Lets the player pinch-zoom, drag and double-tap-reset a character portrait inside a managed
 * window. Start records the portrait's starting scale, which becomes the lower zoom limit and the
 * double-tap reset target. Each frame Update reads the touches: two fingers change the scale from
 * the change in finger distance. One finger either counts a tap on Began or drags the portrait by
 * the mouse-position delta, and the position is then clamped to a fixed rectangle. Closing, by the
 * back key or the back button, first notifies the optional CharaInfoController and then closes
 * window 0 of the manager.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
	public class WindowHelperCharaZoom : Evlalin.Window
	{
		/// <summary>
		/// Number of Moved frames OldUpdateCore waits before a one-finger drag takes effect.
		/// </summary>
		private const int dragCountMax = 2;							// 一定回数ドラッグ反応を待つ
		/// <summary>
		/// Number of frames a first tap stays counted; a second tap must begin before
		/// _countResetTap reaches 15, or the count is dropped.
		/// </summary>
		private const int resetDragCountMax = 15;						// 一定回数リセットまで待つ

		[Header("●Button Property")]
		[Tooltip("もどるボタン")]
		[SerializeField] public UIButton _buttonBack = null;

		[Header("●Character Property")]
		[Tooltip("キャラクター立ち絵")]
		[SerializeField] public UISprite _spriteChara = null;

		[Header("●Zoom Property")]
		[Tooltip("ズーム最大倍率")]
		[SerializeField] private float _numZoomMax = 1.5f;
		[Tooltip("ピンチ操作の補正値")]
		[SerializeField] private int _numPinchRevision = 8000;
		[Tooltip("スワイプ操作の補正値")]
		[SerializeField] private float _numPowerSwipe = 15f;

		private Vector3 _scaleOriginal = new Vector3();
		private Vector3 _prevDragPos = new Vector3();
		private Vector3 _prevDragDir = new Vector3();
		[NonSerializedAttribute]private bool _isPinched = false;
		[NonSerializedAttribute]private float _prevLength = 0.0f;
		/// <summary>
		/// Finger distance from the previous two-finger frame, compared against the current
		/// distance.
		/// </summary>
		private float _interval;
		/// <summary>
		/// Count of touch Began events; two within the reset window trigger the double-tap reset.
		/// </summary>
		private int _countTap;
		private int _countResetTap;
		private bool _touching = false;
		private int _dragStartCnt;
		private int _numScreenHalfWidth;
		private int _numScreenHalfHeight;

		/// <summary>
		/// Optional; when set, it is notified before the window closes.
		/// </summary>
		public CharaInfoController _rootScript = null;

		protected override void OnAndroidBackKey()
		{
			ResponsePushButtonCloseCallback();
		}

		/// <summary>
		/// Notifies _rootScript if present, then closes window 0 through the inherited manager.
		/// </summary>
		public void ResponsePushButtonCloseCallback()
		{
			if( _rootScript )
			{
				_rootScript.PushButtonCharaZoomBackCallback();
			}

			_manager.CloseWindow(0);
		}

		/// <summary>
		/// Reads the portrait's scale once here; it is the floor for pinch shrinking and the value
		/// that a double tap restores.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			_scaleOriginal = _spriteChara.transform.localScale;

			// Drag limits are fixed half-extents, 375 and 667, independent of the real screen
			// size.
			_numScreenHalfWidth = (int) (750 * 0.5f);
			_numScreenHalfHeight = (int) (1334 * 0.5f);

			_numPowerSwipe *= Screen.width / Screen.height;
		}

		/// <summary>
		/// Handles the same gestures as Update, except that a drag waits dragCountMax Moved frames
		/// and blends its direction with the previous one before moving.
		/// </summary>
		private void OldUpdateCore()
		{
			// マルチタッチ
			if( Input.touchCount == 2 )
			{
				_touching = true;

				float tmp = Vector2.Distance( Input.touches[0].position, Input.touches[1].position );

				// 開始座標取得
				if( Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began )
				{
					_interval = tmp;
				}
				
				if( Input.touches[0].phase != TouchPhase.Stationary && Input.touches[0].phase != TouchPhase.Began && Input.touches[1].phase != TouchPhase.Stationary && Input.touches[1].phase != TouchPhase.Began )
				{
					float x = _spriteChara.transform.localScale.x;
					float y = _spriteChara.transform.localScale.y;

					// ピンチイン
					if( tmp > _interval + 6.0f )
					{
						x = _spriteChara.transform.localScale.x + ( _interval / _numPinchRevision );
						y = _spriteChara.transform.localScale.y + ( _interval / _numPinchRevision );

						// 拡大倍率
						if( x >= _numZoomMax ) x = _numZoomMax;
						if( y >= _numZoomMax ) y = _numZoomMax;
					}
					// ピンチアウト
					else if( tmp < _interval - 6.0f )
					{
						x = _spriteChara.transform.localScale.x - ( _interval / _numPinchRevision );
						y = _spriteChara.transform.localScale.y - ( _interval / _numPinchRevision );

						// 縮小倍率
						if( x <= _scaleOriginal.x ) x = _scaleOriginal.x;
						if( y <= _scaleOriginal.y ) y = _scaleOriginal.y;
					}
					_spriteChara.transform.localScale = new Vector3( x, y, _spriteChara.transform.localScale.z );
					_isPinched = true;
				}
				
				// 今の座標保存
				_interval = tmp;
				Evlalin.Debug.Log( "interval=" + _interval + "/ tmp=" + tmp );
			}

			// タッチ終了
			if( Input.touchCount == 0 )
			{
				_isPinched = false;
				_touching = false;
				_prevDragPos = Vector3.zero;
				_prevDragDir = Vector3.zero;
				_dragStartCnt = 0;
			}
			// ドラッグ
			else if( Input.touchCount == 1 )
			{
				switch( Input.touches[0].phase )
				{
				case TouchPhase.Began:	// タップしたのはじめ１回目
					_countTap++;
					break;
					
				case TouchPhase.Moved:
					// ドラッグ
					_dragStartCnt++;
					if( _dragStartCnt >= dragCountMax )
					{
						bool isZero = ( _prevDragPos == Vector3.zero ) ? true : false;
						Vector3 dragdir = Input.mousePosition - _prevDragPos;
						float mg = Vector3.Magnitude(dragdir);
						dragdir.Normalize();
						
						if( !isZero )
						{
							dragdir += _prevDragDir;
							dragdir.Normalize();
							_spriteChara.transform.localPosition += dragdir * ( mg * _scaleOriginal.x + _numPowerSwipe * _scaleOriginal.x );
							_prevDragDir = dragdir;
						}
						
						_prevDragPos = Input.mousePosition;
					}
					break;
					
				default:
					_prevDragPos = Vector3.zero;
					_prevDragDir = Vector3.zero;
					_dragStartCnt = 0;
					break;
				}
			}
			
			// 連続でタップと同時にリセット防止
			if( _countTap > 0 )
			{
				// ダブルクリックリセットを監視する用のカウンタ
				_countResetTap++;
				
				// もしリセット防止用カウンタが面倒くさい数カウントしていたら
				if( _countResetTap >= resetDragCountMax )
				{
					_countTap = 0;
					_countResetTap = 0;
				}
			}
			
			// ダブルクリック
			if( _countTap >= 2 )
			{
				_spriteChara.transform.localScale = new Vector3( _scaleOriginal.x, _scaleOriginal.y, _spriteChara.transform.localScale.z );
				_spriteChara.transform.localPosition = Vector3.zero;
				
				_countTap = 0;
				_countResetTap = 0;
				_prevDragPos = Vector3.zero;
				_prevDragDir = Vector3.zero;
				_dragStartCnt = 0;
			}
			
			// 画面外に立ち絵を移動できない処理
			if( _spriteChara.transform.localPosition.x >= _numScreenHalfWidth )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.x = _numScreenHalfWidth;
				_spriteChara.transform.localPosition = pt;
			}
			else if( _spriteChara.transform.localPosition.x <= -_numScreenHalfWidth )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.x = -_numScreenHalfWidth;
				_spriteChara.transform.localPosition = pt;
			}
			
			if( _spriteChara.transform.localPosition.y >= _numScreenHalfHeight )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.y = _numScreenHalfHeight;
				_spriteChara.transform.localPosition = pt;
			}
			else if( _spriteChara.transform.localPosition.y <= -_numScreenHalfHeight )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.y = -_numScreenHalfHeight;
				_spriteChara.transform.localPosition = pt;
			}
		}

		protected override void Update()
		{
			base.Update();

			// マルチタッチ
			if( Input.touchCount == 2 )
			{
				_touching = true;
				
				// On a frame where either finger has Began, only the baseline distance is taken;
				// scaling happens only when neither finger is Began or Stationary.
				float tmp = Vector2.Distance( Input.touches[0].position, Input.touches[1].position );
				
				// 開始座標取得
				if( Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began )
				{
					_interval = tmp;
				}
				
				if( Input.touches[0].phase != TouchPhase.Stationary && Input.touches[0].phase != TouchPhase.Began && Input.touches[1].phase != TouchPhase.Stationary && Input.touches[1].phase != TouchPhase.Began )
				{
					float x = _spriteChara.transform.localScale.x;
					float y = _spriteChara.transform.localScale.y;
					
					// ピンチイン
					if( tmp > _interval + 6.0f )
					{
						x = _spriteChara.transform.localScale.x + ( _interval / _numPinchRevision );
						y = _spriteChara.transform.localScale.y + ( _interval / _numPinchRevision );
						
						// 拡大倍率
						if( x >= _numZoomMax ) x = _numZoomMax;
						if( y >= _numZoomMax ) y = _numZoomMax;
					}
					// ピンチアウト
					else if( tmp < _interval - 6.0f )
					{
						x = _spriteChara.transform.localScale.x - ( _interval / _numPinchRevision );
						y = _spriteChara.transform.localScale.y - ( _interval / _numPinchRevision );
						
						// 縮小倍率
						if( x <= _scaleOriginal.x ) x = _scaleOriginal.x;
						if( y <= _scaleOriginal.y ) y = _scaleOriginal.y;
					}
					Vector3 scaleNew = _spriteChara.transform.localScale;
					scaleNew.x = x;
					scaleNew.y = y;
					_spriteChara.transform.localScale = scaleNew;
					_isPinched = true;
				}
				
				// 今の座標保存
				_interval = tmp;
				Evlalin.Debug.Log( "interval=" + _interval + "/ tmp=" + tmp );
			}
			
			// タッチ終了
			if( Input.touchCount == 0 )
			{
				// With all fingers up, this clears the pinch and drag state so the next drag
				// starts fresh.
				_isPinched = false;
				_touching = false;
				_prevDragPos = Vector3.zero;
				_prevDragDir = Vector3.zero;
				_dragStartCnt = 0;
			}
			// ドラッグ
			else if( Input.touchCount == 1 )
			{
				switch( Input.touches[0].phase )
				{
				case TouchPhase.Began:	// タップしたのはじめ１回目
					_countTap++;
					break;
					
				case TouchPhase.Moved:
					// ドラッグ
					bool isZero = ( _prevDragPos == Vector3.zero ) ? true : false;
					// Uses the mouse position, not the touch. On the first Moved frame
					// _prevDragPos is zero, so only the position is stored. Example: later, a
					// 10-unit move with a power of 15 and an original x scale of 1 shifts the
					// portrait 25 units along the move direction.
					Vector3 dragdir = Input.mousePosition - _prevDragPos;
					float mg = Vector3.Magnitude(dragdir);
					dragdir.Normalize();
					
					if( !isZero )
					{
						_spriteChara.transform.localPosition += dragdir * ( mg * _scaleOriginal.x + _numPowerSwipe * _scaleOriginal.x );
						_prevDragDir = dragdir;
					}
					
					_prevDragPos = Input.mousePosition;
					break;

				case TouchPhase.Stationary:
					break;
					
				default:
					// When a single touch ends or is canceled, the drag baseline is reset.
					_prevDragPos = Vector3.zero;
					_prevDragDir = Vector3.zero;
					_dragStartCnt = 0;
					break;
				}
			}
			
			// 連続でタップと同時にリセット防止
			if( _countTap > 0 )
			{
				// ダブルクリックリセットを監視する用のカウンタ
				_countResetTap++;
				
				// もしリセット防止用カウンタが面倒くさい数カウントしていたら
				if( _countResetTap >= resetDragCountMax )
				{
					_countTap = 0;
					_countResetTap = 0;
				}
			}
			
			// ダブルクリック
			if( _countTap >= 2 )
			{
				// On a double tap, this restores the original x and y scale, keeps z, recenters
				// the portrait and clears all gesture counters.
				Vector3 pt = _spriteChara.transform.localScale;
				pt.x = _scaleOriginal.x;
				pt.y = _scaleOriginal.y;
				_spriteChara.transform.localScale = pt;
				_spriteChara.transform.localPosition = Vector3.zero;
				
				_countTap = 0;
				_countResetTap = 0;
				_prevDragPos = Vector3.zero;
				_prevDragDir = Vector3.zero;
				_dragStartCnt = 0;
			}
			
			// 画面外に立ち絵を移動できない処理
			if( _spriteChara.transform.localPosition.x >= _numScreenHalfWidth )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.x = _numScreenHalfWidth;
				_spriteChara.transform.localPosition = pt;
			}
			else if( _spriteChara.transform.localPosition.x <= -_numScreenHalfWidth )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.x = -_numScreenHalfWidth;
				_spriteChara.transform.localPosition = pt;
			}
			
			if( _spriteChara.transform.localPosition.y >= _numScreenHalfHeight )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.y = _numScreenHalfHeight;
				_spriteChara.transform.localPosition = pt;
			}
			else if( _spriteChara.transform.localPosition.y <= -_numScreenHalfHeight )
			{
				Vector3 pt = _spriteChara.transform.localPosition;
				pt.y = -_numScreenHalfHeight;
				_spriteChara.transform.localPosition = pt;
			}
		}
	}
}
