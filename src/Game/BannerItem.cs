using UnityEngine;

using Evlalin;

namespace Game
{
namespace Prefab
{
/// <summary>
/// バナーアイテム
/// </summary>
public class BannerItem : MonoBehaviour
{
	/// <summary>
	/// 反応させる対象
	/// </summary>
	public GameObject _reactionTarget;

	/// <summary>
	/// バナー
	/// </summary>
	protected UISprite _sprite;

	/// <summary>
	/// 当たり判定
	/// </summary>
	protected BoxCollider _collider;

	/// <summary>
	/// 「GO」ボタン
	/// </summary>
	public GameObject _goButton;

	/// <summary>
	/// バナーのID
	/// </summary>
	protected uint _bannerID = Defines.InvalidID;

	/// <summary>
	/// テクスチャ読み込み完了時のコールバック
	/// </summary>
	protected TextureLoader<BannerBasicTextureLoader>.LoadTextureEndCallback _loadTextureEndCallback;

	#region MonoBehaviour

	void Start()
	{
	}

	#endregion

	#region 外部からのイベントメソッド
	/// <summary>
	/// バナーを設定する
	/// </summary>
	/// <param name='bannerID'>設定するバナーのID</param>
	public virtual void SetParamater(uint bannerID)
	{
		// An invalid ID leaves the previous banner, sprite and collider state untouched.
		if (Table.ConvertID.IsValid(bannerID) == false)
		{
			return;
		}

		_bannerID = bannerID;

		// 画像の反映.
		if (_sprite == null)
		{
			// Components are fetched lazily here rather than in Start, so SetParamater works even
			// when called before Start runs.
			_sprite = gameObject.GetComponent<UISprite>();
		}

		if (_collider == null)
		{
			_collider = gameObject.GetComponent<BoxCollider>();
		}

		// If the atlas is already cached it is returned at once and applied below; otherwise the
		// same callback fires when loading ends.
		UIAtlas atlas = TextureLoader<BannerBasicTextureLoader>.GetTexture(_bannerID, new TextureLoader<BannerBasicTextureLoader>.LoadTextureEndCallback(LoadTextureCallBack), true);
		if (atlas != null)
		{
			LoadTextureCallBack(atlas, _bannerID);
		}


		// 当たり判定が有効か.
		int noticeID;
		// The collider is enabled only when the banner table yields a notice ID, so banners
		// without one cannot be tapped.
		_collider.enabled = Table.BannerTable.GetBridgeNoticeID(_bannerID, out noticeID);

		// 「GO」ボタン表示オンオフ
		if (_goButton != null)
		{
			_goButton.SetActive(IsEnableGoButton(_bannerID));
		}
	}
	#endregion
	
	#region private method
	/// <summary>
	/// テクスチャ読み込み完了時のコールバック関数
	/// </summary>
	/// <param name="atlas">読み込んだアトラス</param>
	/// <param name="bannerID">読み込んだバナーID</param>
	private void LoadTextureCallBack(UIAtlas atlas, uint bannerID)
	{
		// A load for a banner other than the current _bannerID is ignored.
		if (bannerID != _bannerID)
		{
			return;
		}

		_sprite.atlas = atlas;
		// The sprite name comes from the banner ID that was loaded, which matches _bannerID here.
		_sprite.spriteName = BannerBasicTextureLoader.GetSpriteNameCommon(bannerID);

		// Set.
		if (_loadTextureEndCallback != null)
		{
			_loadTextureEndCallback(atlas, bannerID);
		}
	}
		
	#endregion

	#region callback
	/// <summary>
	/// 選択された
	/// </summary>
	/// <param name="propaty">なんか入ってる</param>
	public void OnReleaseCallBack(int propaty)
	{
		Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
		// The receiver must implement OnClickBanner taking a uint; SendMessage with no receiver
		// only logs an error.
		_reactionTarget.SendMessage("OnClickBanner", _bannerID);
	}

	/// <summary>
	/// 「GO」が押された
	/// </summary>
	public void OnClickGoButton()
	{
		_reactionTarget.SendMessage("OnClickGoButton", _bannerID);
	}
	#endregion

	/// <summary>
	/// 「GO」ボタンを表示するかどうかのチェック
	/// 
	/// 追加依頼理由：
	/// バナーを引いて今ニコニコバトルのバナーの先が常設クエストの場合「GO！」ボタンを追加した
	/// </summary>
	bool IsEnableGoButton(uint bannerID)
	{
		// The GO button shows only when the relation ID is a valid event ID whose event has a
		// valid area ID.
		uint relationID = Table.BannerTable.GetRelationID(bannerID);	//	リレーションID.
		if( Table.ConvertID.IsValid(relationID) == false )
		{
			return	false;
		}
		//	イベントIDかどうか.
		if( Table.ConvertID.IsIDType(relationID, MinoType.IDType.EventID) == false )
		{
			return	false;
		}

		//	イベントに紐付けされているのがニコニコバトルかどうか.
		uint nicoBattleID = Table.EventTable.GetAreaID(relationID);
		if( Table.ConvertID.IsValid(nicoBattleID) == false )
		{
			return	false;
		}

		return	true;
	}

	/// <summary>
	/// テクスチャ読み込み終了時にコールバックが呼ばれるように設定する
	/// 
	/// ※コールバック側ではテクスチャ読み込み終了直後に引数も使用して何かする必要が無い場合は引数についてはnullオーケー（アトラスの取得を行っているのはBannerItem内）.
	/// </summary>
	/// <param name="callback">登録するコールバック func<UIAtlas, uint>.</param>
	public void SetLoadEndBannerTextureCallback(TextureLoader<BannerBasicTextureLoader>.LoadTextureEndCallback callback)
	{
		// Callbacks are combined, so registering the same handler twice makes it run twice per
		// load.
		_loadTextureEndCallback += callback;
	}
}

}
}
