/*
 * Shows one ingredient row and splits the quantity needed between normal and high-quality ("Kira")
 * stock. SetIngredientInfo has to run first, since every count method reads the _haveInfo and
 * _ingredient it stores. NeedNum is always needNum times CookingCountHelper.CookingNum.
 * AddCookingCount and ReduceCookingCount redo the split when that count changes. The plus and
 * minus buttons, by tap or by HoldPress repeat, move one unit between the two kinds; after each
 * move the nutrients are recalculated and a sound plays.
 */
using System;
using UnityEngine;

namespace RestaurantIngredientSelectScene {
    /// <summary>
    /// 食材単体の情報数値を操作する.
    /// 料理名一つ分くくりでアタッチする.
    /// </summary>
    public class IngredientElement : MonoBehaviour {
        #region
        /// <summary>Help制御ルートスクリプト</summary>
        [SerializeField]
        [Tooltip("ルートスクリプト")]
        private Root _rootScript;

        /// <summary>
        /// CalculateNutrient is called on this after every successful plus or minus move.
        /// </summary>
        [SerializeField]
        [Tooltip("")]
        AcpuisitionNutrientHelper _componentAcpuisitionNutrient;

        /// <summary>料理調理数カンター</summary>
        [SerializeField]
        [Tooltip("調理数カウント制御コンポーネント")]
        private CookingCountHelper _componentCookingCountHelper;

        /// <summary>食材コンテンツオブジェクト</summary>
        [SerializeField]
        [Tooltip("食材コンテンツオブジェクト")]
        GameObject _objectIngredientContent; 

        /// <summary>食材プラスボタン</summary>
        [SerializeField]
        [Header("●Object Property")]
        [Tooltip("")]
        HoldPress _holdPressPlusButton;

        /// <summary>食材マイナスボタン</summary>
        [SerializeField]
        [Tooltip("")]
        HoldPress _holdPressMinusButton;

        /// <summary>食材名ラベル</summary>
        [SerializeField]
        [Header("●Label Property")]
        [Tooltip("食材名ラベル")]
        private UILabel _labelIngredientName;

        /// <summary> 必要数ラベル</summary>
        [SerializeField]
        [Tooltip("必要数ラベル")]
        private UILabel _labelNeedIngredientNum;

        /// <summary>食材選択数ラベル(通常)</summary>
        [SerializeField]
        [Tooltip("設定している通常食材数ラベル")]
        private UILabel _labelSelectNormalNum;

        /// <summary>食材所持数ラベル(通常)</summary>
        [SerializeField]
        [Tooltip("所持している通常食材数ラベル")]
        private UILabel _labelHaveNormalNum;

        /// <summary>食材選択数ラベル(高品質)</summary>
        [SerializeField]
        [Tooltip("設定しているキラキラ食材ラベル")]
        private UILabel _labelSelectKiraNum;

        /// <summary>食材所持数ラベル(高品質)</summary>
        [SerializeField]
        [Tooltip("所持しているキラキラ食材ラベル")]
        private UILabel _labelHaveKiraNum;

        /// <summary>栄養素アイコンスプライト</summary>
        [SerializeField]
        [Header("●Sprite Property")]
        [Tooltip("栄養素アイコンスプライト")]
        private UISprite _spriteNutrientIcon;

        /// <summary>食材アイコンスプライト</summary>
        [SerializeField]
        [Tooltip("食材アイコンスプライト")]
        private Game.Utility.SpriteIngredient _spriteIngredientIcon;
        
        /// <summary>食材項目が無い場合の表示スプライト</summary>
        [SerializeField]
        [Tooltip("食材項目が無い場合の表示スプライト")]
        private UISprite _spriteNoneIngredient;

        ///<summary>テキスト用ラベル</summary>
        [SerializeField]
        [Header("●Layout Text Property")]
        [Tooltip("")]
        UILabel _labelNeedText;

        /// <summary>所持数情報</summary>
        [NonSerialized]
        private Root.HaveIngredient _haveInfo;

        /// <summary>食材情報</summary>
        [NonSerialized]
        private Root.DummyRecipe.DummyNeedIngredient _ingredient;

        /// <summary>押され時のプッシュSE再生有無</summary>
        [NonSerialized]
        public bool isPlaySEForPush = true;

        /// <summary>必要数</summary>
        public int NeedNum {get;set;}

        /// <summary>選択している食材数(通常)</summary>
        public int SelectNormalNum {get;set;}

        /// <summary>選択している食材数(高品質)</summary>
        public int SelectKiraNum {get;set;}
        #endregion

        #region -- Unityコールバック --------

        /// <summary>
        /// Both buttons are optional. When present, their HoldPress repeats go to the long-press
        /// callbacks, which stay silent when nothing can move.
        /// </summary>
        void Start() {
            //リピートボタン登録
            if(_holdPressPlusButton!=null){
                _holdPressPlusButton.SetActionHoldPress(
                        new HoldPress.Action(LongPressPlusCallback));
            }
            if(_holdPressMinusButton!=null){
                _holdPressMinusButton.SetActionHoldPress(
                        new HoldPress.Action(LongPressMinusCallback));
            }
        }

        void Update() {

        }

        #endregion
        #region ローカルメソッド
        private void SetNumForLabel(UILabel label,int num,string header=null,string footer=null){
            // Writes num as plain decimal text and nothing else.
            label.text = num.ToString();
        }
        #endregion
    
        #region パブリックメソッド
        /// <summary>
        /// 空いている食材項目を表示する
        /// </summary>
        public void SetEmpty(){
            // The none sprite is optional, so a row with no placeholder just goes blank.
            _objectIngredientContent.SetActive(false);
            if(_spriteNoneIngredient!=null){
                _spriteNoneIngredient.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 食材情報のセットしスプライト等も設定する
        /// </summary>
        public void SetIngredientInfo(
                Root.DummyRecipe.DummyNeedIngredient ingredient,
                Root.HaveIngredient haveInfo){
            _objectIngredientContent.SetActive(true);
            if(_spriteNoneIngredient!=null){
                _spriteNoneIngredient.gameObject.SetActive(false);
            }
            this._haveInfo = haveInfo;
            this._ingredient = ingredient;
            //食材情報設定
            _labelIngredientName.text = Table.IngredientTable.GetName(ingredient.ingredientID);
            _spriteIngredientIcon.SetSprite(ingredient.ingredientID);
            MinoType.GoodNutrientType nutType = 
                    Table.IngredientTable.GetGoodNutrientType(ingredient.ingredientID);
            // Only the four listed nutrient types set a sprite; any other value leaves the
            // previous spriteName in place.
            switch(nutType){
            case MinoType.GoodNutrientType.Vegeta:
                _spriteNutrientIcon.spriteName = "Nutrient_Vegeta";
                break;
            case MinoType.GoodNutrientType.Fish:
                _spriteNutrientIcon.spriteName = "Nutrient_Fish";
                break;
            case MinoType.GoodNutrientType.Meat:
                _spriteNutrientIcon.spriteName = "Nutrient_Meat";
                break;
            case MinoType.GoodNutrientType.Balance:
                _spriteNutrientIcon.spriteName = "Nutrient_Balance";
                break;
            }
            //数量情報設定
            string format = _rootScript._componentProgramText.GetText((uint)0,false);
            this._labelHaveNormalNum.text = string.Format(format,haveInfo.normalNum);
            this._labelHaveKiraNum.text = string.Format(format,haveInfo.highQualityNum);
            // The default split takes normal stock first and covers the rest with high-quality.
            // For example, needNum 2 and CookingNum 3 give NeedNum 6; with 4 normal held this
            // gives normal 4 and Kira 2.
            NeedNum = this._ingredient.needNum*_componentCookingCountHelper.CookingNum;
            if(NeedNum>this._haveInfo.normalNum){
                SelectNormalNum = this._haveInfo.normalNum;
                SelectKiraNum = NeedNum-this._haveInfo.normalNum;
            }else{
                SelectNormalNum = NeedNum;
                SelectKiraNum=0;
            }
            // The held-count labels are set only here; UpdateLabel refreshes just the needed and
            // selected numbers.
            UpdateLabel();
        }

        /// <summary>
        /// 渡された調理数に対してこの食材が足りるかどうかをチェック.
        /// </summary>
        /// <param name="nowCookCount">Now cook count.</param>
        public bool IsCanCook(int nowCookCount){
            // Compares combined stock with the need for the given count. With 4 normal and 3
            // high-quality, needNum 2 passes for 3 cooks (7 >= 6) and fails for 4 (7 < 8).
            return this._haveInfo.normalNum+this._haveInfo.highQualityNum >=this._ingredient.needNum*nowCookCount;
        }

        /// <summary>
        /// 調理数加算イベント
        /// </summary>
        public void AddCookingCount(){
            // The need is recomputed from the new CookingNum, so this must run after the helper's
            // count has gone up.
            NeedNum = this._ingredient.needNum*_componentCookingCountHelper.CookingNum;
            // kiraNeed is what normal stock must cover if the current high-quality picks are kept.
            int kiraNeed = NeedNum-SelectKiraNum; 
            // The current high-quality picks are kept when normal stock can cover the rest. For
            // example, with 10 normal held, Kira 2 and NeedNum 8, normal becomes 6.
            if(kiraNeed<=this._haveInfo.normalNum){
                SelectNormalNum = kiraNeed;
            }else if(NeedNum>this._haveInfo.normalNum){
                SelectNormalNum = this._haveInfo.normalNum;
                SelectKiraNum = NeedNum-this._haveInfo.normalNum;
            }else{
                SelectNormalNum = NeedNum-SelectKiraNum;
            }
            
            UpdateLabel();
        }

        /// <summary>
        /// 調理数減算イベント
        /// </summary>
        public void ReduceCookingCount(){
            // High-quality picks are dropped one at a time until the total fits the new need, and
            // normal then fills the rest. For example, normal 4 and Kira 4 with NeedNum now 6
            // gives Kira 3 (total 7), then Kira 2 (total 6), so normal stays 4.
            NeedNum = this._ingredient.needNum*_componentCookingCountHelper.CookingNum;
            while(SelectKiraNum>0){
                SelectKiraNum--;
                if(SelectNormalNum+SelectKiraNum<=NeedNum){
                    break;
                }
            }
            // If the loop took Kira down to zero, normal takes the whole need.
            SelectNormalNum = NeedNum-SelectKiraNum;
            UpdateLabel();
        }

        // 再利用できる切り分け
        void UpdateLabel() {
            SetNumForLabel(_labelNeedIngredientNum,NeedNum);
            SetNumForLabel(_labelSelectNormalNum,SelectNormalNum);
            SetNumForLabel(_labelSelectKiraNum,SelectKiraNum);
        }

        #region マイナスプラスボタン制御共通処理
        /// <summary>
        /// プラスボタンの共通処理
        /// </summary>
        public bool CommonProcessPlus(){
            // Swaps one normal unit for one high-quality unit, so the total selected never
            // changes. The move is capped by the high-quality stock held.
            if(SelectNormalNum>0&&SelectKiraNum<this._haveInfo.highQualityNum){
                SelectNormalNum--;
                SelectKiraNum++;
                UpdateLabel();
                // 実行できてたらtrue
                return true;
            }else{
                // ダメだったらfalse
                return false;
            }
        }
        // プラスボタン押下最適化処理部
        private void RappedProcessPlusCallback(bool isPush=true){
            // Nutrients are recalculated only when a unit moved. A tap (isPush) always plays the
            // sound so it gives feedback, but a long-press repeat that cannot move stays silent.
            Evlalin.Debug.Log(gameObject.name+"/PushButtonPlusCallback");
            if(CommonProcessPlus()){
                // 検査を通過した場合は栄養素を再計算する
                _componentAcpuisitionNutrient.CalculateNutrient();
                // SE 再生
                Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01",0.0f);
            }else if(isPush){
                // ボタン押下時は検査を通過しなかった場合でもSEを再生する
                // SE 再生
                Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01",0.0f);
            }
        }

        /// <summary>
        /// プラスボタン押下処理
        /// </summary>
        public void PushButtonPlusCallback(){
            // Tap entry point; the sound plays even if no unit moves.
            RappedProcessPlusCallback(true);
        }

        /// <summary>
        /// プラス長押し処理
        /// </summary>
        public void LongPressPlusCallback(){
            // Called by HoldPress repeats; the sound plays only when a unit moves.
            RappedProcessPlusCallback(false);
        }
        /// <summary>
        /// マイナスボタン（ビフォーラメソッド）
        /// </summary>
        private void RappedProcessMinusCallback(bool isPush=true){
            Evlalin.Debug.Log(gameObject.name+"/PushButtonMinusCallback");

            // Mirrors the plus move: one high-quality unit goes back to normal, but only while
            // normal stock has room for it.
            if(SelectNormalNum<this._haveInfo.normalNum&&SelectKiraNum>0){
                SelectNormalNum+=1;
                SelectKiraNum-=1;
                UpdateLabel();
                Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01",0.0f);
                _componentAcpuisitionNutrient.CalculateNutrient();
            }else if(isPush){
                Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01",0.0f);
            }
            
        }

        /// <summary>
        /// マイナスボタン押下時
        /// </summary>
        public void PushButtonMinusCallback(){
            // Tap entry point; the sound plays even if no unit moves.
            RappedProcessMinusCallback(true);
        }

        /// <summary>
        /// マイナス長押し時
        /// </summary>
        public void LongPressMinusCallback(){
            // Called by HoldPress repeats; the sound plays only when a unit moves.
            RappedProcessMinusCallback(false);
        }
        #endregion

        #endregion
    }
}
