/*
 * On click, stores its inspector-set area ID in the dungeon play data, then sends
 * EventClickButtonArea to the optional receiver.
 */
using UnityEngine;

namespace DungeonAreaSelectScene
{
public class AreaObject : MonoBehaviour
{
	//エリアタップ時のイベント通知先
	public GameObject _objectEventReceiver;
	public uint _areaID = 0;

	void Start(){
	}
	
	void Update () {
	}
	
	public void OnClick(){
		PlayData.DungeonData.SetAreaID(_areaID);
		

		if(_objectEventReceiver != null){
			_objectEventReceiver.SendMessage("EventClickButtonArea");
		}
	}
	
}
}//DungeonAreaSelectScene
