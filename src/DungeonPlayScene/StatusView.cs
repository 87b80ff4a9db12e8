using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// ステータス表示クラス
	/// </summary>
	public class StatusView : MonoBehaviour {

		[SerializeField]
		public UILabel _currentFloorLabel;		//< 現在階数
		[SerializeField]
		public UILabel _allFloorLabel;			//< 全階数
		[SerializeField]
		public UILabel _attackLabel;			//< 攻撃力
		[SerializeField]
		public UILabel _defenseLabel;			//< 防御力
		[SerializeField]
		public HPGauge _hpGauge;				//< ゲージ
		[SerializeField]
		public UILabel _hpLabel;				//< ＨＰラベル
		[SerializeField]
		public UILabel _maxHPLabel;				//< ＨＰラベル
		[SerializeField]
		public GameObject _keepItemObject;		//< 所持アイテム
		[SerializeField]
		public UISprite _keepItemIconSprite;	//< 所持アイテムのアイコン
		[SerializeField]
		public Collider _keepItemCollider;
		[SerializeField]
		public Collider _menuCollider;			//< メニューのコライダー

		[SerializeField]
		public BuffViewer _buffViewer;
		public BuffViewer buffViewer { get { return _buffViewer; }}

        [SerializeField]
        public UISprite _chefSprite;   //< ソルシェフのスプライト

		[SerializeField]
		public UITweener [] _autoSoulBoostTweens;	//	ヘチマ覚醒スキル再生用のトゥイーン.

		public delegate void KeepItemTapEventHandler();	//< キープアイテムをタップしたイベント

		public event KeepItemTapEventHandler KeepItemTaped;
		public event MenuTapEventHandler MenuTaped;

		public delegate void MenuTapEventHandler();		//< メニューをタップしたイベント
																		
		/// <summary>
		/// 生成時に呼ばれる
		/// </summary>
		void Awake()
		{
			// The held item stays hidden until SetKeepItemIcon is called.
			ResetKeepItemIcon();
		}

		/// <summary>
		/// 階数を設定
		/// </summary>
		/// <param name="floor">Floor.</param>
		public void SetFloor( int floor ) {
			_currentFloorLabel.text = string.Empty + floor;
		}

		/// <summary>
		/// 全階数を設定
		/// </summary>
		/// <param name="floor">Floor.</param>
		public void SetMaxFloor( int floor ) {
			_allFloorLabel.text = string.Empty + floor;
		}
		
		/// <summary>
		/// HP設定
		/// </summary>
		/// <param name="hp">Hp.</param>
		/// <param name="maxHp">Max hp.</param>
		public void SetHP (int hp, int maxHp) {
			_hpLabel.text = string.Empty + hp;
			_maxHPLabel.text = string.Empty + maxHp;
            
			_hpGauge.RenewDirect(hp, maxHp );
		}
		
		/// <summary>
		/// HPを表示に変化させるときに使用する
		/// </summary>
		/// <param name="hp">Hp.</param>
		/// <param name="maxHp">Max hp.</param>
		public void ChangeHP( int hp, int maxHp ) {	
			_hpLabel.text = string.Empty + hp;
			
			_maxHPLabel.text = string.Empty + maxHp;
			
			_hpGauge.Renew( hp, maxHp, 0.0f );	//	演出させない.
		}

		/// <summary>
		/// 攻撃力を設定
		/// </summary>
		/// <param name="attack">Attack.</param>
		public void SetAttack( int attack ) {
			_attackLabel.text = string.Empty + attack;
		}

		public void SetDefense( int defense ) {
			_defenseLabel.text = string.Empty + defense;
		}

		/// <summary>
		/// 所持アイテムのアイコンを設定
		/// </summary>
		/// <param name="itemID">Item ID.</param>
		public void SetKeepItemIcon( uint itemID ) {
			// The object is shown before the texture is ready, so until SetTexture runs the sprite
			// keeps its previous atlas and sprite name.
			_keepItemObject.SetActive( true );

			// When GetTexture returns null, the icon is set only if the loader later calls
			// endCallback. A non-null atlas is applied at once.
			Game.TextureLoader<Game.IconTextureLoader>.LoadTextureEndCallback endCallback = SetTexture;

			UIAtlas atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture( itemID, endCallback, true );

			if( atlas != null) {

				SetTexture(atlas, itemID);
			}
		}
		private void SetTexture(UIAtlas atlas, uint itemID) {
			_keepItemIconSprite.atlas = atlas;
			_keepItemIconSprite.spriteName = Table.ConvertID.ToString( itemID );
		}

		/// <summary>
		/// 所持アイテムのアイコンをリセットします
		/// </summary>
		public void ResetKeepItemIcon() {
			_keepItemObject.SetActive( false );
		}

		/// <summary>
		/// 「キープアイテム」をタップ可能かどうかを設定します
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public void SetEnableKeepItem( bool enable ) {
			// Taps on the held item are reported only while this collider is enabled.
			_keepItemCollider.enabled = enable;
		}

		/// <summary>
		/// 「キープアイテム」がタップ可能かどうかを返します
		/// </summary>
		/// <returns><c>true</c>, if enable keep item was ised, <c>false</c> otherwise.</returns>
		public bool IsEnableKeepItem() {
			return _keepItemCollider.enabled;
		}

        /// <summary>
        /// ソルシェフのスプライトを設定する
        /// </summary>
        /// <param name="solcheType">Solche type.</param>
        public void SetSolche(MinoType.SolcheType solcheType) {
            // The enum's integer value is used as the index, so it must be 0, 1 or 2. Any other
            // value throws IndexOutOfRangeException.
            string[] chefSpriteName = { "Soulchef001", "Soulchef002", "Soulchef003" };
            _chefSprite.spriteName = chefSpriteName[(int)solcheType];
        }

        /// <summary>
        /// ソルシェフのスプライトの表示切替
        /// </summary>
        public void SetSolcheVisible(bool visible) {
            _chefSprite.gameObject.SetActive(visible);
        }

		/// <summary>
		/// ソルシェフのスキル発動時の呼び出しのために追加しました.
		/// </summary>
		public void PlayAutoSoulBosstEffect()
		{
			// ResetToBeginning before PlayForward makes a repeated trigger restart each tween from
			// its start, even mid-play. An empty array plays nothing.
			foreach( var tween in _autoSoulBoostTweens ){
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}

		
		/// <summary>
		/// メニューのタップを制御する
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		public void SetEnableMenu( bool enable ) {
			// Taps on the menu are reported only while this collider is enabled.
			_menuCollider.enabled = enable;
		}

		/// <summary>
		/// メニューの押せれるかどうかの制御
		/// </summary>
		/// <returns><c>true</c>, if enable menu was ised, <c>false</c> otherwise.</returns>
		public bool IsEnableMenu() {
			return _menuCollider.enabled;
		}

		/// <summary>
		/// キープアイテムをタップ
		/// </summary>
		public void OnTapKeepItem()
		{
			// The event is null when nothing has subscribed, so invoking it without this check
			// would throw.
			if( KeepItemTaped != null )
			{
				KeepItemTaped();
			}
		}

		/// <summary>
		/// メニューのタップ処理
		/// </summary>
		public void OnMenuClick()
		{
			if( MenuTaped != null )
			{
				MenuTaped();
			}
		}
	}
}
