/*
 * Builds a scrolling list of players from PlayerInfo arrays, reusing ListItem objects instead of
 * creating one per entry. Setup returns every item in use to the reserve pool, then takes items
 * from the pool or clones the template for each player, hides leftover pooled items and re-lays
 * out the table. _visible comes from the parent through SetVisible, and _enable reflects whether
 * the last Setup had data; together they decide whether the scroll parts or the empty message
 * show. The table orders items through CustomSort.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.GameNetworkCommand;


namespace FollowListTopScene
{
    public class List : MonoBehaviour
    {
        public UITable _uiTable;

        public GameObject _gameObjectScrollView;    //ScrollView

        public GameObject _gameObjectEmpty;         //「表示するものがないよ」テキストのオブジェクト

        public GameObject _gameObjectScrollBar;     //Scroll Bar

        public GameObject _gameObjectCollider;      //ScrollView Collider

        public GameObject _gameObjectPanel;         //ScrollView Panel

        public GameObject _gameObjectListTop;       //Listの一番上

        public GameObject _gameObjectListItem;      //リストに並べるアイテム

        public GameObject _gameObjectListEnd;       //Listの一番下


        List<ListItem> _listItems = new List<ListItem>();

        List<ListItem> _reserveListItems = new List<ListItem>();     //使われていないListItem。次に使われる予定。

        bool _visible;  //親オブジェクトからの表示可能な設定
        bool _enable;   //表示スべきデータが存在するかどうか


        void Awake()
        {
            
        }

        void Start()
        {
            // The template item itself seeds the pool, so the first entry reuses it and any
            // further entries are cloned from it.
            _reserveListItems.Add(_gameObjectListItem.GetComponent<ListItem>());
            _uiTable.onCustomSort = CustomSort;
        }

        void Update()
        {
        }

        public void Setup(ListItem.PlayerInfo[] playerInfos)
        {
            // Null and empty arrays both count as no data, and in that case the empty message
            // shows if the list is visible.
            _enable = (playerInfos != null) && (playerInfos.Length > 0);
            SetVisible(_visible);

            if (_listItems.Count > 0)
            {
                // Items in use go back to the end of the pool, after any leftovers from earlier
                // calls.
                _reserveListItems.AddRange(_listItems);

                _listItems.Clear();
            }

            //表示予定のものがあれば
            if (_enable)
            {
                foreach (ListItem.PlayerInfo playerInfo in playerInfos)
                {
                    ListItem listItem = null;

                    if(_reserveListItems.Count > 0)
                    {
                        listItem = _reserveListItems[0];
                        _reserveListItems.Remove(listItem);
                    }

                    if (listItem == null)
                    {
                        // When the pool is empty, the template is cloned and parented under the
                        // table without keeping its world position.
                        listItem = ((GameObject)Instantiate(_gameObjectListItem)).GetComponent<ListItem>();
                        listItem.transform.SetParent(_uiTable.transform, false);
                    }
                   
                    listItem.gameObject.SetActive(true);
                    listItem.SetPlayerInfo(playerInfo);

                    _listItems.Add(listItem);
                }
            }
      
            // Deactivates whatever is left in the pool so that stale entries do not show.
            foreach(ListItem listItem in _reserveListItems)
            {
                if(listItem.gameObject.activeSelf)
                {
                    listItem.gameObject.SetActive(false);
                }
            }

            // The table layout and scroll position are reset only when there is data.
            if(_enable)
            {
                Refresh();
            }
        }

        public void Setup(ResponseUserFollowListUserData[] userDatas)
        {
            // Converts each response entry to a PlayerInfo and passes the result to the shared
            // Setup.
            ListItem.PlayerInfo[] playerInfo = new ListItem.PlayerInfo[userDatas.Length];

            for(int i = 0;i < userDatas.Length;++i)
            {
                playerInfo[i] = new ListItem.PlayerInfo(userDatas[i]);
            }

            Setup(playerInfo);
        }

        public void Setup(ResponseUserFollowerListUserData[] userDatas)
        {
            ListItem.PlayerInfo[] playerInfo = new ListItem.PlayerInfo[userDatas.Length];

            for (int i = 0; i < userDatas.Length; ++i)
            {
                playerInfo[i] = new ListItem.PlayerInfo(userDatas[i]);
            }

            Setup(playerInfo);
        }

        public void SetReaFrePlayerList(List<Evlalin.ValueULong> reaFrePlayerIDs)
        {
            // Clears the mark on each item, then sets it if the item's player ID appears in
            // reaFrePlayerIDs. The inner scan stops at the first match.
            foreach (ListItem item in _listItems)
            {
                item.SetReaFreMark(false);

                for(int i = 0;i < reaFrePlayerIDs.Count;i++)
                {
                    if(item.GetPlayerID() == reaFrePlayerIDs[i].value)
                    {
                        item.SetReaFreMark(true);
                        break;
                    }
                }
            }
        }

        public void SetVisible(bool visible)
        {
            _visible = visible;

            // Scroll parts need both a visible parent and data, while the empty message needs a
            // visible parent and no data. Unassigned objects are skipped.
            if (_gameObjectScrollView != null) { _gameObjectScrollView.SetActive(_visible && _enable); }
            if (_gameObjectScrollBar  != null) { _gameObjectScrollBar.SetActive( _visible && _enable); }
            if (_gameObjectCollider   != null) { _gameObjectCollider.SetActive(  _visible && _enable); }
            if (_gameObjectPanel      != null) { _gameObjectPanel.SetActive(     _visible && _enable); }

            if (_gameObjectEmpty      != null) { _gameObjectEmpty.SetActive(     _visible && !_enable); }
        }

        public bool IsInList(ulong playerID)
        {
            foreach (ListItem item in _listItems)
            {
                if(item.GetPlayerID() == playerID)
                {
                    return true;
                }
            }

            return false;
        }

        void Refresh()
        {
            //サイズの更新を行う
            _uiTable.Reposition();

            //ポジション更新
            _gameObjectScrollView.GetComponent<UIScrollView>().ResetPosition();

        }

        //表示の際のソート
        int CustomSort(Transform a,Transform b)
        {
            // An inactive a is placed after b; b's active state is not checked.
            if(!a.gameObject.activeInHierarchy) { return 1; }

            ListItem aItem = a.gameObject.GetComponent<ListItem>();
            ListItem bItem = b.gameObject.GetComponent<ListItem>();

            // Lower sortIndex comes first. On equal sortIndex the larger GetRegistTime comes
            // first, so with sortIndex 0 for both and times 200 and 100, the 200 item is placed
            // above.
            if(aItem.sortIndex < bItem.sortIndex)
            {
                return -1;
            }
            else if(aItem.sortIndex > bItem.sortIndex)
            {
                return 1;
            }
            else
            {
                if(aItem.GetRegistTime() > bItem.GetRegistTime())
                {
                    return -1;
                }
                else if(aItem.GetRegistTime() < bItem.GetRegistTime())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
