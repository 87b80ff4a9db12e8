/*
 * Orders the equipment list for the party-form palette by the key stored first in _sortTypeList.
 * Each key compares on its own field first, then breaks ties through a fixed chain of further
 * comparers. That chain ends at the management ID, or at the table ID for the ManagementID key.
 * The starting key is read from the saved equip sort info in the backup data, and Sort only
 * reorders the list, writing no display values on the items.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
public class PartyFormPaletteDropdownEquipment : DropdownListSort
{
    //-------------------------------------------------------------------------

    public enum SortType
    {
        /// <summary>
        /// Integer values are the stored sort index, so member order must stay fixed.
        /// </summary>
        ManagementID  ,
        Rarity        , // レア度
        Category      , // カテゴリ

        Attack        , // 攻撃力
        Defence       , // 防御力

        Max           ,
    }

    //--------------------------------------------------------

    /**
     *  コンストラクタ
     */
    public PartyFormPaletteDropdownEquipment()
    {
        //do nothing
    }

    //--------------------------------------------------------

    /**
     * デフォルトのソート種類取得
     */
    protected override int GetDefaultSortType()
    {
        Backup.BackupData.SortInfo[] sortInfo = GetDefaultSortInfo();

        // A -1 in either saved field falls back to key 0, ManagementID. Only element 0 is read, so
        // the saved array must not be empty.
        if( sortInfo[0].selectNumber.value == -1 ||
            sortInfo[0].sortTypeIndex.value == -1 )
        {
            return 0;
        }
        else
        {
            return sortInfo[0].sortTypeIndex.value;
        }
    }

    protected override Backup.BackupData.SortInfo[] GetDefaultSortInfo()
    {
        return Backup.BackupData.partyInfo.GetSortInfoPartyFormEquip();
    }

    int CompareItemData(ItemData a, ItemData b)
    {
        int compareResult = 0;

        // The first comparer that returns non-zero decides. For example, with Attack selected, two
        // items of equal attack are ordered by category, then rarity, then table ID, then
        // management ID.
        switch((SortType)_sortTypeList[0])
        {
            case SortType.ManagementID :
                compareResult = CompareByManagementID(a,b);
                compareResult = ( compareResult == 0 ) ? CompareByTableID        (a,b) : compareResult;
                break;

            case SortType.Rarity :
                compareResult = CompareByRarity        (a,b);
                compareResult = ( compareResult == 0 ) ? CompareByCategory       (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByTableID        (a,b) : compareResult;
                // Technique serves only as a tie-breaker in the Rarity and Category chains; the
                // Attack and Defence chains skip it.
                compareResult = ( compareResult == 0 ) ? CompareByTechnique      (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByManagementID   (a,b) : compareResult;
                break;

            case SortType.Category      :
                compareResult = CompareByCategory      (a,b);
                compareResult = ( compareResult == 0 ) ? CompareByRarity         (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByTableID        (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByTechnique      (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByManagementID   (a,b) : compareResult;
                break;

            case SortType.Attack        :
                compareResult = CompareByAttack        (a,b);
                compareResult = ( compareResult == 0 ) ? CompareByCategory       (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByRarity         (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByTableID        (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByManagementID   (a,b) : compareResult;
                break;

            case SortType.Defence       :
                compareResult = CompareByDefence       (a,b);
                compareResult = ( compareResult == 0 ) ? CompareByCategory       (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByRarity         (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByTableID        (a,b) : compareResult;
                compareResult = ( compareResult == 0 ) ? CompareByManagementID   (a,b) : compareResult;
                break;

            // An unknown key returns 0 for every pair.
            default                    : break;
        }

        return compareResult;
    }

    //--------------------------------------------------------

    /**
     *  Format
     */
    protected override void Sort()
    {
        _masterItemData.Sort(CompareItemData);
    }
}
}
