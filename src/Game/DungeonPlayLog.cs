/*
 * Records per-run dungeon statistics into the play-log section of the dungeon process info held by
 * BackupData. This covers floor stay times and flags, monster kills, character skill and power-up
 * uses, items, equipment, cookware, ingredients, gold, soul and damage. The constructor takes that
 * process info once, and the Add and Get methods then read or update the dictionaries and totals
 * in its playLogInfo, so the counts live in the backup data rather than in this object. Private
 * CommonAddProcess overloads share the create-or-accumulate logic, and CommonGetProcess gives -1
 * for keys never recorded. Reset clears the log, and CreateSendData builds a network request from
 * it.
 */
namespace Game
{
	[System.Serializable]
	public class DungeonPlayLog
	{
		/// <summary>
		/// Selects which counter the character overload of CommonAddProcess increments.
		/// </summary>
		private enum TypeCharacterInfo
		{
			SkillCount = 0,
			PowerUpCount = 1,
		}

		private enum TypeFloorInfo
		{
			StayTime = 0,
			FloorComplate = 1,
			AchivedTacticalBonus = 2,
			ResurrectionNum = 3,
		}

		public const int InvalidParameterNum = -1;

		/// <summary>
		/// How the auto play of this run was used: not cancelled, or cancelled after being used.
		/// </summary>
		public enum TypeAutoPlayMode
		{
			None = 0,
			CancelAfterUse,
		}
		private TypeAutoPlayMode _autoPlayMode = TypeAutoPlayMode.None;
		/// <summary>
		/// Fetched once in the constructor and never reassigned; the counters below are read and
		/// written through it.
		/// </summary>
		private Backup.BackupData.DungeonProcessInfo _dungeonProcessInfo;

		public DungeonPlayLog()
		{
			_dungeonProcessInfo = Backup.BackupData.GetDungeonProcessInfo();
		}

		public Network.NetworkCommand.RequestUserDungeonPlay CreateSendData()
		{
			// Fetches the process info from BackupData again instead of using the cached field,
			// and leaves building the request to the play log itself.
			return Backup.BackupData.GetDungeonProcessInfo().playLogInfo.CreateSendData();
		}

		public void SetAutoPlayMode(TypeAutoPlayMode autoPlayMode)
		{
			_autoPlayMode = autoPlayMode;
		}

		public void Reset()
		{
			// Empties the play log of the cached process info; the auto play mode is left as it
			// was.
			_dungeonProcessInfo.playLogInfo.Clear();
		}

		/// <summary>
		/// Adds value to the counter for tableID, or creates the counter with value when absent: an
		/// existing 3 plus 2 becomes 5, and a new key starts at 2. The entry is read, changed and
		/// stored back under the same key, and a negative value lowers it.
		/// </summary>
		private void CommonAddProcess(ref System.Collections.Generic.Dictionary<Evlalin.ValueUInt, Evlalin.ValueInt> dictionary, Evlalin.ValueUInt tableID, int value)
		{
			if (dictionary.ContainsKey(tableID))
			{
				Evlalin.ValueInt value2 = dictionary[tableID];
				value2.value += value;
				dictionary[tableID] = value2;
			}
			else
			{
				dictionary.Add(tableID, new Evlalin.ValueInt(value));
			}
		}

		private void CommonAddProcess(ref System.Collections.Generic.Dictionary<Evlalin.ValueUInt, Backup.BackupData.DungeonProcessInfo.PlayLogInfo.IngredientInfo> dictionary, Evlalin.ValueUInt ingredientID, int value, bool isHQ)
		{
			// IDs not of the ingredient type are dropped silently, and no entry is created for
			// them.
			if (Table.ConvertID.GetIDType(ingredientID.value) == MinoType.IDType.IngredientID)
			{
				// A new ingredient starts from a default IngredientInfo, so the first add goes
				// onto its default normal and high-quality counts.
				if (!dictionary.ContainsKey(ingredientID))
				{
					dictionary.Add(ingredientID, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.IngredientInfo());
				}
				Backup.BackupData.DungeonProcessInfo.PlayLogInfo.IngredientInfo value2 = dictionary[ingredientID];
				// isHQ picks which of the two counts to raise; the other stays unchanged.
				if (isHQ)
				{
					value2._highQuality.value += value;
				}
				else
				{
					value2._normal.value += value;
				}
				dictionary[ingredientID] = value2;
			}
		}

		private void CommonAddProcess(ref System.Collections.Generic.Dictionary<Evlalin.ValueUInt, Backup.BackupData.DungeonProcessInfo.PlayLogInfo.CharacterInfo> dictionary, TypeCharacterInfo type, Evlalin.ValueUInt managementID, Evlalin.ValueUInt charaID, int value)
		{
			// Creates the entry on first use, so skill or power-up counts can be added without
			// calling RegisterCharacterCountInfo first.
			if (!dictionary.ContainsKey(managementID))
			{
				dictionary.Add(managementID, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.CharacterInfo());
			}
			Backup.BackupData.DungeonProcessInfo.PlayLogInfo.CharacterInfo value2 = dictionary[managementID];
			// The character ID is overwritten on every call, so the most recent charaID is kept
			// for this management ID.
			value2._charaID.value = charaID.value;
			switch (type)
			{
			case TypeCharacterInfo.PowerUpCount:
				value2._powerUpCount.value += value;
				break;
			case TypeCharacterInfo.SkillCount:
				value2._skillCount.value += value;
				break;
			}
			dictionary[managementID] = value2;
		}

		private Evlalin.ValueInt CommonGetProcess(ref System.Collections.Generic.Dictionary<Evlalin.ValueUInt, Evlalin.ValueInt> dictionary, Evlalin.ValueUInt tableID)
		{
			if (dictionary.ContainsKey(tableID))
			{
				return dictionary[tableID];
			}
			// Missing keys yield -1, the same value as InvalidParameterNum, so callers can tell a
			// never-recorded ID from a recorded 0.
			return new Evlalin.ValueInt(-1);
		}

		public System.TimeSpan GetCountStayFloorTime(int floorNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				return _dungeonProcessInfo.playLogInfo._countFloorInfo[key]._stayTime;
			}
			// A floor with no entry reports a zero stay time.
			return new System.TimeSpan(0L);
		}

		public Evlalin.ValueInt GetCountKillMonsterNum(Evlalin.ValueUInt monsterID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return CommonGetProcess(ref _dungeonProcessInfo.playLogInfo._countKillMonster, monsterID);
		}

		public Evlalin.ValueInt GetCountUseCharaSkill(Evlalin.ValueUInt managementCharaID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Indexes the dictionary directly, so an unregistered managementCharaID makes the
			// indexer throw KeyNotFoundException instead of returning -1.
			// RegisterCharacterCountInfo or one of the Add calls creates the entry.
			return _dungeonProcessInfo.playLogInfo._countCharacterInfo[managementCharaID]._skillCount;
		}

		public Evlalin.ValueInt GetCountPowerUpChara(Evlalin.ValueUInt managementCharaID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return _dungeonProcessInfo.playLogInfo._countCharacterInfo[managementCharaID]._powerUpCount;
		}

		public Evlalin.ValueInt GetCountGetCookWare(Evlalin.ValueUInt cookWareID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return CommonGetProcess(ref _dungeonProcessInfo.playLogInfo._countGetCookWare, cookWareID);
		}

		public Evlalin.ValueInt GetCountGetEquipment(Evlalin.ValueUInt equipmentID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return CommonGetProcess(ref _dungeonProcessInfo.playLogInfo._countGetEquipment, equipmentID);
		}

		public Evlalin.ValueInt GetCountGetIngredientNormal(Evlalin.ValueUInt ingredientID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Same direct lookup as the character getters: an ingredient never added throws rather
			// than returning -1.
			return _dungeonProcessInfo.playLogInfo._countGetIngredient[ingredientID]._normal;
		}

		public Evlalin.ValueInt GetCountGetIngredientHighQuality(Evlalin.ValueUInt ingredientID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return _dungeonProcessInfo.playLogInfo._countGetIngredient[ingredientID]._highQuality;
		}

		public Evlalin.ValueInt GetCountGetItem(Evlalin.ValueUInt itemID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.Debug.LogWarning("Abolition [GetCountGetItem]");
			// Always returns 0 and only logs a warning; no item-get count is kept.
			return new Evlalin.ValueInt(0);
		}

		public Evlalin.ValueInt GetCountUseItem(Evlalin.ValueUInt itemID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return CommonGetProcess(ref _dungeonProcessInfo.playLogInfo._countUseItem, itemID);
		}

		public bool IsAchievedTacticalBonus(int floorNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				return _dungeonProcessInfo.playLogInfo._countFloorInfo[key]._achivedTacticalBonus;
			}
			return false;
		}

		public bool IsFloorComplate(int floorNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				return _dungeonProcessInfo.playLogInfo._countFloorInfo[key]._floorComplate;
			}
			return false;
		}

		public Evlalin.ValueInt GetCountGetGold()
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return _dungeonProcessInfo.playLogInfo._countGetTotalGold;
		}

		public Evlalin.ValueInt GetCountGetSoul()
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			return _dungeonProcessInfo.playLogInfo._countGetTotalSoul;
		}

		public bool IsUsedComeBack(int floorNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				// True once AddCountUseComeBack has counted at least one comeback for the floor.
				return _dungeonProcessInfo.playLogInfo._countFloorInfo[key]._resurrectionNum > 0;
			}
			return false;
		}

		public void AddCountStayFloorTime(int floorNum, System.TimeSpan stayTime)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (!_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				_dungeonProcessInfo.playLogInfo._countFloorInfo.Add(key, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.FloorInfo());
			}
			// Replaces any earlier stay time for the floor rather than adding to it. Setting a
			// field through the indexer compiles only because FloorInfo is a reference type, so no
			// store-back is needed.
			_dungeonProcessInfo.playLogInfo._countFloorInfo[key]._stayTime = stayTime;
			// The log shows hours, minutes and seconds only; days and milliseconds are left out.
			Evlalin.Debug.Log(string.Format("[Log->StayTime] floor={0}, time={1}:{2}.{3}", floorNum, stayTime.Hours, stayTime.Minutes, stayTime.Seconds));
		}

		public void AddCountKillMonsterNum(Evlalin.ValueUInt monsterID, int killNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Only IDs of the monster type are counted, and the log line is written only for them.
			if (Table.ConvertID.GetIDType(monsterID.value) == MinoType.IDType.MonsterID)
			{
				CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countKillMonster, monsterID, killNum);
				Evlalin.Debug.Log(string.Format("[Log->KillMonster] monsterID={0}, num={1}", monsterID.value, killNum));
			}
		}

		public void RegisterCharacterCountInfo(Evlalin.ValueUInt managementCharaID, Evlalin.ValueUInt characterID)
		{
			// Ensures the character entry exists and records its character ID without adding to
			// its counts. Calling it first keeps GetCountUseCharaSkill and GetCountPowerUpChara
			// from throwing.
			if (!_dungeonProcessInfo.playLogInfo._countCharacterInfo.ContainsKey(managementCharaID))
			{
				_dungeonProcessInfo.playLogInfo._countCharacterInfo.Add(managementCharaID, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.CharacterInfo());
			}
			Backup.BackupData.DungeonProcessInfo.PlayLogInfo.CharacterInfo value = _dungeonProcessInfo.playLogInfo._countCharacterInfo[managementCharaID];
			value._charaID.value = characterID.value;
			_dungeonProcessInfo.playLogInfo._countCharacterInfo[managementCharaID] = value;
		}

		public void AddCountUseCharaSkill(Evlalin.ValueUInt managementCharaID, Evlalin.ValueUInt characterID, int useNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countCharacterInfo, TypeCharacterInfo.SkillCount, managementCharaID, characterID, useNum);
			Evlalin.Debug.Log(string.Format("[Log->CharaSkill] manageID={0}, charaID={1}, useNum={2}", managementCharaID.value, characterID.value, useNum));
		}

		/// <summary>
		/// This single-argument overload records nothing and only logs a warning; counting needs
		/// the management and character IDs.
		/// </summary>
		public void AddCountUseCharaSkill(Evlalin.ValueUInt charaSkillID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.Debug.LogWarning("Called Old [AddCountUseCharaSkill]");
		}

		public void AddCountPowerUpChara(Evlalin.ValueUInt managementCharaID, Evlalin.ValueUInt characterID, int powerUpNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countCharacterInfo, TypeCharacterInfo.PowerUpCount, managementCharaID, characterID, powerUpNum);
			Evlalin.Debug.Log(string.Format("[Log->PowerUp] manageID={0}, charaID={1}, powerUpNum={2}", managementCharaID.value, characterID.value, powerUpNum));
		}

		/// <summary>
		/// Records nothing and only logs a warning, like the single-argument skill overload.
		/// </summary>
		public void AddCountPowerUpChara(Evlalin.ValueUInt charaID)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.Debug.LogWarning("Called Old [AddCountPowerUpChara]");
		}

		public void AddCountGetCookWare(Evlalin.ValueUInt cookWareID, int getNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Non-cookware IDs are not counted, but the log line below is written either way.
			if (Table.ConvertID.GetIDType(cookWareID.value) == MinoType.IDType.CookwareID)
			{
				CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countGetCookWare, cookWareID, getNum);
			}
			Evlalin.Debug.Log(string.Format("[Log->GetCookware] cookwareID={0}, useNum={1}", cookWareID.value, getNum));
		}

		public void AddCountGetEquipment(Evlalin.ValueUInt equipmentID, int getNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Non-equipment IDs are not counted, though they are still logged.
			if (Table.ConvertID.GetIDType(equipmentID.value) == MinoType.IDType.EquipmentID)
			{
				CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countGetEquipment, equipmentID, getNum);
			}
			Evlalin.Debug.Log(string.Format("[Log->GetEquipment] equipmentID={0}, getNum={1}", equipmentID.value, getNum));
		}

		public void AddCountGetIngredientNormal(Evlalin.ValueUInt ingredientID, int getNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// The ingredient type check happens inside CommonAddProcess, so other IDs are dropped
			// but still logged.
			CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countGetIngredient, ingredientID, getNum, isHQ: false);
			Evlalin.Debug.Log(string.Format("[Log->GetIngredientN] ingredientID={0}, getNum={1}", ingredientID.value, getNum));
		}

		public void AddCountGetIngredientHighQuality(Evlalin.ValueUInt ingredientID, int getNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countGetIngredient, ingredientID, getNum, isHQ: true);
			Evlalin.Debug.Log(string.Format("[Log->GetIngredientHQ] ingredientID={0}, getNum={1}", ingredientID.value, getNum));
		}

		public void AddCountGetItem(Evlalin.ValueUInt itemID, int getNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Records nothing; only logs a warning.
			Evlalin.Debug.LogWarning("Abolition [AddCountGetItem]");
		}

		public void AddCountUseItem(Evlalin.ValueUInt itemID, int useNum = 1)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Non-item IDs are not counted, though they are still logged.
			if (Table.ConvertID.GetIDType(itemID.value) == MinoType.IDType.ItemID)
			{
				CommonAddProcess(ref _dungeonProcessInfo.playLogInfo._countUseItem, itemID, useNum);
			}
			Evlalin.Debug.Log(string.Format("[Log->UseItem] itemID={0}, useNum={1}", itemID.value, useNum));
		}

		public void AddCountAchievedTacticalBonus(int floorNum, bool isAchieved)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (!_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				_dungeonProcessInfo.playLogInfo._countFloorInfo.Add(key, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.FloorInfo());
			}
			// Overwrites the flag, so a later false clears an earlier true for the same floor.
			_dungeonProcessInfo.playLogInfo._countFloorInfo[key]._achivedTacticalBonus = isAchieved;
			Evlalin.Debug.Log(string.Format("[Log->TacticalBonus] floor={0} achieved={1}", floorNum, isAchieved));
		}

		public void AddCountFloorComplate(int floorNum, bool isComplate)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (!_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				_dungeonProcessInfo.playLogInfo._countFloorInfo.Add(key, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.FloorInfo());
			}
			// Overwrites the flag; the last call for a floor decides its completion state.
			_dungeonProcessInfo.playLogInfo._countFloorInfo[key]._floorComplate = isComplate;
			Evlalin.Debug.Log(string.Format("[Log->FloorComplate] floor={0} complate={1}", floorNum, isComplate));
		}

		public void AddCountGetGold(int addGoldNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Running total for the run; a negative amount lowers it.
			_dungeonProcessInfo.playLogInfo._countGetTotalGold.value += addGoldNum;
			Evlalin.Debug.Log(string.Format("[Log->GetGold] gold={0}", addGoldNum));
		}

		public void AddCountGetSoul(int addSoulNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Running total for the run, kept the same way as gold.
			_dungeonProcessInfo.playLogInfo._countGetTotalSoul.value += addSoulNum;
			Evlalin.Debug.Log(string.Format("[Log->GetSoul] soul={0}", addSoulNum));
		}

		public void AddCountUseComeBack(int floorNum, bool useComeBack)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			Evlalin.ValueInt key = new Evlalin.ValueInt(floorNum);
			if (!_dungeonProcessInfo.playLogInfo._countFloorInfo.ContainsKey(key))
			{
				_dungeonProcessInfo.playLogInfo._countFloorInfo.Add(key, new Backup.BackupData.DungeonProcessInfo.PlayLogInfo.FloorInfo());
			}
			// Each true call adds one resurrection; false still creates the floor entry and writes
			// the log.
			if (useComeBack)
			{
				_dungeonProcessInfo.playLogInfo._countFloorInfo[key]._resurrectionNum++;
			}
			Evlalin.Debug.Log(string.Format("[Log->Comeback] floorNum={0}, useComeback={1}", floorNum, useComeBack));
		}

		public void AddCountPlayerAttackDamage(int addDamageNum)
		{
			Evlalin.Debug.Assert(_dungeonProcessInfo != null);
			// Accumulates the total; the log prints both the amount added and the new total.
			_dungeonProcessInfo.playLogInfo._countAttackPlayerTotalDamage.value += addDamageNum;
			Evlalin.Debug.Log(string.Format("[Log->AddCountPlayerAttackDamage] damageNum={0}, totalDamageNum={1}", addDamageNum, _dungeonProcessInfo.playLogInfo._countAttackPlayerTotalDamage.value));
		}
	}
}
