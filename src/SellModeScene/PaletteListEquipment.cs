/*
 * Equipment list for sell mode: it keeps the base list's setup, skips the base checkbox-flag step,
 * and refreshes the tab button text after removals.
 */
using Game;
using Game.Prefab;
using static Game.Utility.DropdownListSort;

namespace SellModeScene
{
    /// <summary>
    /// 売却モードにて編成装備品リストの表示を制御するクラス
    /// </summary>
    public class PaletteListEquipment : PartyFormPaletteListEquipment
    {
        public override void Initialize(int defaultSortType)
        {
            base.Initialize(defaultSortType);
        }

        /// <summary>
        /// チェックボックスのフラグを設定
        /// </summary>
        protected override void CheckFlags()
        {
        }

        /// <summary>
        /// IDからリストの更新
        /// </summary>
        public override void RemoveItems(uint[] managementIDs)
        {
            // The tab text is refreshed after the base removal so it reflects the shortened list.
            base.RemoveItems(managementIDs);
            SetTabButtonText();
        }
    }
}
