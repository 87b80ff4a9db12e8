/*
 * Sorts the cooking-ware item list behind a sortable dropdown, either category first or rarity
 * first, with the other key breaking ties. Sort reads the first entry of _sortTypeList, picks the
 * matching comparison, and sorts _masterItemData in place; category first is the default
 * selection.
 */
namespace Game.Prefab
{
    using Game.Utility;

    /// <summary>
    /// 料理器具リストキャラ一覧（ドロップダウンリスト拡張用）
    /// </summary>
    public class DropdownListCookingWare : DropdownListSort
    {
        /// <summary>
        /// ソートの種別
        /// </summary>
        public enum SortType
        {
            /// <summary>料理器具カテゴリ</summary>
            CookCategory,
            /// <summary>レアリティ</summary>
            Rarity,
            /// <summary>
            /// Count of sort kinds rather than a selectable key; CompareItemData treats it like any
            /// unknown value.
            /// </summary>
            Max,
        }

        /// <summary>
        /// ソート初期表示タイプ取得
        /// </summary>
        /// <returns></returns>
        protected override int GetDefaultSortType()
        {
            return (int)SortType.CookCategory;
        }

        /// <summary>
        /// 比較（料理器具カテゴリ優先）
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareByCookCategory(ItemData a, ItemData b)
        {
            // カテゴリ順
            int diff = CompareByCategory(a, b);
            // A tie on category falls to rarity; a result of 0 means the two items tie on both
            // keys.
            if (diff == 0)
            {
                // レアリティ順
                diff = CompareByRarity(a, b);
            }

            return diff;
        }

        /// <summary>
        /// 比較（レアリティ優先）
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareByCookRarity(ItemData a, ItemData b)
        {
            // レアリティ順
            int diff = CompareByRarity(a, b);
            // The same two keys as CompareByCookCategory, checked in the opposite order.
            if (diff == 0)
            {
                // カテゴリ順
                diff = CompareByCategory(a, b);
            }

            return diff;
        }

        /// <summary>
        /// 比較
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private int CompareItemData(ItemData a, ItemData b)
        {
            // Only the first entry of _sortTypeList decides the order here.
            switch ((SortType)(_sortTypeList[0]))
            {
                case SortType.CookCategory:     return CompareByCookCategory(a, b);
                case SortType.Rarity:           return CompareByCookRarity(a, b);
            }
            // Any value other than the two named kinds, Max included, falls back to category-first
            // order.
            return CompareByCookCategory(a, b);
        }

        /// <summary>
        /// ソート
        /// </summary>
        protected override void Sort()
        {
            // CompareItemData is an instance method because it reads the current sort selection on
            // each comparison.
            _masterItemData.Sort(CompareItemData);
            Evlalin.Debug.Log(((SortType)(_sortTypeList[0])).ToString() + ":End Sort");
        }
    }
}
