/*
 * Turns press and drag events into a click message on press and a release message on lift, both
 * sent to _messageSendObject with _sendProperty. The release message is suppressed when the finger
 * dragged farther than _dragMargin in total. An optional BundleTween plays forward on press and in
 * reverse on release.
 */
using UnityEngine;

namespace Evlalin {
	public class ReleaseButton :MonoBehaviour {
		public float  _dragMargin = 10.0f;  // これ以上ならDragと認識。

		public GameObject	_messageSendObject	= null;
		public string 		_methodNameClick	= string.Empty;
		public string 		_methodNameRelease	= string.Empty;
		public int			_sendProperty		= 0;
		public GameObject	_tweenTarget		= null;


		private bool				_isDrag;
		private bool				_isPress;
		private BundleTween			_bundleTween	= null;
		private float				_dragDeltaSum;
		
        public bool enabled {
            get {
                return base.enabled;
            }
            set {
                // Only a real change resets the press, drag and tween state. When LongPress
                // disables this mid-press, the lift is ignored while disabled, and no pending
                // release remains once it is enabled again.
                if ( base.enabled != value ) {
                    _isPress		= false;
                    _isDrag			= false;
                    _dragDeltaSum	= 0;
                    if ( _bundleTween != null ) {
                        _bundleTween.Stop(0);
                    }
                }
                base.enabled = value;
            }
        }

		void Start() {
			_isDrag  = false;
			_isPress = false;

			if( _tweenTarget != null ) {
				_bundleTween = new BundleTween( _tweenTarget );
			}
		}
		
		void Update() {
		}

		void OnPress( bool isPress ) {
            if ( !enabled ) { return; }
			if( isPress ) {  // 押した。
				if( _methodNameClick.Length > 0 ) {
					_messageSendObject.SendMessage( _methodNameClick, _sendProperty );
				}

				if( _bundleTween != null ) {
					_bundleTween.Play();
				}

				_isPress = true;
				_isDrag  = false;
				_dragDeltaSum = 0.0f;
			}else{		// 離した。
				if( _isPress ) {
					if( !_isDrag ) {	// ドラッグしてない。
						if( _methodNameRelease.Length > 0 ) {
							_messageSendObject.SendMessage( _methodNameRelease, _sendProperty );
						}
					}

					if( _bundleTween != null ) {
						_bundleTween.PlayReverse();
					}
				}
				_isPress = false;	// 何もなかった時にもしておく。
			}
		}

		// ドラッグと認識した時。
		void OnDrag(Vector2 delta) {
            if ( !enabled ) { return; }
			if( _isPress ) {
				// Unlike LongPress, deltas add up here: three moves of 4 make 12, which is over
				// the default 10, so the release message is skipped.
				_dragDeltaSum += delta.magnitude;
				if( _dragDeltaSum > _dragMargin ) {
					_isDrag = true;
				}
			}
		}
	}
}
