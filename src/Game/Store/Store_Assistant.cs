using static Network.NetworkCommand;
using UnityEngine;

namespace Game.Store {
    /**
	 * @brief Store処理ヘルパークラス
	 */
    public class Assistant : MonoBehaviour {

        private Base _base;

        // Awake関数
        void Awake() {
#if UNITY_ANDROID
            _base = gameObject.AddComponent<Android>();
#endif
        }

        // ストアのインスタンス取得
        public Base GetInstance() {
            return _base;
        }
    }
    /**
	 * @brief   アイテムリスト取得の構造体
	 */
    public class Item {
        public uint _chargeProductID;   // チャージプロダクトID(Gemごとに用意している固有のID)
        public string _itemName;        // アイテム名
        public string _description;     // 説明

        public Item() {
            _chargeProductID = Defines.InvalidID;
            _itemName = null;
            _description = null;
        }
        public Item(uint charageProductID, string itemName, string description) {
            _chargeProductID = charageProductID;
            _itemName = itemName;
            _description = description;
        }
    }

} // Game
