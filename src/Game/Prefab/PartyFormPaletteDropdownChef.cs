/*
 * Sorts the chef list of a party-forming dropdown by one chosen key and tags each entry with the
 * value tied to that key, in the same way as the character dropdown. Technique and Name are handed
 * whole to the character dropdown's static comparer. Every other key falls back to Technique on a
 * tie, and Technique in turn ends in the character Rarity chain.
 */
using System;
using Backup;
using UnityEngine;
using Evlalin;
using Table;

namespace Game.Prefab
{
	// シェフ用のDropdownList.
	public class PartyFormPaletteDropdownChef : Game.Utility.DropdownListSort
	{
		// 列挙値定義.
		public enum ParameterType
		{
			Invalid = -1,
		}

		/// <summary>
		/// These values come back as sortTypeIndex, so member order fixes their meaning.
		/// </summary>
		public enum SortType
		{
			Technique,    // テクニック
			Selectivity,  // こだわり度.
			Originality,  // オリジナリティ.
			CookingCount, // 調理回数.
			Rarity,       // レア度.
			NutrientInfo, // 栄養情報.

			Name,        // 名前順.

			Max,
		}


		// デフォルトのソート種別を返す.
		protected override int GetDefaultSortType()
		{
			BackupData.SortInfo[] sortInfo = GetDefaultSortInfo();
			// If nothing was saved (-1 in either field of the first entry), the list opens in
			// Technique order.
			if (sortInfo[0].selectNumber.value == -1 ||
			    sortInfo[0].sortTypeIndex.value == -1)
			{
				return (int)SortType.Technique;
			}

			return sortInfo[0].sortTypeIndex.value;
		}

		protected override BackupData.SortInfo[] GetDefaultSortInfo ()
		{
			return BackupData.partyInfo.GetSortInfoChefCharaForm();
		}


		/// <summary>
		/// SortType->どの項目で比較するか、ItemData->AとB.
		/// </summary>
		private int CompareItemDataCore( SortType type, ItemData a, ItemData b )
		{
			int sortValue = 0;
		
			switch(type)
			{
			case SortType.Technique:        // Technique
				// A technique tie falls through to the character Rarity chain: rarity, table ID,
				// level, then management ID.
				sortValue = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Technique, a, b);
				break;
			case SortType.Selectivity:      // こだわり度.
				sortValue = CompareBySelectivity( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Technique, a, b ) : sortValue;
				break;
			case SortType.Originality:      // オリジナリティ.
				sortValue = CompareByOriginality( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Technique, a, b ) : sortValue;
				break;
			case SortType.CookingCount:     // 調理回数.
				sortValue = CompareByCookingCount( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Technique, a, b ) : sortValue;
				break;
			case SortType.Rarity:           // レア度
				sortValue = CompareByRarity( a, b );
				// Rarity ties go to Technique, whose own fallback compares rarity again before
				// table ID, level and management ID.
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Technique, a, b ) : sortValue;
				break;
			case SortType.NutrientInfo:     // 栄養情報.
				sortValue = CompareByNutrient( a, b );
				sortValue = sortValue == 0 ? CompareItemDataCore( SortType.Technique, a, b ) : sortValue;
				break;

			case SortType.Name:             // 名前順
				// Name order uses the character kana comparison and its Rarity fallback rather
				// than Technique.
				sortValue = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Name, a, b );
				break;

			// Unlisted types return 0.
			default:
				break;
			}
			
			return sortValue;

		}
		private int CompareItemData(ItemData a, ItemData b)
		{
			// Only the first selected sort type is used.
			return CompareItemDataCore( (SortType)this._sortTypeList[0], a, b );
		}


		/// <summary>
		/// キャラ装備用.
		/// </summary>
		protected override void Sort()
		{
			_masterItemData.Sort(CompareItemData);

			// Technique, Selectivity, Originality and CookingCount put their value in optionValue,
			// while Rarity, NutrientInfo and Name set optionValue to -1. optionType is -1 for
			// every key.
			switch ((SortType)_sortTypeList[0])
			{
			case SortType.Technique:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.technique;
				}
				break;
			case SortType.Selectivity:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.selectivity;
				}
				break;
			case SortType.Originality:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.originality;
				}
				break;
			case SortType.CookingCount:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
					item.optionValue = item.cookingCount;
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
			case SortType.NutrientInfo:
				for(int i = 0; i < _masterItemData.Count; ++i)
				{
					ItemData item = _masterItemData[i];
					item.optionType = -1;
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

			default:
				break;
			}
		}
	}

} // namespace Game.Prefab
