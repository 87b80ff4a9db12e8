/*
 * Turns horizontal drags into left and right events. While a press is active, each drag delta is
 * added to a running sum, and when the sum's x crosses zero, the method named for that direction
 * is sent with SendMessage to the target object.
 */
using UnityEngine;

namespace Evlalin
{
	public class DragDirection : MonoBehaviour
	{
		public GameObject _messageSendObject;
		public string _methodNameDragLeftReaction;
		public string _methodNameDragRightReaction;

		private bool _isPress ;
		private Vector2 _dragDeltaSum;

		void Start ()
	    {
			// Cleared again in OnDisable, so a press that was active when the component was
			// disabled does not carry over.
			_isPress = false ;				// プレスされているかどうか。プレスされていなければ、ドラッグ時の情報は無視する。
			_dragDeltaSum = Vector2.zero;	
	    }

	    void OnDisable()
	    {
			_isPress = false ;				// プレスされているかどうか。プレスされていなければ、ドラッグ時の情報は無視する。
			_dragDeltaSum = Vector2.zero;
	    }

		void Update ()
		{
			
		}

		void OnPress( bool isPress )
		{
			if ( enabled == false )
			{
				return;
			}

			if ( isPress == true )
			{
				_isPress = true ;
				// Each new press restarts the sum at zero, so direction is measured from the point
				// where the press began.
				_dragDeltaSum = Vector2.zero;
			}
			else
			{
				_isPress = false;
			}
		}

		void OnDrag( Vector2 delta )
		{
			if ( enabled == false )
			{
				return;
			}

			if ( _isPress == true )
			{
				Vector2 before = _dragDeltaSum;
				_dragDeltaSum += delta;

				// Fires only on a sign change. For example, a sum of -3 plus a delta of +5 gives
				// 2, so the right method is sent once, and further rightward deltas send nothing.
				if ( before.x <= 0 && _dragDeltaSum.x > 0 )
				{
					_messageSendObject.SendMessage( _methodNameDragRightReaction );
				}

				if ( before.x >= 0 && _dragDeltaSum.x < 0 )
				{
					_messageSendObject.SendMessage( _methodNameDragLeftReaction );
				}
			}
		}
	}
}
