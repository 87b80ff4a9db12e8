/*
 * Gives the sell-mode equipment dropdown its default sort order by overriding the inherited hook
 * to read the saved sell-equipment sort settings.
 */
using Backup;
using Game;
using Game.Prefab;
using static Game.Utility.DropdownListSort;
using Evlalin;

namespace SellModeScene
{
    public class DropdownEquipment : PartyFormPaletteDropdownEquipment
    {
        protected override BackupData.SortInfo[] GetDefaultSortInfo()
        {
            // ソート順のデフォルトはBackupDataから
            return BackupData.partyInfo.GetSortInfoSellEquip();
        }
    }
}
