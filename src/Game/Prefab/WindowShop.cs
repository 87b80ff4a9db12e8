/*
 * Shop hub window that opens the gem or goods purchase windows through its own child
 * WindowManager. Start links that manager to the parent scene root and pile-up hierarchy. It also
 * disables gem buying for kids-support users, shows the sale marker when sale goods exist, and
 * seeds the static gemData from the user's current gems. The gem window opens at once, while the
 * goods window is created first and shown on the next Update through the OpenGoodsWindow state.
 * _windowType records which child is open so the close callback can react to it.
 */
using PlayData;
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowShop : Evlalin.Window
	{
		private enum State
		{
			Boot,
			Wait_GetGemInfo,
			Polling,
			OpenGoodsWindow,

			Max,
		}

		private enum WindowType
		{
			None = -1,

			Gem,        ///< ジェムウインドウ.
			Goods,      ///< グッズウインドウ.

			Max,
		}

		// ウインドウを閉じた際に返却されるボタンの値.
		public enum ReturnButtonIndex
		{
			ShopGem = 0,            ///< ジェムウインドウを開く.
			ShopGoods,              ///< グッズウインドウを開く.
			Close,                  ///< 店を閉じる.

			Max,
		};

		#region inspector accessible properties
		[Header("●Object Property")]

		[Tooltip("")]
		[SerializeField] private UIButton _buttonShopGem = null;

		[Tooltip("")]
		[SerializeField] private BoxCollider _colliderButtonShopGem = null;

		[Tooltip("")]
		[SerializeField] private UISprite _spriteSaleGoods = null;

		[SerializeField]
		[Tooltip("")]
		private GameObject _objectAnnounceKidsSupport = null;

		[Tooltip("")]
		[SerializeField] private Evlalin.WindowManager _windowManager = null;

		/// ＩＤ指定による文言取得のためのマネージャ.
		[SerializeField]
		[Tooltip("")]
		private WindowShopManager.ProgramTextManager _programTextManager = null;
		#endregion

		#region non-inspector accesible properties
		/// <summary>
		/// Static, so it outlives this window. Start and the gem response callback both replace it
		/// with a new object rather than updating it.
		/// </summary>
		public static GameNetworkCommand.ResponseCoinSummary gemData = null;		///< ジェム情報.
		#endregion

		#region private members
		private WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType _typeFirstOpenTab = WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.None;		///< 最初に開くタブ.
		private State _windowState = State.Boot;		///< 状態.
		/// <summary>
		/// Start also sets this to true from local data, so the Wait_GetGemInfo state would pass on
		/// its first Update.
		/// </summary>
		private bool _isComplateReceiveGemData = false;		///< サーバからジェム情報を受け取ったか.
		private Evlalin.Window _windowBuyGoods = null;		///< グッズ購入ウインドウ.
		private WindowType _windowType = WindowType.None;		///< 子ウインドウの状態.
		#endregion

		#region non-inspector accesible functions
		/// <summary>
		/// When the goods window closes with index 1, the gem window opens in its place and
		/// _windowType becomes Gem. Any other close resets _windowType to None.
		/// </summary>
		public void ReactionCloseWindowCallback(int buttonIndex)
		{
			switch (this._windowType)
			{
				case WindowType.Goods:
					{
						// ジェム購入の確認でＮｏ／戻るを押したときにグッズウインドウが閉じてしまう
						if (1 == buttonIndex)
						{
							this.PushButtonShopGemCallback();
							return;
						}
					}
					break;
			}
			this._windowType = WindowType.None;
		}

		/**
		 * ジェム情報取得コールバック.
		 * @param gemData ジェム情報.
		 **/
		public void ResponseGetGemDataCallback(GameNetworkCommand.ResponseCoinSummary gemData)
		{
			// A null response leaves gemData and the user's gems unchanged but still marks the
			// data as received.
			if (gemData != null)
			{
				WindowShop.gemData = new GameNetworkCommand.ResponseCoinSummary();
				WindowShop.gemData._hasCoins.value = gemData._hasCoins.value;
				WindowShop.gemData._hasFreeCoins.value = gemData._hasFreeCoins.value;
				WindowShop.gemData._hasPaidCoins.value = gemData._hasPaidCoins.value;

				// ジェム情報の更新（かなり強引…）.
				PlayData.MenuData.userPropertyInfo.SetGem((int)WindowShop.gemData._hasFreeCoins.value, (int)WindowShop.gemData._hasPaidCoins.value);
			}

			this._isComplateReceiveGemData = true;
		}

		/// ジェムショップボタン押したときのコールバック.
		public void PushButtonShopGemCallback()
		{
			this._windowType = WindowType.Gem;

			// ShowWindow opens the gem window immediately, unlike the goods window below.
			var window = this._windowManager.ShowWindow((int)EvlalinWindowType.FIELD_SHOP_GEM) as WindowBuyGem;
			window.SetInfo(this._programTextManager);
			Evlalin.Debug.Log("[WindowShop] PushButtonShopGemCallback");
		}

		/// グッズ購入コールバック（グッズボタン押したときのコールバック）.
		public void PushButtonShopGoodsCallback()
		{
			this._windowType = WindowType.Goods;

			// CreateWindow only builds the goods window. SetInfo gives it the first tab and the
			// texts, and the next Update shows it through ShowWindowForCreate.
			var window = this._windowManager.CreateWindow((int)EvlalinWindowType.FIELD_SHOP_GOODS) as WindowBuyGoods;
			window.SetInfo(this._typeFirstOpenTab, this._programTextManager);
			this._windowBuyGoods = window;
			Evlalin.Debug.Log("[WindowShop] PushButtonShopGoodsCallback");

			//グッズ.
			this._windowState = State.OpenGoodsWindow;
		}

		/// 店を閉じるコールバック.
		public void PushButtonCloseCallback()
		{
			this._manager.CloseWindow((int)ReturnButtonIndex.Close);
			Evlalin.Debug.Log("[WindowShop] PushButtonCloseCallback");
		}

		/// ウインドウ閉じる（Androidの戻るボタン押したときのコールバック）.
		protected override void OnAndroidBackKey()
		{
			this.PushButtonCloseCallback();
		}

		/// 外部情報をセットする.
		public void SetInfo(WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType typeTab)
		{
			// This overload changes only the first tab and keeps the current text manager.
			this._typeFirstOpenTab = typeTab;
		}

		/// 外部情報をセットする.
		public void SetInfo(WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType typeTab, WindowShopManager.ProgramTextManager textManager)
		{
			this._typeFirstOpenTab = typeTab;
			this._programTextManager = textManager;
		}
		#endregion

		protected override void Start()
		{
			base.Start();

			//子ウインドウを管轄するマネージャ内の参照情報が不完全なため補完設定を入れる
			this._windowManager._sceneRoot = this._manager._sceneRoot;

			// WindowManagerがパイルアップ管理の階層内に入るように調整
			InitializePileUpManager(this._windowManager);

			// キッズサポート対象者はジェム購入できない
			bool isKeds = MenuData.userPropertyInfo.IsKeds();

			//セール品が存在するならば、商品ボタンの切り替えを行う
			bool existSaleGoods = Game.Utility.ShopHelper.IsExistSaleGoods();

			// キッズアナウンスのオンオフ.
			this._objectAnnounceKidsSupport.SetActive(isKeds);

			// ボタンのアクティブ状態を切り替える
			if (isKeds)
			{
				this._buttonShopGem.SetState(UIButtonColor.State.Disabled, false);
			}
			else
			{
				this._buttonShopGem.SetState(UIButtonColor.State.Normal, false);
			}

			// The collider is switched along with the button state, so a disabled-looking gem
			// button also takes no clicks.
			this._colliderButtonShopGem.enabled = !isKeds; //ジェムコライダーを切り替えたいが

			this._spriteSaleGoods.gameObject.SetActive(existSaleGoods);

			// Filled from the user's stored gems rather than a server response, after which Start
			// goes straight to Polling.
			gemData = new GameNetworkCommand.ResponseCoinSummary();
			gemData._hasCoins.value = MenuData.userPropertyInfo.GetGem();
			gemData._hasFreeCoins.value = MenuData.userPropertyInfo.GetFreeGem();
			gemData._hasPaidCoins.value = MenuData.userPropertyInfo.GetPaidGem();
			// ジェム情報の更新（かなり強引…）.
			MenuData.userPropertyInfo.SetGem((int)gemData._hasFreeCoins.value, (int)gemData._hasPaidCoins.value);
			this._isComplateReceiveGemData = true;

			this._windowState = State.Polling;
		}

		protected override void Update()
		{
			base.Update();

			switch (this._windowState)
			{
				case State.Boot:
					break;
				case State.Wait_GetGemInfo:
					if (this._isComplateReceiveGemData)
					{
						this._windowState = State.Polling;
					}
					break;
				case State.OpenGoodsWindow:
					this._windowManager.ShowWindowForCreate(this._windowBuyGoods);
					this._windowState = State.Polling;
					break;
				case State.Polling:
					break;
			}
		}
	} // class WindowShop
} // namespace Game.Prefab
