/*
 * Confirmation window for spending premium points. SetupObjects formats the message with the cost
 * and shows points before and after paying. Yes sends one exchange request: a null response sets
 * an error flag and closes with ErrorOldData, otherwise the amount in the response is subtracted
 * from the locally held points; the end-of-network callback then closes with Yes or ErrorOldData
 * from that flag. No and the Android back key close with No. A shared flag lets only the first Yes
 * or No press take effect.
 */
using UnityEngine;

namespace Game.Prefab {
	/// <summary>
	/// プレミアムポイント引き換え:交換確認
	/// </summary>
    public class WindowPremiumPointExchangeConfirmation : WindowPremiumPointExchangeBase {
		/// <summary>
        /// 処理ボタン種類
        /// </summary>
        public enum ReactionType
        {
            /// <summary>
            /// These values are passed to the window manager as close result codes.
            /// </summary>
            Yes = 0,
            No = 1,
            ErrorOldData = 2,
        }

        /// <summary>メッセージ文</summary>
        public UILabel _labelMainText = null;
        /// <summary> 所持プレミアムポイント </summary>
        public UILabel _labelPointBefore = null;
        /// <summary> 支払い後所持プレミアムポイント </summary>
        public UILabel _labelPointAfter = null;

        /// <summary> プログラムテキストデータ </summary>
        public Evlalin.ProgramText _programText = null;
        
        /// <summary> エラーフラグ </summary>
        private bool _isError = false;
        /// <summary> リアクションフラグ </summary>
        private bool _isButtonSelected = false;

        // ===========================================================================
        // Setup differences
        // ===========================================================================
		/// <summary>
        /// 各データをセット
        /// </summary>
		public void SetupObjects() {
			// メッセージ文
            _labelMainText.text = string.Format(_programText.GetText(0u, false), _info._exchangePoint);

			// 所持Get:プレミアムポイント
            int premiumPoint = PlayData.MenuData.userPropertyInfo.GetPremiumPoint();
            // The after-payment figure is only a preview, not checked here; for example 500 held
            // and a cost of 120 shows 380, and a cost above the balance shows a negative number.
            int premiumPointAfter = premiumPoint - (int)_info._exchangePoint;

			// 画面描画：プレミアムポイント
            _labelPointBefore.text = premiumPoint.ToString();
            _labelPointAfter.text = premiumPointAfter.ToString();
		}
        
		// ===========================================================================
		// Reaction differences
		// ===========================================================================
		/// <summary>
        /// リアクション：はい
        /// </summary>
		public void ButtonReactionYes() {
            // This flag is shared with the No button, so after either press all later presses of
            // both buttons are ignored.
            if (_isButtonSelected) return;
            _isButtonSelected = true;

            // リクエスト方法
            Network.NetworkCommand.RequestUserPremiumPointExchange requestPremiumPointExchange = new Network.NetworkCommand.RequestUserPremiumPointExchange();
            // The request carries only the prize ID; the cost is not sent.
            requestPremiumPointExchange.premiumPointPrizeID = _info._premiumPointPrizeID;

            // プレミアムポイント引き換え通信開始
            GameNetworkRequestSet.ExchangePremiumPointPrize(ResponseExchangePremiumPointPrizeCallback, requestPremiumPointExchange,
                GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback);
		}
        /// <summary>
        /// プレミアムポイント引き換え通信のコールバック
        /// </summary>
        /// <param name="premiumPointPrize">プレミアムポイント引き換えレスポンス</param>
        public void ResponseExchangePremiumPointPrizeCallback(GameNetworkCommand.ResponseUserPremiumPointExchange premiumPointPrize) {
            // エラーチェック
            if (premiumPointPrize == null) {
                // The flag makes EndGameNetworkCallback close with ErrorOldData too. On success,
                // the amount subtracted locally is the value in the response, not
                // _info._exchangePoint.
                _isError = true;
                _manager.CloseWindow((int)ReactionType.ErrorOldData);
            } else {
                // プレミアムポイントを引いた後の数置き換え
                PlayData.MenuData.userPropertyInfo.SetPremiumPoint(PlayData.MenuData.userPropertyInfo.GetPremiumPoint() - premiumPointPrize._premiumPoint.value);
            }
        }
        /// <summary>
        /// ネットワーク通信終了時に呼ばれるコールバック
        /// </summary>
        public void EndGameNetworkCallback() {
            // Which result is reported depends only on whether the response callback saw a null
            // response.
            if (_isError) {
                _manager.CloseWindow((int)ReactionType.ErrorOldData);
            } else {
				_manager.CloseWindow((int)ReactionType.Yes);
            }
        }
        
        /// <summary>
        /// リアクション：いいえ
        /// </summary>
		public void ButtonReactionNo() {
            if (_isButtonSelected) return;
            _isButtonSelected = true;

			// The network request is never made on this path.
			_manager.CloseWindow((int)ReactionType.No);
		}

        /// <summary>
        /// Android用「戻る」キー押下時の処理
        /// </summary>
        protected override void OnAndroidBackKey()
        {
            // いいえボタンと同様の処理
            ButtonReactionNo();
        }
    }
}
