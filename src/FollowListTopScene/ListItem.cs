/*
 * Fills one row of the follow or follower list from a PlayerInfo record and sends taps on that row
 * back to a parent object. PlayerInfo is built either field by field or from one of the two server
 * response row types, and the raw solche value is turned into the SolcheType enum by
 * ConvertSolcheType. SetPlayerInfo stores the player ID and the two timestamps on the row, where
 * GetPlayerID, GetLoginTime and GetRegistTime read them back, and it sets every widget from the
 * record. OnClickDetail sends the stored ID, so SetPlayerInfo must run before the row can be
 * tapped.
 */
using UnityEngine;
using Evlalin;
using Game.Prefab;
using PlayData;
using MinoType;
using Game;
using Game.Utility;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace FollowListTopScene
{
    public class ListItem : MonoBehaviour
    {
        public IconChara _icon;
        public CharaRarityStar _rarity;
        public UILabel _levelText;
        public UILabel _levelNum;
        public UILabel _name;
        public UISprite _frame;
        public UISprite _reaFre;
        public UISprite _solche;
        public UILabel _lastLogin;
        public GameObject _gameObjectRoot;
        public Evlalin.ProgramText _programTextDateDisplay;

        /// <summary>
        /// _sortIndex is public and set in the inspector or by other code. sortIndex only reads it,
        /// and nothing in this class assigns it.
        /// </summary>
        public int _sortIndex = 0;
        public int sortIndex { get { return this._sortIndex; } }

        /// <summary>
        /// Set by SetPlayerInfo. It stays 0 until then, so OnClickDetail sends 0 if it fires before
        /// setup.
        /// </summary>
        ulong _playerID;
        /// <summary>
        /// Both times hold default(DateTime) until SetPlayerInfo copies the record's values into
        /// them.
        /// </summary>
        System.DateTime _loginTime = new System.DateTime();
        System.DateTime _registTime = new System.DateTime();

        /// <summary>
        /// SetPlayerInfo indexes this table and frameColorTable by the integer value of SolcheType.
        /// The enum values must therefore stay within 0 to 2, in the same order in both tables, or
        /// the lookup throws.
        /// </summary>
        private string[] solcheTextureNameTable = new string[] {
            "Soulchef001",
            "Soulchef002",
            "Soulchef003"
        };

        // 枠の色テーブル(ソールの種類)
        private Color32[] frameColorTable = new Color32[] {
            new Color32(194, 74, 74, 255),
            new Color32(82, 149, 196, 255),
            new Color32(99,189,92, 255),
        };

        /// <summary>
        /// プレイヤー情報
        /// </summary>
        public class PlayerInfo
        {
            /// <summary>
            /// The player ID, character ID and level are wrapper values, and readers take .value
            /// from them.
            /// </summary>
            public ValueULong _playerID;
            public string _name;
            public MinoType.SolcheType _solcheType;

            public System.DateTime _lastLoginTime;
            public System.DateTime _registTime;

            public ValueUInt _charaID;
            public ValueInt _charaLevel;

            /// <summary>
            /// 通常のコンストラクタ
            /// </summary>
            public PlayerInfo(
                ValueULong playerID,
                string name,
                bool realFriendFlag,
                MinoType.SolcheType solcheType,
                System.DateTime lastLoginTime,
                System.DateTime registTime,
                ValueUInt charaID,
                ValueInt charaLevel
            )
            {
                this._playerID = playerID;
                this._name = name;
                this._solcheType = solcheType;
                this._lastLoginTime = lastLoginTime;
                this._registTime = registTime;
                this._charaID = charaID;
                this._charaLevel = charaLevel;
            }

            public PlayerInfo()
            {
            }

            /// <summary>
            /// Maps a follow-list response row. The solche value goes through
            /// ConvertSolcheType.Convert to become the enum that indexes the sprite and colour
            /// tables, and _registDate becomes _registTime.
            /// </summary>
            public PlayerInfo(GameNetworkCommand.ResponseUserFollowListUserData arg)
            {
                this._playerID = arg._playerID;
                this._name = arg._playerName;
                this._solcheType = MinoType.ConvertSolcheType.Convert(arg._solcheType.value);
                this._lastLoginTime = arg._lastLoginTime;
                this._registTime = arg._registDate;
                this._charaID = arg._charaID;
                this._charaLevel = arg._charaLevel;
            }

            /// <summary>
            /// Same mapping for a follower-list response row, which is a different type with the
            /// same field names.
            /// </summary>
            public PlayerInfo(GameNetworkCommand.ResponseUserFollowerListUserData arg)
            {
                this._playerID = arg._playerID;
                this._name = arg._playerName;
                this._solcheType = MinoType.ConvertSolcheType.Convert(arg._solcheType.value);
                this._lastLoginTime = arg._lastLoginTime;
                this._registTime = arg._registDate;
                this._charaID = arg._charaID;
                this._charaLevel = arg._charaLevel;
            }
        }

        // Awakeとかのメソッド ---------------

        void Awake()
        {
           
        }

        // Use this for initialization
        void Start()
        {
            

        }

        // Update is called once per frame
        void Update()
        {
            

        }

        /// <summary>
        /// プレイヤー情報のセット
        /// </summary>
        public void SetPlayerInfo(PlayerInfo playerInfo)
        {
            // Keeps the ID and both times on the row so that OnClickDetail and the getters can use
            // them later without the record.
            this._playerID = playerInfo._playerID.value;
            this._loginTime = playerInfo._lastLoginTime;
            this._registTime = playerInfo._registTime;

            // ソールタイプからソールフレームの色を決める
            this._frame.color = frameColorTable[(int)playerInfo._solcheType];

            // キャラクター情報のセット
            {
                // キャラクターアイコン
                int[] array = IconChara.Options.Generate();
                this._icon.SetChara(playerInfo._charaID.value, array);
            }

            {
                // キャラクターレアリティのセット
                this._rarity.SetRarity(Table.CharaTable.GetCharaRarity(playerInfo._charaID.value), CharaRarityStar.Pivot.Center);
            }

            {
                // レベルテキスト
                bool isMax = false;
                // The max level comes from the character table for this character. A level at or
                // above it gets the first colour set: with max 80, level 80 gets the max styling
                // and level 79 the normal one.
                int maxLevel = Table.CharaTable.GetMaxLevel(playerInfo._charaID.value);
                isMax = playerInfo._charaLevel.value >= maxLevel;
                this._levelNum.text = playerInfo._charaLevel.value.ToString();
                // Both labels get the gradient top, gradient bottom and outline colour together,
                // so the caption and the number always match.
                if(isMax)
                {
                    this._levelText.gradientTop = new Color32(168, 232, 100, 255);
                    this._levelNum.gradientTop = new Color32(168, 232, 100, 255);
                    this._levelText.gradientBottom = new Color32(253, 255, 227, 255);
                    this._levelNum.gradientBottom = new Color32(253, 255, 227, 255);
                    this._levelText.effectColor = new Color32(0,56, 18, 255);
                    this._levelNum.effectColor = new Color32(0, 56, 18, 255);
                }
                else
                {
                    this._levelText.gradientTop = new Color32(219, 198, 123, 255);
                    this._levelNum.gradientTop = new Color32(219, 198, 123, 255);
                    this._levelText.gradientBottom = new Color32(255, 255, 255, 255);
                    this._levelNum.gradientBottom = new Color32(255, 255, 255, 255);
                    this._levelText.effectColor = new Color32(36, 16, 0, 255);
                    this._levelNum.effectColor = new Color32(36, 16, 0, 255);
                }
            }
            // プレイヤー名
            this._name.text = playerInfo._name;

            // ソール画像切り替え
            this._solche.spriteName = solcheTextureNameTable[(int)playerInfo._solcheType];

            {
                // 最終ログイン時間
                this._lastLogin.text = Game.Utility.DateTimeToString.GetPastRelativeString(GameNetworkManager.GetNowTime(), this._loginTime, this._programTextDateDisplay);
            }

            {
                // リアルフレ判断
                SetReaFreMark( false );
            }
            
        }

        /// <summary>
        /// 詳細ボタンを押したときに呼ばれるメソッド
        /// </summary>
        public void OnClickDetail()
        {
            // DontRequireReceiver lets the call pass quietly if nothing on _gameObjectRoot handles
            // OnClickListItem. The ulong ID is the only argument, which matches
            // Root.OnClickListItem(ulong).
            this._gameObjectRoot.SendMessage("OnClickListItem", this._playerID, SendMessageOptions.DontRequireReceiver);
        }

        public ulong GetPlayerID()
        {
            return this._playerID;
        }

        //以下、ログイン時間取得--------------------

        public System.DateTime GetLoginTime() { return this._loginTime; }

        //以下、レジスト時間取得--------------------

        public System.DateTime GetRegistTime() { return this._registTime; }

        // 以下、リアフレ設定 -------------------------------
        public void SetReaFreMark( bool flag )
        {
            // Toggles only the sprite component; the GameObject stays active.
            this._reaFre.enabled = flag;
        }

    }
}
