/*
 * Displays one banner sprite for a table ID and passes clicks on it to _root. SetParamater stores
 * the ID and requests the atlas, then applies it either at once or through LoadTextureCallBack
 * when loading finishes; Start only refreshes the sprite name.
 */
using UnityEngine;

namespace MainScene {
    public class BannerItem : MonoBehaviour
    {
        public UISprite _sprite;
        public Root _root;
        public BoxCollider _collider;

        uint _bannerID;

        void Start()
        {
            if(Table.ConvertID.IsValid(_bannerID))
            {
                _sprite.spriteName = Game.BannerBasicTextureLoader.GetSpriteNameCommon(_bannerID);
            }
        }

        public void SetParamater(uint bannerID)
        {
            _bannerID = bannerID;

            // A non-null return means the atlas is already available, so it is applied directly
            // instead of waiting for the callback.
            UIAtlas atlas = Game.TextureLoader<Game.BannerBasicTextureLoader>.GetTexture(_bannerID, LoadTextureCallBack, true);

            if(atlas != null)
            {
                LoadTextureCallBack(atlas, _bannerID);
            }

            int noticdId;
            // The collider is enabled only when the table reports a notice ID for this banner; the
            // ID itself is not used.
            _collider.enabled = Table.BannerTable.GetBridgeNoticeID(_bannerID, out noticdId);
        }

        //--------------------------------------------------------------------------------------------------------------
	    /**
			このテクスチャを使用するテクスチャバンドルのロードが終了した際のコールバック
			@param atlas ロードしたアトラス
			@param tableID テクスチャID
		*/
	    //--------------------------------------------------------------------------------------------------------------
        private void LoadTextureCallBack(UIAtlas atlas, uint tableID)
        {
	        _sprite.atlas = atlas;
            _sprite.spriteName = Game.BannerBasicTextureLoader.GetSpriteNameCommon(tableID);
        }

	    //--------------------------------------------------------------------------------------------------------------
	    /**
			ボタンが押された際の通知
			@param propaty コールバックにより送られてくる値
		*/
	    //--------------------------------------------------------------------------------------------------------------
        public void OnReleaseCallBack(int propaty)
        {
	        // Sends the ID stored by SetParamater, so that call must come first.
	        _root.OnClickBanner(_bannerID);
	        Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
        }
    }
}
