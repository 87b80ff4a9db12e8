///Store Main Class.
using UnityEngine;
using System.Collections;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Store
{
    /// <summary>
    /// Holds the state and checks shared by platform stores. AppErrorCheck runs the pre-purchase
    /// checks and reports through _errorCode and _bEndCallback. Initialize() must run first because
    /// the checks index _bDeferreds. Subclasses override the virtual Initialize, PurchaseItem and
    /// Destroy hooks, which do nothing here.
    /// </summary>
    public class Base : MonoBehaviour
	{
		#region ErrorCode
		/// <summary>
		/// Each member is the previous one plus 1, so the values run from None = 0 to NetworkError
		/// = 9. Max = 10 is the count, not an error.
		/// </summary>
		public enum ErrorCode
		{
			None,
			BillingNotSupported = None + 1,
			ItemListFailed = BillingNotSupported + 1,
			PurchaseFailed = ItemListFailed + 1,
			ConsumeFailed = PurchaseFailed + 1,
			UserCancel = ConsumeFailed + 1,
			GemPossessionLimit = UserCancel + 1,
			MoneyCESALimit = GemPossessionLimit + 1,
			ItemDeferred = MoneyCESALimit + 1,
			NetworkError = ItemDeferred + 1,

			Max = NetworkError + 1
		}
		/// <summary>
		/// IsInitializeError and IsPurchaseError treat any value other than None as a failure.
		/// </summary>
		protected ErrorCode _errorCode;

		/// <summary>
		/// Only CreateGemPurchaseCallback sets this, when it receives a null response. IsE0301Error
		/// reads it.
		/// </summary>
		protected bool _isE0301Error;

		#endregion

		#region Payment / Base Variable
		protected enum CoroutineState
		{
			None,
			Run,
			End,
		}

		protected Item[] _items;
		protected ValueInt _bridgeTransId;
		/// <summary>
		/// This is the completion flag for AppErrorCheck and CreateGemPurchaseCallback. It is set
		/// on success and on every failure, so a caller can poll it and then read _errorCode.
		/// </summary>
		protected bool _bEndCallback;
		/// <summary>
		/// AppErrorCheck clears this flag before each network request and waits until the matching
		/// private response callback sets it again.
		/// </summary>
		protected bool _bEndCallbackBase;
		protected bool _bDebugNoConsume;

		/// <summary>
		/// Tracks whether the connecting window is open, so ShowConnectingWindow opens or closes it
		/// only when the state changes.
		/// </summary>
		protected bool _bShowConnectingWindow;
		protected bool _bConnectingWindowOffMode = false;

		protected bool _bConsumeMode;
		protected string[] _productIdentifiers;

		/// <summary>
		/// This is the base for indexing _bDeferreds: a product whose ID equals this value uses
		/// slot 0, and the next ID uses slot 1.
		/// </summary>
		protected uint _chargeProductIDTop = Defines.InvalidID;
		/// <summary>
		/// Holds one flag per charge product table row. Initialize() sizes it and clears every
		/// flag.
		/// </summary>
		protected bool[] _bDeferreds;

		protected InitializeCallback _initCallback;
		protected PurchaseItemCallback _pauchaseItemCallback;

		protected CoroutineState _initilalizeState;
		protected CoroutineState _pauchaseState;
		#endregion

		#region Payment / Initilalize Variable

		protected ValueInt _hasCoins;
		protected ValueInt _hasPaidCoins;
		protected ValueInt _hasFreeCoins;
		private ValueInt _cesaLimitAge;
		private ValueInt _chageMoneyThisMonth;
		private GameNetworkCommand.ResponseCoinCesalimit _cesaLimit;
		#endregion

		#region Payment / Base Function
		public virtual void Initialize( InitializeCallback endCallback, bool bConnectWindowOff = false  )  {  }
		public virtual void Destroy  ()  {  }

		public virtual Item[] GetItemList()
		{
			return _items;
		}

		/// <summary>
		/// The base version does nothing. The derived store supplies the purchase flow and the use
		/// of endCallback.
		/// </summary>
		public virtual void PurchaseItem( uint chargeProductID, PurchaseItemCallback endCallback, bool bDebugNoConsume = false)
		{
		}

		/// <summary>
		/// Logs the current code each time it is read.
		/// </summary>
		public ErrorCode GetErrorCode()
		{
			Debug.Log( "--- ERROR CODE ---" );
			Debug.Log( _errorCode.ToString() );

			return _errorCode;
		}

		public ValueInt GetChageMoneyThisMonth()
		{
			return _chageMoneyThisMonth;
		}

		public void Initialize()
		{
			_bDeferreds = new bool[Table.ChargeProductTable.GetSize()];
			for (int i = 0; i < _bDeferreds.Length; ++i) {
				_bDeferreds[i] = false;
			}
			_chargeProductIDTop = Table.ConvertID.ToValue("CHP00001");
		}

		/// <summary>
		/// Builds store product strings in the same order as the given IDs, so index i of the
		/// result matches chargeProductIDs[i].
		/// </summary>
		protected void CreateProductIdentifiers(uint[] chargeProductIDs)
		{
			_productIdentifiers = new string[chargeProductIDs.Length];
			for(int i=0; i < _productIdentifiers.Length; ++i) {
				_productIdentifiers[i] = Table.ChargeProductTable.GetProductID(chargeProductIDs[i]);
			}
		}

		/// <summary>
		/// _bEndCallback is set on both paths, so a waiting caller resumes either way. A null
		/// response sets the E0301 flag instead of storing a transaction ID.
		/// </summary>
		protected void CreateGemPurchaseCallback( GameNetworkCommand.ResponseCoinCreate data )
		{
			if( data != null)
			{
				Debug.Log( "$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$" );
				Debug.Log( string.Format( "CreateGemPurchaseCallback = {0}", data._bridgeTransId.value ) );

				_bridgeTransId = data._bridgeTransId;
			}
			else
			{
				_isE0301Error = true;
			}

			_bEndCallback = true;
		}

		/// <summary>
		/// Runs the checks in order: deferred flag, gem possession limit, then the monthly spending
		/// limit. The first check that fails sets _errorCode and _bEndCallback and stops the
		/// coroutine. Run it with StartCoroutine and wait on _bEndCallback.
		/// </summary>
		protected IEnumerator AppErrorCheck( uint chargeProductID )
		{
			if (_bDeferreds[chargeProductID - _chargeProductIDTop] == true) {
				_errorCode = ErrorCode.ItemDeferred;
				_bEndCallback = true;
				Debug.Log("Error:Deferreds");
				yield break;
			}

			int paidGem = Table.ChargeProductTable.GetGemNum(chargeProductID);
			int freeGem = Table.ChargeProductTable.GetFreeGemNum(chargeProductID);
			int purchaseGemCount = paidGem + freeGem;
			// The counts are zeroed before the request; ResponseGetGemSummaryCallback overwrites
			// them with the server values.
			_hasFreeCoins.value = _hasPaidCoins.value = _hasCoins.value = 0;

			_bEndCallbackBase = false;
			GameNetworkRequestSet.GetGemSummary(new GameNetworkHandler.ResponseGetGemSummaryCallback(ResponseGetGemSummaryCallback), _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.Off : GameNetworkManager.ConnectingWindowType.Normal, null);
			while (!_bEndCallbackBase) {
				yield return null;
			}

			int gemMax = Table.GoodsTable.GetPossessionNumMax(Table.ConvertID.ToValue("GDS00000"));
			// The limit is inclusive. Example: holding 9990 with a max of 10000, buying 10 passes
			// (10000), but buying 11 fails (10001).
			if (_hasCoins.value + purchaseGemCount > gemMax) {
				_errorCode = ErrorCode.GemPossessionLimit;
				_bEndCallback = true;
				yield break;
			}

			// After this point the three counts hold the totals as they would be after the
			// purchase, not the current balances.
			_hasCoins.value += purchaseGemCount;
			_hasPaidCoins.value += paidGem;
			_hasFreeCoins.value += freeGem;

			Debug.Assert(_hasCoins.value == (_hasPaidCoins.value + _hasFreeCoins.value));

			// The limit table is fetched once and cached for later checks.
			if (_cesaLimit == null) {
				_bEndCallbackBase = false;
				GameNetworkRequestSet.GetCesaLimit(new GameNetworkHandler.ResponseGetCesaLimitCallback(ResponseGetCesaLimitCallback), _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.Off : GameNetworkManager.ConnectingWindowType.Normal, null);
				while (!_bEndCallbackBase) {
					yield return null;
				}
			}

			_bEndCallbackBase = false;
			GameNetworkRequestSet.GetUserData(new GameNetworkHandler.ResponseGetUserDataCallback(ResponseGetUserDataCallback), new Network.NetworkCommand.RequestUserSystemGet { getAgeDataFlag = true, getMoneyDataFlag = true, getDeviceDataFlag = false }, _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.Off : GameNetworkManager.ConnectingWindowType.Normal, null);
			while (!_bEndCallbackBase) {
				yield return null;
			}

			int price = Table.ChargeProductTable.GetPrice(chargeProductID);
			// Only entries whose age is above the user's age apply. Example: age 15, entry (age
			// 16, limit 5000), 4000 spent this month and price 1200 gives 5200 > 5000, so
			// MoneyCESALimit. An entry with age 15 or lower is skipped.
			for (int i = 0; i < _cesaLimit._entry.Length; ++i) {
				if (_cesaLimitAge.value < _cesaLimit._entry[i]._age.value) {
					if (_chageMoneyThisMonth.value + price > _cesaLimit._entry[i]._limit.value) {
						_errorCode = ErrorCode.MoneyCESALimit;
						_bEndCallback = true;
						yield break;
					}
				}
			}

			// Success resets any code left over from an earlier check.
			_errorCode = ErrorCode.None;
			_bEndCallback = true;
			Debug.Log("AppErrorCheck Success");
		}
		
		private void ResponseGetGemSummaryCallback(GameNetworkCommand.ResponseCoinSummary gemSummary)
		{
			_hasCoins.value = (int)gemSummary._hasCoins.value;
			_hasPaidCoins.value = (int)gemSummary._hasPaidCoins.value;
			_hasFreeCoins.value = (int)gemSummary._hasFreeCoins.value;

			Debug.Log(string.Format("GemSummary:[{0}][{1}][{2}]", _hasCoins.value, _hasPaidCoins.value, _hasFreeCoins.value));
			_bEndCallbackBase = true;
		}

		private void ResponseGetCesaLimitCallback(GameNetworkCommand.ResponseCoinCesalimit limit)
		{
			_cesaLimit = limit;

			_bEndCallbackBase = true;
		}

		private void ResponseGetUserDataCallback(GameNetworkCommand.ResponseUserSystemGet userData)
		{
			_cesaLimitAge = userData._cesaLimitAge;
			_chageMoneyThisMonth.value = (int)userData._chargeMoneyThisMonth.value;

			Debug.Log(string.Format("UserData:[{0}][{1}]", _cesaLimitAge.value, _chageMoneyThisMonth.value));
			_bEndCallbackBase = true;
		}

		/// <summary>
		/// Returns false when there is no error. On an error it ends the init state, closes the
		/// window, invokes the callback (always with false here) and returns true so the caller can
		/// stop.
		/// </summary>
		protected bool IsInitializeError()
		{
			if (_errorCode == ErrorCode.None) {
				return false;
			}
			
			_initilalizeState = CoroutineState.End;
			ShowConnectingWindow(false);
			if (_initCallback != null) {
				_initCallback.Invoke(_errorCode == ErrorCode.None);
			}

			return true;
		}

		/// <summary>
		/// Works the same way as IsInitializeError, but reports the failure with three zero values.
		/// </summary>
		protected bool IsPurchaseError()
		{
			if (_errorCode == ErrorCode.None) {
				return false;
			}

			_pauchaseState = CoroutineState.End;
			ShowConnectingWindow(false);
			if (_pauchaseItemCallback != null) {
				_pauchaseItemCallback.Invoke(_errorCode == ErrorCode.None, new ValueInt(0), new ValueInt(0), new ValueInt(0));
			}

			return true;
		}

		protected bool IsE0301Error()
		{
			return _isE0301Error;
		}

		/// <summary>
		/// Does nothing in window-off mode. Repeated calls with the same value do not reopen or
		/// reclose the window.
		/// </summary>
		protected void ShowConnectingWindow(bool bShow)
		{
			if (_bConnectingWindowOffMode) return;

			if (bShow) {
				if (!_bShowConnectingWindow) {
					GameNetworkManager.ShowConnectingWindowExternal();
				}
			}
			else {
				if (_bShowConnectingWindow) {
					GameNetworkManager.CloseConnectingWindowExternal();
				}
			}
			_bShowConnectingWindow = bShow;
		}

		/// <summary>
		/// Reports the first item with a matching ID, with quantity 1 and the table price. Nothing
		/// is sent if no item matches.
		/// </summary>
		protected void PartyTrackSendPayment(uint chargeProductID) {
			for (int i=0; i<_items.Length; ++i) {
				if (_items[i]._chargeProductID == chargeProductID) {
					Evlalin.PartyTrackWrapper.SendPayment(_items[i]._itemName, 1, Table.ChargeProductTable.GetPrice(chargeProductID));
					break;
				}
			}
		}

		/// <summary>
		/// Scans table rows by index and skips rows for other device types. It returns 0 when no
		/// row has this product string on that device.
		/// </summary>
		protected uint ProductIDStringsToUint(string productID, MinoType.DeviceType deviceType) {
			int chargeProductTableSize = Table.ChargeProductTable.GetSize();
			for (int i=0; i < chargeProductTableSize; ++i) {
				uint chargeProductID = Table.ChargeProductTable.GetID((uint)i);
				if (Table.ChargeProductTable.GetDeviceType(chargeProductID) != deviceType ) { continue; }
				if (Table.ChargeProductTable.GetProductID(chargeProductID) == productID) {
					return chargeProductID;
				}
			}

			Debug.Log("ProductID Not Found");
			return 0;
		}
		#endregion
	}
}
