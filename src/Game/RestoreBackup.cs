/*
 * Rebuilds local backup data from server responses stage by stage and saves it when all stages
 * finish. Start turns the chosen sections into a bit mask and begins the walk through Status in
 * declaration order; NextRestore advances one stage, runs it if the mask enables it or skips it by
 * calling itself again. Each stage either finishes at once, or its response callback continues the
 * walk, defers the next request to Update via _update, or stops through ErrorRestore. Update must
 * be polled: it fires deferred steps and, after the last stage, waits for the network manager to
 * go idle before saving.
 */
using System;
namespace Game
{
	public class RestoreBackup
	{
		public enum Mode
		{
			AllBackup,
			CharaOnly
		}

		/// <summary>
		/// Each value's number is its bit position in the mask built by Start, which NextRestore
		/// tests: Dungeon is mask value 1, Chara 2, Equipment 4, Ingredient 8, Cookware 16,
		/// Restaurant 32, Profile 64, Tutorial 128, FollowList 256, Record 512 and All 1024.
		/// </summary>
		public enum Section
		{
			Dungeon,
			Chara,
			Equipment,
			Ingredient,
			Cookware,
			Restaurant,
			Profile,
			Tutorial,
			FollowList,
			Record,
			/// <summary>
			/// All enables every stage, including the seven that no other section reaches: System,
			/// NativeTagName, PartySet, PartySelectSort, Setting, Tips and SolcheRequest.
			/// </summary>
			All
		}

		/// <summary>
		/// Stages run in this declared order, so reordering values changes both the request order
		/// and the progress percentage; Area must stay before Dungeon, Chara before Tutorial, and
		/// Restaurant before Food, because each later stage reads what the earlier one stored.
		/// </summary>
		public enum Status
		{
			Idol,
			System,
			NativeTagName,
			Area,
			Dungeon,
			DungeonPlay,
			Chara,
			Equipment,
			Ingredient,
			Cookware,
			PartySet,
			PartySelectSort,
			Restaurant,
			Food,
			RestaurantSort,
			Record,
			Profile,
			Setting,
			Tutorial,
			Tips,
			FollowList,
			SolcheRequest,
			NetworkEndWait,
			End
		}

		private delegate void UpdateCallback();

		/// <summary>
		/// Batch size for detail requests; GetCharaDetail and GetEquipmentDetail use the same value
		/// written as the literal 30.
		/// </summary>
		private const int CharaGetNum = 30;
		private const int EquipmentGetNum = 30;

		private RestoreBackup.Status _status = RestoreBackup.Status.Idol;
		/// <summary>
		/// Bit mask of requested sections, with bit 1 &lt;&lt; n set for Section value n; rebuilt
		/// on every Start call.
		/// </summary>
		private ulong _resotreSection;
		private bool _isSuccess = false;
		/// <summary>
		/// Passed to every request: Mask when the constructor asked for a connecting window, None
		/// otherwise.
		/// </summary>
		private GameNetworkManager.ConnectingWindowType _connectingWindowType;

		/// <summary>
		/// Step for the next Update call to run; response callbacks put the following request here
		/// instead of calling it directly, and Update clears it after one run.
		/// </summary>
		private RestoreBackup.UpdateCallback _update = null;

		/// <summary>
		/// Area IDs collected by the Area stage and walked by the Dungeon stage, one request per
		/// area, with _areaIDIndex pointing at the next area.
		/// </summary>
		private System.Collections.Generic.List<uint> _areaIDs;
		private int _areaIDIndex;

		/// <summary>
		/// Chara IDs copied from the list response; _MCharaIDIndex is the next unrequested position
		/// and is advanced as each batch is built.
		/// </summary>
		private uint[] _MCharaIDs;
		private int _MCharaIDIndex;

		private uint[] _MEquipmentIDs;
		private int _MEquipmentIDIndex;

		/// <summary>
		/// Held between the chained Restaurant responses until RestaurantUpdate passes both to the
		/// restaurant info.
		/// </summary>
		private GameNetworkCommand.ResponseUserPartyList _partyList;
		private GameNetworkCommand.ResponseUserProfile _profile;

		public RestoreBackup(bool isShowConnectingWindow = true)
		{
			if (isShowConnectingWindow)
			{
				this._connectingWindowType = GameNetworkManager.ConnectingWindowType.Mask;
			}
			else
			{
				this._connectingWindowType = GameNetworkManager.ConnectingWindowType.None;
			}
		}

		/// <summary>
		/// Rebuilds the mask from scratch, so earlier selections are dropped and duplicates just
		/// set the same bit. A run starts only from Idol or End; a call in the middle of a run only
		/// swaps the mask, which changes which later stages execute. An empty array gives a zero
		/// mask: every stage is skipped and the run still ends in success with a save.
		/// </summary>
		public void Start(RestoreBackup.Section[] _sections)
		{
			this._resotreSection = 0uL;
			for (int i = 0; i < _sections.Length; i++)
			{
				// Example: { Chara, Restaurant } sets bits 1 and 5, giving 2 | 32 = 34.
				this._resotreSection |= 1uL << (int)_sections[i];
			}
			if (this._status == RestoreBackup.Status.Idol || this._status == RestoreBackup.Status.End)
			{
				// Reset to Idol so the increment in NextRestore lands on System, the first stage.
				this._status = RestoreBackup.Status.Idol;
				this.NextRestore();
			}
		}

		public bool isEnd()
		{
			return this._status == RestoreBackup.Status.End;
		}

		public bool isSuccess()
		{
			return this._isSuccess == true;
		}

		/// <summary>
		/// Stage number as a percentage of End's value 23, rounded down: Chara (6) gives
		/// floor(26.08) = 26, NetworkEndWait (22) gives 95 and End gives 100. Skipped stages still
		/// count, so the value jumps past them.
		/// </summary>
		public double GetRestoreProgress()
		{
			return global::System.Math.Floor((double)((int)this._status / 23f * 100f));
		}

		/// <summary>
		/// Increments the status and dispatches the stage it lands on; a disabled stage recurses at
		/// once, so a whole run of skipped stages advances in one call. Each case tests the All bit
		/// first and then the section bits that need that stage. Leaving SolcheRequest lands on
		/// NetworkEndWait, which falls to the default branch and waits for Update.
		/// </summary>
		private void NextRestore()
		{
			// Reached only from Update once network activity has stopped; this is the only place
			// that marks success and saves the rebuilt backup.
			if (this._status == RestoreBackup.Status.NetworkEndWait)
			{
				this._status = RestoreBackup.Status.End;
				this._isSuccess = true;
				Backup.BackupData.Save();
				return;
			}
			this._status += 1;
			switch (this._status)
			{
			case RestoreBackup.Status.Idol:
				break;
			case RestoreBackup.Status.System:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.System();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.NativeTagName:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.NativeTagName();
					return;
				}
				this.NextRestore();
				return;
			// Area runs for exactly the same bits as Dungeon, so _areaIDs is always filled before
			// the Dungeon stage indexes it.
			case RestoreBackup.Status.Area:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Area();
					return;
				}
				if ((this._resotreSection & 1uL) == 1uL)
				{
					this.Area();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Dungeon:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Dungeon();
					return;
				}
				if ((this._resotreSection & 1uL) == 1uL)
				{
					this.Dungeon();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.DungeonPlay:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.DungeonPlay();
					return;
				}
				if ((this._resotreSection & 1uL) == 1uL)
				{
					this.DungeonPlay();
					return;
				}
				this.NextRestore();
				return;
			// The Restaurant and Tutorial bits also enable this stage; the Tutorial stage reads
			// the chara info rebuilt here, and Restaurant runs for the same bits.
			case RestoreBackup.Status.Chara:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Chara();
					return;
				}
				if ((this._resotreSection & 2uL) == 2uL)
				{
					this.Chara();
					return;
				}
				if ((this._resotreSection & 32uL) == 32uL)
				{
					this.Chara();
					return;
				}
				if ((this._resotreSection & 128uL) == 128uL)
				{
					this.Chara();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Equipment:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Equipment();
					return;
				}
				if ((this._resotreSection & 4uL) == 4uL)
				{
					this.Equipment();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Ingredient:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Ingredient();
					return;
				}
				if ((this._resotreSection & 8uL) == 8uL)
				{
					this.Ingredient();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Cookware:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Cookware();
					return;
				}
				if ((this._resotreSection & 16uL) == 16uL)
				{
					this.Cookware();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.PartySet:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.PartySet();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.PartySelectSort:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.PartySelectSort();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Restaurant:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Restaurant();
					return;
				}
				if ((this._resotreSection & 2uL) == 2uL)
				{
					this.Restaurant();
					return;
				}
				if ((this._resotreSection & 32uL) == 32uL)
				{
					this.Restaurant();
					return;
				}
				if ((this._resotreSection & 128uL) == 128uL)
				{
					this.Restaurant();
					return;
				}
				this.NextRestore();
				return;
			// Food reads the rank stored by the Restaurant stage, which these same bits always
			// enable earlier in the run.
			case RestoreBackup.Status.Food:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Food();
					return;
				}
				if ((this._resotreSection & 32uL) == 32uL)
				{
					this.Food();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.RestaurantSort:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.RestaurantSort();
					return;
				}
				if ((this._resotreSection & 32uL) == 32uL)
				{
					this.RestaurantSort();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Record:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Record();
					return;
				}
				if ((this._resotreSection & 512uL) == 512uL)
				{
					this.Record();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Profile:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Profile();
					return;
				}
				if ((this._resotreSection & 64uL) == 64uL)
				{
					this.Profile();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Setting:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Setting();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Tutorial:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Tutorial();
					return;
				}
				if ((this._resotreSection & 128uL) == 128uL)
				{
					this.Tutorial();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.Tips:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.Tips();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.FollowList:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.FollowList();
					return;
				}
				if ((this._resotreSection & 256uL) == 256uL)
				{
					this.FollowList();
					return;
				}
				this.NextRestore();
				return;
			case RestoreBackup.Status.SolcheRequest:
				if ((this._resotreSection & 1024uL) == 1024uL)
				{
					this.SolcheRequest();
					return;
				}
				this.NextRestore();
				return;
			default:
				return;
			}
		}

		/// <summary>
		/// Ends the run without saving; sections already replaced in BackupData stay replaced in
		/// memory. A pending _update is left set but not run, since Update ignores End.
		/// </summary>
		private void ErrorRestore()
		{
			this._status = RestoreBackup.Status.End;
			this._isSuccess = false;
			return;
		}

		/// <summary>
		/// Must be polled for a run to get past deferred steps and the final wait.
		/// </summary>
		public void Update()
		{
			if (this._status != RestoreBackup.Status.Idol && this._status != RestoreBackup.Status.End && this._update != null)
			{
				this._update();
				this._update = null;
			}
			// After the last stage, waits until the network manager reports no activity, then
			// collects garbage and finishes through NextRestore.
			if (this._status == RestoreBackup.Status.NetworkEndWait && !GameNetworkManager.IsGameNetworkManagerActive())
			{
				GC.Collect();
				this.NextRestore();
			}
		}

		private void System()
		{
			GameNetworkRequestSet.GetUserInfo(new GameNetworkHandler.ResponseGetUserInfoCallback(this.ResponseGetUserInfoCallback), this._connectingWindowType, null);
		}

		private void ResponseGetUserInfoCallback(GameNetworkCommand.ResponseUserInfo userInfo)
		{
			// A null response means the request failed and ends the run; every response callback
			// below follows the same rule.
			if (userInfo != null)
			{
				Backup.BackupData.userInfo.SetPlayerID(userInfo._playerID.value);
				Backup.BackupData.userInfo.SetPlayerName(userInfo._playerName);
				Backup.BackupData.userInfo.SetSupportID(userInfo._informationID.value);
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void NativeTagName()
		{
			Network.NetworkCommand.RequestUserSystemGet requestUserSystemGet = new Network.NetworkCommand.RequestUserSystemGet();
			GameNetworkRequestSet.GetUserData(new GameNetworkHandler.ResponseGetUserDataCallback(this.ResponseGetUserDataCallback), requestUserSystemGet, this._connectingWindowType, null);
			return;
		}

		private void ResponseGetUserDataCallback(GameNetworkCommand.ResponseUserSystemGet system)
		{
			if (system != null)
			{
				Backup.BackupData.userInfo.SetNativeTagName(system._nativeTagName);
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		/// <summary>
		/// Replaces the area info with a fresh, initialized object before the request, so areas
		/// missing from the response keep no old flags.
		/// </summary>
		private void Area()
		{
			Backup.BackupData.SetAreaInfo(new Backup.BackupData.AreaInfo());
			Backup.BackupData.areaInfo.Initialize();
			this._areaIDs = new System.Collections.Generic.List<uint>();
			GameNetworkRequestSet.GetAreaData(new GameNetworkHandler.ResponseGetAreaListCallback(this.ResponseGetAreaListCallback), this._connectingWindowType, null);
			return;
		}

		private void ResponseGetAreaListCallback(GameNetworkCommand.ResponseUserAreaList areaList)
		{
			if (areaList != null)
			{
				// Areas without the new mark count as already shown; new areas are flagged for
				// their opening animation, except the normal and hard start areas, which are
				// always treated as shown.
				for (int i = 0; i < areaList._areaDatas.Length; i++)
				{
					if (!areaList._areaDatas[i]._newMark)
					{
						Backup.BackupData.areaInfo.SetIsFinishedOpenAnime(areaList._areaDatas[i]._areaID.value, true);
					}
					else if (areaList._areaDatas[i]._areaID.value == Defines.AreaIDNormalAreaStart || areaList._areaDatas[i]._areaID.value == Defines.AreaIDHardAreaStart)
					{
						Backup.BackupData.areaInfo.SetIsFinishedOpenAnime(areaList._areaDatas[i]._areaID.value, true);
					}
					else
					{
						Backup.BackupData.areaInfo.SetIsFinishedOpenAnime(areaList._areaDatas[i]._areaID.value, false);
					}
					this._areaIDs.Add(areaList._areaDatas[i]._areaID.value);
				}
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		/// <summary>
		/// Fetches dungeons one area at a time, starting from the first collected area ID.
		/// </summary>
		private void Dungeon()
		{
			Backup.BackupData.SetDungeonInfo(new Backup.BackupData.DungeonInfo());
			Backup.BackupData.dungeonInfo.Initialize();
			this._areaIDIndex = 0;
			this.GetDungeonData();
		}

		private void GetDungeonData()
		{
			Network.NetworkCommand.RequestUserDungeonList requestUserDungeonList = new Network.NetworkCommand.RequestUserDungeonList();
			requestUserDungeonList.areaID = this._areaIDs[this._areaIDIndex];
			GameNetworkRequestSet.GetDungeonData(new GameNetworkHandler.ResponseGetDungeonListCallback(this.ResponseGetDungeonListCallback), requestUserDungeonList, this._connectingWindowType, null);
		}

		private void ResponseGetDungeonListCallback(GameNetworkCommand.ResponseUserDungeonList dungeonList)
		{
			if (dungeonList != null)
			{
				for (int i = 0; i < dungeonList._dungeonDatas.Length; i++)
				{
					if (dungeonList._dungeonDatas[i]._clearFlag)
					{
						Backup.BackupData.dungeonInfo.SetIsFinishedOpenAnime(dungeonList._dungeonDatas[i]._dungeonID.value, true);
					}
					else
					{
						Backup.BackupData.dungeonInfo.SetIsFinishedOpenAnime(dungeonList._dungeonDatas[i]._dungeonID.value, false);
					}
				}
				// Example: with three areas, the responses for indexes 0 and 1 queue DungeonUpdate
				// for the next area, and the third advances to the next stage.
				this._areaIDIndex++;
				if (this._areaIDs.Count > this._areaIDIndex)
				{
					this._update = new RestoreBackup.UpdateCallback(this.DungeonUpdate);
				}
				else
				{
					this.NextRestore();
				}
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void DungeonUpdate()
		{
			this.GetDungeonData();
		}

		/// <summary>
		/// Stage with no work of its own; it only advances.
		/// </summary>
		private void DungeonPlay()
		{
			this.NextRestore();
		}

		private void Chara()
		{
			Backup.BackupData.SetMyCharaInfo(new Backup.BackupData.MyCharaInfo());
			Backup.BackupData.myCharaInfo.Initialize();
			GameNetworkRequestSet.GetCharaList(new GameNetworkHandler.ResponseGetCharaListCallback(this.ResponseGetCharaListCallback), this._connectingWindowType, null);
		}

		private void ResponseGetCharaListCallback(GameNetworkCommand.ResponseUserCharaList charaList)
		{
			if (charaList != null)
			{
				// Copies the IDs out of the response wrappers so batches can be cut from a plain
				// array.
				this._MCharaIDs = new uint[charaList._MCharaIDs.Length];
				for (int i = 0; i < charaList._MCharaIDs.Length; i++)
				{
					this._MCharaIDs[i] = charaList._MCharaIDs[i].value;
				}
				this._MCharaIDIndex = 0;
				// An empty list still sends one detail request with zero IDs; its response then
				// queues CharaUpdate, which moves on.
				this.GetCharaDetail(this._MCharaIDIndex);
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		/// <summary>
		/// Sends at most 30 IDs starting at _MCharaIDIndex and moves that field past them. Example:
		/// 65 IDs go out as batches of 30, 30 and 5.
		/// </summary>
		private void GetCharaDetail(int MCharaIDIndex)
		{
			Network.NetworkCommand.RequestUserCharaListDetail requestUserCharaListDetail = new Network.NetworkCommand.RequestUserCharaListDetail();
			int num = 30;
			if (this._MCharaIDs.Length - this._MCharaIDIndex < 30)
			{
				num = this._MCharaIDs.Length - this._MCharaIDIndex;
			}
			requestUserCharaListDetail.MCharaIDs = new uint[num];
			for (int i = 0; i < num; i++)
			{
				requestUserCharaListDetail.MCharaIDs[i] = this._MCharaIDs[this._MCharaIDIndex];
				this._MCharaIDIndex++;
			}
			GameNetworkRequestSet.GetCharaDetail(new GameNetworkHandler.ResponseGetCharaDetailCallback(this.ResponseGetCharaDetailCallback), requestUserCharaListDetail, this._connectingWindowType, null);
		}

		private void ResponseGetCharaDetailCallback(GameNetworkCommand.ResponseUserCharaListDetail charaDetail)
		{
			if (charaDetail != null)
			{
				for (int i = 0; i < charaDetail._charaDatas.Length; i++)
				{
					Backup.BackupData.MyCharaInfo.MyChara myChara = new Backup.BackupData.MyCharaInfo.MyChara();
					myChara.Initialize(charaDetail._charaDatas[i]);
					Backup.BackupData.myCharaInfo.AddMyChara(myChara.managementCharaID.value, myChara);
				}
				// CharaUpdate, on the next Update, decides whether another batch is needed from
				// the index that GetCharaDetail already advanced.
				this._update = new RestoreBackup.UpdateCallback(this.CharaUpdate);
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void CharaUpdate()
		{
			if (this._MCharaIDs.Length > this._MCharaIDIndex)
			{
				this.GetCharaDetail(this._MCharaIDIndex);
			}
			else
			{
				this.NextRestore();
			}
		}

		private void Equipment()
		{
			Backup.BackupData.SetMyEquipmentInfo(new Backup.BackupData.MyEquipmentInfo());
			Backup.BackupData.myEquipmentInfo.Initialize();
			GameNetworkRequestSet.GetEquipmentList(new GameNetworkHandler.ResponseGetEquipmentListCallback(this.ResponseGetEquipmentListCallback), this._connectingWindowType, null);
		}

		private void ResponseGetEquipmentListCallback(GameNetworkCommand.ResponseUserEquipmentList equipmentList)
		{
			if (equipmentList != null)
			{
				// An empty equipment list skips the detail requests entirely.
				if (equipmentList._MEquipmentIDs.Length > 0)
				{
					this._MEquipmentIDs = new uint[equipmentList._MEquipmentIDs.Length];
					for (int i = 0; i < equipmentList._MEquipmentIDs.Length; i++)
					{
						this._MEquipmentIDs[i] = equipmentList._MEquipmentIDs[i].value;
					}
					this._MEquipmentIDIndex = 0;
					this.GetEquipmentDetail(this._MEquipmentIDIndex);
				}
				else
				{
					this.NextRestore();
				}
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		/// <summary>
		/// Same batching as GetCharaDetail: at most 30 equipment IDs per request, advancing
		/// _MEquipmentIDIndex.
		/// </summary>
		private void GetEquipmentDetail(int MEquipmentIDIndex)
		{
			Network.NetworkCommand.RequestUserEquipmentListDetail requestUserEquipmentListDetail = new Network.NetworkCommand.RequestUserEquipmentListDetail();
			int num = 30;
			if (this._MEquipmentIDs.Length - this._MEquipmentIDIndex < 30)
			{
				num = this._MEquipmentIDs.Length - this._MEquipmentIDIndex;
			}
			requestUserEquipmentListDetail.MEquipmentIDs = new uint[num];
			for (int i = 0; i < num; i++)
			{
				requestUserEquipmentListDetail.MEquipmentIDs[i] = this._MEquipmentIDs[this._MEquipmentIDIndex];
				this._MEquipmentIDIndex++;
			}
			GameNetworkRequestSet.GetEquipmentDetail(new GameNetworkHandler.ResponseGetEquipmentDetailCallback(this.ResponseGetEquipmentDetailCallback), requestUserEquipmentListDetail, this._connectingWindowType, null);
		}

		private void ResponseGetEquipmentDetailCallback(GameNetworkCommand.ResponseUserEquipmentListDetail equipmentDetail)
		{
			if (equipmentDetail != null)
			{
				for (int i = 0; i < equipmentDetail._equipmentDatas.Length; i++)
				{
					Backup.BackupData.MyEquipmentInfo.MyEquipment myEquipment = new Backup.BackupData.MyEquipmentInfo.MyEquipment();
					myEquipment.Initialize(equipmentDetail._equipmentDatas[i]);
					Backup.BackupData.myEquipmentInfo.AddMyEquipment(myEquipment.managementEquipmentID.value, myEquipment);
				}
				this._update = new RestoreBackup.UpdateCallback(this.EquipmentUpdate);
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void EquipmentUpdate()
		{
			if (this._MEquipmentIDs.Length > this._MEquipmentIDIndex)
			{
				this.GetEquipmentDetail(this._MEquipmentIDIndex);
			}
			else
			{
				this.NextRestore();
			}
		}

		private void Ingredient()
		{
			Backup.BackupData.SetMyIngredientInfo(new Backup.BackupData.MyIngredientInfo());
			Backup.BackupData.myIngredientInfo.Initialize();
			GameNetworkRequestSet.GetIngredientList(new GameNetworkHandler.ResponseGetIngredientListCallback(this.ResponseGetIngredientListCallback), this._connectingWindowType, null);
		}

		private void ResponseGetIngredientListCallback(GameNetworkCommand.ResponseUserIngredientList ingredientList)
		{
			if (ingredientList != null)
			{
				Backup.BackupData.myIngredientInfo.UpdateMyIngredientFromResponseUserIngredientList(ingredientList);
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void Cookware()
		{
			Backup.BackupData.SetMyCookwareInfo(new Backup.BackupData.MyCookwareInfo());
			Backup.BackupData.myCookwareInfo.Initialize();
			GameNetworkRequestSet.GetCookwareList(new GameNetworkHandler.ResponseGetCookwareListCallback(this.ResponseGetCookwareListCallback), this._connectingWindowType, null);
		}

		private void ResponseGetCookwareListCallback(GameNetworkCommand.ResponseUserCookwareList cookwareList)
		{
			if (cookwareList != null)
			{
				Backup.BackupData.myCookwareInfo.UpdateMyCookwareFromResponseUserCookwareList(cookwareList);
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void PartySet()
		{
			this.NextRestore();
		}

		private void PartySelectSort()
		{
			this.NextRestore();
		}

		/// <summary>
		/// Chains three requests (restaurant data, then party list, then profile), each one issued
		/// from the previous response. Only rank and experience are overwritten here; the
		/// restaurant info object itself is not replaced.
		/// </summary>
		private void Restaurant()
		{
			GameNetworkRequestSet.GetRestaurantData(new GameNetworkHandler.ResponseGetRestaurantDataCallback(this.ResponseGetRestaurantDataCallback), this._connectingWindowType, (GameNetworkManager.EndGameNetworkCallback)null);
			return;
		}

		private void ResponseGetRestaurantDataCallback(GameNetworkCommand.ResponseUserRestaurant restaurantData)
		{
			if (restaurantData != null)
			{
				Backup.BackupData.restaurantInfo.SetRank(restaurantData._rank.value);
				Backup.BackupData.restaurantInfo.SetExp(restaurantData._EXP.value);
				GameNetworkRequestSet.GetPartyData(new GameNetworkHandler.ResponseGetPartyDataCallback(this.ResponseGetPartyDataCallback), this._connectingWindowType, null);
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void ResponseGetPartyDataCallback(GameNetworkCommand.ResponseUserPartyList partyList)
		{
			if (partyList != null)
			{
				this._partyList = partyList;
				GameNetworkRequestSet.GetProfileData(new GameNetworkHandler.ResponseGetProfileDataCallback(this.ResponseGetProfileCallback), this._connectingWindowType, null);
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void ResponseGetProfileCallback(GameNetworkCommand.ResponseUserProfile profile)
		{
			if (profile != null)
			{
				this._profile = profile;
				// The combining step is deferred to the next Update instead of running inside this
				// callback.
				this._update = new RestoreBackup.UpdateCallback(this.RestaurantUpdate);
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void RestaurantUpdate()
		{
			Backup.BackupData.restaurantInfo.AutoSettingCookAndEatChara(this._partyList, this._profile);
			this.NextRestore();
		}

		private void Food()
		{
			Backup.BackupData.SetFoodInfo(new Backup.BackupData.FoodInfo());
			Backup.BackupData.foodInfo.Initialize();
			// Needs no network request: every non-event food whose required restaurant rank is at
			// most the current rank is added with its new mark cleared. Example: at rank 3, foods
			// with ranks 1 to 3 are added.
			int size = Table.FoodTable.GetSize();
			int rank = Backup.BackupData.restaurantInfo.GetRank();
			for (int i = 0; i < size; i++)
			{
				uint iD = Table.FoodTable.GetID((uint)i);
				if (Table.FoodTable.GetRestaurantRank(iD) <= rank && !Table.FoodTable.IsEventFood(iD))
				{
					Backup.BackupData.foodInfo.AddFoodID(iD);
					Backup.BackupData.foodInfo.SetFoodNewMark(iD, false);
				}
			}
			this.NextRestore();
		}

		private void RestaurantSort()
		{
			this.NextRestore();
		}

		private void Record()
		{
			GameNetworkRequestSet.GetCharaRecord(new GameNetworkHandler.ResponseGetCharaRecordCallback(this.ResponseGetCharaRecordCallback), this._connectingWindowType, null);
			return;
		}

		private void ResponseGetCharaRecordCallback(GameNetworkCommand.ResponseUserCharaBook charaRecord)
		{
			if (charaRecord != null)
			{
				// Starts from an empty list, so entries from earlier state are dropped before the
				// fetched IDs are added.
				Backup.BackupData.recordInfo.slotsChara = new System.Collections.Generic.List<Evlalin.ValueUInt>();
				for (int i = 0; i < charaRecord._charaIDs.Length; i++)
				{
					Backup.BackupData.recordInfo.AddCharacterID(charaRecord._charaIDs[i].value);
				}
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void Profile()
		{
			GameNetworkRequestSet.GetProfileData(new GameNetworkHandler.ResponseGetProfileDataCallback(this.ResponseGetProfileDataCallback), this._connectingWindowType, null);
			return;
		}

		private void ResponseGetProfileDataCallback(GameNetworkCommand.ResponseUserProfile profileData)
		{
			if (profileData != null)
			{
				Backup.BackupData.userInfo.SetSolcheType((MinoType.SolcheType)profileData._solcheType.value);
				Backup.BackupData.userInfo.SetSolcheFirstChanged(profileData._solcheFirstChangedFlag);
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void Setting()
		{
			this.NextRestore();
		}

		/// <summary>
		/// May run several times. Each branch that changes server-side tutorial state sends an
		/// update whose callback calls Tutorial again to re-fetch, and the stage advances only once
		/// the fetched state needs no further change.
		/// </summary>
		private void Tutorial()
		{
			GameNetworkRequestSet.GetTutorialData(new GameNetworkHandler.ResponseGetTutorialDataCallback(this.ResponseGetTutorialDataCallback), this._connectingWindowType, null);
			return;
		}

		private void ResponseGetTutorialDataCallback(GameNetworkCommand.ResponseUserTutorial tutorialData)
		{
			if (tutorialData != null)
			{
				// Progress 15 with more charas than FirstCharaNum is pushed to 16 on the server,
				// then re-fetched.
				if (tutorialData._tutorialProgress.value == 15 && Backup.BackupData.myCharaInfo.GetMyCharaNum() > (long)((ulong)Defines.FirstCharaNum))
				{
					Network.NetworkCommand.RequestUserTutorialProgressUpdate requestUserTutorialProgressUpdate = new Network.NetworkCommand.RequestUserTutorialProgressUpdate();
					requestUserTutorialProgressUpdate.tutorialProgress = 16;
					GameNetworkRequestSet.SetTutorialProgress(new GameNetworkHandler.ResponseIsSuccessCallback(this.ResponseSetTutorialProgressCallback), requestUserTutorialProgressUpdate, this._connectingWindowType, null);
				}
				else
				{
					// Loads the server flags first so that IsTutorialEnd and SetTutorialEnd below
					// work on them.
					Backup.BackupData.userInfo.SetTutorialEndBitFlag(tutorialData._tutorialEndFlag.value);
					// Progress 16 with no end flags marks the First tutorial ended, sends the
					// whole flag set and re-fetches. The re-fetched flags are then non-zero, so
					// this branch is not taken twice as long as the server stored them.
					if (tutorialData._tutorialProgress.value == 16 && tutorialData._tutorialEndFlag.value == 0uL)
					{
						Network.NetworkCommand.RequestUserTutorialEndflagUpdate requestUserTutorialEndflagUpdate = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
						Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.First, true);
						requestUserTutorialEndflagUpdate.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
						GameNetworkRequestSet.UpdateTutorialEndflag(new GameNetworkHandler.ResponseIsSuccessCallback(this.ResponseUpdateTutorialEndflagCallback), requestUserTutorialEndflagUpdate, this._connectingWindowType, null);
						return;
					}
					else if (!Backup.BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.RestaurantBasic))
					{
						// The first owned chara with meat, fish or vegetable above zero marks
						// RestaurantBasic ended, sends the flags and ends the loop. A chara that
						// can't be looked up ends the run with an error.
						for (int i = 0; i < Backup.BackupData.myCharaInfo.GetMyCharaNum(); i++)
						{
							Backup.BackupData.MyCharaInfo.MyChara myChara = new Backup.BackupData.MyCharaInfo.MyChara();
							uint[] myCharaManagementIDList = Backup.BackupData.myCharaInfo.GetMyCharaManagementIDList();
							if (!Backup.BackupData.myCharaInfo.GetMyChara(myCharaManagementIDList[i], out myChara))
							{
								this.ErrorRestore();
								return;
							}
							if (myChara.nutrientInfo.meat.value > 0)
							{
								Network.NetworkCommand.RequestUserTutorialEndflagUpdate requestUserTutorialEndflagUpdate2 = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
								Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.RestaurantBasic, true);
								requestUserTutorialEndflagUpdate2.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
								GameNetworkRequestSet.UpdateTutorialEndflag(new GameNetworkHandler.ResponseIsSuccessCallback(this.ResponseUpdateTutorialEndflagCallback), requestUserTutorialEndflagUpdate2, this._connectingWindowType, null);
								return;
							}
							if (myChara.nutrientInfo.fish.value > 0)
							{
								Network.NetworkCommand.RequestUserTutorialEndflagUpdate requestUserTutorialEndflagUpdate3 = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
								Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.RestaurantBasic, true);
								requestUserTutorialEndflagUpdate3.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
								GameNetworkRequestSet.UpdateTutorialEndflag(new GameNetworkHandler.ResponseIsSuccessCallback(this.ResponseUpdateTutorialEndflagCallback), requestUserTutorialEndflagUpdate3, this._connectingWindowType, null);
								return;
							}
							if (myChara.nutrientInfo.vegetable.value > 0)
							{
								Network.NetworkCommand.RequestUserTutorialEndflagUpdate requestUserTutorialEndflagUpdate4 = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
								Backup.BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.RestaurantBasic, true);
								requestUserTutorialEndflagUpdate4.tutorialEndFlag = Backup.BackupData.userInfo.GetTutorialEndBitFlag();
								GameNetworkRequestSet.UpdateTutorialEndflag(new GameNetworkHandler.ResponseIsSuccessCallback(this.ResponseUpdateTutorialEndflagCallback), requestUserTutorialEndflagUpdate4, this._connectingWindowType, null);
								return;
							}
						}
					}
					// Reached only when no update was sent, so the flag set equals the one loaded
					// above.
					Backup.BackupData.userInfo.SetTutorialProgress(tutorialData._tutorialProgress.value);
					Backup.BackupData.userInfo.SetTutorialEndBitFlag(tutorialData._tutorialEndFlag.value);
					this.NextRestore();
				}
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		/// <summary>
		/// Both update callbacks re-run Tutorial on success so the fresh server state is checked
		/// again; a failed update ends the run.
		/// </summary>
		private void ResponseSetTutorialProgressCallback(bool success)
		{
			if (success)
			{
				this.Tutorial();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void ResponseUpdateTutorialEndflagCallback(bool success)
		{
			if (success)
			{
				this.Tutorial();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		private void Tips()
		{
			this.NextRestore();
		}

		private void FollowList()
		{
			GameNetworkRequestSet.GetFollowList(new GameNetworkHandler.ResponseGetFollowListCallback(this.ResponseGetFollowListCallback), this._connectingWindowType, null);
			return;
		}

		private void ResponseGetFollowListCallback(GameNetworkCommand.ResponseUserFollowList followList)
		{
			if (followList != null)
			{
				// Only the number of followed users is stored, not the list.
				Backup.BackupData.userInfo.SetFollowNum(followList._userDatas.Length);
				this.NextRestore();
			}
			else
			{
				this.ErrorRestore();
			}
			return;
		}

		/// <summary>
		/// Last stage; its NextRestore call moves the status to NetworkEndWait, where Update takes
		/// over.
		/// </summary>
		private void SolcheRequest()
		{
			this.NextRestore();
		}
	}
}
