/*
 * Detects a long press. While the object is held and not dragged, Update adds scaled frame time,
 * and once that exceeds _pressTimeActionSecond it sends _methodNameLongPress to _messageSendObject
 * a single time. During the hold it disables the object's UIDragScrollView and the linked
 * ReleaseButton, so neither scrolling nor a release click follows. On release, OnPress restores
 * both and sends the release message, but only if the long press fired.
 */
using UnityEngine;

namespace Evlalin {
	public class LongPress :MonoBehaviour {
		public float  _pressTimeActionSecond = 0.4f;	// 長押しと判定する時間。
		public float  _dragMargin = 10.0f;				// ドラッグと判定する移動量。
		
		public GameObject	_messageSendObject	= null;
		public string 		_methodNameLongPress;
		public string 		_methodNameRelease;
		public int			_sendProperty		= 0;
		public ReleaseButton	_releaseButton	= null;	// Releaseを無効にするObject。


		private bool  				_isPress;			// 押されてる。
		private float 				_pressTime;			// 押されてる時間。
		private bool  				_isPressAction;		// アクション済み。
		private bool  				_isDrag;			// Dragと認識されているか。
		private	UIDragScrollView	_dragScrollView;	// ドラッグスクロールビュー。
		private bool				_isDragScrollViewEnable;	// DragScrollViewのEnableの値を長押し中は無効にするので退避しておく。


		void Start() {
			//long press.
			_isPress     = false;
			_pressTime   = 0;
			_isPressAction = false;
			_isDrag      = false;

			_dragScrollView = this.gameObject.GetComponent<UIDragScrollView>();
			_isDragScrollViewEnable = (_dragScrollView == null) ? false : _dragScrollView.enabled;
		}

		void Update() {
			if( _isPress  &&  !_isDrag ) {
				_pressTime += Time.deltaTime;
				if( _pressTime > _pressTimeActionSecond ) {
					if( !_isPressAction ) {
						if( _dragScrollView != null ) {
							// The enabled state is read again here rather than kept from Start, so
							// release restores whatever the scroll view had just before the hold.
							_isDragScrollViewEnable = _dragScrollView.enabled;
							_dragScrollView.enabled = false;	// 長押し中はドラッグスクロールを不能にする。
						}
						if( _releaseButton != null ) {
							_releaseButton.enabled = false;	// releaseを無効にする。
						}
						_messageSendObject.SendMessage( _methodNameLongPress, _sendProperty );
						_isPressAction = true;
					}
				}
			}
		}
		
		private void OnPress( bool isPress ) {
			if( isPress ) {
				_isPress   = true;
				_pressTime = 0;
				_isPressAction = false;
			}else{
				if( _isPressAction ) {
					if( _methodNameRelease.Length > 0 ) {
						_messageSendObject.SendMessage( _methodNameRelease, _sendProperty );
					}
					if( _dragScrollView != null ) {
						_dragScrollView.enabled = _isDragScrollViewEnable;	// ドラッグスクロールを受けるかの設定を元に戻す。
					}
					if( _releaseButton != null ) {
						_releaseButton.enabled = true;	// releaseを有効にする。
					}
				}
				_isPress = false;
				_pressTime = 0;
				_isPressAction = false;
				_isDrag = false;
			}
		}

		// ドラッグと認識した時。
		private void OnDrag( Vector2 delta ) {
			// Only a single event's delta counts, not a running total: with the default margin of
			// 10, one movement of 12 marks a drag and stops the timing until release.
			if( delta.magnitude > _dragMargin ) {
				_isDrag = true;
			}
		}
	}
}
