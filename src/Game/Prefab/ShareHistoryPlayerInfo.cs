/*
 * Shows one player who ate a shared food in the share history list, along with that player's
 * reward state. SetInfo stores the eater and food records in _userData and _foodData, fills the
 * name, elapsed-time label, relation mark and receive button, and requests the character icon
 * atlas. The info and receive buttons hand this row to the root window, which opens the matching
 * dialog. UpdateAcceptanceFlag marks the eater's reward as received and greys out the receive
 * button. GetAcceptanceFlag and the icon callback read _userData, so SetInfo must run before them.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
    public class ShareHistoryPlayerInfo : MonoBehaviour {

//------------------------------
// Serialize Property
//------------------------------
        [SerializeField, Tooltip("")]
        private WindowRestaurantShareHistory _rootScript;
//------------------------------
        [Header("●Object Property")]
        [SerializeField, Tooltip("")]
        private UISprite _spriteIconChara;
        [SerializeField, Tooltip("")]
        private UISprite _spriteTypePlayer;
        [SerializeField, Tooltip("")]
        private UILabel _labelNamePlayer;
        [SerializeField, Tooltip("")]
        private UILabel _labelEatAtMin;
//------------------------------
        [System.NonSerialized]
        public GameNetworkCommand.ResponseUserMyshareFoodListEatUserData _userData;
        [System.NonSerialized]
        public GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData _foodData;
        /// <summary>
        /// Whole seconds between server time and the eat time, truncated toward zero; for example,
        /// 90.7 seconds is stored as 90.
        /// </summary>
        [System.NonSerialized]
        public int _eatSpanSeconds;
//------------------------------
        [System.Serializable]
        private struct ButtonInfo{
            public UIButton _button;
            public BoxCollider _collider;
            public UISprite _sprite;
        }
        [SerializeField, Tooltip("")]
        private ButtonInfo _buttonInfo = default(ButtonInfo);
        [SerializeField, Tooltip("")]
        private ButtonInfo _buttonReceive = default(ButtonInfo);
//------------------------------


        private void SetButtonEnable(bool enable){
            // The sprite switches to the greyed variant, and the collider and button are both
            // disabled, so the row neither looks clickable nor reacts to clicks.
            this._buttonReceive._sprite.spriteName = enable ? "Btn_Gold_Receive" : "Btn_Gold_Receive_G";
            this._buttonReceive._collider.enabled = enable;
            this._buttonReceive._button.enabled = enable;
        }

        public void PushButtonInfoCallback(){
            Evlalin.Debug.Log("PushButtonInfoCallback");
            this._rootScript.OpenPlayerInfo(this);

            SoundManager.PlaySE("SE_UICOMMON_ENTER_01", 0.0f, -1);
        }

        public void PushButtonReceiveCallback(){
            Evlalin.Debug.Log("PushButtonReceiveCallback");

            this._rootScript.OpenReceiveSingle(this);
        }

        /// <summary>
        /// Returns true only when the flag changes from false to true, so a caller that sums
        /// rewards counts each eater once. In all-receive mode the button is greyed even when the
        /// reward was already accepted. In single mode the button is touched only on that change.
        /// While _userData is null it always returns false.
        /// </summary>
        public bool UpdateAcceptanceFlag(bool isAllReceive=false){
            if(this._userData != null){
                if(isAllReceive){
                    this.SetButtonEnable(false);
                    if(!this._userData._acceptanceFlag){
                        this._userData._acceptanceFlag = true;
                        return true;
                    }
                }else{
                    if(!this._userData._acceptanceFlag){
                        this._userData._acceptanceFlag = true;
                        this.SetButtonEnable(false);
                        return true;
                    }
                }
            }
            return false;
        }

        public bool GetAcceptanceFlag(){
            return this._userData._acceptanceFlag;
        }

        public void LoadComplateBackGroundCallback(UIAtlas atlas, uint tableID){
            this._spriteIconChara.atlas = atlas;
            // The graphic ID is looked up again from _userData because the callback only receives
            // the atlas and a table ID, and the table ID is ignored here.
            uint graphicID = Table.CharaTable.GetCharaGraphicID(this._userData._charaData._charaID.value);
            this._spriteIconChara.spriteName = Table.ConvertID.ToString(graphicID)+"icon";
        }

        public void SetInfo(GameNetworkCommand.ResponseUserMyshareFoodListEatUserData userData, GameNetworkCommand.ResponseUserMyshareFoodListMyshareFoodData foodData, bool isFollow, bool isRealFriend){
            this._userData = userData;
            this._foodData = foodData;
            this._labelNamePlayer.text = userData._playerName;
            System.DateTime now = GameNetworkManager.GetNowTime();
            // The span is measured against GameNetworkManager.GetNowTime rather than the device
            // clock.
            System.TimeSpan span = now - userData._eatTime;
            this._eatSpanSeconds = (int)span.TotalSeconds;
            // Only the largest non-zero unit is shown. A span of 1 day 3 hours gives "1" plus text
            // 3, and 2 hours 45 minutes gives "2" plus text 4. A 40 second span takes the last
            // branch and gives "40秒". Text 1 is then appended in every case.
            if(span.Days > 0){
                this._labelEatAtMin.text = span.Days.ToString()+this._rootScript._programTextDateTime.GetText(3u, false);
            }else if(span.Hours > 0){
                this._labelEatAtMin.text = span.Hours.ToString()+this._rootScript._programTextDateTime.GetText(4u, false);
            }else if(span.Minutes > 0){
                this._labelEatAtMin.text = span.Minutes.ToString()+this._rootScript._programTextDateTime.GetText(5u, false);
            }else{
                this._labelEatAtMin.text = span.Seconds.ToString()+"秒";//Seconds
            }
            this._labelEatAtMin.text+=this._rootScript._programTextDateTime.GetText(1u, false);

            // The receive button stays active only while the reward has not been accepted.
            this.SetButtonEnable(this._userData._acceptanceFlag ? false : true);

            // Precedence is real friend, then follow, then group; when none applies, the mark is
            // hidden.
            if(isRealFriend){
                this._spriteTypePlayer.gameObject.SetActive(true);
                this._spriteTypePlayer.spriteName = "Mark_Relation_RealFre";
            }else if(isFollow){
                this._spriteTypePlayer.gameObject.SetActive(true);
                this._spriteTypePlayer.spriteName = "Mark_Relation_Follow";
            }else if(userData._groupFlag){
                this._spriteTypePlayer.gameObject.SetActive(true);
                this._spriteTypePlayer.spriteName = "Mark_Relation_Grop";
            }else{
                this._spriteTypePlayer.gameObject.SetActive(false);
            }

            uint graphicID = Table.CharaTable.GetCharaGraphicID(userData._charaData._charaID.value);
            // When GetTexture returns an atlas right away, the callback is invoked here directly
            // with table ID 0. Otherwise the icon is left to the callback passed in.
            UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture(graphicID, this.LoadComplateBackGroundCallback, true);
            if(atlas != null){
                this.LoadComplateBackGroundCallback(atlas, 0);
            }
        }

        // Use this for initialization
        void Start () {
	
        }
	
        // Update is called once per frame
        void Update () {
	
        }
    }
}
