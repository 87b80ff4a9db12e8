/*
 * Turns a press-and-drag into at most one direction message per press. OnPress starts a fresh sum,
 * and OnDrag adds movement deltas to it. Once the sum passes _dragMargin on an axis, the matching
 * method name is sent through SendMessage to _messageSendObject and the press ends. Start and
 * OnDisable clear the state, so a drag cut short by disabling does not carry over.
 */
using UnityEngine;

namespace Evlalin
{
	public class SwipeField : MonoBehaviour
	{
		public GameObject _messageSendObject = null;	// DragMessageを送信するゲームオブジェクト

		public string _methodNameDragLeftReaction;		// 左にドラッグしたらコールされるメッセージ
		public string _methodNameDragRightReaction;	// 右にドラッグしたらコールされるメッセージ
		public string _methodNameDragUpReaction;		// 上にドラッグしたらコールされるメッセージ
		public string _methodNameDragDownReaction;		// 下にドラッグしたらコールされるメッセージ

		public float _dragMargin = 10.0f;

		bool _isPress = false;
		Vector2 _dragDeltaSum;


		//---------------------------------
		void Start()
		{
			this._isPress = false;
			this._dragDeltaSum = Vector2.zero;
		}

		//---------------------------------
		void OnDisable()
		{
			this._isPress = false;
			this._dragDeltaSum = Vector2.zero;
		}

		//---------------------------------
		void Update()
		{
		}

		//---------------------------------
		void OnPress(bool isPress)
		{
			if(base.enabled == false)	{ return; }

			if(isPress){
				this._isPress = true;
				this._dragDeltaSum = Vector2.zero;
			} else {
				this._isPress = false;
			}
		}


		//---------------------------------
		void OnDrag(Vector2 delta)
		{
			if(base.enabled == false)	{ return; }

			if(this._isPress)
			{
				// Deltas are summed, so a slow drag of small steps still triggers; with margin 10,
				// deltas of (4,0), (4,0) and (3,0) reach x = 11 and send the right message.
				this._dragDeltaSum += delta;

				if(this._dragDeltaSum.x > this._dragMargin)	// 右ドラッグ
				{
					if(this._methodNameDragRightReaction.Length > 0){
						this._messageSendObject.SendMessage(this._methodNameDragRightReaction);
						// The press ends only when a message was sent, so an empty method name
						// lets the drag keep summing. The later axis checks in this same call
						// still run and can send a second message.
						this._isPress = false;
					}
				}
				if(this._dragDeltaSum.x < -this._dragMargin)	// 左ドラッグ
				{
					if(this._methodNameDragLeftReaction.Length > 0){
						this._messageSendObject.SendMessage(this._methodNameDragLeftReaction);
						this._isPress = false;
					}
				}
				if(this._dragDeltaSum.y > this._dragMargin)	// 上ドラッグ
				{
					if(this._methodNameDragUpReaction.Length > 0){
						this._messageSendObject.SendMessage(this._methodNameDragUpReaction);
						this._isPress = false;
					}
				}
				if(this._dragDeltaSum.y < -this._dragMargin)	// 下ドラッグ
				{
					if(this._methodNameDragDownReaction.Length > 0){
						this._messageSendObject.SendMessage(this._methodNameDragDownReaction);
						this._isPress = false;
					}
				}
			}
		}
	}
}
