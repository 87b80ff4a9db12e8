/*
 * Three row components, for character, food and monster lists, each filling its item slots from a
 * data array in one call. Set walks the row's slots: a null entry hides its slot, while a non-null
 * entry is hidden, filled and shown again. UpdateOptionParameter forwards only to shown slots, so
 * hidden slots are left untouched. The food row also passes an open-window callback to each item.
 */
using UnityEngine;

namespace RecordScene
{
    /// <summary>
    /// リストアイテムキャラクター用
    /// </summary>
    public class LineListItemChara : MonoBehaviour
    {
        /// <summary>
        /// The slot count is the array length as assigned in the inspector; this constant only
        /// sizes the default array.
        /// </summary>
        public const int LineListItemNumMax = 5;
        [SerializeField] private ListItemChara[] _listItems = new ListItemChara[LineListItemNumMax];

        public void Set(DropdownListChara.ItemData[] datas)
        {
            // Loops over the slot count, so datas must be at least that long; a shorter array
            // throws IndexOutOfRangeException and extra entries are ignored.
            for (int i = 0; i < _listItems.Length; i++)
            {
                if (datas[i] == null)
                {
                    _listItems[i].gameObject.SetActive(false);
                }
                else
                {
                    // Deactivating before Set and reactivating after makes the object pass through
                    // an enable, so any OnEnable on the item runs again once the new data is in
                    // place.
                    _listItems[i].gameObject.SetActive(false);
                    _listItems[i].Set(datas[i]);
                    _listItems[i].gameObject.SetActive(true);
                }
            }
        }

        public void UpdateOptionParameter()
        {
            for (int i = 0; i < _listItems.Length; i++)
            {
                // Tests activeSelf, not activeInHierarchy, so a slot still counts as shown while a
                // parent is inactive.
                if (_listItems[i].gameObject.activeSelf)
                {
                    _listItems[i].UpdateOptionParameter();
                }
            }
        }
    }
    
    /// <summary>
    /// リストアイテム用
    /// </summary>
    public class LineListItemFood : MonoBehaviour
    {
        public const int LineListItemNumMax = 5;
        [SerializeField]
        private ListItemFood[] _listItems = new ListItemFood[LineListItemNumMax];

        public void Set(DropdownListFood.ItemData[] datas, ListItemFood.EventOpenWindow eventMethod)
        {
            for (int i = 0; i < _listItems.Length; i++)
            {
                if (datas[i] == null)
                {
                    _listItems[i].gameObject.SetActive(false);
                }
                else
                {
                    _listItems[i].gameObject.SetActive(false);
                    _listItems[i].Set(datas[i], eventMethod);
                    _listItems[i].gameObject.SetActive(true);
                }
            }
        }

        public void UpdateOptionParameter()
        {
            for (int i = 0; i < _listItems.Length; i++)
            {
                if (_listItems[i].gameObject.activeSelf)
                {
                    _listItems[i].UpdateOptionParameter();
                }
            }
        }
    }
    
    /// <summary>
    /// モンスターリストアイテム用
    /// </summary>
    public class LineListItemMonster : MonoBehaviour
    {
        public const int LineListItemNumMax = 5;
        [SerializeField] private ListItemMonster[] _listItems = new ListItemMonster[LineListItemNumMax];

        public void Set(DropdownListMonster.ItemData[] datas)
        {
            for (int i = 0; i < _listItems.Length; i++)
            {
                if (datas[i] == null)
                {
                    _listItems[i].gameObject.SetActive(false);
                }
                else
                {
                    _listItems[i].gameObject.SetActive(false);
                    _listItems[i].Set(datas[i]);
                    _listItems[i].gameObject.SetActive(true);
                }
            }
        }

        public void UpdateOptionParameter()
        {
            for (int i = 0; i < _listItems.Length; i++)
            {
                if (_listItems[i].gameObject.activeSelf)
                {
                    _listItems[i].UpdateOptionParameter();
                }
            }
        }
    }
}
