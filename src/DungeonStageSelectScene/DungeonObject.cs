using UnityEngine;
using PlayData;//DungeonDataを使うために必要
using Table;

namespace DungeonStageSelectScene
{
	/// <summary>
	/// ダンジョン開始ボタン：ダンジョン選択シーン専用
	/// </summary>
	public class DungeonObject : MonoBehaviour 
	{//==========================================
		
		//Inspector接続
		
		/// <summary>
		/// イベント通知先ObjectのGameObject
		/// </summary>
		public GameObject _objectEventReceiver;
	
		/// <summary>
		/// ダンジョン名ラベル
		/// </summary>
		public UILabel _dungeonNameLabel;
	
		/// <summary>
		/// フロア数名ラベル
		/// </summary>
		public UILabel _floorNumLabel;

		//==========================================
	
		//パラメータ
	
		/// <summary>
		/// 自分のボタン番号(ダンジョンIndex)
		/// </summary>
		public int _dungeonIndex;

		/// <summary>
		/// 自分が指しているダンジョンのID
		/// </summary>
		public uint _dungeonID;

	
		//==================================================
	
		/// <summary>
		/// <初期化関数>
		/// </summary>
		private void Start () 
		{
		
		}//Start()




		/// <summary>
		/// <更新関数>
		/// </summary>
		private void Update () 
		{
		
		}//Update()

		/// <summary>
		/// ダンジョンセット関数
		/// </summary>
		public void SetDungeon(int dungeonIndex, uint dungeonID) 
		{
			_dungeonIndex = dungeonIndex;
			_dungeonID = dungeonID;
			
			string DungeonName = DungeonTable.GetName(dungeonID);
			// Drops the name's last character and appends the 1-based button number, so a
			// five-character name with dungeonIndex 2 shows its first four characters plus "3". An
			// empty name makes Remove throw.
			_dungeonNameLabel.text = DungeonName.Remove(DungeonName.Length-1) + (dungeonIndex+1);

			//ダンジョンの階層数を取得
			int HierarchyNum = DungeonTable.GetHierarchyNum(dungeonID);

			//ダンジョンのフロア数を取得
			int FloorNum = 0;
			// The total counts floors across all hierarchies. Zero hierarchies or floors leaves it
			// at 0.
			for (int Num = 0; Num < HierarchyNum; Num++)
			{
				//ダンジョンの階層のIDを取得
				uint HierarchyID =  DungeonTable.GetHierarchyID(dungeonID, Num);

				//ダンジョンの階層のフロア数を取得
				int floorNum = HierarchyTable.GetFloorNum(HierarchyID);

				//ダンジョンの階層ごとのフロアID(階)を取得
				for (int nextNum = 0; nextNum < floorNum; nextNum++)
				{
					uint FloorID = HierarchyTable.GetFloorID(HierarchyID, nextNum);

					//もしFloorIDが0ならスルー
					if (FloorID == 0)
					{
						// A FloorID of 0 is not counted as a floor.
						continue;
					}

					FloorNum++;
				}//for nextNum

			}//for Num
						
			_floorNumLabel.text = "フロア数：" + FloorNum;

		}//SetDungeon()

		
	
		//==================================================
	
		/// <summary>
		/// <タッチ処理関数>
		/// </summary>
		public void OnClick()
		{
			//DungeonDataにダンジョンのIDセット
			DungeonData.SetDungeonID(_dungeonID);
		
			//イベント通知先に通知
			if(_objectEventReceiver != null)
			{
				// The receiver needs an EventClickButtonStage method, or Unity's SendMessage logs
				// an error.
				_objectEventReceiver.gameObject.SendMessage("EventClickButtonStage");
			}
		
			
		}//OnClick()
		
	}//class DungeonObject
		
}//namespace DungeonStageSelectScene
