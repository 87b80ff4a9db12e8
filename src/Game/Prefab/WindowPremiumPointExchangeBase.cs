/*
 * Shared base for the premium point exchange confirmation and completion windows. SetParameter
 * stores a root object and a list item info, resolves the reward into a target ID and count, then
 * shows either a food panel or a generic item panel. For food it also adds a character auto-skill
 * icon when one exists, plus the experience gain and a nutrient sprite. Balloon show and close
 * requests go to the root by SendMessage. Subclasses read _root, _info and _targetID, so
 * SetParameter must be called before their own setup methods.
 */
using UnityEngine;

namespace Game.Prefab {
	/// <summary>
	/// プレミアムポイント引き換え:交換確認(継承用基底クラス）
	/// </summary>
    public class WindowPremiumPointExchangeBase : Evlalin.Window {
        /// <summary> アイテムアイコンオブジェクト </summary>
        public GameObject _gameObjectItem = null;
        /// <summary> 料理アイコンオブジェクト </summary>
        public GameObject _gameObjectFood = null;

        /// <summary> アイテムアイコン </summary>
        public Game.Utility.ViewPresent _viewPresentItem = null;
        /// <summary> 料理アイコン </summary>
        public Game.Utility.ViewPresent _viewPresentFood = null;

        /// <summary> キャラ専用スキル：親 </summary>
        public GameObject _iconRootCharaAutoSkill = null;
        /// <summary> キャラ専用スキル：プレハブ </summary>
        public GameObject _prefabIconCharaAutoSkill = null;

        /// <summary> 料理：獲得経験値 </summary>
        public UILabel _labelFoodExp = null;
        /// <summary> 料理：獲得経験値属性アイコン </summary>
        public UISprite _spriteFoodExpType = null;

        /// <summary> 外部参照用ルートオブジェクト </summary>
        protected GameObject _root = null;

		/// <summary> 情報 </summary>
        protected PremiumPointExchangeScene.ListItem.Info _info = null;

		/// <summary> 報酬のID </summary>
		protected uint _targetID = 0;

        /// <summary> 栄養素アイコンのスプライト名 </summary>
        private string[] _nameSpriteNutrientIcon = new string[] { "Nutrient_Meat", "Nutrient_Fish", "Nutrient_Vegeta", "Nutrient_Balance" };

		// ===========================================================================
		// Initialize differences
		// ===========================================================================
		/// <summary>
		/// パラメータのセット
		/// </summary>
        /// <param name="root">外部参照用ルートオブジェクト（現在は閉じるボタンのコールバック用）</param>
		/// <param name="info">確認のため情報</param>
        public void SetParameter(GameObject root, PremiumPointExchangeScene.ListItem.Info info) {
			// 参照用ルートオブジェクト
            _root = root;
            _info = info;

			// The reward ID is only a key: the actual thing granted and its quantity both come
			// from the reward table.
			_targetID = Table.RewardTable.GetTargetID(info._rewardID);
			int targetNum = Table.RewardTable.GetNum(info._rewardID);

			// Only food IDs get the food panel; every other ID type, such as characters or
			// equipment, uses the generic item panel.
			if (Table.ConvertID.IsIDType(_targetID, MinoType.IDType.FoodID)) {
				// 料理
				_gameObjectItem.SetActive(false);
				_gameObjectFood.SetActive(true);

                // The last two arguments are passed as null for food rewards here.
                _viewPresentFood.SetPresentParamater(_targetID, targetNum, null, null);

				// 専用スキルのアイコンの生成
				uint charaAutoSkillID = Table.FoodTable.GetCharaAutoSkill(_targetID);
				// The icon is built only when the ID is both valid and of the auto-skill type;
				// otherwise the skill icon root is left as it is.
				if (Table.ConvertID.IsValid(charaAutoSkillID) && Table.ConvertID.IsIDType(charaAutoSkillID, MinoType.IDType.CharaAutoSkillID)) {
					// A fresh icon is instantiated on each call and added under the skill icon
					// root.
					GameObject charaAutoSkill = GameObject.Instantiate(_prefabIconCharaAutoSkill) as GameObject;
					IconCharaAutoSkill iconCharaAutoSkill = charaAutoSkill.GetComponent<IconCharaAutoSkill>();
					int[] options = IconCharaAutoSkill.Options.Generate(0, null);
					iconCharaAutoSkill.SetParamater(charaAutoSkillID, options);
					// The icon sends its ShowBalloon and CloseBalloon messages to _root, so root
					// must be set (it is, at the top of this method) before this line.
					iconCharaAutoSkill.SetMessageParameter(_root.gameObject, "ShowBalloon", "CloseBalloon");
					iconCharaAutoSkill.SetOffsetToBalloon(46f);
					// SetParent keeps the world transform by default, so the local position and
					// scale are reset next to place the icon at the root's origin at unit size.
					iconCharaAutoSkill.transform.SetParent(_iconRootCharaAutoSkill.transform);
					iconCharaAutoSkill.transform.localPosition = Vector3.zero;
					iconCharaAutoSkill.transform.localScale = Vector3.one;
					// Children of the new icon would otherwise keep the prefab's layer; this gives
					// them all the root's layer.
					Evlalin.Utility.SetLayerChildrenAll(_iconRootCharaAutoSkill.gameObject, _iconRootCharaAutoSkill.layer);
				}

				// 料理：獲得経験値
				int getExpNum = Table.FoodTable.GetExp(_targetID) + Table.RewardTable.GetParameter(info._rewardID, 0);
				// Shown experience is the food's base experience plus reward parameter 0; for
				// example a food worth 100 with a parameter of 20 displays 120.
				_labelFoodExp.text = getExpNum.ToString();

				// 料理：栄養素
				_spriteFoodExpType.spriteName = _nameSpriteNutrientIcon[(int)Table.FoodTable.GetGoodNutrientType(_targetID)];
			} else {
				// 料理以外
				_gameObjectItem.SetActive(true);
				_gameObjectFood.SetActive(false);

                // The same count taken from the reward table is passed on to the item icon.
                _viewPresentItem.SetPresentParamater(_targetID, targetNum, null, null);
			}
		}

        /// <summary>
        /// 吹き出し表示
        /// </summary>
        /// <param name="param"></param>
        public void OpenBalloon(IconBase.ParameterForBalloon param) {
            // ルート経由で呼び出し（直接呼ぶと、カメラが見つからない旨）
            _root.SendMessage("ShowBalloon", param);
        }

        /// <summary>
        /// 吹き出し消去
        /// </summary>
        public void CloseBalloon() {
            // ルート経由で呼び出し（直接呼ぶと、カメラが見つからない旨）
            _root.SendMessage("CloseBalloon");
        }
    }
}
