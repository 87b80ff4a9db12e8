/*
 * A Unity component that shows a character's level, and optionally its maximum, on NGUI labels. It
 * picks one gradient and outline colour set when the level is below the character's maximum from
 * CharaTable and another at or above it. Each choice also has separate sets for the restaurant
 * screen. Every public entry point routes to the private Set, which fills the texts and applies
 * the colours to the number label and to the "Lv" label when one is assigned.
 */
using UnityEngine;


namespace Game.Utility
{
    public class LabelCharaLevel : MonoBehaviour
    {
        /// <summary>
        /// Optional: when left empty, the number label shows the "Lv" prefix itself.
        /// </summary>
        [SerializeField]
        [Tooltip("Lv文字ラベル")]
        private UILabel _labelLv;

        [SerializeField]
        [Tooltip("数値表示ラベル")]
        private UILabel _labelNumber;

        /// <summary>
        /// Optional: when left empty, the maximum level is not shown.
        /// </summary>
        [SerializeField]
        [Tooltip("最大数値表示ラベル")]
        private UILabel _labelNumberMax;

        /// <summary>
        /// Default colours for levels below the maximum; the top and bottom values form the text
        /// gradient, and the effect value is the outline or shadow colour.
        /// </summary>
        static private Color32 defColorTop = new Color32(255, 255, 255, 255);
        static private Color32 defColorBottom = new Color32(219, 198, 123, 255);
        static private Color32 defColorEffect = new Color32(36, 16, 0, 255);

        /// <summary>
        /// Colours used once the level has reached the maximum.
        /// </summary>
        static private Color32 levelMaxColorTop = new Color32(168, 232, 100, 255);
        static private Color32 levelMaxColorBottom = new Color32(253, 255, 227, 255);
        static private Color32 levelMaxColorEffect = new Color32(0, 56, 18, 255);

        /// <summary>
        /// Restaurant versions of the two sets: dark text with a light effect colour.
        /// </summary>
        static private Color32 defRestaurantColorTop = new Color32(33, 28, 0, 255);
        static private Color32 defRestaurantColorBottom = new Color32(119, 62, 0, 255);
        static private Color32 defRestaurantColorEffect = new Color32(229, 218, 165, 255);

        static private Color32 levelMaxRestaurantColorTop = new Color32(3, 63, 0, 255);
        static private Color32 levelMaxRestaurantColorBottom = new Color32(26, 154, 0, 255);
        static private Color32 levelMaxRestaurantColorEffect = new Color32(229, 232, 152, 255);

        void Start()
        {
            // Only the number label is required; the other two labels are checked for null
            // wherever they are used.
            Evlalin.Debug.Assert(_labelNumber);
        }

        void Update()
        {
        }
        /// <summary>
        /// 数字と色を指定して文字を設定
        /// </summary>
        private void Set(string level, string levelMax, Color32 colorTop, Color32 colorBottom, Color32 colorEffect)
        {
            if (_labelLv == null)
            {
                // Lvラベルが無い場合は数値ラベルにLvも付けて表示
                _labelNumber.text = "Lv" + level;
            }
            else
            {
                // ラベルに数値のみ表示する
                _labelNumber.text = level;
            }
            // The max label's colours are never changed, so it keeps whatever colours it was set
            // up with.
            SetColor(_labelNumber, colorTop, colorBottom, colorEffect);

            if (_labelNumberMax != null)
            {
                _labelNumberMax.text = levelMax;
            }
            if (_labelLv != null)
            {
                SetColor(_labelLv, colorTop, colorBottom, colorEffect);
            }

        }
        /// <summary>
        /// 数字を判別して文字を設定
        /// </summary>
        public void Set(uint charaID, int level)
        {
            int levelMax = Table.CharaTable.GetMaxLevel(charaID);
            // A level equal to or above the maximum, such as 80 with a maximum of 80, uses the
            // max-level colours.
            if (level < levelMax)
            {
                Set(level.ToString(), levelMax.ToString(), defColorTop, defColorBottom, defColorEffect);
            }
            else
            {
                Set(level.ToString(), levelMax.ToString(), levelMaxColorTop, levelMaxColorBottom, levelMaxColorEffect);
            }
        }
        /// <summary>
        /// 数字を判別して文字を設定（レストラン用）
        /// </summary>
        public void SetRestaurantColor(uint charaID, int level)
        {
            int levelMax = Table.CharaTable.GetMaxLevel(charaID);
            if (level < levelMax)
            {
                Set(level.ToString(), levelMax.ToString(), defRestaurantColorTop, defRestaurantColorBottom, defRestaurantColorEffect);
            }
            else
            {
                Set(level.ToString(), levelMax.ToString(), levelMaxRestaurantColorTop, levelMaxRestaurantColorBottom, levelMaxRestaurantColorEffect);
            }
        }

        /// <summary>
        /// 王冠関係なしのデフォルトカラーで設定
        /// </summary>
        public void ResetDefColor(string level,string levelMax)
        {
            // Uses the default colours regardless of the level and without looking up the maximum,
            // so both texts are shown exactly as passed.
            Set(level, levelMax, defColorTop, defColorBottom, defColorEffect);
        }
        /// <summary>
        /// 王冠関係なしのデフォルトカラーで設定(レストラン用)
        /// </summary>
        public void ResetRestaurantDefColor(string level, string levelMax)
        {
            Set(level, levelMax, defRestaurantColorTop, defRestaurantColorBottom, defRestaurantColorEffect);
        }
        /// <summary>
        /// ラベルに色をセット
        /// </summary>
        private void SetColor(UILabel label, Color32 top, Color32 bottom, Color32 effect)
        {
            label.gradientTop = top;
            label.gradientBottom = bottom;
            label.effectColor = effect;
        }
    }
}
