/*
 * Orders the character list for the eat palette and tags each entry with the value its palette
 * cell should show. Sort orders _masterItemData by the key in _sortTypeList[0]. Every key except
 * UnLimitBroke is passed to PartyFormPaletteDropdownChara.CompareItemDataCore under the same name,
 * and UnLimitBroke compares the limit-broke flag first and falls back to rarity. After ordering,
 * Sort writes optionType and optionValue on each entry, and
 * PartyFormPaletteItemChara.SetOptionParameter later reads them to choose a number label, a
 * limit-broke marker or nothing. The starting key comes from saved sort info in the backup data.
 */
using UnityEngine;
using Game.Utility;

namespace Game.Prefab
{
public class PartyFormPaletteDropdownEat : DropdownListSort
{
    //-------------------------------------------------------------------------

    public enum ParameterType
    {
        Invalid = -1 ,
    }

    /// <summary>
    /// Values are cast from the integers in _sortTypeList and from the saved sortTypeIndex, so
    /// member order is the stored index. Inserting a member in the middle changes what saved
    /// settings mean.
    /// </summary>
    public enum SortType
    {
        ManagementID  ,
        Rarity        , // レア度
        Level         , // レベル
        Hp            , // HP
        Attack        , // 攻撃力
        Defence       , // 防御力
        Name          , // 名前
        UnLimitBroke  ,

        Max           ,
    }

    //-------------------------------------------------------------------------

    //--------------------------------------------------------

    /**
     *  コンストラクタ
     */
    public PartyFormPaletteDropdownEat()
    {
        //do nothing
    }

    //--------------------------------------------------------

    /**
     * デフォルトのソート種類取得
     */
    protected override int GetDefaultSortType()
    {
        // Only the first saved entry is read, so the array must hold at least one element.
        Backup.BackupData.SortInfo[] sortInfo = GetDefaultSortInfo();

        // A -1 in either the selection or the index means nothing usable was saved, so key 0
        // (ManagementID) is used. For example, a saved index of 3 with a valid selection gives Hp.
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
        return Backup.BackupData.partyInfo.GetSortInfoEatCharaForm();
    }

    //--------------------------------------------------------

    static protected int CompareByUnLimitBroke( ItemData a , ItemData b )
    {
        if( a.bLimitBroke && b.bLimitBroke) return 0 ;
        if( a.bLimitBroke) return 1;
        if( b.bLimitBroke) return -1;
        return 0;
    }

    int CompareItemData(ItemData a, ItemData b)
    {
        int compareResult = 0;

        // Only the first sort key is used, and later entries in _sortTypeList have no effect here.
        // Keys are mapped to the character palette's enum by name, not by number, so the two enums
        // need not line up.
        switch((SortType)_sortTypeList[0])
        {
            case SortType.ManagementID  : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.ManagementID , a,b); break;
            case SortType.Rarity        : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Rarity       , a,b); break;

            case SortType.Level         : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Level        , a,b); break;
            case SortType.Hp            : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Hp           , a,b); break;
            case SortType.Attack        : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Attack       , a,b); break;
            case SortType.Defence       : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Defence      , a,b); break;
            case SortType.Name          : compareResult = PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Name         , a,b); break;

            // Ties on the limit-broke flag fall back to rarity. For example, two items that are
            // both not limit-broke are ordered as the Rarity key would order them.
            case SortType.UnLimitBroke  : compareResult = CompareByUnLimitBroke(a,b);
                                          compareResult = ( compareResult == 0 ) ?
                                            PartyFormPaletteDropdownChara.CompareItemDataCore( PartyFormPaletteDropdownChara.SortType.Rarity       , a,b)
                                            : compareResult;
                                          break;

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
        // ItemData is a class, since the cells assign null to it, so the writes below change the
        // sorted entries in place.
        _masterItemData.Sort(CompareItemData);

        // An optionValue of -1 tells the character cell to hide its number label, and any other
        // value is shown as text. Hp, Attack and Defence therefore display the stat being sorted
        // on, so an attack of 250 shows "250".
        switch((SortType)_sortTypeList[0])
        {
            case SortType.ManagementID :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = -1;
                }
                break;

            case SortType.Rarity :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = -1;
                }
                break;

            case SortType.Level :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = -1;
                }
                break;

            case SortType.Hp :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = data.hp;
                }
                break;

            case SortType.Attack :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = data.attack;
                }
                break;

            case SortType.Defence :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = data.defence;
                }
                break;

            case SortType.Name :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    data.optionType = -1;
                    data.optionValue = -1;
                }
                break;

            case SortType.UnLimitBroke :
                for( int index=0; index<_masterItemData.Count; index++)
                {
                    ItemData data = _masterItemData[index];
                    // An optionType of -4 makes the character cell hide the number label and show
                    // its limit-broke marker only on entries whose bLimitBroke is set.
                    data.optionType = -4;
                    data.optionValue = -1;
                }
                break;

            default: break;
        }
    }
}
}
