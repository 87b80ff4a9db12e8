/*
 * Builds one shared-food block of the share history. On its first SetInfo call it turns the
 * player-row template into one row per eater, then fills the cook header, the eaten count, each
 * row with its follow and real-friend status, and either the remaining share time or the ended
 * marker. ReceiveAll and CheckReceiveReward walk the same row list, kept in _playerInfoTable, to
 * accept every reward and total its price, or to count rows still unreceived. isInitialize turns
 * true only once SetInfo has finished.
 */
using UnityEngine;
using System.Collections;
using Evlalin;

namespace Game.Prefab
{
    public class ShareHistoryTableInfo : MonoBehaviour {

//------------------------------
// Serialize Property
//------------------------------
        [Header("●Object Property")]
        [SerializeField, Tooltip("")]
        private GameObject _objectPlayerInfoOriginal;
        [SerializeField, Tooltip("")]
        private ShareHistoryCookList _componentCookList;
        [SerializeField, Tooltip("")]
        private UIGrid _componentGridPlayerList;
        [SerializeField, Tooltip("")]
        private UISprite _spritePartition;
        [SerializeField, Tooltip("")]
        private GameObject _objectShareRestTime;
        [SerializeField, Tooltip("")]
        private GameObject _objectEndShare;
        [SerializeField, Tooltip("")]
        private UILabel _labelShareRestTime;
        [SerializeField, Tooltip("")]
        private UISprite _spriteTitle;
//------------------------------
        [System.NonSerialized]
        private System.Collections.ArrayList _playerInfoTable;
        [System.NonSerialized]
        private GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData _foodData;
        [System.NonSerialized]
        public bool isInitialize = false;
//------------------------------
        [System.Serializable]
        private struct AteNumInfo{
            [SerializeField, Tooltip("")]
            public UILabel _labelAteNum;
            [SerializeField, Tooltip("")]
            public UILabel _labelAteNumMax;
        }
        [SerializeField, Tooltip("")]
        private AteNumInfo _ateNumInfo = default(AteNumInfo);


        public void SetInfo(GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData foodData, bool isTop, GameNetworkCommand.ResponseUserFollowList followList, Evlalin.ProgramText programText){
            int eatNumMax = foodData._eatNum.value;
            // At 50 or more eats the block counts as full; the cook list is told this, and the
            // rest-time area switches to the ended marker.
            bool isMaxNum = eatNumMax >= 50;//MAX値
            int hitNum = foodData._eatUserDatas.Length;
            this._foodData = foodData;
            // Only the first call builds rows, sized by the eater count at that time. The template
            // becomes row 0, and hitNum-1 clones are placed under the same parent with sibling
            // order matching the data order. All rows start inactive and are shown by the fill
            // loop below. With zero eaters the table holds just the hidden template.
            if(this._playerInfoTable == null){
                this._playerInfoTable = new System.Collections.ArrayList();
                this._playerInfoTable.Add(this._objectPlayerInfoOriginal.GetComponent<ShareHistoryPlayerInfo>());
                this._objectPlayerInfoOriginal.transform.SetSiblingIndex(0);
                for(int idx=1; idx<hitNum; idx++){
                    GameObject objPlayerInfo = Instantiate(this._objectPlayerInfoOriginal) as GameObject;
                    objPlayerInfo.transform.SetParent(this._objectPlayerInfoOriginal.transform.parent, false);
                    objPlayerInfo.transform.SetSiblingIndex(idx);
                    this._playerInfoTable.Add(objPlayerInfo.GetComponent<ShareHistoryPlayerInfo>());
                    objPlayerInfo.SetActive(false);
                }
                this._objectPlayerInfoOriginal.SetActive(false);
            }

            this._componentCookList.SetInfo(foodData._foodID.value, foodData._quality.value, isMaxNum);

            this._ateNumInfo._labelAteNum.text = hitNum.ToString();

            for(int idx=0; idx<hitNum; idx++){
                ShareHistoryPlayerInfo playerInfo = (ShareHistoryPlayerInfo)this._playerInfoTable[idx];
                bool isFollow = false;
                bool isRealFriend = false;
                // A linear search of the follow list by player ID, where the first match decides.
                // The real-friend flag is only read from a followed entry, so a player who is not
                // followed is never marked as a real friend.
                for(int idx2=0; idx2<followList._userDatas.Length; idx2++){
                    if(followList._userDatas[idx2]._playerID.value == foodData._eatUserDatas[idx]._playerID.value){
                        isFollow = true;
                        isRealFriend = followList._userDatas[idx2]._realFriendFlag;
                        break;
                    }
                }
                playerInfo.SetInfo(foodData._eatUserDatas[idx], foodData, isFollow, isRealFriend);
                playerInfo.gameObject.SetActive(true);
            }
            this._componentGridPlayerList.enabled = true;

            // The top block shows the title and hides the partition; other blocks do the reverse.
            // Only the top block shows the rest-time area.
            this._spritePartition.gameObject.SetActive(!isTop);
            this._spriteTitle.gameObject.SetActive( isTop );

            this._objectShareRestTime.SetActive( isTop );
            this._objectEndShare.SetActive( false );

            // Sharing lasts 48 hours from publication; food published at 10:00 ends at 10:00 two
            // days later.
            System.DateTime endTime = foodData._publicationTime.AddHours(48);//48時間
            // Once the time is past, only the top block switches to the ended marker, because the
            // other blocks already have both objects hidden.
            if(GameNetworkManager.GetNowTime() > endTime){
                if(isTop){
                    this._objectEndShare.SetActive( true );
                    this._objectShareRestTime.SetActive( false );
                }
            }else{
                System.TimeSpan span = endTime - GameNetworkManager.GetNowTime();
                string timeNow = programText.GetText(2u, false);
                // A full block shows the ended marker even with time left; the label still
                // receives only the text 2 prefix.
                if(isMaxNum){
                    this._objectEndShare.SetActive( true );
                    this._objectShareRestTime.SetActive( false );
                }else if(span.TotalHours >= 1){
                    // Remaining hours are floored, so 47.6 hours shows 47.
                    int hour = Mathf.FloorToInt((float)span.TotalHours);
                    timeNow+=hour.ToString()+programText.GetText(4u, false);
                }
                else if(span.Minutes >= 0){
                    // This branch covers less than one hour; 30 seconds left shows "0" followed by
                    // text 5.
                    timeNow+=span.Minutes.ToString()+programText.GetText(5u, false);
                }
                this._labelShareRestTime.text = timeNow;
            }
            this.isInitialize = true;
        }

        /// <summary>
        /// Each newly accepted row adds the food's cell price once. With a price of 100, three rows
        /// and one already accepted, the result is 200. Null entries are skipped, and the template
        /// row with no user data adds nothing.
        /// </summary>
        public int ReceiveAll(){//全員受け取り
            int price = Table.FoodTable.GetCellPrice(this._foodData._foodID.value);
            int totalCount = 0;
            foreach(ShareHistoryPlayerInfo playerInfo in this._playerInfoTable){
                if(playerInfo == null){
                }else{
                    if(playerInfo.UpdateAcceptanceFlag(true)){
                        totalCount+=price;
                    }
                }
            }
            return totalCount;
        }

        /// <summary>
        /// Returns a count of rows, not an amount: rows with user data whose reward is not yet
        /// accepted. It returns 0 before the first SetInfo.
        /// </summary>
        public int CheckReceiveReward(){
            int totalCount = 0;
            if(this._playerInfoTable == null){
                return 0;
            }
            foreach(ShareHistoryPlayerInfo playerInfo in this._playerInfoTable){
                if(playerInfo._userData != null && !playerInfo.GetAcceptanceFlag()){
                    totalCount++;
                }
            }
            return totalCount;
        }

        // Use this for initialization
        void Start () {
	
        }
	
        // Update is called once per frame
        void Update () {
	
        }
    }
}
