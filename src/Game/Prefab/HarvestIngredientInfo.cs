/*
 * Holds the widgets for one harvested-ingredient entry (image, count label, name label and
 * new-discovery icon) together with the server response data for that ingredient. Start and Update
 * are empty, so the entry only changes when something writes to these public fields.
 */
namespace Game.Prefab
{
    using UnityEngine;
    using GameNetworkCommand;
    using Game;
    using Game.Utility;

    public class HarvestIngredientInfo : UnityEngine.MonoBehaviour
    {
        [SerializeField]
        [Tooltip(""), Header("●Object Property")]
        public SpriteIngredient _spriteIngredient = null;       // 食材画像
        [SerializeField]
        [Tooltip("")]
        public UILabel _labelIngredientNum = null;              // 食材回収数
        [SerializeField]
        [Tooltip("")]
        public UILabel _labelIngredientName = null;             // 食材名
        [SerializeField]
        [Tooltip("")]
        public GameObject _objectNewIcon = null;                // 新規発見食材アイコン

        /// <summary>
        /// Starts as an empty response object instead of null, so reads made before assignment get
        /// default values.
        /// </summary>
        [System.NonSerialized]
        public ResponseUserIngredientHarvestUpdateHarvestIngredientData _ingredientInfo = new ResponseUserIngredientHarvestUpdateHarvestIngredientData();

        /// <summary>
        /// 開始
        /// </summary>
        private void Start()
        {

        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {

        }
    }
}
