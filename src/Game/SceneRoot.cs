/*
 * Base scene root that prepares localization and frame rate in Awake and offers empty lifecycle
 * hooks for subclasses. Awake loads the layout text CSVs assigned in the inspector and then passes
 * _frameRate to FrameRateController.
 */
using UnityEngine;
using Evlalin;
using MinoType;

namespace Game
{
public class SceneRoot : Evlalin.SceneRoot {

		/**
		 * @brief   初期化
		 */
	virtual protected void Awake() {


		// setup Layout text file for scene
		if( _loadLayoutTexts != null ) {
			// Passes false, so the first file replaces the loaded localization data rather than
			// merging into it.
			LoadLayoutText( _loadLayoutTexts, false );
		}

		// 初期フレームレートの設定
		FrameRateController.SetSceneStartParameter( _frameRate );
	}

		/**
		 * @brief   開始
		 */
		virtual protected void Start() {
		}

	    /**
		 * @brief   毎フレームアップデート関数
		 */
	    virtual protected void Update() {
		}

		/**
		 * @brief   終了の準備
		 */
	    public virtual void PreDestroy() {
		}

	    /**
	     * @brief	 OnDestroyイベント
		 */
		virtual protected void OnDestroy() {
		}

		override protected void OnLevelWasLoaded() {
			base.OnLevelWasLoaded();
		}

	    /*--------------------------------------------------------------*
	    * Text
	    *--------------------------------------------------------------*/
	    
            /**
             * @brief   Sheetファイル－テキストデータのロード(Root.Aweke()で実行前提)
             * @param	textAssets	ロードするテキスト配列
             * @param	marge       マージフラグ
             */
        public void LoadLayoutText(TextAsset[] textAssets, bool merge = false) {

            foreach (var textAsset in textAssets) {
                Localization.LoadCSV(textAsset, merge);
                // Only the first asset uses the caller's merge value, and every later one merges.
                // With three assets and merge false, the first replaces and the second and third
                // are added.
                merge = true;
            }

            // FindObjectsOfType returns only active objects, so labels on inactive objects are not
            // refreshed here. Only objects carrying both a UILabel and a UILocalize get their text
            // replaced with the value for their key.
            GameObject[] objects = Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject obj in objects) {

                UILabel label = obj.GetComponent<UILabel>();
                UILocalize localize = obj.GetComponent<UILocalize>();
                if (label != null && localize != null) {
                    label.text = Localization.Get ( localize.key );
                }
            }
        }

    /*--------------------------------------------------------------
    // セリアリゼイブル
    *--------------------------------------------------------------*/

        // Description:Layout text file
        public TextAsset[] _loadLayoutTexts;    // format: CSV
		/// <summary>
		/// The Range attribute limits the inspector value to 0 through 60, and Awake hands it to
		/// FrameRateController.
		/// </summary>
		[Tooltip("可変フレームレート：ゼロの場合には無効")]
		[Range(0, 60)]
		public int _frameRate = 20;
    }

} // Game
