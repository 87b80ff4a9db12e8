/*
 * Fills one row of the real-friend search list from a Root.FindUserInfo and passes taps on its
 * register button to the scene Root. SetInfo stores the record in _userInfo and writes the level
 * and restaurant rank into it, using 1 when the server profile is null. It then picks the solche
 * sprite and one of three inspector frame colours, and enables the button.
 * PushButtonRegisterCallback passes the row's sibling index, so Root has to map that index back to
 * its own data. SetFollow and SetButtonEnable update the row afterwards.
 */
using UnityEngine;
using Evlalin;
using Game.Prefab;
using MinoType;
using Game;
using Table;


namespace FollowSearchRealFriendListScene
{
	// -----------------------------------------------------------
    public class ListHelper : MonoBehaviour
    {
        /// <summary>
        /// SetButtonEnable toggles the button script and its collider together, so a disabled row
        /// cannot be tapped.
        /// </summary>
        [System.Serializable]
        public struct ButtonInfo
        {
            public UIButton button;
            public BoxCollider collider;
        }

        // シーンルートスクリプト
        [SerializeField]
        [Tooltip("")]
        private Root _rootScript;

        // ● ゲームオブジェクト設定
        [Header ("●Object Property")]
        [Tooltip("")]
        [SerializeField]
        private IconChara _componentIconChara;

        [Tooltip("")]
        [SerializeField]
        private CharaRarityStar _componentRarityStar;

        [Tooltip("")]
        [SerializeField]
        private UILabel _labelUserName;
        
        [Tooltip("")]
        [SerializeField]
        private UILabel _labelCharaLevel;
        
        [Tooltip("")]
        [SerializeField]
        private GameObject _objectIconRealFriend;

        [Tooltip("")]
        [SerializeField]
        private ButtonInfo _buttonRegister;

        [Tooltip("")]
        [SerializeField]
        private UISprite _spriteListFrame;

        [Tooltip("")]
        [SerializeField]
        private UISprite _spriteSolche;

        [Tooltip("")]
        [SerializeField]
        private UISprite _spriteRelation;

        /// <summary>
        /// Holds the record from SetInfo, including the level and restaurant rank written there.
        /// </summary>
        [Tooltip("")]
        [SerializeField]
        public Root.FindUserInfo _userInfo ;


        // ● カラー設定
        [Header ("●Color Property")]
        [Tooltip("")]
        [SerializeField]
        [ColorUsage(true)]
        public Color _colorListFrameSolcheMeat;

        /// <summary>
        /// SetInfo picks this colour and the next by the row's SolcheType.
        /// </summary>
        [Tooltip("")]
        [SerializeField]
        [ColorUsage(true)]
        public Color _colorListFrameSolcheFish;

        [Tooltip("")]
        [SerializeField]
        [ColorUsage(true)]
        public Color _colorListFrameSolcheVegeta;



        // その他

        [Tooltip("")]
        [SerializeField]
        private bool _isFollow = false;

        // コンストラクタ
        public ListHelper()
        {
        }

        // フォロー情報所得
        public bool IsFollow()
        {
            // Set by SetInfo and by SetFollow.
            return _isFollow;
        }


		// 登録（選択）ボタン押下
		public void PushButtonRegisterCallback()
        {
            // The sibling index is the row's position under its parent, so reordering the rows
            // changes which entry Root receives.
            this._rootScript.ProcessPushButtonRegisterCallback( this.transform.GetSiblingIndex() );

            // SE
            SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
        }

        // 外部設定
        public void SetInfo( Root.FindUserInfo userInfo , bool isFollow )
        {
            // ユーザー情報の保持
            _userInfo = userInfo;

            // ユーザー名表示
            _labelUserName.text = userInfo.userName;
            
            // キャラレベル表示
            _labelCharaLevel.text = userInfo.userInfo != null ? userInfo.userInfo._profileCharaData._level.value.ToString() : 1.ToString();
            
            // レベル情報を保持
            _userInfo.character.level = userInfo.userInfo != null ? userInfo.userInfo._profileCharaData._level.value : 1;
            
            // レストランランク
            _userInfo.restaurantRank = (int)(userInfo.userInfo != null ? userInfo.userInfo._restaurantRank.value : 1);

            
            // キャラ画像描画
            _componentIconChara.SetChara(
                userInfo.character.charaID ,
                IconChara.Options.Generate() );
            
            // レアリティ設定
            _componentRarityStar.SetRarity(
                CharaTable.GetCharaRarity( userInfo.character.charaID ) ,
                CharaRarityStar.Pivot.Center );

            // リアフレ表示
            _objectIconRealFriend.SetActive( isFollow );

            // A SolcheType other than these three leaves the sprite and frame colour as they were.
            switch( userInfo.solcheType )
            {
                case SolcheType.Meat:
                    _spriteSolche.spriteName = "Soulchef001";
                    _spriteListFrame.color = _colorListFrameSolcheMeat;
                    break;

                case SolcheType.Fish:
                    _spriteSolche.spriteName = "Soulchef002";
                    _spriteListFrame.color = _colorListFrameSolcheFish;
                    break;

                case SolcheType.Vegeta:
                    _spriteSolche.spriteName = "Soulchef003";
                    _spriteListFrame.color = _colorListFrameSolcheVegeta;
                    break;
            }

            // ボタン有効化
            SetButtonEnable( true );

            // フォロー情報の設定
            _isFollow = isFollow;
        }

        // フォロー成功時の処理
        public void SetFollow( )
        {
            // フォロー情報の更新
            _isFollow = true;

            // リアフレマーク変更
            _spriteRelation.spriteName = "Mark_Relation_RealFre";

            // リアフレ表示
            _objectIconRealFriend.SetActive( _isFollow );
        }
		
		// ボタン有効無効化設定
		public void SetButtonEnable( bool isEnable )
		{
			// ボタン有効無効化
            _buttonRegister.button.enabled = isEnable;
            // Disabling the collider also stops touch hits on the button.
            _buttonRegister.collider.enabled = isEnable;

            // ボタンの色を変化させる
            if( isEnable == true )
            {
                _buttonRegister.button.defaultColor = new Color( 1.0f , 1.0f , 1.0f );
            }
            else
            {
                // Disabled buttons get a half-grey default tint; enabled ones get full white.
                _buttonRegister.button.defaultColor = new Color( 0.5f , 0.5f , 0.5f );
            }
        }

		// 開始
		void Start ()
        {
        }

		// 実行時　毎ｆ処理
		void Update ()
        {
        }
    }
}
