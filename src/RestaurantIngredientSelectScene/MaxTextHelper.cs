/*
 * Shows nutrient-level text based on how close nowLevel is to maxLevel. At max, the Balance text
 * shows and stays still. One level below max, a text joins the list for each full nutrient among
 * vegeta, fish and meat; if several join, Update cycles them: fade in, hold, fade out, then the
 * next one. Awake tags the entries by array position, and Initialize must run before UpdateInfo
 * because it creates the play list. _maxTextInfo is indexed by TextType, so its entries must be in
 * enum order.
 */
using System;
using UnityEngine;
using System.Collections;

namespace RestaurantIngredientSelectScene {
    /// <summary>
    /// 栄養素最大時のテキスト表示制御コンポーネント
    /// </summary>
    public class MaxTextHelper : MonoBehaviour {
        /// <summary>テキスト情報</summary>
        [Serializable]
        private class MaxTextInfo {

            /// <summary>
            /// Shown and hidden with SetActive; its UIWidget alpha is set directly when texts are
            /// hidden or reset.
            /// </summary>
            [Tooltip("大本のオブジェクト")]
            [SerializeField] public GameObject obj;
            
            /// <summary>
            /// Played forward to fade in and in reverse to fade out; Update reads its value to see
            /// when a fade has finished.
            /// </summary>
            [Tooltip("アルファアニメ用Tween")]
            [SerializeField] public TweenAlpha tweenAlpha;

            [SerializeField]
            [Tooltip("テキストラベル")]
            public UILabel labeText;

            [NonSerialized]
            bool isMax = false;

            /// <summary>
            /// Set from the entry's array position in Awake.
            /// </summary>
            [NonSerialized]
            public TextType textType = TextType.Max;

            /// <summary>
            /// 内部情報初期化
            /// </summary>
            public void Initialize(TextType type){
                this.textType = type;
                this.isMax = false;
            }
        }

        /// <summary>テキスト種別</summary>
        private enum TextType{
            /// <summary>
            /// Values double as indices into _maxTextInfo, so inspector order must be Vegeta, Fish,
            /// Meat, Balance.
            /// </summary>
            Vegeta, ///< 野菜
            Fish, ///< 魚
            Meat, ///< 肉
            Balance,///< バランス
            Max,
        }

        private enum TextPlayMode{
            /// <summary>
            /// Single shows one text with no cycling; Multi rotates through the play list.
            /// </summary>
            Single,//シングル再生
            Multi,//複数再生
            Max
        }

        private enum TextPlayState{
            /// <summary>
            /// Update moves states on with ++, so FadeIn, WaitSeconds and FadeOut must stay in this
            /// order.
            /// </summary>
            FadeIn,
            WaitSeconds,
            FadeOut,
            /// <summary>
            /// Update does nothing in this state.
            /// </summary>
            Polling,
            Max
        }

        /// <summary>栄養素グラフ</summary>
        [SerializeField]
        [Tooltip("栄養素グラフ")]
        private Game.Prefab.NutrientGraphController _componentNutrientGraph;

        ///<summary>テキスト情報</summary>
        [Tooltip("テキスト情報")]
        [SerializeField]
        MaxTextInfo[] _maxTextInfo;

        /// <summary>Help制御ルートスクリプト</summary>
        [SerializeField]
        [Tooltip("ルートスクリプト")]
        private Root _rootScript;

        /// <summary>
        /// Holds MaxTextInfo entries for the current level; it is rebuilt on each UpdateInfo and
        /// items are cast back when read.
        /// </summary>
        System.Collections.ArrayList _playListTable;

        private TextPlayMode _playMode;

        /// <summary>
        /// Index into _playListTable of the text now fading or shown.
        /// </summary>
        private int _playIndex;

        private TextPlayState _playState = TextPlayState.Polling;

        /// <summary>
        /// Counts frames, not seconds, so the hold lasts 121 frames (about two seconds at 60fps)
        /// and depends on frame rate.
        /// </summary>
        private int _playChangeCount;

        /// <summary>
        /// 初期化処理.
        /// </summary>
        public void Initialize(){
            // Must run before UpdateInfo, which clears this list on every call.
            _playListTable = new System.Collections.ArrayList();
            foreach(var text in _maxTextInfo){
                text.obj.SetActive(false);
            }
        }

        /// <summary>
        /// マックス情報更新
        /// </summary>
        /// <param name="nowLevel">Now level.</param>
        /// <param name="maxLevel">Max level.</param>
        public void UpdateInfo(int nowLevel,int maxLevel){
            _playListTable.Clear();
            // 最大の時
            if(nowLevel==maxLevel){
                // limitテキスト表示
                _maxTextInfo[(int)TextType.Balance].obj.SetActive(true);
                // Only Balance joins the list, so the Single branch below shows it at full alpha.
                _playListTable.Add(_maxTextInfo[(int)TextType.Balance]);
                _playState = TextPlayState.Polling;

                _maxTextInfo[(int)TextType.Vegeta].obj.SetActive(false);
                _maxTextInfo[(int)TextType.Fish].obj.SetActive(false);
                _maxTextInfo[(int)TextType.Meat].obj.SetActive(false);
            // 1足りない時
            }else if(nowLevel==maxLevel-1){
                _maxTextInfo[(int)TextType.Balance].obj.SetActive(false);
                // If fewer than two nutrients are full, the branches below overwrite this with
                // Polling.
                _playState = TextPlayState.FadeIn;
                // 不足栄養レベル毎に表示情報スタックする
                if(_componentNutrientGraph.IsFullVegeta){
                    _playListTable.Add(_maxTextInfo[(int)TextType.Vegeta]);
                }else{
                    _maxTextInfo[(int)TextType.Vegeta].obj.SetActive(false);
                    _maxTextInfo[(int)TextType.Vegeta].obj.GetComponent<UIWidget>().alpha = 0;
                }
                if(_componentNutrientGraph.IsFullFish){
                    _playListTable.Add(_maxTextInfo[(int)TextType.Fish]);
                }else{
                    _maxTextInfo[(int)TextType.Fish].obj.SetActive(false);
                    _maxTextInfo[(int)TextType.Fish].obj.GetComponent<UIWidget>().alpha = 0;
                }
                if(_componentNutrientGraph.IsFullMeat){
                    _playListTable.Add(_maxTextInfo[(int)TextType.Meat]);
                }else{
                    _maxTextInfo[(int)TextType.Meat].obj.SetActive(false);
                    _maxTextInfo[(int)TextType.Meat].obj.GetComponent<UIWidget>().alpha = 0;
                }
            // 何も無い時
            }else{
                _maxTextInfo[(int)TextType.Vegeta].obj.SetActive(false);
                _maxTextInfo[(int)TextType.Vegeta].obj.GetComponent<UIWidget>().alpha = 0;
                _maxTextInfo[(int)TextType.Fish].obj.SetActive(false);
                _maxTextInfo[(int)TextType.Fish].obj.GetComponent<UIWidget>().alpha = 0;
                _maxTextInfo[(int)TextType.Meat].obj.SetActive(false);
                _maxTextInfo[(int)TextType.Meat].obj.GetComponent<UIWidget>().alpha = 0;
                _maxTextInfo[(int)TextType.Balance].obj.SetActive(false);
            }

            // 情報が二つ以上ある場合は複数設定
            if(_playListTable.Count>1){
                // Every entry except the first is hidden. The first starts at alpha zero and fades
                // in, and Update carries the cycle on from there.
                _playMode = TextPlayMode.Multi;
                MaxTextInfo maxtextinfo = null;
                for(int i=1;i<_playListTable.Count;i++){
                    maxtextinfo = (MaxTextInfo)_playListTable[i];
                    maxtextinfo.obj.SetActive(false);
                    maxtextinfo.obj.GetComponent<UIWidget>().alpha = 0;
                }
                _playIndex = 0;
                maxtextinfo = (MaxTextInfo)_playListTable[0];
                maxtextinfo.obj.SetActive(true);
                maxtextinfo.obj.GetComponent<UIWidget>().alpha = 0;
                maxtextinfo.tweenAlpha.enabled = true;
                maxtextinfo.tweenAlpha.PlayForward();
                return;
            // 情報が一つ場合は単一設定
            }else if(_playListTable.Count>0){
                _playMode = TextPlayMode.Single;
                _playState = TextPlayState.Polling;
                MaxTextInfo maxtextinfo = (MaxTextInfo)_playListTable[0];
                // A lone text appears at once at full alpha, with no tween.
                maxtextinfo.obj.GetComponent<UIWidget>().alpha = 1;
                maxtextinfo.obj.SetActive(true);
                return;
            // 情報が無い場合は単一設定
            }else{
                _playMode = TextPlayMode.Single;
                // Nothing to show, so Update stays idle.
                _playState = TextPlayState.Polling;
                return;
            }
        }
        // Use this for initialization
        void Awake () {
                TextType type = TextType.Vegeta;
                foreach(var text in _maxTextInfo){
                    // type++ gives the entries Vegeta, Fish, Meat and Balance in array order; a
                    // fifth entry would get Max.
                    text.Initialize(type++);
                }
	    }

        void Start () {
	    }
	    
        // Update is called once per frame
        void Update () {
            switch(_playState){
            case TextPlayState.FadeIn:
                MaxTextInfo info = (MaxTextInfo)_playListTable[_playIndex];
                // Single mode stops once the fade-in completes; Multi mode moves to WaitSeconds,
                // holding the text visible before the reverse tween starts.
                if(info.tweenAlpha.value>=1){
                    if(this._playMode==TextPlayMode.Single){
                        _playState = TextPlayState.Polling;
                        return;
                    }
                    // FadeIn becomes WaitSeconds.
                    _playState++;
                }
                break;
            case TextPlayState.WaitSeconds:
                // After the hold, the reverse tween starts the fade-out and the state moves to
                // FadeOut.
                if(++_playChangeCount>120){
                    _playChangeCount = 0;
                    info = (MaxTextInfo)_playListTable[_playIndex];
                    info.tweenAlpha.enabled = true;
                    info.tweenAlpha.PlayReverse();
                    _playState++;
                }
                break;
            case TextPlayState.FadeOut:
                info = (MaxTextInfo)_playListTable[_playIndex];
                // Once the fade-out reaches zero, the text is hidden and its tween stopped. The
                // next text then fades in, wrapping around; with three texts, index 2 goes back to
                // 0.
                if(info.tweenAlpha.value==0){
                    info.obj.SetActive(false);
                    info.tweenAlpha.enabled = false;
                    
                    // テキストインデックスを増加させてゴールしたら先頭に戻す
                    if(++_playIndex>=_playListTable.Count){
                        _playIndex = 0;
                    }
                    info = (MaxTextInfo)_playListTable[_playIndex];
                    info.obj.SetActive(true);
                    info.tweenAlpha.enabled = true;
                    info.tweenAlpha.PlayForward();
                    _playState = TextPlayState.FadeIn;
                }
                break;
            }
        }
    }
}
