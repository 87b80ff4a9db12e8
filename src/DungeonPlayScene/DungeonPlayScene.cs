/*
 * Gathers the data a dungeon needs before building it, and lays out a fixed grid of board squares.
 * For trial dungeons, the helper character comes from a fixed party table and is written into the
 * backup progress only while no progress is recorded. For other dungeons, the coroutine requests
 * the selected party, then details of its characters, waiting each time on a shared flag that the
 * matching callback clears. The dungeon core is created from the collected init data only after
 * either path finishes.
 */
namespace DungeonPlayScene
{
	public class Root : Game.SceneRoot {
		public DungeonCore.InitializeData _dungeonCoreInitData;

		bool _waitResponse;

		public Root() { }

		protected override void Awake()
		{
			base.Awake();

			Evlalin.FrameRateController.EnableVariableFrameRate(false);
			Evlalin.SceneManager.GetInstance().SetSkipDisableForceFrameRate(true);
		}

		System.Collections.IEnumerator Start()
		{
			//ダンジョンの種類に応じてデータロードの方法を変える
			uint dungeonID = Backup.BackupData.dungeonProcessInfo.floorInfo.GetDungeonID();
			if(Table.DungeonTable.GetDungeonType(dungeonID) == MinoType.DungeonType.Trial)
			{
				Backup.BackupData.DungeonProcessInfo processInfo = Backup.BackupData.dungeonProcessInfo;
				// When progress is already set, the saved helper is left unchanged.
				if(!processInfo.progress)
				{
					Table.FixedPartyTable.FixedPartyData fixedPartyData = Table.FixedPartyTable.GetFixedPartyData(dungeonID);
					Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo helperChara = default(Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo);

					Table.FixedPartyTable.CharaData fixedCharaData = fixedPartyData._charaDatas[Game.Defines.PartyCharacterHelperIndex];
					// The default struct is initialized before any field is filled, so slots not
					// written below keep their initialized values.
					helperChara.Initialize();
					helperChara.NPCFlag = true;
					helperChara.charaID.value = fixedCharaData._charaID.value;
					helperChara.level.value = fixedCharaData._level.value;
					helperChara.skillInfo.Initialize();
					// The helper's autoSkillInfo must have at least as many slots as the table
					// lists skills.
					for(int number = 0;number < fixedCharaData._charaAutoSkillDatas.Count;++number)
					{
						helperChara.autoSkillInfo[number].autoSkillID.value = fixedCharaData._charaAutoSkillDatas[number]._charaAuotSkillID.value;
						helperChara.autoSkillInfo[number].level.value = fixedCharaData._charaAutoSkillDatas[number]._level.value;
					}
					// The bound is the helper's equipment slot count, so the table must supply at
					// least that many equipment entries.
					for(int number = 0;number < helperChara.equipmentInfo.Length;++number)
					{
						helperChara.equipmentInfo[number].equipmentID.value = fixedCharaData._equipmentDatas[number]._equipmentID.value;
						helperChara.equipmentInfo[number].qualityValue.value = fixedCharaData._equipmentDatas[number]._value.value;
					}
					processInfo.charaInfo.helperChara = helperChara;
				}
			}
			else
			{
				// The flag is raised before the request so that a callback that fires at once
				// still clears it, rather than being overwritten afterwards.
				_waitResponse = true;
				Game.GameNetworkRequestSet.GetPartyData(
					new Game.GameNetworkHandler.ResponseGetPartyDataCallback(GetPartyDataCallBack),
					Game.GameNetworkManager.ConnectingWindowType.Mask,
					null);

				// Yields one frame per check and leaves only once a callback clears the flag.
				while(_waitResponse)
				{
					yield return null;
				}

				Network.NetworkCommand.RequestUserCharaListDetail requestUserCharaListDetail = new Network.NetworkCommand.RequestUserCharaListDetail();
				System.Collections.Generic.List<uint> managementCharaIDs = new System.Collections.Generic.List<uint>();
				// Reads the party set stored by GetPartyDataCallBack and skips empty slots marked
				// InvalidID, so a party of three with one empty slot sends two IDs.
				for(int partyPosition = 0;partyPosition < _dungeonCoreInitData._partySetData._partyCharaDatas.Length;++partyPosition)
				{
					uint managementCharaID = _dungeonCoreInitData._partySetData._partyCharaDatas[partyPosition]._MCharaID.value;
					if(managementCharaID != Game.Defines.InvalidID)
					{
						managementCharaIDs.Add(managementCharaID);
					}
				}
				requestUserCharaListDetail.MCharaIDs = managementCharaIDs.ToArray();
				
				_waitResponse = true;
				Game.GameNetworkRequestSet.GetCharaDetail(
					new Game.GameNetworkHandler.ResponseGetCharaDetailCallback(GetCharaDetailCallback),
					requestUserCharaListDetail,
					Game.GameNetworkManager.ConnectingWindowType.Mask,
					null);
				
				while(_waitResponse)
				{
					yield return null;
				}
			}

			// Reached only after both network steps or the trial setup are done; passing false
			// keeps the core's local transform values.
			DungeonCore core = DungeonCore.CreateInstance(_dungeonCoreInitData);
			core.transform.SetParent(this.transform, false);
		}

		protected override void Update()
		{
		}

		void GetPartyDataCallBack(Game.GameNetworkCommand.ResponseUserPartyList partyData)
		{
			_waitResponse = false;
			// Keeps only the party set at the index saved in the backup.
			_dungeonCoreInitData._partySetData = partyData._partySetDatas[Backup.BackupData.dungeonProcessInfo.partyInfo.selectCharaSetIndex.value];
		}

		void GetCharaDetailCallback(Game.GameNetworkCommand.ResponseUserCharaListDetail charaDetail)
		{
			_waitResponse = false;
			_dungeonCoreInitData._charaDetail = charaDetail;
		}
	}

	public class SquareInfo {
		public const int squareColCount = 5;
		public const int squareRowCount = 6;
		/// <summary>
		/// 5 columns by 6 rows gives 30 squares.
		/// </summary>
		public const int squareMax = squareColCount*squareRowCount;
		public const float squareWidth = 140f;
		public const float squareHeight = 140f;

		/// <summary>
		/// -140*2-2 = -282 is the center x of column 0, and 140*2+70 = 350 below is the center y of
		/// row 0.
		/// </summary>
		public const float squareBaseX = -squareWidth*2-2;
		public const float squareBaseY = squareHeight*2+70;

		static readonly Square[][] _square;

		static SquareInfo() {
			_square = new Square[squareRowCount][];

			UnityEngine.Vector3 vec = UnityEngine.Vector3.zero;
			vec.y = squareBaseY;
			// Rows step down and columns step right, so row 0 col 0 sits at (-282, 350) and row 5
			// col 4 at (278, -350).
			for(int row = 0; row < squareRowCount; row++) {
				vec.x = squareBaseX;
				_square[row] = new Square[squareColCount];
				for(int col = 0; col < squareColCount; col++) {
					_square[row][col] = new Square(vec);
					vec.x += (squareWidth);
				}
				vec.y -= squareHeight;
			}
		}

		/// <summary>
		/// Arguments are column first, but the array is indexed row first; out-of-range values
		/// throw.
		/// </summary>
		public static UnityEngine.Vector3 GetPosition(int col, int row) {
			return _square[row][col].GetPosition();
		}

		public static UnityEngine.Rect GetRect(int col, int row) {
			UnityEngine.Vector3 position = _square[row][col].GetPosition();
			// The rect's corner is the center minus half a square, so (0, 0) gives a rect from
			// (-352, 280) that is 140 wide and 140 high.
			UnityEngine.Rect rect = new UnityEngine.Rect(position.x-squareWidth/2, position.y-squareHeight/2, squareWidth, squareHeight);
			return rect;
		}
	}

	/// <summary>
	/// Holds only a square's fixed center, set once at construction.
	/// </summary>
	class Square {
		UnityEngine.Vector3 _position;

		public Square(UnityEngine.Vector3 position) {
			_position = position;
		}

		public UnityEngine.Vector3 GetPosition() {
			return _position;
		}
	}
}
