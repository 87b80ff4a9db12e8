/*
 * Turns press and drag callbacks into drag-start, drag-end and one quick-move message, sent by
 * SendMessage to _messageSendObject with _sendProperty. An empty method name suppresses that
 * message. Update ends a drag and sends drag-end if the collider is disabled mid-drag.
 */
using UnityEngine;
//スワイプを継承するものを変更する際は、AreaRootのビルボードを参考にライブラリごと検索して
//変更必須なので注意

namespace DungeonAreaSelectScene
{
public class Dragging : MonoBehaviour 
{
    public GameObject _messageSendObject;
	public BoxCollider _boxColliderObject;
	public string _methodNameDragStart;
	public string _methodNameDragEnd;
	public string _methodNameDragQuick;
	public int _sendProperty;
	
	public float _dragMargin = 10;			//この値より、小さくドラッグしたときはUpdate時にドラッグになっていないことに設定する
	public float _dragQuick = 5;			//この値より、早く動かすとドラッグクイックのメッセージが送られる;
	
	private bool _isDragging = false;
	private bool _isQuicked = false;
	
	//ドラッグが開始したときに送るメッセージ
	//ドラッグが終了したときに送るメッセージ
	//ドラッグの方向転換のメッセージ
	
	private float _magnitudeOld = 0;
	
	void Start () 
	{
		_isDragging = false;
	}
	
	void Update () 
	{
		//ドラッグ中なら
		if(_isDragging){
			if(_boxColliderObject != null && _boxColliderObject.enabled == false){
				_isDragging = false;
				if(_methodNameDragEnd.Length > 0){
					_messageSendObject.SendMessage(_methodNameDragEnd, _sendProperty);
				}
			}
		}
	}
	
	void OnPress(bool isPress)
	{
		//完全に離された状態の最終
		if(isPress == false){
			_isDragging = false;
			_isQuicked = false;
			if(_methodNameDragEnd.Length > 0){
				_messageSendObject.SendMessage(_methodNameDragEnd, _sendProperty);
			}
		}
		
		//再度ドラッグしたときに判定するに備えて初期化
		_magnitudeOld = 0;
	}
	
	void OnDrag(Vector2 delta)
	{
		//マージンを超える移動量なら、ドラッグと見なす
		if (!_isDragging && delta.magnitude > _dragMargin) {
			_isDragging = true;
			if(_methodNameDragStart.Length > 0){
				_messageSendObject.SendMessage(_methodNameDragStart, _sendProperty);
			}
		}
		
		//方向転換
		if(_isDragging && !_isQuicked && Mathf.Abs(_magnitudeOld - delta.y) > _dragQuick){
			_isQuicked = true;
			if(_methodNameDragQuick.Length > 0){
				_messageSendObject.SendMessage(_methodNameDragQuick, _sendProperty);
			}
		}
		
		_magnitudeOld = delta.y;
	}
}
}//DungeonAreaSelectScene
