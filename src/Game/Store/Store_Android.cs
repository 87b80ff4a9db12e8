#if UNITY_ANDROID
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using static Network.NetworkCommand;
using Prime31;
using UnityEngine;
using Debug = Evlalin.Debug;

namespace Game.Store {
    /**
	 * @brief	課金プラグインのWrapper(Android版)
	 */
    public class Android : Base {

        // ユーザーキャンセル時のレスポンスコード
        private const int UserCanceledResponse = -1005;

        private static readonly string key = Utility.Plugin.GetPurchaseLicenseKey();
        private static readonly uint[] chargeProductIDs = {
                                        Table.ConvertID.ToValue("CHP00006"),
                                        Table.ConvertID.ToValue("CHP00007"),
                                        Table.ConvertID.ToValue("CHP00008"),
                                        Table.ConvertID.ToValue("CHP00009"),
                                        Table.ConvertID.ToValue("CHP00010"),
                                        Table.ConvertID.ToValue("CHP00012") };

        private string _purchaseData;
        private string _dataSignature;
        private List<GooglePurchase> _unConsumePurchase;

        public override void Initialize(InitializeCallback endCallback, bool bConnectWindowOff = false) {

            if(_initilalizeState != CoroutineState.None) {
                return;
            }

            // 初期化処理
            Initialize();
            // プラグインイベント登録
            AddEvent();
            // 購入リストの作成
            CreateProductIdentifiers(chargeProductIDs);
            // コールバックの登録
            _initCallback = endCallback;
            // 初期化ステータス設定
            _initilalizeState = CoroutineState.Run;
            _bConnectingWindowOffMode = bConnectWindowOff;
            StartCoroutine("InitializeAndQuery");
        }

        public override void Destroy() {

            if(_initilalizeState != CoroutineState.End) {
                return;
            }

            // プラグインイベント削除
            SubEvent();

            // プラグイン破棄
            GoogleIAB.unbindService();

            // 初期化ステータス設定
            _initilalizeState = CoroutineState.None;
        }

        public override void PurchaseItem(uint chargeProductID, PurchaseItemCallback endCallback,
                                          bool bDebugNoConsume = false) {
            
            if(_pauchaseState == CoroutineState.Run) {
                return;
            }

            // コールバックの登録
            _pauchaseItemCallback = endCallback;
            // 購入ステータス設定
            _pauchaseState = CoroutineState.Run;
            _bDebugNoConsume = bDebugNoConsume;

            StartCoroutine("Purchase", chargeProductID);
        }

        private IEnumerator InitializeAndQuery() {

            // コールバック待ち
            _bEndCallback = false;
            _unConsumePurchase = null;
            GoogleIAB.init(key);
            while(_bEndCallback == false) {
                yield return null;
            }

            // 失敗の場合
            if(IsInitializeError()) {
                yield break;
            }

            // プラグインのログ停止、購入アイテムの署名チェック有効
            GoogleIAB.enableLogging(false);
            GoogleIAB.setAutoVerifySignatures(true);

            // リクエキャラにて実行
            ShowConnectingWindow(true);
            // コールバック待ち
            _bEndCallback = false;
            GoogleIAB.queryInventory(_productIdentifiers);
            while(_bEndCallback == false) {
                yield return null;
            }

            // 失敗の場合
            if(IsInitializeError()) {
                yield break;
            }

            ShowConnectingWindow(false);

            // 未消化アイテム分だけ繰り返し
            if(_unConsumePurchase.Count != 0) {
                for(int index = 0; index < _unConsumePurchase.Count; index++) {

                    Debug.Log( string.Format( "_unConsumePurchase[{0}]-Consume--------------------------", _unConsumePurchase[index].productId ) );

                    // 未消化品の取得
                    uint chargeProductID = ProductIDStringsToUint(_unConsumePurchase[index].productId, MinoType.DeviceType.Android);

                    var coinCreate = new RequestCoinCreate();
                    coinCreate.chargeProductID = chargeProductID;
                    // コールバック待ち
                    _bEndCallback = false;
                    GameNetworkRequestSet.CreateGemPurchase((createData) => {
                        CreateGemPurchaseCallback(createData);
                    }, coinCreate, _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.CONNECTING_WINDOWOFF : GameNetworkManager.ConnectingWindowType.CONNECTING);
                    while(_bEndCallback == false) {
                        yield return null;
                    }

                    // 購入の成否
                    if(IsPurchaseError()) {
                        yield break;
                    }

                    // コイン購入の確定結果が0301エラーの場合
                    if(IsE0301Error()) {
                        _isE0301Error = false;
                    } else {
                        // 購入完了
                        ShowConnectingWindow(true);

                        // コールバック待ち
                        _bEndCallback = false;
                        GoogleIAB.consumeProduct(_unConsumePurchase[index].productId);
                        while(_bEndCallback == false) {
                            yield return null;
                        }

                        // 成否
                        if(IsInitializeError()) {
                            yield break;
                        }

                        ShowConnectingWindow(false);

                        // Gemの取得
                        var coinUpdate = new RequestCoinUpdateAndroid();
                        coinUpdate.bridgeTransId = _bridgeTransId.value;
                        coinUpdate.purchaseData = Convert.ToBase64String(Encoding.UTF8.GetBytes(_unConsumePurchase[index].originalJson));
                        coinUpdate.dataSignature = _unConsumePurchase[index].signature;
                        // リクエキャラにて実行
                        _bEndCallback = false;
                        // ネットワークアクセス
                        GameNetworkRequestSet.UpdateGemPurchaseAndroid((isSuccess) =>
                        {
                            UpdateGemPurchaseCallback(isSuccess);
                        }, coinUpdate, _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.CONNECTING_WINDOWOFF : GameNetworkManager.ConnectingWindowType.CONNECTING);

                        // コールバック待ち
                        while (_bEndCallback == false) {
                            yield return null;
                        }
                        // 購入の成否
                        if (IsPurchaseError()) {
                            yield break;
                        }

						if(PlayData.MenuData.IsInitialize() == true)
						{
							int paidGem = Table.ChargeProductTable.GetGemNum(chargeProductID);
							int freeGem = Table.ChargeProductTable.GetFreeGemNum(chargeProductID);
							PlayData.MenuData.userPropertyInfo.AddGem(freeGem, paidGem);
						}
                    }
                }
            }

            // コールバック実行
            if(_initCallback != null) {
                _initCallback(_errorCode == ErrorCode.None);
            }

            // 初期化ステータス設定
            _initilalizeState = CoroutineState.End;
        }

        private IEnumerator Purchase(uint chargeProductID) {

            
            string productID = Table.ChargeProductTable.GetProductID(chargeProductID);
            _purchaseData = null;
            _dataSignature = null;

            // コールバック待ち
            _bEndCallback = false;
            StartCoroutine("AppErrorCheck", chargeProductID);
            while(_bEndCallback == false) {
                yield return null;
            }

            // 購入の成否
            if(IsPurchaseError()) {
                yield break;
            }

            var coinCreate = new RequestCoinCreate();
            coinCreate.chargeProductID = chargeProductID;
            // リクエキャラにて実行
            _bEndCallback = false;
            GameNetworkRequestSet.CreateGemPurchase((createData) => {
                CreateGemPurchaseCallback(createData);
            },coinCreate, _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.CONNECTING_WINDOWOFF : GameNetworkManager.ConnectingWindowType.CONNECTING);
            while(_bEndCallback == false) {
                yield return null;
            }

            // 購入の成否
            if(IsPurchaseError()) {
                yield break;
            }

            // ストアにて実行
            ShowConnectingWindow(true);

            // コールバック待ち
            _bEndCallback = false;
            GoogleIAB.purchaseProduct(productID);
            while(_bEndCallback == false) {
                yield return null;
            }
            

            // 購入の成否
            if(IsPurchaseError()) {
                yield break;
            }

            ShowConnectingWindow(false);

            // パーティトラックへ課金情報を送信
            PartyTrackSendPayment(chargeProductID);

            ShowConnectingWindow(true);

            // コールバック待ち
            _bEndCallback = false;
            GoogleIAB.consumeProduct(productID);
            while(_bEndCallback == false) {
                yield return null;
            }

            // 購入の成否
            if(IsPurchaseError()) {
                yield break;
            }

            ShowConnectingWindow(false);

            // Gemの取得
            var coinUpdate = new RequestCoinUpdateAndroid();
            coinUpdate.bridgeTransId = _bridgeTransId.value;
            coinUpdate.purchaseData = _purchaseData;
            coinUpdate.dataSignature = _dataSignature;
            // リクエキャラにて実行
            _bEndCallback = false;
            // ネットワークアクセス
            GameNetworkRequestSet.UpdateGemPurchaseAndroid((isSuccess) =>
            {
                UpdateGemPurchaseCallback(isSuccess);
            }, coinUpdate, _bConnectingWindowOffMode ? GameNetworkManager.ConnectingWindowType.CONNECTING_WINDOWOFF : GameNetworkManager.ConnectingWindowType.CONNECTING);

            // コールバック待ち
            while(_bEndCallback == false) {
                yield return null;
            }

            // 購入の成否
            if(IsPurchaseError()) {
                yield break;
            }


            // コールバック実行
            if (_pauchaseItemCallback != null) {
                _pauchaseItemCallback(_errorCode == ErrorCode.None, _hasCoins, _hasPaidCoins, _hasFreeCoins);
            }
            // 購入ステータス設定
            _pauchaseState = Game.Store.Base.CoroutineState.End;


        }

        private void UpdateGemPurchaseCallback(bool bSuccess) {
            Debug.Log( string.Format ( "UpdateGemPurchaseCallback = {0}", bSuccess ) );
            _errorCode = bSuccess ? ErrorCode.None : ErrorCode.NetworkError;
            _bEndCallback = true;
        }

        // プラグイン登録
        private void AddEvent() {
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }

        // プラグインの削除
        private void SubEvent() {
            GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        }

        // プラグインイベント処理
        //-------------------------
        // 課金初期化が成功した。
        void billingSupportedEvent() {
            Debug.Log("--------------------------------------");
            Debug.Log("billingSupportedEvent");

            _errorCode = ErrorCode.None;
            // コールバック終了
            _bEndCallback = true;
        }

        // 課金初期化が失敗した。
        void billingNotSupportedEvent(string error) {
            Debug.Log("--------------------------------------");
            Debug.Log("billingNotSupportedEvent: " + error);

            _errorCode = ErrorCode.BillingNotSupported;
            // コールバック終了
            _bEndCallback = true;
        }

        // 履歴と商品リストの取得が終了した(商品アイテムをPlayストアから取得)。
        void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
            Debug.Log("--------------------------------------");
            Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));

            // 未消化消化アイテムは別に保管
            _unConsumePurchase = purchases;

            // 購入アイテム登録
            int count = 0;
            _items = new Item[skus.Count];
            for(int productIndex = 0; productIndex < _productIdentifiers.Length; productIndex++) {
                for(int skuIndex = 0; skuIndex < skus.Count; skuIndex++) {
                    if(Table.ChargeProductTable.GetProductID(chargeProductIDs[productIndex]) == skus[skuIndex].productId) {
                        // (グランマルシェの迷宮)の文字列を削除
                        _items[count] = new Item(chargeProductIDs[productIndex], skus[skuIndex].title.Replace(" (グランマルシェの迷宮)", string.Empty), skus[skuIndex].description);
                        count++;
                    }
                }
            }

            _errorCode = ErrorCode.None;
            // コールバック終了
            _bEndCallback = true;
        }

        // 履歴と商品リストの取得が終了した(ERROR)。
        void queryInventoryFailedEvent(string error) {
            Debug.Log("--------------------------------------");
            Debug.Log("queryInventoryFailedEvent: " + error);
            _errorCode = ErrorCode.ItemListFailed;
            // コールバック終了
            _bEndCallback = true;
        }

        // 購入検証待ち(未使用)
        void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
            Debug.Log("--------------------------------------");
            Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        }

        // 商品の購入が成功した。
        void purchaseSucceededEvent(GooglePurchase purchase) {
            Debug.Log("--------------------------------------");
            Debug.Log("purchaseSucceededEvent: " + purchase);

            _errorCode = ErrorCode.None;
            // コールバック終了
            _bEndCallback = true;
        }

        // 商品の購入が失敗した。
        void purchaseFailedEvent(string error, int response) {
            Debug.Log("--------------------------------------");
            Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);

            switch(response) {
                case UserCanceledResponse:
                    _errorCode = ErrorCode.UserCancel;
                    Debug.Log( "ErrorCode:UserCansel " );
                    break;

                default:
                    _errorCode = ErrorCode.PurchaseFailed;
                    break;
            }

            // コールバック終了
            _bEndCallback = true;
        }

        // 消費アイテムの消費が成功した。
        void consumePurchaseSucceededEvent(GooglePurchase purchase) {
            Debug.Log("--------------------------------------");
            Debug.Log("consumePurchaseSucceededEvent: " + purchase);

            _purchaseData = Convert.ToBase64String(Encoding.UTF8.GetBytes(purchase.originalJson));
            _dataSignature = purchase.signature;

            _errorCode = ErrorCode.None;
            // コールバック終了
            _bEndCallback = true;
        }

        // 消費アイテムの消費が失敗した。
        void consumePurchaseFailedEvent(string error) {
            Debug.Log("--------------------------------------");
            Debug.Log("consumePurchaseFailedEvent: " + error);

            _errorCode = ErrorCode.ConsumeFailed;
            // コールバック終了
            _bEndCallback = true;
        }
    }
}
#else
namespace Game.Store {
    public class Android : Base {}
}
#endif
