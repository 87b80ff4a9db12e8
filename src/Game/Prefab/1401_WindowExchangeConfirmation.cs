/*
 * Shows a confirmation dialog for trading gems for a shop item. SetInfo fills the labels with the
 * current gem count and the count after paying, the item's name, its current quantity and the
 * quantity after receiving it, and a formatted confirmation sentence. Every count is read from
 * PlayData.MenuData.userPropertyInfo. Each button callback closes the window through the manager
 * and passes a ReturnButtonIndex value as the result code. The Android back key is treated as the
 * No/Close button.
 */
using Evlalin;
using Game.Utility;
using MinoType;
using UnityEngine;

namespace Game.Prefab
{
        /// <summary>
        /// 交換確認画面
        /// </summary>
        public class WindowExchangeConfirmation : Window
        {

		/// <summary>
		/// Each value is cast to int and passed to CloseWindow as the result code: Exchange is 0
		/// and NoOrClose is 1.
		/// </summary>
		public enum ReturnButtonIndex
		{
			/// <summary>
			/// 交換
			/// </summary>
			Exchange,
			/// <summary>
			/// いいえ
			/// </summary>
			NoOrClose,

            Max
		}

		 [Header("●Label Property")]
            /// <summary>
            /// 確認Text
            /// </summary>
            [SerializeField, Tooltip("")]
            private UILabel _labelConfirmText = null;
            /// <summary>
            /// 交換前Gem数Text
            /// </summary>
            [SerializeField, Tooltip("")]
            private UILabel _labelBeforeGem = null;
            /// <summary>
            /// 交換後Gem数Text
            /// </summary>
            [SerializeField, Tooltip("")]
            private UILabel _labelAfterGem = null;
            /// <summary>
            /// 商品名Text
            /// </summary>
            [SerializeField, Tooltip("")]
            private UILabel _labelGoodsName = null;
            /// <summary>
            /// 交換前数Text
            /// </summary>
            [SerializeField, Tooltip("")]
            private UILabel _labelBeforeQuantity = null;
            /// <summary>
            /// 交換後数Text
            /// </summary>
            [SerializeField, Tooltip("")]
            private UILabel _labelAfterQuantity = null;

        public void PusuButtonExchangeCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.Exchange);
		}

		public void PusuButtonNoOrCloseCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.NoOrClose);
		}

        protected override void OnAndroidBackKey()
        {
            PusuButtonNoOrCloseCallback();
        }

        public void SetInfo(WindowBuyGoods.ReceiveGoodsInfo info, WindowShopManager.ProgramTextManager manager)
        {
            int beforeGemNum = PlayData.MenuData.userPropertyInfo.GetGem();
			_labelBeforeGem.text = beforeGemNum.ToString ();
			// The price is subtracted with no lower bound, so 100 gems and a price of 30 shows 70,
			// and a price above the balance shows a negative number.
			_labelAfterGem.text = (beforeGemNum - info._saleGemNum.value).ToString ();

			// This stays 0, and the name label keeps its old text, when the type hits default or
			// an Ingredient ID is below both base IDs.
			int beforeGoodsQuantity = 0;
			switch (info._type) {
            case WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Recovery:
                _labelGoodsName.text = "復活の秘薬";
                beforeGoodsQuantity = PlayData.MenuData.userPropertyInfo.GetResurrection();
                break;
            case WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Ingredient:
                // IDs at or above BaseGoodsIDIngredientSp take this branch even if they also meet
                // the BaseGoodsIDIngredient test below.
                if (info._shopGoodsID.value >= WindowBuyGoods.BaseGoodsIDIngredientSp) {
                    _labelGoodsName.text = "超食材の秘薬";
                    beforeGoodsQuantity = PlayData.MenuData.userPropertyInfo.GetSpecialIngredientNostrum();
                }
                else if (info._shopGoodsID.value >= WindowBuyGoods.BaseGoodsIDIngredient) {
                    _labelGoodsName.text = "食材の秘薬";
                    beforeGoodsQuantity = PlayData.MenuData.userPropertyInfo.GetIngredientNostrum();
                }
                break;
            case WindowBuyGoods.ReceiveGoodsInfo.TmpGoodsType.Spice:
                _labelGoodsName.text = "旨みのスパイス";
                beforeGoodsQuantity = PlayData.MenuData.userPropertyInfo.GetSpices();
                break;
            default:
                break;
            }
            
			_labelBeforeQuantity.text = beforeGoodsQuantity.ToString();
			// The purchased quantity is added to the owned count, so owning 3 and receiving 5
			// shows 8.
			_labelAfterQuantity.text = (beforeGoodsQuantity + info._quantity.value).ToString();

			// The sentence takes the price, the name label (so this must run after the switch) and
			// the quantity as a string, in that order.
			_labelConfirmText.text = string.Format(manager.GetProgramText(WindowShopManager.ProgramTextManager.Type.ExchangeConfirmation, 0)
				, info._saleGemNum.value, _labelGoodsName.text, info._quantity.value.ToString());
		}

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }


        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();
        }

    }
}
