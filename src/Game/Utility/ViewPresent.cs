/*
 * Shows one reward entry: a name label, a count label and an icon chosen by the kind of ID it is
 * given. SetPresentParamater stores the ID and scroll view, hides every icon parent, then
 * dispatches on Table.ConvertID.GetIDType to one of six builders. Five of them instantiate a
 * prefab under their parent, configure it and record it in _iconGameObject; the food builder
 * reuses the SpriteFood already in the scene. Balloon settings from SetMessageParameter are read
 * only when an icon is built, so that call must come before SetPresentParamater to take effect.
 * Every inspector reference is null-checked: a missing parent or prefab skips the icon, a missing
 * label skips its text.
 */
using Evlalin;
using Game.Prefab;
using Table;
using UnityEngine;
using MinoType;

namespace Game.Utility
{
    //賞品一括管理
    public class ViewPresent : MonoBehaviour
    {
        public UILabel _labelName;                  //賞品名テキスト
        public UILabel _labelNum;                   //賞品数テキスト

        /// <summary>
        /// Shown for every reward type except characters; see the IsIDType check in
        /// SetPresentParamater.
        /// </summary>
        public GameObject _gameObjectBaseCommon;    //アイテム共通UIの表示非表示切替用バックボード
        //賞品ベース
        public GameObject _gameObjectIconParentCharacter;          //キャラアイコン親オブジェクト
        public GameObject _gameObjectIconParentIngredient;     //素材アイコン親オブジェクト
        public GameObject _gameObjectIconParentCookingWare;     //調理器具アイコン親オブジェクト
        public GameObject _gameObjectIconParentEquipment;    //装備アイコン親オブジェクト
        public GameObject _gameObjectIconParentGoods;      //アイテムアイコン親オブジェクト
        /// <summary>
        /// Used in place of an instantiated prefab when the reward is a food ID.
        /// </summary>
        public SpriteFood _spriteFood;

        //アイコンプレハブ
        public GameObject _prefabIconChara;      //キャラアイコンプレハブ
        /// <summary>
        /// Optional. When set, a rarity star row is added above character icons only.
        /// </summary>
        public GameObject _prefabRarityStar;         //レアリティ
        public GameObject _prefabIconIngredient;  //素材アイコンプレハブ
        public GameObject _prefabIconCookingWare;  //調理器具アイコンプレハブ
        public GameObject _prefabIconEquipment; //装備アイコンプレハブ
        public GameObject _prefabIconGoods;   //アイテムアイコンプレハブ

        //賞品ID保存用
        uint _presentID;

        /// <summary>
        /// Icon built by the most recent SetPresentParamater call. It is not cleared there, so an
        /// ID of an unhandled type leaves the previous icon referenced.
        /// </summary>
        GameObject _iconGameObject;

        public GameObject iconGameObject
        {
            get
            {
                return this._iconGameObject;
            }
        }


        // ドラッグスクロールビュー用のScrollView
        UIScrollView _scrollViewDragTarget = null;

        //個別メッセージ用パラメータ
        //↓表示オフセット値
        float _offsetY = 0;
        //↓指示するオブジェクト
        GameObject _gameObjectMessageTarget = null;
        //↓メッセージ表示通知
        string _openMethodName = null;
        //↓メッセージ非表示通知
        string _closeMethodName = null;

        /// <summary>
        /// Stores the balloon target, open and close method names and the Y offset. Every builder
        /// passes them to the icon it creates, so they only reach icons built after this call.
        /// </summary>
        public void SetMessageParameter(float offsetY, GameObject gameObjectMessageTarget, string openMethodName, string closeMethodName)
        {
            this._offsetY = offsetY;
            this._gameObjectMessageTarget = gameObjectMessageTarget;
            this._openMethodName = openMethodName;
            this._closeMethodName = closeMethodName;
        }

		/// <summary>
		/// 賞品のパラメータを設定する
		/// </summary>
		public void SetPresentParamater(uint ID, int num, UIScrollView scrollViewDragTarget = null, int[] iconOptions = null)
        {
            //賞品IDをセット
            _presentID = ID;

            //ScrollView保存
            _scrollViewDragTarget = scrollViewDragTarget;

            //PNG読み込みが必要な賞品をセットして、デフォルトの親は非表示にしておく
            if (_gameObjectIconParentCharacter != null)
            {
                // All six icon holders are hidden first, so after a type change only the one the
                // matching builder re-enables stays visible.
                _gameObjectIconParentCharacter.SetActive(false);
            }
            if (_gameObjectIconParentIngredient != null)
            {
                _gameObjectIconParentIngredient.SetActive(false);
            }
            if (_gameObjectIconParentCookingWare != null)
            {
                _gameObjectIconParentCookingWare.SetActive(false);
            }
            if (_gameObjectIconParentEquipment != null)
            {
                _gameObjectIconParentEquipment.SetActive(false);
            }
            if (_gameObjectIconParentGoods != null)
            {
                _gameObjectIconParentGoods.SetActive(false);
            }
            if (_spriteFood != null)
            {
                _spriteFood.SetActive(false);
            }


            // Dispatch on the ID's type. A type with no case shows no icon, but the common base
            // and the count label below are still updated.
            switch (Table.ConvertID.GetIDType(_presentID))
            {
			case IDType.CharaID:
				SetCharacter(iconOptions);
                break;
			case IDType.IngredientID:
				SetIngredient(iconOptions);
                break;
			case IDType.CookwareID:
				SetCookware(iconOptions);
                break;
			case IDType.EquipmentID:
				SetEquipment(iconOptions);
                break;
            case IDType.GoodsID:
                SetGoods(iconOptions);
                break;
            case IDType.FoodID:
                SetFood(iconOptions);
                break;
            }

            if (_iconGameObject != null)
            {
                // Applied to whichever icon the chosen builder produced, including the food
                // sprite's game object.
                Evlalin.Utility.SetParentHasChangeChildrenAll(_iconGameObject);
            }

            //共通アイテムベースを表示
            if (_gameObjectBaseCommon != null)
            {
                // The base is active for any ID that is not a character ID, so a goods ID shows it
                // and a character ID hides it.
                _gameObjectBaseCommon.SetActive(!Table.ConvertID.IsIDType(_presentID, IDType.CharaID));
            }

			//数も
			if(_labelNum != null) {
				// The count is shown as a plain integer; 0 is written as "0" rather than hidden.
				_labelNum.text = num.ToString();
			}
        }

        //キャラクタセット
        void SetCharacter(int[] iconOptions)
        {
            uint charaID = _presentID;
            // Callers may pass null options; each builder substitutes its own default, here
            // non-selected character options.
            if (iconOptions == null)
            {
                iconOptions = IconChara.Options.Generate(false);
            }

            //キャラアイコン設定
            if (_gameObjectIconParentCharacter != null && this._prefabIconChara != null)
            {
                //設定して表示
                _gameObjectIconParentCharacter.SetActive(true);

                // 子を全て削除
                _gameObjectIconParentCharacter.transform.DestroyChildren();

                //キャラアイコン設定
                GameObject charaObject = Instantiate(this._prefabIconChara) as GameObject;
                // The prefab must carry an IconChara component, since the result is used without a
                // null check.
                IconChara iconChara = charaObject.GetComponent<IconChara>();
                // Clearing the parent's children just before means repeated calls replace the old
                // icon instead of stacking a new one beside it.
                iconChara.SetChara(charaID, iconOptions);
                //本体のレイヤーを合わせる
                iconChara.transform.SetParent(_gameObjectIconParentCharacter.transform, false);

                // Forwards the stored balloon settings. Without a prior SetMessageParameter call
                // these are null and 0.
                iconChara.SetMessageParameter(_gameObjectMessageTarget, _openMethodName, _closeMethodName);
                iconChara.SetOffsetToBalloon(_offsetY);

                // ドラッグスクロールビュー用ScrollView設定
                iconChara.SetDragScrollView(_scrollViewDragTarget);

                // The new icon and its children take the parent's layer.
                Evlalin.Utility.SetLayerChildrenAll(charaObject, _gameObjectIconParentCharacter.layer);

                if (this._prefabRarityStar != null)
                {
                    GameObject rarObject = Instantiate(this._prefabRarityStar) as GameObject;
                    CharaRarityStar rarityStar = rarObject.GetComponent<CharaRarityStar>();
                    rarityStar.SetRarity(Table.CharaTable.GetCharaRarity(charaID), CharaRarityStar.Pivot.Center);
                    // SetParent keeps the world position here, but the local position and scale
                    // set right after override it. The stars end up 72 units above the parent's
                    // origin at unit scale.
                    rarityStar.transform.SetParent(this._gameObjectIconParentCharacter.transform);
                    Vector3 localPos = new Vector3(0, 72);
                    rarityStar.transform.localPosition = localPos;
                    rarityStar.transform.localScale = Vector3.one;

                    Evlalin.Utility.SetLayerChildrenAll(rarObject, _gameObjectIconParentCharacter.layer);
                }

                // Recorded for the iconGameObject property and the SetParentHasChangeChildrenAll
                // call in SetPresentParamater.
                _iconGameObject = charaObject;
            }

            //ラベルへの名前設定を行う
            if(_labelName != null) {
				// The name label is filled even when the parent or prefab is missing and no icon
				// was built.
				_labelName.text = Table.CharaTable.GetName(charaID);
			}
        }

        //素材セット
        void SetIngredient(int[] iconOptions)
        {
            uint ID = _presentID;
            if (iconOptions == null)
            {
                // Ingredient rewards default to the options made for this view rather than a
                // general set.
                iconOptions = IconIngredient.Options.GenerateViewPresent();
            }

            //素材アイコン設定
            if (_gameObjectIconParentIngredient != null && this._prefabIconIngredient != null)
            {
                //設定して表示
                _gameObjectIconParentIngredient.SetActive(true);

                // 子を全て削除
                _gameObjectIconParentIngredient.transform.DestroyChildren();

                //素材アイコン設定
                GameObject ingredObject = Instantiate(this._prefabIconIngredient) as GameObject;
                IconIngredient iconIngredient = ingredObject.GetComponent<IconIngredient>();
                // The ID and options must be applied before reparenting and forwarding the balloon
                // settings, matching the order used for characters.
                iconIngredient.SetParamater(ID, iconOptions);
                //本体のレイヤーを合わせる
                iconIngredient.transform.SetParent(_gameObjectIconParentIngredient.transform, false);

                iconIngredient.SetMessageParameter(_gameObjectMessageTarget, _openMethodName, _closeMethodName);
                iconIngredient.SetOffsetToBalloon(_offsetY);

                // ドラッグスクロールビュー用ScrollView設定
                iconIngredient.SetDragScrollView(_scrollViewDragTarget);

                Evlalin.Utility.SetLayerChildrenAll(ingredObject, _gameObjectIconParentIngredient.layer);

                // Only set when an icon was actually built; otherwise the previous reference
                // remains.
                _iconGameObject = ingredObject;
            }

            //ラベルへの名前設定を行う
            if(_labelName != null) {
				// Looked up in the ingredient table by the same ID used for the icon.
				_labelName.text = Table.IngredientTable.GetName(ID);
			}
        }

        //調理器具アイコン
        void SetCookware(int[] iconOptions)
        {
            uint ID = _presentID;
            if (iconOptions == null)
            {
                // Cookware rewards default to the normal option set.
                iconOptions = IconCookingWare.Options.GenerateNormal();
            }

            //調理器具アイコン設定
            if (_gameObjectIconParentCookingWare != null && this._prefabIconCookingWare != null)
            {
                //設定して表示
                _gameObjectIconParentCookingWare.SetActive(true);

                // 子を全て削除
                _gameObjectIconParentCookingWare.transform.DestroyChildren();

                //調理器具アイコン設定
                GameObject cookingWareObj = Instantiate(this._prefabIconCookingWare) as GameObject;
                IconCookingWare iconCookingWare = cookingWareObj.GetComponent<IconCookingWare>();
                // Same sequence as the other builders: configure, reparent keeping local
                // transform, forward balloon settings, set drag scroll view, copy the layer.
                iconCookingWare.SetParamater(ID, iconOptions);
                //本体のレイヤーを合わせる
                iconCookingWare.transform.SetParent(_gameObjectIconParentCookingWare.transform, false);

                iconCookingWare.SetMessageParameter(_gameObjectMessageTarget, _openMethodName, _closeMethodName);
                iconCookingWare.SetOffsetToBalloon(_offsetY);

                // ドラッグスクロールビュー用ScrollView設定
                iconCookingWare.SetDragScrollView(_scrollViewDragTarget);

                Evlalin.Utility.SetLayerChildrenAll(cookingWareObj, _gameObjectIconParentCookingWare.layer);

                // Stored only inside the null-guarded block, so a missing cookware parent or
                // prefab keeps the earlier icon reference.
                _iconGameObject = cookingWareObj;
            }

            //ラベルへの名前設定を行う
            if (_labelName != null)
            {
                _labelName.text = Table.CookwareTable.GetName(ID);
            }
        }

        //装備アイコン
        void SetEquipment(int[] iconOptions)
        {
            uint ID = _presentID;
            if(iconOptions == null) {
                // The default is non-selected options with quality value 0.
                iconOptions = IconEquipment.Options.Generate(false, 0);
            }

            //装備アイコン設定
            if (_gameObjectIconParentEquipment != null && this._prefabIconEquipment != null)
            {
                //設定して表示
                _gameObjectIconParentEquipment.SetActive(true);

                // 子を全て削除
                _gameObjectIconParentEquipment.transform.DestroyChildren();

                //装備アイコン設定
                GameObject equipObject = Instantiate(this._prefabIconEquipment) as GameObject;
                IconEquipment iconEquip = equipObject.GetComponent<IconEquipment>();
                // The prefab must carry an IconEquipment component.
                iconEquip.SetParamater(ID, iconOptions);
                //本体のレイヤーを合わせる
                iconEquip.transform.SetParent(_gameObjectIconParentEquipment.transform, false);

                iconEquip.SetMessageParameter(_gameObjectMessageTarget, _openMethodName, _closeMethodName);
                iconEquip.SetOffsetToBalloon(_offsetY);

                // ドラッグスクロールビュー用ScrollView設定
                iconEquip.SetDragScrollView(_scrollViewDragTarget);

                Evlalin.Utility.SetLayerChildrenAll(equipObject, _gameObjectIconParentEquipment.layer);

                // Becomes the icon reported by iconGameObject.
                _iconGameObject = equipObject;
            }

            //ラベルへの名前設定を行う
            if(_labelName != null) {
				_labelName.text = Table.EquipmentTable.GetName(ID);
			}
        }

        //アイテムセット
        void SetGoods(int[] iconOptions)
        {
            uint ID = _presentID;
            if (iconOptions == null)
            {
                // Goods rewards default to options generated from 0.
                iconOptions = IconGoods.Options.Generate(0);
            }

            //アイテムアイコン設定
            if (_gameObjectIconParentGoods != null && this._prefabIconGoods != null)
            {
                //設定して表示
                _gameObjectIconParentGoods.SetActive(true);

                // 子を全て削除
                _gameObjectIconParentGoods.transform.DestroyChildren();

                //アイテムアイコン設定
                GameObject goodsObject = Instantiate(this._prefabIconGoods) as GameObject;
                IconGoods iconGoods = goodsObject.GetComponent<IconGoods>();
                // The prefab must carry an IconGoods component.
                iconGoods.SetParamater(ID, iconOptions);
                //本体のレイヤーを合わせる
                iconGoods.transform.SetParent(_gameObjectIconParentGoods.transform, false);

                iconGoods.SetMessageParameter(_gameObjectMessageTarget, _openMethodName, _closeMethodName);
                iconGoods.SetOffsetToBalloon(_offsetY);

                // ドラッグスクロールビュー用ScrollView設定
                iconGoods.SetDragScrollView(_scrollViewDragTarget);

                Evlalin.Utility.SetLayerChildrenAll(goodsObject, _gameObjectIconParentGoods.layer);

                // Stored for the layout call in SetPresentParamater.
                _iconGameObject = goodsObject;
            }

            //ラベルへの名前設定を行う
            if (_labelName != null)
            {
                _labelName.text = Table.GoodsTable.GetName(ID);
            }
        }

        //料理アイコン
        void SetFood(int[] iconOptions)
        {
            // Food rewards are drawn with the existing SpriteFood instead of an instantiated
            // prefab, so iconOptions plays no part here.
            uint foodID = _presentID;

            if (this._spriteFood != null)
            {
                _spriteFood.SetSprite(_presentID);
                // Re-enabled after SetPresentParamater disabled it at the start of the call.
                _spriteFood.SetActive(true);

                // The sprite's own game object serves as the icon, so the later layout call runs
                // on it.
                _iconGameObject = _spriteFood.gameObject;
            }

            //ラベルへの名前設定を行う
            if (_labelName != null)
            {
                // The name comes from the food table even if no SpriteFood is assigned.
                _labelName.text = Table.FoodTable.GetName(foodID);
            }
        }
    }
}
