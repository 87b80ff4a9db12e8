/*
 * Shows a monument's details in a window. SetParameter fills the name, text, placement labels and
 * buff view from the monument table, and loads the icon atlas, whose four sprites SetTexture
 * assigns. The close button, the Android back key and any unknown button all close the window
 * through the window manager.
 */
using UnityEngine;
using Evlalin;
using MinoType;
using Table;

namespace DungeonPlayScene
{
    /// <summary>
    /// モニュメント情報ウインドウ制御クラス
    /// </summary>
	public class WindowMonumentInfo : Window
	{
		/// <summary>
		/// 画面内ボタンの列挙定義
		/// </summary>
		public enum ButtonType
		{
			Close = 0,      // 閉じる
			
			Max				// 最大数
		}
		
        public UISprite _spriteIconTower;
        public UISprite _spriteIconCrystal;
        public UISprite _spriteIconStand;
        public UISprite _spriteIconBase;
        public UILabel _labelName;
        public UILabel _labelText;
        public UILabel _labelTypeUnderPanel;
        public UILabel _labelTypeAlways;
        public Game.UseBuffView _useBuffView;

        // MonoBehaviour styles
		protected override void Awake()
		{
            base.Awake();
        }

        // MonoBehaviour styles
        protected override void Start()
		{
            base.Start();
            // Passes the WindowManager on the same object. ReactionButton later closes the window
            // through _manager.
            this.InitializePileUpManager(base.gameObject.GetComponent<WindowManager>());
        }
        
		/// <summary>
		/// 指定されたボタンに対する処理
		/// （基底クラスのコールバック関数の実装）
		/// </summary>
		/// <param name="buttonObjectName">ボタンのオブジェクト名</param>
		public void ReactionButton( string buttonObjectName )
		{
			// An unknown button name logs an error and still falls back to Close, so the window
			// closes in every case.
			ButtonType buttonType = ButtonType.Close;
            switch( buttonObjectName )
            {
                case "Btn_Close": buttonType = ButtonType.Close; break;

                default: Evlalin.Debug.LogFormat( "<color=red>DungeonPlayScene.WindowUseSkill.ReactionButton() 不正なボタンを検知しました。-> {0}</color>", buttonObjectName ); break;
            }

            // The value passed to CloseWindow is the button's enum value, which is 0 for Close.
            this._manager.CloseWindow((int)buttonType);
        }

        public void SetParameter(uint monumentID)
        {
            // An invalid ID logs and returns before any label or sprite changes, so the previous
            // contents stay on screen.
            if (monumentID == Game.Defines.InvalidID)
            {
                Evlalin.Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.SetParameter() 不正なモニュメントIDを検知しました。-> {0}</color>", monumentID);
                return;
            }

            // A non-null result is applied at once, and the same method is also passed to the
            // loader as its callback.
            UIAtlas atlas = Game.TextureLoader<Game.IconTextureLoader>.GetTexture(monumentID, SetTexture, true);
            if (atlas != null)
                this.SetTexture(atlas, monumentID);
            
            this._labelName.text = MonumentTable.GetName(monumentID);
            this._labelText.text = MonumentTable.GetText(monumentID);
            // Each placement label is shown only for its own place type; a type that is neither
            // leaves both labels hidden.
            this._labelTypeUnderPanel.gameObject.SetActive(MonumentTable.GetMonumentPlaceType(monumentID) == MonumentPlaceType.BelowPanel);
            this._labelTypeAlways.gameObject.SetActive(MonumentTable.GetMonumentPlaceType(monumentID) == MonumentPlaceType.AlwaysAppear);

            this._useBuffView.SetParameter(monumentID);
        }

        private void SetTexture(UIAtlas atlas, uint monumentID)
        {
            this._spriteIconTower.atlas = atlas;
            // All four sprites share the atlas and use the graphic ID's string form, differing
            // only in their suffix.
            this._spriteIconTower.spriteName = ConvertID.ToString(MonumentTable.GetMonumentGraphicID(monumentID)) + "_Tower";
            this._spriteIconCrystal.atlas = atlas;
            this._spriteIconCrystal.spriteName = ConvertID.ToString(MonumentTable.GetMonumentGraphicID(monumentID)) + "_Crystal";
            this._spriteIconStand.atlas = atlas;
            this._spriteIconStand.spriteName = ConvertID.ToString(MonumentTable.GetMonumentGraphicID(monumentID)) + "_Stand";
            this._spriteIconBase.atlas = atlas;
            this._spriteIconBase.spriteName = ConvertID.ToString(MonumentTable.GetMonumentGraphicID(monumentID)) + "_Base";
        }

        /// <summary>
        /// Androidのバックキーが押された時の処理
        /// </summary>
        protected override void OnAndroidBackKey()
        {
            // The back key acts as a press of the close button.
            this.ReactionButton( "Btn_Close" );
        }
    }
}
