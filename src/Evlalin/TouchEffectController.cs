/*
 * Plays a pooled particle effect wherever a touch ends or the left mouse button is released. Start
 * fills the unused pool with effectMax instances. ShowEffect moves one from unused to used,
 * recycling the oldest in-use effect when the pool is empty, and Update returns finished effects
 * to the unused list. No effect plays at screen points inside a registered exclusion rect, which
 * is tested in world space through a chosen UICamera. The last instance to run Awake becomes the
 * static instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlalin
{
	/// <summary>
	/// タッチエフェクトを管理するためのクラス
	/// </summary>
	public class TouchEffectController : MonoBehaviour
	{
		/// <summary>
		/// インスンタンスを新規作成するのではなく呼び出すことで隠ぺい
		/// </summary>
		public static TouchEffectController instance
		{
			get { return _instance; }
		}
		static TouchEffectController _instance = null;

		/// <summary>
		/// インスタンス未生成であっても最初の生成処理は引数の装飾を施して生成する必要がある。
		/// </summary>
		public void Awake()
		{
			// The whole root hierarchy is kept across scene loads, not just this object.
			DontDestroyOnLoad(transform.root);
			_instance = this;
		}

		/// <summary>
		/// アプリケーション終了時にゲームオブジェクトが破棄される場合は破棄を行う
		/// </summary>
		void OnDestroy()
		{
			_instance = null;
		}

		#region ### ゲームオブジェクトの管理 ###

		// 最大表示数
		const int effectMax = 2;
		
		// パーティクルが表示される際の暗黙のカメラ
		[SerializeField]
		UICamera _camera;
		// エフェクト用のゲームオブジェクト
		[SerializeField]
		GameObject _effectPrefab;
		
		// エフェクトを除外するゲームオブジェクト座標
		List<ExcludeInfo> _excludeRects = new List<ExcludeInfo>();
		// 使用中エフェクトクラスリスト
		List<ParticleSystem> _useParticles = new List<ParticleSystem>();
		// 未使用エフェクトクラスリスト
		List<ParticleSystem> _unusedParticles = new List<ParticleSystem>();
		
		// Use this for initialization
		void Start()
		{
			// インスペクタ未設定時のデフォルト設定
			if(_effectPrefab == null){
				_effectPrefab = (GameObject)Resources.Load<GameObject>("Prefab/TouchEffect");
			}
			
			// エフェクト表示用ゲームオブジェクトを必要な分だけ生成してリストに加える
			// ここではMAXで生成する動作
			for(int i = 0; i < effectMax; i++){
				// Instances are parented under this object with worldPositionStays false, so they
				// share its transform and its scene-load lifetime.
				GameObject effect_obj = (GameObject)GameObject.Instantiate(_effectPrefab);
				effect_obj.transform.SetParent(this.gameObject.transform, false);

				ParticleSystem effect = effect_obj.GetComponentInChildren<ParticleSystem>() as ParticleSystem;
				_unusedParticles.Add(effect);

				// The parent of the ParticleSystem is the object this class toggles and positions
				// everywhere, so the system is expected to sit on a child of the spawned object.
				effect.transform.parent.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// エフェクトを一時的に表示させないエリアを追加します
		/// </summary>
		/// <param name="camera">エフェクトが辺に入ったときにエフェクトを表示させるカメラ、nullを設定するとデフォルトカメラを参照する</param>
		/// <param name="rect">表示させないエリア</param>
		public void AddExcludeRect(UICamera camera, Rect rect)
		{
			_excludeRects.Add(new ExcludeInfo(camera, rect));
		}
		
		/// <summary>
		/// エフェクトを一時的に表示させないエリアを削除する
		/// </summary>
		/// <param name="camera">登録時指定したカメラと同じ値</param>
		/// <param name="rect">登録時指定したエリアと同じ値</param>
		public void RemoveExcludeRect(UICamera camera, Rect rect)
		{
			// Matches the same camera reference and an equal Rect, and removes only the first
			// match. Returning right after Remove keeps the foreach from going on over the changed
			// list.
			foreach(var info in _excludeRects){
				if(
					info._camera == camera &&
					info._rect == rect
				){
					_excludeRects.Remove(info);
					return;
				}
			}
		}
		
		/// <summary>
		/// 登録されているエフェクトを一時的に表示させないエリアをすべてクリアする
		/// </summary>
		public void ClearExcludeRect()
		{
			_excludeRects.Clear();
		}
		
		/// <summary>
		/// 一時的にエフェクトを表示しないエリアの情報
		/// </summary>
		private class ExcludeInfo
		{
			// 判定に使用する暗黙のカメラ
			public UICamera _camera;
			// 表示しないエリア
			public Rect _rect;

			public ExcludeInfo(UICamera camera, Rect rect)
			{
				_camera = camera;
				_rect = rect;
			}
		}
		
		#endregion
		
		#region ### エフェクト表示処理 ###
		
		// Update is called once per frame
		void Update()
		{
			// 入力の確認
			if(Input.touchCount > 0)	// タッチされているか？
			{
				//全ての接触を調べます
				foreach(Touch touch in Input.touches)
				{
					//終了時（画面から離れた瞬間）
					if(touch.phase == TouchPhase.Ended)
					{
						// Only Ended touches count, so several fingers lifting in one frame can
						// each trigger an effect, and mouse input is ignored while any touch is
						// down.
						ShowEffect( new Vector3( touch.position.x, touch.position.y), Quaternion.identity );
					}
				}
			}
			else if(Input.GetMouseButtonUp(0))	// カーソルが押下されたか
			{
				// マウスをクリックしたときに実行させる
				ShowEffect( Input.mousePosition, Quaternion.identity );
			}

			//
			// エフェクトを表示していて、再生が終了している場合はプールに戻しておく
			//
			for(int i=0; i<_useParticles.Count; i++){
				ParticleSystem effect = _useParticles[i];
				// An effect goes back to the pool once IsAlive is false, which means it has
				// stopped emitting and has no live particles left.
				if(effect.IsAlive() == false){
					// 使用済みに設定
					_useParticles.Remove(effect);
					_unusedParticles.Add(effect);
					effect.transform.parent.gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// 指定座標にエフェクトを表示する
		/// </summary>
		/// <param name="position">表示させる座標</param>
		/// <param name="rotation">エフェクトの傾き</param>
		void ShowEffect( Vector3 position, Quaternion rotation )
		{
			// 非アクティブ状態では動作しない
			if(!this.enabled || !this.gameObject.activeSelf){ return ; }

			// クリック時に画面内クリックかを確認
			if( 0f <= position.x && position.x < Screen.width &&
				0f <= position.y && position.y < Screen.height )
			{
				// 最大エフェクト数を超えた場合は古いエフェクトを未使用状態に戻し、同じエフェクトを表示させる
				if(_unusedParticles.Count == 0){
					// When both instances are busy, the oldest one, at the front of the used list,
					// is deactivated and made unused so it can replay at the new spot.
					var oldEffect = _useParticles[0];
					_useParticles.Remove(oldEffect);
					_unusedParticles.Add(oldEffect);
					oldEffect.transform.parent.gameObject.SetActive(false);
				}
				
				// 指定した画面外はエフェクト表示を行わない
				foreach(ExcludeInfo exclude in _excludeRects){
					// The camera for this rect is picked in order: the one given at registration,
					// then the inspector _camera, then the first entry of UICamera.list.
					UICamera camera = null;

					if( exclude._camera != null ){
						camera = exclude._camera;
					}
					else if( _camera != null ){
						camera = _camera;
					}

					if( camera == null ){
						camera = UICamera.list[0];	// ここまでNULLだった場合は使用しているカメラ内で最優先で呼ばれる
					}
					
					if( camera == null ){	// カメラがnullの場合は判定終了
						continue;
					}
					if(!camera.enabled){	// 非アクティブなカメラで判定しない
						continue;
					}
					if(!camera.gameObject.activeSelf){	// 非アクティブなオブジェクトで判定しない
						continue;
					}
					if(exclude._rect.width == 0 || exclude._rect.height == 0){	// エリアがゼロの場合は判定しない
						continue;
					}

					// The screen point is turned into this camera's world space, so the exclusion
					// rect is read as world coordinates of that camera.
					Vector3 pos = camera.cachedCamera.ScreenToWorldPoint( position );
	
					if(exclude._rect.Contains(pos)){ return ; }
				}
				
				// タッチ座標をワールド座標に変換する
				// エフェクトが表示させるためにマウスのポインタをワールド座標に変換する
				position = ( _camera != null ? _camera : UICamera.list[0] ).cachedCamera.ScreenToWorldPoint( position );
				
				// 未使用リストからエフェクト用ゲームオブジェクトを取り出す
				ParticleSystem effect = _unusedParticles[0];
				
				// 未使用リストから削除し、使用中リストに追加する
				_unusedParticles.Remove(effect);
				_useParticles.Add(effect);
				
				// エフェクトの再生座標を設定する
				effect.transform.parent.position = position;
				effect.transform.parent.gameObject.SetActive(true);

				// エフェクトを再生する
				effect.Play();
			}
		}

		#endregion
	}
}
