using UnityEngine;

namespace Game.Prefab {
	/// <summary>
	/// プレミアムポイント
	/// </summary>
	public class WindowPremiumPoint : Evlalin.Window {
		/// <summary>
		/// Values are passed to CloseWindow as the result code, so the caller relies on these
		/// numbers staying fixed.
		/// </summary>
		public enum ButtonKind {
            /// <summary> アイテムと交換する </summary>
            ExchangePoint = 0,
            /// <summary> プレミアムポイント引き換え一覧 </summary>
            PremiumPointList = 1,
            /// <summary> 閉じる </summary>
            Close = 2,
		}

        /// <summary> プレミアムポイントラベル </summary>
        public UILabel _labelPoint = null;
        // ===========================================================================
		// Unity differences
		// ===========================================================================
		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void Start() {
			base.Start();
			//-- selialize ------------------
			// -- User Get Data --
            _labelPoint.text = PlayData.MenuData.userPropertyInfo.GetPremiumPoint().ToString();
			
			// フラグを元に戻しておく
			PlayData.MenuData.MainInfo menuInfo = PlayData.MenuData.GetMainInfo();
			// Clears the jump-to-premium-point flag so returning to the main menu does not open
			// this window again; the copy must be written back with SetMainInfo for the change to
			// stick.
			menuInfo.jumpMainToPremiumPointScene = false;
			PlayData.MenuData.SetMainInfo(menuInfo);
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		protected override void Update () {
			base.Update();
		}

        // ===========================================================================
		// Reaction differences
		// ===========================================================================
        /// <summary>
        /// リアクション：アイテムと交換する
        /// </summary>
        public void OnClickButtonExchangePoint() {
            // Closing with the button kind as the result lets the manager decide which screen to
            // open next.
            _manager.CloseWindow((int)ButtonKind.ExchangePoint);
		}
        /// <summary>
        /// リアクション：プレミアムポイント引き換え一覧
        /// </summary>
        public void OnClickButtonPremiumPointList() {
            _manager.CloseWindow((int)ButtonKind.PremiumPointList);
		}

        /// <summary>
        /// リアクション：閉じる
        /// </summary>
        public void OnClickButtonClose() {
            _manager.CloseWindow((int)ButtonKind.Close);
		}

        /// <summary>
        /// Android用「戻る」キー押下時の処理
        /// </summary>
        protected override void OnAndroidBackKey()
        {
            // 閉じるボタンと同様の処理
            OnClickButtonClose();
        }
	}
}
