/*
 * Shows a character's equipment slots and provides static checks that clear equipment a character
 * cannot hold. Each EquipmentSlot keeps the category it was set with and reads table ID,
 * management ID and options back from its icon, so Get reflects what Set last showed. The Set
 * methods toggle slot visibility and then reposition the optional UIGrid. The static
 * CategoryChecker and ManagementIDChecker overloads change the arrays they are given in place and
 * return the same arrays. They write the invalid ID into slots whose equipment has the wrong
 * category, is not owned, or is already used by an earlier character.
 */
using UnityEngine;

namespace Game.Utility
{
	/// <summary>
	/// キャラクターのEquipmentセット.
	/// </summary>
	public class CharaEquipments : MonoBehaviour
	{
		[SerializeField] private UIGrid _grid = null;
		[SerializeField] EquipmentSlot[] _equipments = new EquipmentSlot[Defines.CharacterEquipmentSlotNum];

		/// <summary>
		/// Holds the data for one slot. The empty form has category None, which Set(Parameter[])
		/// treats as a slot to hide.
		/// </summary>
		public class Parameter
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="category">EquipmentCategory</param>
			/// <param name="tableID">EquipmentTableID</param>
			/// <param name="managementID">EquipmentManagementID</param>
			/// <param name="options">オプション</param>
			public Parameter(MinoType.EquipmentCategory category, uint tableID, uint managementID, int[] options)
			{
				_category = category;
				_tableID = tableID;
				_managementID = managementID;
				_options = options;
			}

			/// <summary>
			/// コンストラクタ(空のコンストラクタ)
			/// </summary>
			public Parameter()
			{
				_category = MinoType.EquipmentCategory.None;
				_tableID = Defines.InvalidID;
				_managementID = Defines.InvalidID;
				_options = null;
			}
			public MinoType.EquipmentCategory category { get { return _category; } }
			public uint tableID { get { return _tableID; } }
			public uint managementID { get { return _managementID ; } }
			public int[] options { get { return _options; } }

			MinoType.EquipmentCategory	_category;
			uint	_tableID;
			uint	_managementID;
			int[]	_options;
		}

		[System.SerializableAttribute()]
		public class EquipmentSlot
		{
			[SerializeField] private GameObject _holder = null;
			[SerializeField] private GameObject _frame = null;
			[SerializeField] private Prefab.IconEquipment _icon = null;
			/// <summary>
			/// Changed only by Set and by SetActive(false), which puts it back to None; Get reports
			/// it together with the icon's data.
			/// </summary>
			private MinoType.EquipmentCategory _category = MinoType.EquipmentCategory.None;

			private string GetCategorySpriteName(MinoType.EquipmentCategory category)
			{
				// The frame sprite name is built from the enum member name, so a member named Head
				// would use the sprite EQPpossibleHead.
				return "EQPpossible" + category.ToString();
			}

			/// <summary>
			/// 設定する。
			/// </summary>
			/// <param name="category">EquipmentCategory</param>
			/// <param name="tableID">EquipmentTableID</param>
			/// <param name="managementID">EquipmentManagementID</param>
			/// <param name="options">オプション</param>
			public void Set(MinoType.EquipmentCategory category, uint tableID, uint managementID, int[] options)
			{
				// The frame always shows the category sprite, even for an empty slot.
				_frame.SetActive(true);
				_frame.GetComponent<UISprite>().spriteName = GetCategorySpriteName(category);
				_category = category;

				// An invalid table ID empties and hides the icon. Otherwise, a category that
				// differs from the equipment table only logs a warning, and the icon is still
				// filled.
				if (tableID == Defines.InvalidID)
				{
					Reset();
					_icon.gameObject.SetActive(false);
				}
				else
				{
					if (_category != Table.EquipmentTable.GetEquipmentCategory (tableID)) {
						Evlalin.Debug.LogWarning ("Miss match Equipment Category !");
					}
					_icon.gameObject.SetActive(true);
					_icon.SetParamater(tableID, managementID, options);
				}
			}

			/// <summary>
			/// 有効/無効を設定する。
			/// </summary>
			/// <param name="bActive">有効にする場合はtrue</param>
			public void SetActive(bool bActive)
			{
				_holder.SetActive(bActive);

				// Hiding also empties the icon and clears the category, so Get on a hidden slot
				// reports None.
				if ( !bActive )
				{
					Reset();
					_category = MinoType.EquipmentCategory.None;
				}
			}

			/// <summary>
			/// アイコンをセットする
			/// </summary>
			/// <param name="iconObject">セットしたいIconObject</param>
			public void SetIcon(GameObject iconObject)
			{
				SetIcon(iconObject.GetComponent<Prefab.IconEquipment>());
			}

			/// <summary>
			/// アイコンをセットする
			/// </summary>
			/// <param name="iconComponent">セットしたいIconObject</param>
			public void SetIcon(Prefab.IconEquipment iconComponent)
			{
				// The new icon replaces the serialized one. It is parented under the holder
				// without keeping its world position, then copies the frame's local position and
				// scale.
				_icon = iconComponent;
				Evlalin.Debug.Assert(_icon != null);
				_icon.transform.SetParent(_holder.transform, false);
				_icon.transform.localPosition = _frame.transform.localPosition;
				_icon.transform.localScale = _frame.transform.localScale;
			}

			/// <summary>
			/// パラメータを取得する
			/// </summary>
			/// <returns>取得したパラメータ値</returns>
			public Parameter Get()
			{
				// Table ID, management ID and options come from the icon, and the category comes
				// from this slot. The two stay in step only when they are updated through Set.
				Prefab.IconBase.Parameter iconParameter = _icon.GetParameter();
				return new Parameter(_category,
					iconParameter._tableID,
					iconParameter._managementID,
					iconParameter._options);
			}

			/// <summary>
			/// パラメータをリセットする
			/// </summary>
			public void Reset()
			{
				_icon.SetEmpty();
			}

			/// <summary>
			/// アイコンの長押し時間をセットする
			/// </summary>
			/// <param name="time">セットしたい時間</param>
			public void SetLongPressTime(float time)
			{
				Evlalin.LongPress longPress = _icon.GetComponent<Evlalin.LongPress>();
				if (longPress != null)
				{
					longPress._pressTimeActionSecond = time;
				}
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake ()
		{
			Evlalin.Debug.Assert(_equipments != null);
			Evlalin.Debug.Assert(_equipments.Length == Defines.CharacterEquipmentSlotNum);
		}

		/// <summary>
		/// アイコンをセットする。
		/// </summary>
		/// <param name="slot">スロット</param>
		/// <param name="icoObject">セットしたいIconObject</param>
		public void SetIcon(int slot, GameObject icoObject)
		{
			if (slot < 0)
			{
				return;
			}

			if (slot >= Defines.CharacterEquipmentSlotNum)
			{
				return;
			}


			Evlalin.Debug.Assert(slot <= _equipments.Length);
			_equipments[slot].SetIcon(icoObject);
		}

		/// <summary>
		/// アイコンをセットする。
		/// </summary>
		/// <param name="slot">スロット</param>
		/// <param name="iconComponent">セットしたいIconComponent</param>
		public void SetIcon(int slot, Prefab.IconEquipment iconComponent)
		{
			if (slot < 0)
			{
				return;
			}

			if (slot >= Defines.CharacterEquipmentSlotNum)
			{
				return;
			}


			Evlalin.Debug.Assert(slot <= _equipments.Length);
			_equipments[slot].SetIcon(iconComponent);
		}

		/// <summary>
		/// セットする。
		/// </summary>
		/// <param name="parameters">パラメータ配列</param>
		public void Set(Parameter[] parameters)
		{
			// All slots are hidden first, so any slot without a parameter, or with category None,
			// ends up empty and hidden.
			for (int i = 0; i < _equipments.Length; ++i)
			{
				var data = _equipments[i];
				data.SetActive(false);
			}

			// parameters is indexed in step with the slots, so it must not be longer than
			// _equipments.
			for (int i = 0; i < parameters.Length; ++i)
			{
				var data = parameters[i];
				if (data.category != MinoType.EquipmentCategory.None)
				{
					_equipments[i].SetActive(true);
					_equipments[i].Set(data.category, data.tableID, data.managementID, data.options);
				}
			}

			// Re-lays out the grid after the visibility changes; without a grid the slots keep
			// their places.
			if (_grid != null)
			{
				_grid.Reposition();
			}
		}

		/// <summary>
		/// スロットに装備品をセットする。
		/// </summary>
		/// <param name="slot">Slot.</param>
		/// <param name="category">カテゴリー</param>
		/// <param name="tableID">装備品のTableID</param>
		/// <param name="managementID">装備品のManagementID</param>
		/// <param name="options">装備品のオプション</param>
		public void Set(int slot, MinoType.EquipmentCategory category, uint tableID, uint managementID, int[] options)
		{
			if (slot < 0)
			{
				return;
			}

			if (slot >= Defines.CharacterEquipmentSlotNum)
			{
				return;
			}

			// Category None hides and empties the slot instead of setting it.
			if (category == MinoType.EquipmentCategory.None)
			{
				_equipments[slot].SetActive(false);
			}
			else
			{
				_equipments[slot].SetActive(true);
				_equipments[slot].Set(category, tableID, managementID, options);
			}

			if (_grid != null)
			{
				_grid.Reposition();
			}
		}

		/// <summary>
		/// スロットに装備データをリセットする。
		/// </summary>
		/// <param name="slot">Slot.</param>
		public void Reset(int slot)
		{
			if (slot < 0)
			{
				return;
			}

			if (slot >= Defines.CharacterEquipmentSlotNum)
			{
				return;
			}

			// Empties the icon but leaves the slot visible and keeps its category.
			_equipments[slot].Reset();
		}

		/// <summary>
		/// 装備品データを取得する。
		/// </summary>
		/// <param name="slot">スロット</param>
		/// <returns>装備品データ</returns>
		public Parameter Get(int slot)
		{
			if (slot < 0)
			{
				return null;
			}

			if (slot >= Defines.CharacterEquipmentSlotNum)
			{
				return null;
			}
			// Out-of-range slots return null instead of throwing.
			return _equipments[slot].Get();
		}


		/// <summary>
		/// カテゴリとスロット番号を照合して装備品の適合スロット番号を返す。
		/// </summary>
		/// <param name="category">E装備品のカテゴリー</param>
		/// <param name="prioritySlot">優先するスロット番号</param>
		/// <returns>適合スロット番号</returns>
		public int MatchCategory(MinoType.EquipmentCategory category, int prioritySlot)
		{
			// An out-of-range priority falls back to slot 0, so -1 behaves the same as 0.
			if (prioritySlot < 0)
			{
				prioritySlot = 0;
			}

			if (prioritySlot >= Defines.CharacterEquipmentSlotNum)
			{
				prioritySlot = 0;
			}

			// 優先スロットがカテゴリと一致する場合はそれを返す。
			if (_equipments[prioritySlot].Get().category == category)
			{
				return prioritySlot;
			}

			// The remaining slots are checked in ascending order. When none match, the slot count
			// itself is returned (N for N slots), so callers must compare the result against
			// CharacterEquipmentSlotNum.
			for (int i = 0; i < Defines.CharacterEquipmentSlotNum; ++i)
			{
				if (i == prioritySlot)
				{
					continue;
				}

				if (_equipments[i].Get().category == category)
				{
					return i;
				}
			}
			return Defines.CharacterEquipmentSlotNum;
		}

		/// <summary>
		/// キャラクターの装備スロットの長押し時間をセットする
		/// </summary>
		/// <param name="slots">スロット</param>
		/// <param name="time">セットしたい時間</param>
		public void SetLongPressTime(int slots, float time)
		{
			// Only slots 0 and 1 are accepted here; any other index is ignored.
			if (slots < 0)
			{
				return;
			}

			if (slots >= 2)
			{ 
				return; 
			}

			_equipments[slots].SetLongPressTime(time);
		}

		/// <summary>
		/// 装備品が全くない状態の管理IDをスロット数分 作成する
		/// </summary>
		/// <returns>装備品が全くない状態のデータ</returns>
		public static uint[] CreateEmptyEquipmets()
		{
			// Every entry is the invalid ID, meaning nothing is equipped.
			uint[] managementIDs = new uint[Defines.CharacterEquipmentSlotNum];
			
			for( int i=0; i<managementIDs.Length; ++i )
            {
				managementIDs[i] = Defines.InvalidID;
            }
				
			return managementIDs;
		}

		/// <summary>
		/// ValueUIntの配列を uintの配列に変換する
		/// </summary>
		public static uint[] ToUIntEquipmets(Evlalin.ValueUInt[] values)
		{
			// Copies the first CharacterEquipmentSlotNum values; values must hold at least that
			// many entries or the indexing throws.
			uint[] equipments = new uint[Defines.CharacterEquipmentSlotNum];
			for (int i = 0; i < equipments.Length; ++i)
			{
				equipments[i] = values[i].value;
			}

			return equipments;
		}

		/// <summary>
		/// キャラクターに装備不可能な装備品が装備している場合、その装備品を未装備状態にする
		/// </summary>
		/// <param name="charaID">キャラクターID</param>
		/// <param name="equipmentInfos">装備品情報配列</param>
		/// <returns>カテゴリーチェック後のデータ</returns>
		public static Backup.BackupData.EquipmentInfo[] CategoryChecker(uint charaID, Backup.BackupData.EquipmentInfo[] equipmentInfos)
		{
			if (equipmentInfos == null)
			{
				return null;
			}

			// An array of the wrong length cannot be matched to slots, so every entry is cleared
			// to the invalid ID with quality 0.
			if (equipmentInfos.Length != Defines.CharacterEquipmentSlotNum)
			{
				for (int slot = 0; slot < equipmentInfos.Length; ++slot)
				{
					equipmentInfos[slot].equipmentID.value = Defines.InvalidID;
					equipmentInfos[slot].qualityValue.value = 0;
				}
			}
			else
			{
				// With no character, nothing can be equipped, so every slot is cleared.
				if (charaID == Defines.InvalidID)
				{
					for (int slot = 0; slot < equipmentInfos.Length; ++slot)
					{
						equipmentInfos[slot].equipmentID.value = Defines.InvalidID;
						equipmentInfos[slot].qualityValue.value = 0;
					}
				}
				else
				{
					for (int slot = 0; slot < Defines.CharacterEquipmentSlotNum; ++slot)
					{
						uint equipmentID = equipmentInfos[slot].equipmentID.value;
						if (equipmentID == Defines.InvalidID)
						{
							continue;
						}

						// スロットのカテゴリと装備品のカテゴリを照合
						MinoType.EquipmentCategory category0 = Table.CharaTable.GetEquipmentCategory(charaID, slot);
						MinoType.EquipmentCategory category1 = Table.EquipmentTable.GetEquipmentCategory(equipmentID);

						if (category0 != category1)
						{
							// 装備品のスロットと一致しないため、そのスロットは未装備状態にする
							equipmentInfos[slot].equipmentID.value = Defines.InvalidID;
							equipmentInfos[slot].qualityValue.value = 0;

							Evlalin.Debug.LogFormat("Equipment Checker Error : Missmatch EquipmentCategory! (equipmentID={0},slot={1},category={2})", equipmentID, slot, category1.ToString());
						}
					}
				}
			}

			return equipmentInfos;
		}

		/// <summary>
		/// キャラクターに装備不可能な装備品が装備している場合、その装備品を未装備状態にする
		/// </summary>
		/// <param name="charaID">キャラクターID</param>
		/// <param name="equipmentManagementIDs">装備品管理ID配列</param>
		/// <returns>カテゴリーチェック後のデータ</returns>
		public static uint[] CategoryChecker(uint charaID, uint[] equipmentManagementIDs)
		{
			if (equipmentManagementIDs == null)
			{
				return null;
			}

			if (equipmentManagementIDs.Length != Defines.CharacterEquipmentSlotNum)
			{
				for (int slot = 0; slot < equipmentManagementIDs.Length; ++slot)
				{
					equipmentManagementIDs[slot] = Defines.InvalidID;
				}
			}
			else
			{
				if (charaID == Defines.InvalidID)
				{
					for (int slot = 0; slot < Defines.CharacterEquipmentSlotNum; ++slot)
					{
						equipmentManagementIDs[slot] = Defines.InvalidID;
					}
				}
				else
				{
					// Management IDs refer to owned equipment, so ownership is checked before the
					// category.
					Backup.BackupData.MyEquipmentInfo myEquipmentInfo = Backup.BackupData.GetMyEquipmentInfo();

					Backup.BackupData.MyEquipmentInfo.MyEquipment equipment;
					for (int slot = 0; slot < Defines.CharacterEquipmentSlotNum; ++slot)
					{
						uint managementID = equipmentManagementIDs[slot];
						if (managementID == Defines.InvalidID)
						{
							continue;
						}

						// An ID that is not found among the owned equipment is cleared without a
						// category check.
						if (!myEquipmentInfo.GetMyEquipment(managementID, out equipment))
						{
							// 所持していないので未装備状態にする
							equipmentManagementIDs[slot] = Defines.InvalidID;
							Evlalin.Debug.LogFormat("Equipment Checker Error : Do not have equipmentManagementID! (equipmentManagementID={0})", managementID);
						}
						else
						{
							// スロットのカテゴリと装備品のカテゴリを照合
							MinoType.EquipmentCategory category0 = Table.CharaTable.GetEquipmentCategory(charaID, slot);
							// The category is looked up through the owned item's equipment ID, not
							// through the management ID.
							MinoType.EquipmentCategory category1 = Table.EquipmentTable.GetEquipmentCategory(equipment.equipmentID.value);

							if (category0 != category1)
							{
								// 装備品のスロットと一致しないため、そのスロットは未装備状態にする
								equipmentManagementIDs[slot] = Defines.InvalidID;
								Evlalin.Debug.LogFormat("Equipment Checker Error : Missmatch EquipmentCategory! (equipmentManagementID={0},slot={1},category={2})", managementID, slot, category1.ToString());
							}
						}
					}
				}
			}
			
			return equipmentManagementIDs;
		}

		/// <summary>
		/// キャラクターに装備不可能な装備品が装備している場合、その装備品を未装備状態にする
		/// </summary>
		/// <param name="chara">Character</param>
		/// <returns>カテゴリーチェック後のデータ</returns>
		public static Character CategoryChecker(Character chara)
		{
			if (chara != null)
			{
				// The result is not stored because the array is changed in place; a null array
				// leaves the character untouched.
				CategoryChecker(chara.charaID, chara.managementEquipmentIDs);
			}
			return chara;
		}

		/// <summary>
		/// キャラクターの配列に装備不可能な装備品が装備している場合、その装備品を未装備状態にする
		/// </summary>
		/// <param name="charas">Characterの配列</param>
		/// <returns>カテゴリーチェック後のデータ</returns>
		public static Character[] CategoryChecker(Character[] charas)
		{
			if (charas != null)
			{
				for (int i = 0; i < charas.Length; ++i)
				{
					// Null entries pass through unchanged.
					charas[i] = CategoryChecker(charas[i]);
				}
			}
			return charas;
		}

		/// <summary>
		/// キャラクターの配列に重複して装備している装備品を未装備状態にする
		/// </summary>
		/// <param name="charas">Characterの配列</param>
		/// <returns>装備数情報チェック後のデータ</returns>
		public static Character[] ManagementIDChecker(Character[] charas)
		{
			if (charas == null)
			{
				return null;
			}

			// Records every management ID already kept, in character order and then slot order, so
			// the first use wins. If character 0 slot 1 and character 1 slot 0 both hold ID 7,
			// character 1 slot 0 is cleared.
			System.Collections.Generic.List<uint> managementIDList = new System.Collections.Generic.List<uint>();

			for (int charaIndex = 0; charaIndex < charas.Length; ++charaIndex)
			{
				uint[] managementEquipmentIDs = charas[charaIndex].managementEquipmentIDs;
				Backup.BackupData.EquipmentInfo[] equipmentInfos = charas[charaIndex].equipmentInfos;

                // Characters without a management ID array are skipped and add nothing to the
                // list.
                if (managementEquipmentIDs == null)
                {
                    continue;
                }

				for (int managementEquipmentIDIndex = 0; managementEquipmentIDIndex < managementEquipmentIDs.Length; ++managementEquipmentIDIndex)
				{
					if (managementEquipmentIDs[managementEquipmentIDIndex] == Defines.InvalidID)
					{
						continue;
					}

					// Each lookup is a linear scan of the list, so the cost grows with the total
					// number of equipped IDs.
					if (managementIDList.Contains(managementEquipmentIDs[managementEquipmentIDIndex]))
					{
						Evlalin.Debug.LogFormat("Equipment ManagementID Checker Error : characterIndex={0} : equipmentSlot={1} : managementID={2}", charaIndex, managementEquipmentIDIndex, managementEquipmentIDs[managementEquipmentIDIndex]);

						// The matching equipmentInfos entry is reset too, so that array needs an
						// entry at every index used in managementEquipmentIDs.
						managementEquipmentIDs[managementEquipmentIDIndex] = Defines.InvalidID;
						equipmentInfos[managementEquipmentIDIndex].Initialize();
					}
					else
					{
						managementIDList.Add(managementEquipmentIDs[managementEquipmentIDIndex]);
					}
				}
			}

			return charas;
		}
	}
}
