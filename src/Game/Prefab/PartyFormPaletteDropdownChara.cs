/*
 * Sorts the character list of a party-forming dropdown by one chosen key, then tags each entry
 * with the value that goes with that key. The default key comes from saved sort settings. Sort
 * orders the base class's item list through CompareItemData, which reads only the first selected
 * sort type, and then rewrites each item's optionType and optionValue. CompareItemDataCore holds
 * the tie-break chain for each key and is public static so the chef dropdown can reuse it.
 */
using System;
using Table;
using Backup;
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	// キャラ用のDropdownList.
	public class PartyFormPaletteDropdownChara : Game.Utility.DropdownListSort
	{
		// 列挙値定義.
		public enum ParameterType
		{
			/// <summary>
			/// Negative codes that Sort writes into ItemData.optionType. -1 means no tag; -2 to -4
			/// tie the item to weapon, armor or limit-break sorting.
			/// </summary>
			Invalid = -1,

			EquipmentWeapon = -2, // CategoryType
			EquipmentArmor  = -3, // CategoryType
			LimitBroke      = -4, // 限界突破.
		}

		/// <summary>
		/// The integer value of each member is what comes back as sortTypeIndex and from
		/// _sortTypeList, so reordering members changes what saved values mean.
		/// </summary>
		public enum SortType
		{
			ManagementID,    // 所持順.
			Rarity,          // レア度.
			Level,           // レベル.
			Hp,              // 体力
			Attack,          // 攻撃力
			Defence,         // 防御力
			Technique,       // テクニック
			EquipmentWeapon, // 装備武器.
			EquipmentArmor,  // 防具系装備タイプ

			Name,            // 名前順.

			LimitBroke,      // 限界突破.

			Max,
		}


		// デフォルトのソート種別を返す.
		protected override int GetDefaultSortType()
		{
			BackupData.SortInfo[] sortInfo = GetDefaultSortInfo();
			// Only the first saved entry counts, so the array must hold at least one. A -1 in
			// either field means nothing was saved, and the list opens in ManagementID order.
			if (sortInfo[0].selectNumber.value == -1 ||
			    sortInfo[0].sortTypeIndex.value == -1)
			{
				return (int)SortType.ManagementID;
			}

			return sortInfo[0].sortTypeIndex.value;
		}

		protected override BackupData.SortInfo[] GetDefaultSortInfo ()
		{
			return BackupData.partyInfo.GetSortInfoPartyFormChara();
		}


		//ここからソート関数たち.
		protected static int CompareByName( ItemData a, ItemData b )
		{
			string k1 = CharaTable.GetKana( a.tableID );
			string k2 = CharaTable.GetKana( b.tableID );
			// Ascending, culture-sensitive comparison of the kana readings.
			return k1.CompareTo( k2 );
		}

		protected static int CompareByWeapon(ItemData a, ItemData b)
		{
			// Equal categories, including both being -1, tie, so the caller's fallback chain
			// decides.
			if (a.weaponCategory == b.weaponCategory)
			{
				return 0;
			}
			else if (a.weaponCategory == -1)
			{
				return 1;
			}
			else if (b.weaponCategory == -1)
			{
				return -1;
			}

			// Otherwise the order is ascending by category number: a=3 and b=1 gives 2, so b comes
			// first.
			return a.weaponCategory - b.weaponCategory;
		}

		/// <summary>
		/// Same rule as CompareByWeapon, applied to armorCategory: -1 goes last and the rest go
		/// ascending.
		/// </summary>
		protected static int CompareByArmor(ItemData a, ItemData b)
		{
			if (a.armorCategory == b.armorCategory)
			{
				return 0;
			}
			else if (a.armorCategory == -1)
			{
				return 1;
			}
			else if (b.armorCategory == -1)
			{
				return -1;
			}

			return a.armorCategory - b.armorCategory;
		}

		/// <summary>
		/// Limit-broken items come first; two items in the same state tie.
		/// </summary>
		protected static int CompareByLimitBroke( ItemData a, ItemData b )
		{
			if ( a.bLimitBroke && b.bLimitBroke ) return 0;
			if ( a.bLimitBroke ) return -1;
			if ( b.bLimitBroke ) return 1;
			return 0;
		}


		/// <summary>
		/// SortType->どの項目で比較するか、ItemData->AとB.
		/// </summary>
		public static int CompareItemDataCore( SortType type, ItemData a, ItemData b )
		{
			// Stays 0 for any type outside the listed cases, which leaves such pairs unordered.
			int sortValue = 0;
		
			switch(type)
			{
			// Ties in ownership order are broken by table ID only.
			case SortType.ManagementID:     // 所持順
				sortValue = CompareByManagementID( a, b );
				sortValue = sortValue == 0 ? CompareByTableID( a, b ) : sortValue;
				break;
			// The Rarity chain runs rarity, then table ID, level and management ID. It is the
			// final fallback for every key except ManagementID, and since it never recurses, the
			// other cases' recursion ends here.
			case SortType.Rarity:           // レア度
				sortValue = CompareByRarity( a, b );
				sortValue = sortValue == 0 ? CompareByTableID( a, b ) : sortValue;
				sortValue = sortValue == 0 ? CompareByLevel( a, b ) : sortValue;
				sortValue = sortValue == 0 ? CompareByManagementID( a, b ) : sortValue;
				break;
			case SortType.Level:            // レベル
				sortValue = CompareByLevel( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.Hp:               // HP
				sortValue = CompareByHP( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.Attack:           // Attack
				sortValue = CompareByAttack( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.Defence:          // Defence
				sortValue = CompareByDefence( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.Technique:        // Technique
				sortValue = CompareByTechnique( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.EquipmentWeapon:  // 装備武器
				sortValue = CompareByWeapon( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.EquipmentArmor:   // 防具系装備タイプ
				sortValue = CompareByArmor( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.Name:             // 名前順
				sortValue = CompareByName( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;
			case SortType.LimitBroke:       // 限界突破
				sortValue = CompareByLimitBroke( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Rarity, a, b ) : sortValue;
				break;

			default:
				break;
			}
			
			return sortValue;

		}
		private int CompareItemData(ItemData a, ItemData b)
		{
			// Later entries in _sortTypeList do not act as secondary keys.
			return CompareItemDataCore( (SortType)this._sortTypeList[0], a, b );
		}


		/// <summary>
		/// キャラ装備用.
		/// </summary>
		protected override void Sort()
		{
			_masterItemData.Sort(CompareItemData);
			
			// After ordering, each item is tagged for the active key. Stat sorts put that stat in
			// optionValue, and weapon, armor and limit-break sorts put their ParameterType code in
			// optionType. Every other key sets both fields to -1, so tags from an earlier sort do
			// not linger.
			switch ((SortType)_sortTypeList[0])
			{
			case SortType.ManagementID:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = -1;
				}
				break;
			case SortType.Rarity:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = -1;
				}
				break;
			case SortType.Level:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = -1;
				}
				break;
			case SortType.Hp:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					// E.g. an item with hp 1200 gets optionType -1 and optionValue 1200.
					item.optionValue = item.hp;
				}
				break;
			case SortType.Attack:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.attack;
				}
				break;
			case SortType.Defence:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.defence;
				}
				break;
			case SortType.Technique:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.technique;
				}
				break;
			case SortType.EquipmentWeapon:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					// optionType becomes -2 here; the armor case below writes -3 and the
					// limit-break case -4.
					item.optionType = (int)ParameterType.EquipmentWeapon;
					item.optionValue = -1;
				}
				break;
			case SortType.EquipmentArmor:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = (int)ParameterType.EquipmentArmor;
					item.optionValue = -1;
				}
				break;
			case SortType.Name:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = -1;
				}
				break;
			case SortType.LimitBroke:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = (int)ParameterType.LimitBroke;
					item.optionValue = -1;
				}
				break;

			default:
			break;
			}
		
		}
		
	}

} // namespace Game.Prefab
