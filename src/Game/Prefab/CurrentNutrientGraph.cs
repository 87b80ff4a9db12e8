/*
 * Draws a three-axis radar chart of meat, fish and vegetable ratios as a nine-vertex mesh handed
 * to a MeshFilter. Awake builds a fixed outer triangle, its centroid and an inner triangle one
 * tenth of the way out, then fills vertices, UVs, colors and triangles. UpdateGraph moves each
 * axis tip between its inner and outer point by its ratio and, while the animation flag is set,
 * pulses vertex colors between full and 70% brightness. SetGraphColor replaces every vertex color
 * and stops the pulse, and OnDestroy releases the renderer materials and the generated mesh.
 */
namespace Game.Prefab
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 現在の栄養素グラフ表示領域
    /// </summary>
    public class CurrentNutrientGraph : UnityEngine.MonoBehaviour
    {
        /// <summary>頂点カラー種別</summary>
        private enum ColorType
        {
            Min,    // 比較的コントラストの薄いカラー値番号
            Max,    // 比較的コントラストの強いカラー値番号
            /// <summary>
            /// Length of each color table; Awake fills index 0 (Min) and index 1 (Max) directly.
            /// </summary>
            ElemMax,    // カラー格納数
        }

        /// <summary>
        /// At 0.05 per UpdateGraph call the blend value crosses 0..1 in about 20 calls, so one
        /// dim-bright-dim cycle takes about 40 calls.
        /// </summary>
        private const float pointMinNum = 0.05f;    // 色アニメの変遷量

        /// <summary>
        /// Receives the generated mesh at the end of Awake and is checked again in OnDestroy.
        /// </summary>
        [SerializeField]
        [Tooltip("メッシュフィルタ"), Header("●Component Property")]
        private MeshFilter _filter = null;
        /// <summary>
        /// SetContorlRenderQueue toggles its render queue flag, SetGraphColor tints its material,
        /// and OnDestroy destroys the materials of the Renderer on its GameObject.
        /// </summary>
        [SerializeField]
        [Tooltip("メッシュフィルタ")]
        private UIUnityRenderer _componentUIRenderer = null;

        // 各栄養素の割合
        private float _pointMeat;
        private float _pointFish;
        private float _pointVegeta;

        /// <summary>
        /// UpdateGraph and SetGraphColor both write to this mesh, so they must not run before Awake
        /// has created it.
        /// </summary>
        [NonSerialized]
        private Mesh _mesh = null;	// グラフ用に生成したメッシュ
        /// <summary>
        /// Outer tips reached at a ratio of 1: index 0 is meat at the top, 1 is fish at the right,
        /// 2 is vegetable at the left.
        /// </summary>
        [NonSerialized]
        private Vector3[] _meshVertexMaxTable;
        /// <summary>
        /// Inner tips reached at a ratio of 0, so a zero ratio still leaves a small visible
        /// triangle around the center.
        /// </summary>
        [NonSerialized]
        private Vector3[] _meshVertexMinTable;
        /// <summary>
        /// With the tips set in Awake this is (0, 32.2, 0); it is the shared corner of all three
        /// wedges.
        /// </summary>
        [NonSerialized]
        private Vector3 _positionCenter;    // グラフ表示の中央位置

        // 初期カラー値
        [NonSerialized]
        private Color32 _vertexColorMeat = new Color32(255, 254, 244, 255);
        [NonSerialized]
        private Color32 _vertexColorFish = new Color32(196, 23, 0, 255);
        /// <summary>
        /// Starts equal to the fish color, so the fish and vegetable tips begin with the same
        /// color.
        /// </summary>
        [NonSerialized]
        private Color32 _vertexColorVegeta = new Color32(196, 23, 0, 255);
        [NonSerialized]
        private Color32 _vertexColorCenter = new Color32(251, 222, 55, 255);

        /// <summary>
        /// Defaults to false and SetGraphColor clears it; while true, each UpdateGraph call
        /// overwrites all vertex colors with the pulsing colors.
        /// </summary>
        [NonSerialized]
        public bool _isEnableColorAnimation;

        // アニメーション用カラー
        [NonSerialized]
        private Vector3[] _colorMeatTable = new Vector3[(int)ColorType.ElemMax];
        [NonSerialized]
        private Vector3[] _colorFishTable = new Vector3[(int)ColorType.ElemMax];
        [NonSerialized]
        private Vector3[] _colorVegetaTable = new Vector3[(int)ColorType.ElemMax];
        [NonSerialized]
        private Vector3[] _colorCenterTable = new Vector3[(int)ColorType.ElemMax];

        /// <summary>
        /// Blend factor t for Lerp(Max, Min, t): t = 1 gives the 70% color and t = 0 the full
        /// color, so the pulse starts dim.
        /// </summary>
        [NonSerialized]
        private float _lerpColorAnime = 1.0f;       // 色アニメ用変遷値
        /// <summary>
        /// Starts false, so the first animated UpdateGraph lowers t and the colors brighten first.
        /// </summary>
        [NonSerialized]
        private bool _isLerpUpper = false;          // カラーグラデーションをアップしてくか

        /// <summary>
        /// 肉割合プロパティ
        /// </summary>
        public float TravelPointMeat
        {
            get{
                return this._pointMeat;
            }
            
            set{
                // Only the upper bound is enforced here; a negative value is stored, and
                // Vector3.Lerp in UpdateGraph clamps it to 0, leaving the tip at its inner point.
                if( value > 1.0f ){
                    value = 1.0f;
                }
                this._pointMeat = value;
            }
        }

        /// <summary>
        /// 魚割合プロパティ
        /// </summary>
        public float TravelPointFish
        {
            get{
                return this._pointFish;
            }
            
            set{
                if( value > 1.0f ){
                    value = 1.0f;
                }

                this._pointFish = value;
            }
        }

        /// <summary>
        /// 野菜割合プロパティ
        /// </summary>
        public float TravelPointVegeta
        {
            get{
                return this._pointVegeta;
            }
            
            set{
                if( value > 1.0f ){
                    value = 1.0f;
                }
                this._pointVegeta = value;
            }
        }

        /// <summary>
        /// 描画キュー更新要求設定
        /// (フレームアニメーションで作られたマテリアルの描画キューをへんこうしたい場合)
        /// </summary>
        /// <param name="isControl">True:要求有効</param>
        public void SetContorlRenderQueue( bool isControl )
        {
            this._componentUIRenderer.allowControlRenderQueue = isControl;
        }

        /// <summary>
        /// グラフカラー設定
        /// </summary>
        /// <param name="color">色</param>
        public void SetGraphColor( Color32 color )
        {
            // カラー更新
            this._componentUIRenderer.material.color = color;

            // Mesh.colors32 returns a copy, so the array is edited and then assigned back for the
            // change to reach the mesh.
            Color32[] colors32 = this._mesh.colors32;
            for (int ii = 0; ii < this._mesh.colors32.Length; ++ii)
            {
                colors32[ii] = color;
            }

            this._mesh.colors32 = colors32;

            // Clearing the flag keeps the next UpdateGraph from overwriting this uniform color
            // with the pulse.
            this._isEnableColorAnimation = false;

            this._mesh.RecalculateBounds();
        }

        /// <summary>
        /// グラフ更新
        /// </summary>
        public void UpdateGraph()
        {
            // 現在のステータス横棒の表示値（最小値 - 最大値の間になるように）を更新
            Vector3[] vertices = _mesh.vertices;

            // The vertices form three wedges (0-2 meat/center/vegetable, 3-5 meat/fish/center, 6-8
            // center/fish/vegetable), so each tip appears twice and the center three times, and
            // both copies of a tip must get the same value.
            vertices[0] = Vector3.Lerp( _meshVertexMinTable[0], _meshVertexMaxTable[0], this.TravelPointMeat );
            vertices[1] = _positionCenter;
            vertices[2] = Vector3.Lerp( _meshVertexMinTable[2], _meshVertexMaxTable[2], this.TravelPointVegeta );
            // With meat at 0.5, vertices 0 and 3 both sit at (0, 67.62), halfway between the inner
            // point (0, 38.64) and the outer point (0, 96.6).
            vertices[3] = Vector3.Lerp( _meshVertexMinTable[0], _meshVertexMaxTable[0], this.TravelPointMeat );
            vertices[4] = Vector3.Lerp( _meshVertexMinTable[1], _meshVertexMaxTable[1], this.TravelPointFish );
            vertices[5] = _positionCenter;
            vertices[6] = _positionCenter;
            vertices[7] = Vector3.Lerp( _meshVertexMinTable[1], _meshVertexMaxTable[1], this.TravelPointFish );
            vertices[8] = Vector3.Lerp( _meshVertexMinTable[2], _meshVertexMaxTable[2], this.TravelPointVegeta );
            
            // The array from _mesh.vertices is a copy, so only this assignment moves the mesh.
            _mesh.vertices = vertices;

            // カラーアニメーションを行うかどうか
            if( this._isEnableColorAnimation )
            {
                // t = 1 yields the Min color and t = 0 the Max color; for example, fish red runs
                // from 137.2 up to 196.
                Vector3 currentMeatAnimeColor = Vector3.Lerp( this._colorMeatTable[(int)ColorType.Max], this._colorMeatTable[(int)ColorType.Min], this._lerpColorAnime );
                Vector3 currentFishAnimeColor = Vector3.Lerp( this._colorFishTable[(int)ColorType.Max], this._colorFishTable[(int)ColorType.Min], this._lerpColorAnime );
                Vector3 currentVegetaAnimeColor = Vector3.Lerp( this._colorVegetaTable[(int)ColorType.Max], this._colorVegetaTable[(int)ColorType.Min], this._lerpColorAnime );
                Vector3 currentCenterAnimeColor = Vector3.Lerp( this._colorCenterTable[(int)ColorType.Max], this._colorCenterTable[(int)ColorType.Min], this._lerpColorAnime );

                Color32[] colors32 = this._mesh.colors32;

                // The byte cast truncates, so a meat red of 255 * 0.7 = 178.5 becomes 178; alpha
                // is forced to 255.
                colors32[0].r = (byte)currentMeatAnimeColor[0];
                colors32[0].g = (byte)currentMeatAnimeColor[1];
                colors32[0].b = (byte)currentMeatAnimeColor[2];
                colors32[0].a = 255;

                colors32[1].r = (byte)currentCenterAnimeColor[0];
                colors32[1].g = (byte)currentCenterAnimeColor[1];
                colors32[1].b = (byte)currentCenterAnimeColor[2];
                colors32[1].a = 255;

                colors32[2].r = (byte)currentVegetaAnimeColor[0];
                colors32[2].g = (byte)currentVegetaAnimeColor[1];
                colors32[2].b = (byte)currentVegetaAnimeColor[2];
                colors32[2].a = 255;

                // Follows the same vertex-to-color order as Awake's initial list, so the
                // duplicated vertices keep matching colors.
                colors32[3].r = (byte)currentMeatAnimeColor[0];
                colors32[3].g = (byte)currentMeatAnimeColor[1];
                colors32[3].b = (byte)currentMeatAnimeColor[2];
                colors32[3].a = 255;

                colors32[4].r = (byte)currentFishAnimeColor[0];
                colors32[4].g = (byte)currentFishAnimeColor[1];
                colors32[4].b = (byte)currentFishAnimeColor[2];
                colors32[4].a = 255;

                colors32[5].r = (byte)currentCenterAnimeColor[0];
                colors32[5].g = (byte)currentCenterAnimeColor[1];
                colors32[5].b = (byte)currentCenterAnimeColor[2];
                colors32[5].a = 255;

                colors32[6].r = (byte)currentCenterAnimeColor[0];
                colors32[6].g = (byte)currentCenterAnimeColor[1];
                colors32[6].b = (byte)currentCenterAnimeColor[2];
                colors32[6].a = 255;

                colors32[7].r = (byte)currentFishAnimeColor[0];
                colors32[7].g = (byte)currentFishAnimeColor[1];
                colors32[7].b = (byte)currentFishAnimeColor[2];
                colors32[7].a = 255;

                colors32[8].r = (byte)currentVegetaAnimeColor[0];
                colors32[8].g = (byte)currentVegetaAnimeColor[1];
                colors32[8].b = (byte)currentVegetaAnimeColor[2];
                colors32[8].a = 255;

                this._mesh.colors32 = colors32;

                // 色を変遷してくか下げてくか
                if( this._isLerpUpper == true )
                {
                    // t goes back and forth by 0.05 per call and reverses at either end; float
                    // steps can carry it slightly past 0 or 1 before it turns, and Vector3.Lerp
                    // clamps that.
                    _lerpColorAnime += pointMinNum; 
                    if( _lerpColorAnime >= 1.0f )
                    {
                        this._isLerpUpper = false;
                    }
                }
                else{
                    _lerpColorAnime -= pointMinNum; 
                    if( _lerpColorAnime <= 0.0f )
                    {
                        this._isLerpUpper = true;
                    }
                }
            }


            // Runs after every move so the bounds follow the tips.
            _mesh.RecalculateBounds();
            _mesh.RecalculateNormals();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            // All later steps fill this mesh; the filter receives it only at the end of Awake.
            _mesh = new Mesh();

            // 三角形の頂点情報
            _meshVertexMaxTable = new[]
            {
                new Vector3( 0.0f, 96.6f, 0.0f ),
                new Vector3( 57.6f, 0.0f, 0.0f ),
                new Vector3( -57.6f, 0.0f, 0.0f ),
            };

            // 初期位置
            _positionCenter.x = ( _meshVertexMaxTable[0].x + _meshVertexMaxTable[1].x + _meshVertexMaxTable[2].x ) / 3.0f;
            // Centroid of the outer tips: x = (0 + 57.6 - 57.6) / 3 = 0, y = 96.6 / 3 = 32.2.
            _positionCenter.y = ( _meshVertexMaxTable[0].y + _meshVertexMaxTable[1].y + _meshVertexMaxTable[2].y ) / 3.0f;
            _positionCenter.z = 0.0f;

            // At t = 0.1 from the centroid these become (0, 38.64), (5.76, 28.98) and (-5.76,
            // 28.98).
            _meshVertexMinTable = new[]
            {
                Vector3.Lerp( _positionCenter, _meshVertexMaxTable[0], 0.1f ),
                Vector3.Lerp( _positionCenter, _meshVertexMaxTable[1], 0.1f ),
                Vector3.Lerp( _positionCenter, _meshVertexMaxTable[2], 0.1f ),
            };

            // 頂点情報更新
            _mesh.vertices = new Vector3[]
            {
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
                new Vector3(0, 0, 0),
            };

            // UpdateGraph writes indices 0 to 8, so the nine vertices must already exist; colors32
            // is still empty here, so this call relies on the animation flag being false.
            UpdateGraph();

            // UVの設定
            _mesh.uv = new[]
            {
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
                new Vector2(0, 0),
            };

            // 色設定
            _mesh.colors32 = new Color32[]
            {
				this._vertexColorMeat,
                this._vertexColorCenter,
                this._vertexColorVegeta,
                this._vertexColorMeat,
                this._vertexColorFish,
                this._vertexColorCenter,
                this._vertexColorCenter,
                this._vertexColorFish,
                this._vertexColorVegeta,
            };

            // カラー格納テーブル
            this._colorMeatTable[1] = new Vector3( _vertexColorMeat.r, _vertexColorMeat.g, _vertexColorMeat.b );
            // Index 1 (Max) holds the full initial color and index 0 (Min) 70% of it; for example,
            // center (251, 222, 55) gives (175.7, 155.4, 38.5).
            this._colorMeatTable[0] = this._colorMeatTable[1] * 0.7f;

            this._colorFishTable[1] = new Vector3( _vertexColorFish.r, _vertexColorFish.g, _vertexColorFish.b );
            this._colorFishTable[0] = this._colorFishTable[1] * 0.7f;

            this._colorVegetaTable[1] = new Vector3( _vertexColorVegeta.r, _vertexColorVegeta.g, _vertexColorVegeta.b );
            this._colorVegetaTable[0] = this._colorVegetaTable[1] * 0.7f;

            this._colorCenterTable[1] = new Vector3( _vertexColorCenter.r, _vertexColorCenter.g, _vertexColorCenter.b );
            this._colorCenterTable[0] = this._colorCenterTable[1] * 0.7f;


            // 三角形の構成面設定
            _mesh.triangles = new[]
            {
                0, 1, 2,
                3, 4, 5,
                6, 7, 8,

            };

            
            // Triangle indices 0 to 8 are valid only because the nine vertices were assigned
            // first; normals now reflect the three wedges.
            _mesh.RecalculateBounds();
            _mesh.RecalculateNormals();

            // The filter gets this exact mesh instance, which UpdateGraph and SetGraphColor keep
            // editing.
            _filter.sharedMesh = _mesh;
        }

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

		/// <summary>
		/// 破棄
		/// </summary>
		public void OnDestroy(){

            Evlalin.Debug.Log( "[CurrentNutrientGraph] OnDestroy" );

			// マテリアルの破棄
			
			// 描画
			Renderer removeRenderer = _componentUIRenderer.GetComponent<Renderer>();
			// Destroys each material of the Renderer on the same GameObject as
			// _componentUIRenderer.
			if( removeRenderer != null ){

				for (int ii = 0; ii < removeRenderer.materials.Length; ++ii) {
					UnityEngine.Object.DestroyImmediate(removeRenderer.materials[ii]);
				}
			}
			
			// 描画
			if (_filter.sharedMesh != null) {

                // The same cleanup for the renderer on the filter's GameObject, done only while
                // the filter still holds a mesh.
                Renderer filterRenderer = _filter.GetComponent<Renderer>();
				if( filterRenderer != null ){
					
					for (int ii = 0; ii < filterRenderer.materials.Length; ++ii) {
						UnityEngine.Object.DestroyImmediate(filterRenderer.materials[ii]);
					}
				}
				
				// メッシュ
				UnityEngine.Object.DestroyImmediate ( _filter.sharedMesh );
			}
			
			// 手動生成メッシュの破棄
			if (this._mesh != null) {
				// When the filter still held _mesh, it was already destroyed above, and Unity's
				// overloaded null check then reports it as null, so this branch is skipped.
				UnityEngine.Object.DestroyImmediate(this._mesh);
			}
		}
    }

}
