/*
 * Shows a gem-exchange shop list of recovery, ingredient and spice goods, lets the player buy one
 * with gems, and applies the server's reply to local play data. SetInfo builds the rows from the
 * exchange, sale and reward tables and picks the first tab; the tab callbacks then filter rows by
 * goods type. A purchase runs through PushButtonBuyGoodsCallback (gem and holding-cap checks), a
 * confirmation sub-window, the request sent from ReactionCloseWindowCallback, and
 * ResponseExchangeShopGoodsCallback. Update drives a state machine that waits for windows to open
 * or close, sharing _windowType, _windowState, _isCheckReturnButton and _isEnableBackKey with
 * OpenWindow and the callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
	/// <summary>
	/// 宝石交換窓
	/// </summary>
	public class WindowBuyGoods : Window
	{
		/// <summary>
		/// 回復系アイテムの基礎ID
		/// </summary>
		public static uint BaseGoodsIDRecovery => 5_000_000;

		/// <summary>
		/// 食材アイテムの基礎ID
		/// </summary>
		public static uint BaseGoodsIDIngredient => 5_001_000;

		/// <summary>
		/// 食材アイテムの基礎ID
		/// </summary>
		public static uint BaseGoodsIDIngredientSp => 5_002_000;

		/// <summary>
		/// スパイスアイテムの基礎ID
		/// </summary>
		public static uint BaseGoodsIDSpice => 5_003_000;

		/// <summary>
		/// Holds one sale record: its ID and the per-goods sale prices read for it from the sale
		/// table.
		/// </summary>
		public struct SaleInfo
		{
			public ValueUInt						_saleID;
			public List<Table.GemExchangeGoodsSaleTable.PriceInfo>	_listSaleGoodsInfo;

			/// <summary>
			/// Must be called before use, because a struct created with new SaleInfo() leaves both
			/// fields null.
			/// </summary>
			public void Initialize()
			{
				_saleID = new ValueUInt();
				_listSaleGoodsInfo = new List<Table.GemExchangeGoodsSaleTable.PriceInfo>();
			}
		}

		/// <summary>
		/// One row of the shop list, filled by CreateGoodsList and passed to the row helper, the
		/// confirmation window and the buy callback.
		/// </summary>
		public struct ReceiveGoodsInfo
		{
			/// <summary>
			/// The numeric values index _componentTabToggleTable and _spriteTabSale, so both arrays
			/// need one entry per value below Max.
			/// </summary>
			public enum TmpGoodsType
			{
				Recovery = 0,
				Ingredient,
				Spice,
				/// <summary>
				/// Max is the tab count (3) used by the loop in SetInfo.
				/// </summary>
				Max,

				None = Recovery,	// 指定なし(最初のタブ)
			}

			/// <summary>
			/// Left at its default of 0 (Recovery) when an ID is below every base ID, because
			/// CreateGoodsList assigns it only inside the base-ID branches.
			/// </summary>
			public TmpGoodsType		_type;
			public bool				_isSale;
			public ValueUInt		_shopGoodsID;
			public ValueUInt		_quantity;
			public ValueInt			_fixedGemNum;
			public ValueInt			_saleGemNum;
		}

		/// <summary>
		/// Parallel to _goodsHelperTable: entry i of each describes and displays the same row.
		/// </summary>
		[System.NonSerialized]
		private ReceiveGoodsInfo[]		_goodsInfoTable = null;
		[System.NonSerialized]
		private BuyGoodsHelper[]		_goodsHelperTable = null;

		/// <summary>
		/// Advanced only by Start, OpenWindow, the exchange response and Update.
		/// </summary>
		[System.NonSerialized]
		private State _windowState = State.Boot;

		// ウィンドウの種類
		private enum WindowType
		{
			/// <summary>
			/// The values from ExchangeConfirmation on are passed as indices to
			/// _windowManager.ShowWindow, so their order must match the sub-windows that manager
			/// holds.
			/// </summary>
			None						= -1,
			ExchangeConfirmation		= 0,
			Error_LackGem,

			Common,
			CommonError,
			Max,
		}

		/// <summary>
		/// Passed to _manager.CloseWindow as the result code of this window.
		/// </summary>
		public enum ReturnButtonIndex
		{
			Close = 0,
			CloseToMoveBuyGem,
			Max,
		}

		/// <summary>
		/// Holding cap per item; a purchase that would push the owned count above it is refused.
		/// </summary>
		private const int HaveGoodsNumMax = 9999;

		/// <summary>
		/// Records which sub-window is open so ReactionCloseWindowCallback knows how to read the
		/// pressed button.
		/// </summary>
		[System.NonSerialized]
		private WindowType		_windowType = WindowType.Max;

		[Tooltip(""), SerializeField, Header("●Object Property")]
		private WindowManager				_windowManager;
		[Tooltip(""), SerializeField]
		private GameObject					_objectOriginalList;
		[Tooltip(""), SerializeField]
		private UILabel						_labelTitle;
		[Tooltip(""), SerializeField]
		private UILabel						_labelText;
		[Tooltip(""), SerializeField]
		private UILabel						_labelGemNum;
		[Tooltip(""), SerializeField]
		private UILabel						_labelHaveGoodName01;
		[Tooltip(""), SerializeField]
		private UILabel						_labelHaveGoodName02;
		[Tooltip(""), SerializeField]
		private UILabel						_labelHaveGoodNum01;
		[Tooltip(""), SerializeField]
		private UILabel						_labelHaveGoodNum02;
		[Tooltip(""), SerializeField]
		private UIGrid						_componentGrid;
		[Tooltip(""), SerializeField]
		private UIScrollView				_componentScrollView;
		[Tooltip(""), SerializeField]
		private UIToggle[]					_componentTabToggleTable;
		[Tooltip(""), SerializeField]
		private UISprite[]					_spriteTabSale;

		/// <summary>
		/// Receives the server reply to the exchange request. A null reply opens a network error
		/// window; an invalid goods ID changes nothing but re-enabling the Back key; otherwise gems
		/// and the bought item are updated locally.
		/// </summary>
		public void ResponseExchangeShopGoodsCallback(GameNetworkCommand.ResponseUserGoodsExchange goodsData)
		{
			if (goodsData == null)
			{
				WindowErrorCommon window1 = OpenWindow(WindowType.CommonError) as WindowErrorCommon;
				window1.SetWindowParamater(
					_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.NetworkError  ,  25),
					_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.NetworkError  ,  26),
					WindowErrorCommon.WindowType.OK);

				_isEnableBackKey = true;
				return;
			}

			// Example: holding 10 spices, a reply with the spice ID and count 5 sets spices to 15
			// and shows 15 on the first holding label.
			if (goodsData._goodsID.value != Defines.InvalidID)
			{
				// The shop info is read into a copy, edited in the branches below, then written
				// back once with SetShopInfo.
				PlayData.MenuData.ShopInfo backupData = PlayData.MenuData.GetShopInfo();

				//交換成功情報を現在のデータに反映
				PlayData.MenuData.userPropertyInfo.SubGemAuto(_exchangeGoodsInfo._saleGemNum.value);

				// Mirrors the new totals into WindowShop.gemData so the shop screen shows the
				// reduced gem count.
				WindowShop.gemData._hasCoins.value		= PlayData.MenuData.userPropertyInfo.GetGem();
				WindowShop.gemData._hasFreeCoins.value	= PlayData.MenuData.userPropertyInfo.GetFreeGem();
				WindowShop.gemData._hasPaidCoins.value	= PlayData.MenuData.userPropertyInfo.GetPaidGem();

				_labelGemNum.text = WindowShop.gemData._hasCoins.value.ToString();

				string str = null;
				// The reply ID is matched against the IDs held in user property info, not against
				// the base-ID ranges; when none matches, str stays null and the message is shown
				// with an empty name.
				if (goodsData._goodsID.value == PlayData.MenuData.userPropertyInfo.goodsSpicesID.value)
				{
					int hasValue = goodsData._count.value + PlayData.MenuData.userPropertyInfo.GetSpices();
					PlayData.MenuData.userPropertyInfo.SetSpices(hasValue);
					_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetSpices().ToString();
					str = "旨みのスパイス";
					// Stores the count of this purchase, replacing the previous value rather than
					// adding to it.
					backupData.numBuySpice.value = (uint)goodsData._count.value;
				}
				else if (goodsData._goodsID.value == PlayData.MenuData.userPropertyInfo.goodsSpNostrumID.value)
				{
					int hasValue = goodsData._count.value + PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum();
					PlayData.MenuData.userPropertyInfo.SetSpecialIngredientNostrum(hasValue);
					_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetIngredientNostrum().ToString();		//通常食材秘薬
					_labelHaveGoodNum02.text = PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum().ToString();//特殊食材秘薬
					str = "超食材の秘薬";
					backupData.numBuySpNostrum.value = (uint)goodsData._count.value;
				}
				else if (goodsData._goodsID.value == PlayData.MenuData.userPropertyInfo.goodsNostrumID.value)
				{
					int hasValue = goodsData._count.value + PlayData.MenuData.userPropertyInfo.GetIngredientNostrum();
					PlayData.MenuData.userPropertyInfo.SetIngredientNostrum(hasValue);
					_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetIngredientNostrum().ToString();		//通常食材秘薬
					_labelHaveGoodNum02.text = PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum().ToString();//特殊食材秘薬
					str = "食材の秘薬";
					backupData.numBuyNostrum.value = (uint)goodsData._count.value;
				}
				else if (goodsData._goodsID.value == PlayData.MenuData.userPropertyInfo.goodsResurrectionID.value)
				{
					int hasValue = goodsData._count.value + PlayData.MenuData.userPropertyInfo.GetResurrection();
					PlayData.MenuData.userPropertyInfo.SetResurrection(hasValue);
					_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetResurrection().ToString();
					str = "復活の秘薬";
					backupData.numBuyResurrection.value = (uint)goodsData._count.value;
				}

				PlayData.MenuData.SetShopInfo(backupData);

				// OpenWindow sets the state to Wait_CloseWindow, and the next statement moves it
				// to Wait_ComplateExchange so the get sound plays once this message window is
				// open.
				WindowCommon window1 = OpenWindow(WindowType.Common) as WindowCommon;
				window1.SetWindowParamater(
					WindowCommon.ButtonSetType.OkOnly,
					_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.Common  ,  8),
					string.Format(_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.Common , 9), str, goodsData._count.value));

				_windowState = State.Wait_ComplateExchange;
			}

			// Reached on success and on an invalid ID, ending the Back-key block set when the buy
			// button was pressed.
			_isEnableBackKey = true;
		}

		/// <summary>
		/// Called when a sub-window closes; buttonIndex means different things per _windowType.
		/// Setting _isCheckReturnButton at the end lets Update leave Wait_CloseWindow.
		/// </summary>
		public void ReactionCloseWindowCallback(int buttonIndex)
		{
			switch (_windowType)
			{
				// 交換確認
				case WindowType.ExchangeConfirmation:
					// Button 0 confirms. _windowType and the Back-key block are kept, so the key
					// stays disabled until the reply callback runs.
					if (buttonIndex == 0)
					{
						// 交換リクエスト送信
						Network.NetworkCommand.RequestUserGoodsExchange request = new Network.NetworkCommand.RequestUserGoodsExchange();
						request.gemExchangeGoodsID = _exchangeGoodsInfo._shopGoodsID.value;
						request.price = _exchangeGoodsInfo._saleGemNum.value;
						GameNetworkRequestSet.ExchangeShopGoods	(new GameNetworkHandler.ResponseExchangeShopGoodsCallback(ResponseExchangeShopGoodsCallback), request, GameNetworkManager.ConnectingWindowType.Mask, null);
					}
					else if (buttonIndex == 1)
					{
						//戻る押下時は何もせずに終了。
						_windowType = WindowType.None;
						_isEnableBackKey = true;
					}
					break;
				// 宝石エラー
				case WindowType.Error_LackGem:

					// Choosing to buy gems only sets a flag; Update closes this whole window with
					// CloseToMoveBuyGem once the sub-window has closed.
					if (buttonIndex == (int)ReturnButtonIndex.CloseToMoveBuyGem)
					{
						_windowType = WindowType.None;
						_isCloseToMoveBuyGem = true;
					}
					else
					{
						_windowType = WindowType.None;
						_isEnableBackKey = true;
					}
					break;

				// コモンウィンドウ
				case WindowType.Common:
					_windowType = WindowType.None;
					_isEnableBackKey = true;
					break;
				// エラーコモンウィンドウ
				case WindowType.CommonError:
					_windowType = WindowType.None;
					_isEnableBackKey = true;
					break;
			}

			_isCheckReturnButton = true;
		}

		/// <summary>
		/// AndroidのBackキー押下時の獲得用ファンクション
		/// </summary>
		protected override void OnAndroidBackKey()
		{
			PushButtonCloseCallback();
		}

		/// <summary>
		/// AndroidのBackキー許可の書き換え用ファンクション
		/// </summary>
		protected override bool IsEnableAndroidBackKeyExtention()
		{
			// Back works only when this window allows it and the base class also does.
			bool isResult = _isEnableBackKey && base.IsEnableAndroidBackKeyExtention();
			return isResult;
		}

		[System.NonSerialized]
		private bool _isEnableBackKey = true;

		/// <summary>
		/// The three tab callbacks differ only in the goods type passed to FilterList; the grid is
		/// then re-laid out and the scroll view moved back to its start.
		/// </summary>
		public void PushButtonTabRecoveryCallback()
		{
			FilterList(ReceiveGoodsInfo.TmpGoodsType.Recovery);
			_componentGrid.Reposition();
			_componentScrollView.ResetPosition();
		}
		public void PushButtonTabIngredientCallback()
		{
			FilterList(ReceiveGoodsInfo.TmpGoodsType.Ingredient);
			_componentGrid.Reposition();
			_componentScrollView.ResetPosition();
		}
		public void PushButtonTabSpiceCallback()
		{
			FilterList(ReceiveGoodsInfo.TmpGoodsType.Spice);
			_componentGrid.Reposition();
			_componentScrollView.ResetPosition();
		}

		/// <summary>
		/// Saves info for the request and reply, then opens the gem-shortage window, the
		/// holding-cap error, or the exchange confirmation, in that order of checks.
		/// </summary>
		public void PushButtonBuyGoodsCallback(ReceiveGoodsInfo info)
		{
			// 画面遷移中、Back無効
			_isEnableBackKey = false;

			// 交換or開封情報を保存しておく
			_exchangeGoodsInfo = info;

			//所持宝石数のチェック
			int hasGemValue = PlayData.MenuData.userPropertyInfo.GetGem();
			// When this is true a common error window is shown in place of the gem-shortage
			// window, which offers buying gems.
			bool isKeds= PlayData.MenuData.userPropertyInfo.IsKeds();
			// Compares against the sale price, which equals the fixed price when no sale is
			// active.
			if (hasGemValue < info._saleGemNum.value)
			{
				if (isKeds)
				{
					WindowErrorCommon window1 = OpenWindow(WindowType.CommonError) as WindowErrorCommon;
					window1.SetWindowParamater(
						_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon  ,  22),
						_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon  ,  23),
						WindowErrorCommon.WindowType.OK);
				}
				else
				{
					// 宝石不足出力時には、所持宝石の更新が入るため。
					// コインエラーは出力しても、購入不可なので購入品の再描画はしなくて良い事になる。
					WindowLackGem Window1 = OpenWindow(WindowType.Error_LackGem) as WindowLackGem;
					Window1.SetParameter(_exchangeGoodsInfo._saleGemNum.value, hasGemValue);
				}
				return;
			}

			PlayData.MenuData.UserPropertyInfo userProperty = PlayData.MenuData.userPropertyInfo;

			bool isLack = false;
			string strName = null;

			switch (info._type)
			{
			case ReceiveGoodsInfo.TmpGoodsType.Ingredient:
				// Special nostrum IDs start at 5,002,000 and normal ones at 5,001,000, so the
				// higher base is tested first.
				if (info._shopGoodsID.value >= BaseGoodsIDIngredientSp)
				{
					// 特殊食材の秘薬
					int hasNum = userProperty.GetSpecialIngredientNostrum();
					// int plus uint is computed as long, so the sum cannot overflow. Example:
					// owning 9,995 and buying 10 gives 10,005 > 9,999, so the error is shown.
					if (hasNum + info._quantity.value > HaveGoodsNumMax)
					{
						strName = "超食材の秘薬";
						isLack = true;
					}
				}
				else
				if (info._shopGoodsID.value >= BaseGoodsIDIngredient)
				{
					// 通常の食材秘薬
					int hasNum = userProperty.GetIngredientNostrum();
					if (hasNum + info._quantity.value > HaveGoodsNumMax)
					{
						strName = "食材の秘薬";
						isLack = true;
					}
				}
				break;

			case ReceiveGoodsInfo.TmpGoodsType.Recovery:
				if (info._shopGoodsID.value >= BaseGoodsIDRecovery)
				{
					// 魔法使いの復活薬
					int hasNum = userProperty.GetResurrection();
					if (hasNum + info._quantity.value > HaveGoodsNumMax)
					{
						strName = "復活の秘薬";
						isLack = true;
					}
				}
				break;

			case ReceiveGoodsInfo.TmpGoodsType.Spice:
				if (info._shopGoodsID.value >= BaseGoodsIDSpice)
				{
					// スパイス
					int hasNum = userProperty.GetSpices();
					if (hasNum + info._quantity.value > HaveGoodsNumMax)
					{
						strName = "旨みのスパイス";
						isLack = true;
					}
				}
				break;
			}

			// The error message formats the item name and quantity into program text 19; no
			// request is sent in that case.
			if (isLack)
			{
				WindowErrorCommon window1 = OpenWindow(WindowType.CommonError) as WindowErrorCommon;
				string format = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon, 19);
				string str = string.Format(format, strName, info._quantity.value);
				window1.SetWindowParamater(
					_programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ErrorCommon   ,  18),
					str,
					WindowErrorCommon.WindowType.OK);
			}
			else
			{
				WindowExchangeConfirmation Window1 = OpenWindow(WindowType.ExchangeConfirmation) as WindowExchangeConfirmation;
				Window1.SetInfo(info, _programTextManager);
			}
		}

		/// <summary>
		/// Closes this window through its owner with the Close result.
		/// </summary>
		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.Close);
		}

		/// <summary>
		/// Every sub-window is opened here, so each one leaves the state at Wait_CloseWindow and
		/// blocks Update until ReactionCloseWindowCallback sets _isCheckReturnButton again.
		/// </summary>
		private Window OpenWindow(WindowType type)
		{
			Window window1 = _windowManager.ShowWindow((int)type);
			_windowType = type;
			_windowState = State.Wait_CloseWindow;
			_isCheckReturnButton = false;
			return window1;
		}


		/// <summary>
		/// Shows only rows of the given type, puts them first in table order, and sets the title,
		/// text and held-count labels for that tab.
		/// </summary>
		private void FilterList(ReceiveGoodsInfo.TmpGoodsType filter)
		{
			_componentTabToggleTable[(int)filter].value = true;
			int count = 0;

			// Needs CreateGoodsList to have filled both tables, since it indexes both by the same
			// i.
			for (int i = 0; i < _goodsHelperTable.Length; i++)
			{
				//鑑賞用のモーションが走っていた場合のために透明度を戻しておく。
				foreach (Transform param in _goodsHelperTable[i].gameObject.transform)
				{
					UIWidget uiWidget = param.gameObject.GetComponent<UIWidget>();
					if (null != uiWidget)
					{
						// 透明度を最大に戻す
						uiWidget.alpha = 1.0f;
					}
				}

				_goodsHelperTable[i].gameObject.SetActive(_goodsInfoTable[i]._type == filter ? true : false);
				// Matching rows get sibling indices 0, 1, 2 and so on; others are pushed to 99.
				// Example: types Recovery, Spice, Recovery with filter Recovery give indices 0,
				// 99, 1.
				_goodsHelperTable[i].transform.SetSiblingIndex(_goodsInfoTable[i]._type == filter ? count++:99);
			}

			// The second holding label's parent is shown only on the Ingredient tab, which lists
			// both nostrum counts.
			switch (filter)
			{
			case ReceiveGoodsInfo.TmpGoodsType.Recovery:
				//復活の秘薬
				_labelHaveGoodName02.transform.parent.gameObject.SetActive(false);
				_labelTitle.text = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.BuyGoods, 0);
				_labelText.text = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.BuyGoods, 3);
				_labelHaveGoodName01.text = "復活の秘薬";
				_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetResurrection().ToString();
				break;

			case ReceiveGoodsInfo.TmpGoodsType.Ingredient:
				//食材の秘薬
				_labelHaveGoodName02.transform.parent.gameObject.SetActive(true);
				_labelTitle.text = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.BuyGoods, 1);
				_labelText.text = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.BuyGoods, 3);
				_labelHaveGoodName01.text = "食材の秘薬";
				_labelHaveGoodName02.text = "超食材の秘薬";
				_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetIngredientNostrum().ToString();	   //通常食材秘薬
				_labelHaveGoodNum02.text = PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum().ToString();//特殊食材秘薬
				break;

			case ReceiveGoodsInfo.TmpGoodsType.Spice:
				//旨みのスパイス
				_labelHaveGoodName02.transform.parent.gameObject.SetActive(false);
				_labelTitle.text = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.BuyGoods, 2);
				_labelText.text = _programTextManager.GetProgramText(WindowShopManager.ProgramTextManager.Type.BuyGoods, 5);
				_labelHaveGoodName01.text = "旨みのスパイス";
				_labelHaveGoodNum01.text = PlayData.MenuData.userPropertyInfo.GetSpices().ToString();
				break;
			}
		}

		/// <summary>
		/// Builds the sale list, then a ReceiveGoodsInfo per exchange-table entry, then one row
		/// object per entry. Uses _programTextManager, so SetInfo assigns that before calling it.
		/// </summary>
		private void CreateGoodsList()
		{
			System.DateTime baseTime = GameNetworkManager.GetNowTime();

			//GemExchangeGoodsSaleTableから、現在セール中のIDを取得しておく
			int saleTableNum = Table.GemExchangeGoodsSaleTable.GetSize();
			// One SaleInfo per sale-table entry, each holding every price entry listed for that
			// sale ID.
			_saleInfo = new SaleInfo[Table.GemExchangeGoodsSaleTable.GetSize()];

			//セールInfoの取得
			for (uint i=0;i<saleTableNum;++i)
			{
				_saleInfo[i] = new SaleInfo();
				_saleInfo[i].Initialize();
				uint saleID = Table.GemExchangeGoodsSaleTable.GetID(i);
				_saleInfo[i]._saleID.value = saleID;

				//セールIDに対する一覧を取得
				int priceInfoNum = Table.GemExchangeGoodsSaleTable.GetPriceInfoNum(saleID);
				for (int j = 0; j < priceInfoNum; ++j)
				{
					_saleInfo[i]._listSaleGoodsInfo.Add(Table.GemExchangeGoodsSaleTable.GetPriceInfo(saleID, j));
				}
			}

			// Prices start at the fixed table price and are replaced by a sale price only when a
			// sale lists the same goods ID and the server time falls inside that sale's start and
			// end times, both ends included.
			_goodsInfoTable = new ReceiveGoodsInfo[Table.GemExchangeGoodsTable.GetSize()];
			for (uint i=0;i< Table.GemExchangeGoodsTable.GetSize();++i)
			{
				uint itemID = Table.GemExchangeGoodsTable.GetID(i); 
				int fixPrice = Table.GemExchangeGoodsTable.GetPrice(itemID);

				_goodsInfoTable[i]._shopGoodsID = new ValueUInt(itemID);
				_goodsInfoTable[i]._isSale = false;
				//先に固定値を設定しておく
				_goodsInfoTable[i]._saleGemNum = new ValueInt(fixPrice);

				//セール中IDとGoodsIDの一致をチェック
				for (int j = 0; j < _saleInfo.Length; ++j)
				{
					// The break leaves only this inner loop, so the outer loop keeps checking
					// later sale records and the last matching active record in table order
					// decides the price.
					for(int k=0;k<_saleInfo[j]._listSaleGoodsInfo.Count;++k)
					{
						//比較及び時間チェック
						if (itemID == _saleInfo[j]._listSaleGoodsInfo[k]._gemExchangeGoodsID.value && 
							baseTime >= Table.GemExchangeGoodsSaleTable.GetStartTime(_saleInfo[j]._saleID.value) &&
							baseTime <= Table.GemExchangeGoodsSaleTable.GetEndTime(_saleInfo[j]._saleID.value))
						{
							_goodsInfoTable[i]._isSale = true;
							_goodsInfoTable[i]._saleGemNum.value = _saleInfo[j]._listSaleGoodsInfo[k]._price.value;
							break;//1つ見つかったら次のループ
						}
					}
				}

				// The quantity shown and bought is the count of the goods' reward entry.
				uint rewardID = Table.GemExchangeGoodsTable.GetRewardID(itemID);

				_goodsInfoTable[i]._quantity = new ValueUInt((uint)Table.RewardTable.GetNum(rewardID));
				_goodsInfoTable[i]._fixedGemNum = new ValueInt(Table.GemExchangeGoodsTable.GetPrice(itemID));

				// Ranges are tested from the highest base down: at least 5,003,000 is Spice, at
				// least 5,001,000 is Ingredient, at least 5,000,000 is Recovery. Example:
				// 5,001,500 is Ingredient. A row on sale also turns on its tab's sale badge.
				if (itemID >= BaseGoodsIDSpice)
				{
					_goodsInfoTable[i]._type = ReceiveGoodsInfo.TmpGoodsType.Spice;
					//セール告知
					if (_goodsInfoTable[i]._isSale)
					{
						_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Spice].gameObject.SetActive(true);
					}
				}
				else
				if (itemID >= BaseGoodsIDIngredientSp)
				{
					_goodsInfoTable[i]._type = ReceiveGoodsInfo.TmpGoodsType.Ingredient;
					//セール告知
					if (_goodsInfoTable[i]._isSale)
					{
						_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Ingredient].gameObject.SetActive(true);
					}
				}
				else
				if (itemID >= BaseGoodsIDIngredient)
				{
					_goodsInfoTable[i]._type = ReceiveGoodsInfo.TmpGoodsType.Ingredient;
					//セール告知
					if (_goodsInfoTable[i]._isSale)
					{
						_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Ingredient].gameObject.SetActive(true);
					}
				}
				else
				if (itemID >= BaseGoodsIDRecovery)
				{
					_goodsInfoTable[i]._type = ReceiveGoodsInfo.TmpGoodsType.Recovery;
					//セール告知
					if (_goodsInfoTable[i]._isSale)
					{
						_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Recovery].gameObject.SetActive(true);
					}
				}
			}

			// Row 0 reuses the template object itself; the others are clones placed under the
			// template's parent. The Polling state later destroys every row but 0 so the template
			// survives a rebuild.
			_goodsHelperTable = new BuyGoodsHelper[_goodsInfoTable.Length];
			for (int i = 0; i < _goodsInfoTable.Length; i++)
			{
				if (_goodsHelperTable[i] == null)
				{
					GameObject clone = null;
					if (i == 0)
					{
						clone = _objectOriginalList;
					}
					else
					{
						clone = Instantiate(_objectOriginalList) as GameObject;
						clone.transform.SetParent(_objectOriginalList.transform.parent, false);
					}

					clone.transform.SetSiblingIndex(i);
					clone.name = "List" + i;
					BuyGoodsHelper helper = clone.GetComponent<BuyGoodsHelper>();
					_goodsHelperTable[i] = helper;
					clone.SetActive(false);
				}

				_goodsHelperTable[i].SetInfo(_goodsInfoTable[i], _programTextManager);
				_goodsHelperTable[i]._rootScript = this;
			}

			// FilterList runs here to set labels and tabs; all rows are then hidden again and
			// scrolling disabled until Update sees the window open.
			FilterList(_typeFirstOpenTab);

			for (int i = 0; i < _goodsInfoTable.Length; i++)
			{
				_goodsHelperTable[i].gameObject.SetActive(false);
			}
			_componentScrollView.enabled = false;
		}

		/// <summary>
		/// Entry point: records the first tab and text manager, builds the list, and turns on only
		/// the toggle of that tab. Awake hides the sale badges, so this must run after Awake for
		/// badges set here to stay visible.
		/// </summary>
		public void SetInfo(ReceiveGoodsInfo.TmpGoodsType type, WindowShopManager.ProgramTextManager manager)
		{
			_typeFirstOpenTab = type;
			_programTextManager = manager;

			CreateGoodsList();

			for (int i = 0; i < (int)ReceiveGoodsInfo.TmpGoodsType.Max; i++)
			{
				_componentTabToggleTable[i].value = i == (int)type ? true : false;


			}
		}

		//初期表示を定義するためにデフォルトをRecoveryとして定義しておく
		[System.NonSerialized]
		private ReceiveGoodsInfo.TmpGoodsType	_typeFirstOpenTab = ReceiveGoodsInfo.TmpGoodsType.Recovery;
		//鑑賞の時の復帰用に残しておく
		[System.NonSerialized]
		private WindowShopManager.ProgramTextManager		_programTextManager;

		/// <summary>
		/// Hides the row template and all three sale badges; CreateGoodsList turns badges back on.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			_objectOriginalList.SetActive(false);
			_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Spice].gameObject.SetActive(false);
			_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Ingredient].gameObject.SetActive(false);
			_spriteTabSale[(int)ReceiveGoodsInfo.TmpGoodsType.Recovery].gameObject.SetActive(false);
		}

		protected override void Start()
		{
			base.Start();

			// Sub-windows share the scene root of this window's owner.
			_windowManager._sceneRoot = _manager._sceneRoot;
			InitializePileUpManager(_windowManager);

			_labelGemNum.text = PlayData.MenuData.userPropertyInfo.GetGem().ToString();

			// The list flag is set at once, so the next Update goes on to Wait_OpenWindow.
			_windowState = State.Wait_ReceiveData;
			_isReceiveGemList = true;
		}

		/// <summary>
		/// リスト受信済みかどうか
		/// </summary>
		[System.NonSerialized]
		private bool	_isReceiveGemList = false;

		//交換or開封するときの情報を保持しておく。
		[System.NonSerialized]
		private ReceiveGoodsInfo _exchangeGoodsInfo;

		/// <summary>
		/// Runs the state machine. Boot does nothing; Wait_ReceiveData and Wait_OpenWindow lead to
		/// Polling; a sub-window moves it to Wait_CloseWindow, and a successful exchange passes
		/// through Wait_ComplateExchange first.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			switch(_windowState)
			{
			case State.Boot:
				break;

			case State.Wait_ReceiveData:

				if (_isReceiveGemList)
				{
					_windowState = State.Wait_OpenWindow;
				}
				break;

			// Once the owner window is open, panel and grid alpha are reset to 1, scrolling is
			// re-enabled and the first tab is shown.
			case State.Wait_OpenWindow:
				if (_manager.IsOpenWindow())
				{
					UIPanel panel = _componentScrollView.gameObject.GetComponent<UIPanel>();
					UIWidget widget = _componentGrid.gameObject.GetComponent<UIWidget>();
					if (null != panel)
					{
						// 透明度を最大に戻す
						panel.alpha = 1.0f;
					}

					if (null != widget)
					{
						// 透明度を最大に戻す
						widget.alpha = 1.0f;
					}

					_componentScrollView.enabled = true;
					FilterList(_typeFirstOpenTab);
					_componentGrid.Reposition();
					_componentScrollView.ResetPosition();

					_windowState = State.Polling;
				}
				break;

			case State.Polling:
				// When this window closes, all rows except the template are destroyed and the
				// state returns to Boot, ready for SetInfo to build the list again.
				if (_manager.IsCloseWindow())
				{
					// 鑑賞するで見直したときに、もう1回リストが追加されてしまうので、ベース以外を削除しておく
					for (int i = 1; i < _goodsHelperTable.Length; i++)
					{
						Destroy(_goodsHelperTable[i].gameObject);
					}

					_isReceiveGemList = false;
					_windowState = State.Boot;
				}
				break;

			// Both checks are needed: the sub-window must be closed and its close callback must
			// have run.
			case State.Wait_CloseWindow:
				if (_windowManager.IsCloseWindow() && _isCheckReturnButton)
				{
					// Set only by the gem-shortage window's buy-gem button; cleared after use so
					// it fires once.
					if (_isCloseToMoveBuyGem)
					{
						_manager.CloseWindow((int)ReturnButtonIndex.CloseToMoveBuyGem);
						_isCloseToMoveBuyGem = false;
					}

					_windowState = State.Polling;
				}
				break;

			// Plays the item-get sound once the result window is open, then waits for it to close
			// like any sub-window.
			case State.Wait_ComplateExchange:
				if (_windowManager.IsOpenWindow())
				{
					SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET", 0.0f, -1);

					_windowState = State.Wait_CloseWindow;
				}
				break;

			}
		}

		/// <summary>
		/// 戻ってきた際に確認用情報とチェックとして利用
		/// </summary>
		[System.NonSerialized]
		private bool _isCheckReturnButton = false;

		/// <summary>
		/// Set in ReactionCloseWindowCallback and read in the Wait_CloseWindow state.
		/// </summary>
		[System.NonSerialized]
		private bool _isCloseToMoveBuyGem = false;

		/// <summary>
		/// Filled by CreateGoodsList and read only while it prices the rows.
		/// </summary>
		[System.NonSerialized]
		private SaleInfo[] _saleInfo;

		/// <summary>
		/// ウィンドウ内的ステート
		/// </summary>
		private enum State
		{
			/// <summary>
			/// Values are compared only by name, so their order can change freely.
			/// </summary>
			Boot,
			Wait_ReceiveData,	// 各情報受信中
			Wait_OpenWindow,	// ウィンドウ表示中
			Polling,			// ループ中
			Wait_CloseWindow,	// ウィンドウ消去中
			Wait_ComplateExchange,	// 交換済みSE再生中
			Max,
		}
	}
}
