/*
 * Reports touches from Unity's Input in NGUI's UICamera.Touch form, and caps the count at one so
 * callers only ever see a single touch.
 */
using UnityEngine;

namespace Evlalin {
	public class InputTouch {
		public static int GetInputTouchCount() {
			return Input.touchCount == 0 ? 0 : 1;
		}
		
		public static UICamera.Touch GetInputTouch( int index ) {
			UICamera.Touch touch = new UICamera.Touch();
			Touch baseTouch = Input.GetTouch( index );
	
			// NGUI側で登録された touch のうち、fingerIdが一致しているものを更新用ポインタとして指定
			if ( UICamera.activeTouches.Count > 0 ) {
				bool bFind = false;
				// When NGUI already tracks touches, the requested index is replaced by the first
				// Input touch whose fingerId UICamera.GetTouch finds, so the returned data follows
				// the finger NGUI is handling; if none matches, the touch at the given index is
				// kept.
				for ( int i = 0; i < Input.touchCount; i++ ) {
					Touch inTouch = Input.GetTouch( i );
					UICamera.Touch outTouch = UICamera.GetTouch( inTouch.fingerId, false );
					if ( outTouch != null ) {
						baseTouch = inTouch;
						bFind = true;
						break;
					}
				}
				
				if ( ! bFind ) {
					Debug.Log( "GetInputTouch : No found fingerId" );
				}
			}
			
			touch.fingerId	= baseTouch.fingerId;
			touch.phase		= baseTouch.phase;
			touch.position	= baseTouch.position;
			touch.tapCount	= baseTouch.tapCount;
			return touch;
		}
	}
}
