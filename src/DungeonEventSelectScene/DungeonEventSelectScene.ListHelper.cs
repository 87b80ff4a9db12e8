/*
 * Controls one entry in the event list. Root fills in _rootScript and _eventInfo and then calls
 * LoadBannner, which requests the banner atlas and looks up a linked notice for the info button.
 * The banner may be applied at once or later through ComplateBannerLoadCallback; either way that
 * sets _isComplateLoadBanner, which Root polls before it fades the screen in. Taps on the entry
 * and on its info button are forwarded to Root.
 */
namespace DungeonEventSelectScene
{
	public class ListHelper : UnityEngine.MonoBehaviour
	{
		[UnityEngine.HeaderAttribute("●Object Property")]

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		private UISprite _spriteBanner = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		public UnityEngine.GameObject _objectNew = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		public UnityEngine.GameObject _objectClear = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		public UILabel _labelTerm = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		public UIButton _buttonInfo = null;

		[UnityEngine.TooltipAttribute("")]
		[UnityEngine.SerializeField]
		public UnityEngine.BoxCollider _colliderInfo = null;



		[System.NonSerialized]
		public Root _rootScript = null;

		[System.NonSerialized]
		public bool _isComplateLoadBanner = false;

		[System.NonSerialized]
		public Root.EventInfo _eventInfo = null;

		/// <summary>
		/// Overwritten by the out parameter in LoadBannner; when it comes back as InvalidID the
		/// info button is disabled.
		/// </summary>
		[System.NonSerialized]
		public int _bridgeInfoID = (int)Game.Defines.InvalidID;



		[System.NonSerialized]
		private UIAtlas _atlasBanner = null;

		public void PushButtonEventInfoCallback()
		{
			// Sends InvalidID as the event ID, together with this entry's bridge ID.
			_rootScript.CommonProcessPushButtonEventInfoCallback(Game.Defines.InvalidID, _bridgeInfoID);
		}

		public void ComplateBannerLoadCallback(UIAtlas atlas, uint tableID)
		{
			this._spriteBanner.atlas = atlas;
			// The sprite name is the banner graphic ID as a string followed by "_Common_L".
			this._spriteBanner.spriteName = Table.ConvertID.ToString(Table.BannerTable.GetBannerGraphicID(tableID)) + "_Common_L";
			this._isComplateLoadBanner = true;
		}

		public void LoadBannner()
		{
			// A non-null return is applied here straight away; a null return leaves the banner to
			// the callback passed in.
			_atlasBanner = Game.TextureLoader<Game.BannerBasicTextureLoader>.GetTexture(this._eventInfo._bannerID.value, this.ComplateBannerLoadCallback);
			if (_atlasBanner != null)
			{
				this.ComplateBannerLoadCallback(_atlasBanner, this._eventInfo._bannerID.value);
			}

			// お知らせ情報リンクを設定
			uint parentID = Table.BannerTable.GeParentBannerID(this._eventInfo._bannerID.value);
			// The notice link comes from the parent banner of this event's banner; without one the
			// button is greyed out and its collider is turned off so it cannot be tapped.
			Table.BannerTable.GetBridgeNoticeID(parentID, out this._bridgeInfoID);
			if (this._bridgeInfoID == Game.Defines.InvalidID)
			{
				_buttonInfo.SetState(UIButtonColor.State.Disabled, true);
				_colliderInfo.enabled = false;
			}
		}

		public void PushButtonCallback()
		{
			// Root stores the area and switches its scene state first; the event ID is then added
			// to the same selection data, which is stored again.
			_rootScript.PushButtonCallbackCore(this._eventInfo._areaID, _eventInfo._isPlayPrologue);
			var data = PlayData.MenuData.GetSelectAreaDungeon();
			data.eventID = this._eventInfo._eventID.value;
			PlayData.MenuData.SetSelectAreaDungeonInfo(data);

			Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
		}

		private void Start()
		{

		}

		private void Update()
		{

		}
	}
}
