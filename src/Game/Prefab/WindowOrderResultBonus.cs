/*
 * Counts a bonus point total up from a start value to an end value inside a window, then lets the
 * player close it. SetInfo stores the points, derives the count duration and resets the labels.
 * Each frame, Update waits until the window is open and initialized, calls StartIndent once and
 * pauses 0.8 s. It then interpolates the counter and the remaining "+" amount until the duration
 * passes and FinisheIndent runs. SkipFinished ends the count early, and OnClickButton closes the
 * window.
 */
#pragma warning disable 0169
using Evlalin;
using Game.Utility;

namespace Game.Prefab
{
	/// <summary>
	/// ボーナスポイント加算のウィンドウ
	/// </summary>
	public class WindowOrderResultBonus : Window
	{
		#region 定数

		//インクリメントSEに変えるボーダー
		private const int countSESingleBorder = 42;

		#endregion


		#region インスペクタ参照

		//表示オブジェクト
		public UnityEngine.GameObject _gameObjectResult;

		//ラベル
		public UILabel _labelCounter;
		public UILabel _labelP;
		public UILabel _labelPlus;

		//当たり判定
		public UnityEngine.BoxCollider _colliderOk;
		public UnityEngine.BoxCollider _colliderSkip;


		//プログラムテキスト（接尾語）
		public ProgramText _programTextSuffix;
		//プログラムテキスト（ウィンドウ内のテキスト）
		public ProgramText _programTextWindow;

		#endregion


		#region 変数

		/// <summary>
		/// 加算ポイントのトゥイーン
		/// </summary>
		BundleTween _bundleTweenPlus = null;

		/// <summary>
		/// インテント開始フラグ
		/// </summary>
		bool _indentIsStart = false;

		/// <summary>
		/// インテント中フラグ
		/// </summary>
		bool _indentIsActive = false;

		/// <summary>
		/// 加算開始ポイント
		/// </summary>
		int _pointStart;

		/// <summary>
		/// 加算ポイント
		/// </summary>
		int _pointPlus;

		/// <summary>
		/// 加算結果のポイント
		/// </summary>
		int _pointEnd;

		/// <summary>
		/// インデント値の上げるため値
		/// </summary>
		float _pointAddTime;

		/// <summary>
		/// インデント値の上げるためタイマー
		/// </summary>
		float _pointAddTimer = 0;

		/// <summary>
		/// 演出前１秒ほど待つため
		/// </summary>
		float _pointWaitTime;

		/// <summary>
		/// 演出前の待機タイマー
		/// </summary>
		float _pointWaitTimer = 0;

		/// <summary>
		/// 各桁用SEを鳴らすかどうか
		/// </summary>
		bool _useCountSESingle = false;

		/// <summary>
		/// 特殊SEをならしたかどうか
		/// </summary>
		bool _playCountSE = false;

		/// <summary>
		/// 前のインクリメントポイント
		/// </summary>
		int _pointOld;

		/// <summary>
		/// 初期化済み
		/// </summary>
		bool _isInitialize = false;

		#endregion


		#region メンバ関数

		public void SetInfo(int pointStart, int pointEnd)
		{
			//ポイントを設定
			_pointStart = pointStart;
			_pointEnd = pointEnd;
			// The gain sets the duration below to 0.3 + 2.7 × (1 − 0.875^gain) seconds. A gain of
			// 0 gives 0.3 s, a gain of 10 gives about 2.29 s because 0.875^10 ≈ 0.263, and large
			// gains approach 3 s.
			_pointPlus = _pointEnd - _pointStart;

			//カウント演出による加算の時間を設定する
			_pointAddTime = 0.3f + 2.7f * (1 - UnityEngine.Mathf.Pow(0.875f, _pointPlus));

			//タイマーを初期化
			_pointAddTimer = 0.0f;

			//加算演出前の待機時間
			_pointWaitTime = 0.8f;
			_pointWaitTimer = 0.0f;

			// Gains of 42 or less play a short sound each time the shown value changes. Larger
			// gains play one counter sound, started in Update and stopped by FinisheIndent.
			if (_pointPlus <= countSESingleBorder)
			{
				_useCountSESingle = true;
				_pointOld = _pointStart;
			}


			//表示ONにしておく
			_gameObjectResult.SetActive(true);

			//Pテキストを設定
			_labelP.text = SuffixTextID.GetBottomText(_programTextSuffix, MinoType.SuffixType.Point);


			//加算ポイントのトゥイーンを取得
			_bundleTweenPlus = new BundleTween(_labelPlus.gameObject);
			_bundleTweenPlus.Stop(0.0f);


			//ラベルを初期化する
			_labelCounter.text = NumberText.GetText(_pointStart);
			_labelPlus.text = "+" + _pointPlus.ToString();


			//初期化済みフラグ
			_isInitialize = true;
		}
		#endregion

		#region 仮想関数

		// ウィンドウ演出更新処理
		protected override void Update()
		{
			base.Update();

			//特殊処理
			if (!_indentIsStart)
			{
				//開いてなかったり、初期化してない場合は何もしない
				if (!IsOpen() || !_isInitialize)
				{
					// Update calls StartIndent on the first frame that is both open and
					// initialized, and only once, because StartIndent sets _indentIsStart.
					return;
				}

				//ウィンドウがオープンされているのでウィンドウのインテント開始処理をする
				StartIndent();
			}

			//演出前の待機
			if(_pointWaitTimer < _pointWaitTime)
			{
				_pointWaitTimer += UnityEngine.Time.deltaTime;
				return;
			}

			//インデント動作中で無ければ何もしない
			if (!_indentIsActive)
			{
				return;
			}

			//差分が０で無く、桁でのSE鳴らさない演出の場合
			if ((_pointPlus != 0) && !_useCountSESingle && !_playCountSE)
			{
				SoundManager.PlaySE("SE_UICOMMON_COUNTER_01");
				_playCountSE = true;
			}

			//時間を進める
			_pointAddTimer += UnityEngine.Time.deltaTime;

            int addPoint, pointEnd, plus;
			if (_pointAddTimer > _pointAddTime)
			{
				//気がきく値で補正する
				pointEnd = _pointEnd;
				// When the time runs out, the values snap to the exact end and zero, whatever the
				// rounding.
				plus = 0;

				//インデントを終了する処理
				FinisheIndent();

				//加算ポイントの文字を折りたたみ気味に後退警されるトゥイーンを再生
				_bundleTweenPlus.PlayReverse();
			}
			else
			{
				//今の値を計算する
				addPoint = (int)(_pointPlus * (_pointAddTimer / _pointAddTime));
				// The count truncates. With a gain of 10, a duration of 2.29 s and 1.0 s elapsed,
				// 4.37 becomes 4, so the counter shows start + 4 and the label shows "+6".
				pointEnd = _pointStart + addPoint;
				plus = (_pointPlus) - addPoint;
			}

			//桁が変わるときのみＳＥ
			if (_useCountSESingle && pointEnd != _pointOld)
			{
				_pointOld = pointEnd;
				SoundManager.PlaySE("SE_TOWN_RESTAURANT_COUNTER_01");
			}

			//ラベルを設定する
			_labelPlus.text = "+" + plus.ToString();
			// On the finishing frame this overwrites the ToString text that FinisheIndent wrote,
			// using NumberText formatting instead.
			_labelCounter.text = NumberText.GetText(pointEnd);

		}

		#endregion

		#region ボタン用コールバック

		/// <summary>
		/// インデント開始の処理
		/// </summary>
		public void StartIndent()
		{
			_indentIsActive = true;
			_indentIsStart = true;

			// While counting, only the skip collider takes input; FinisheIndent swaps the
			// colliders back.
			_colliderOk.enabled = false;
			_colliderSkip.enabled = true;
			//加算ポイントの文字を折りたたみ気味に表示するのを再生
			_bundleTweenPlus.Play();

		}


		/// <summary>
		/// インデント終了の処理
		/// </summary>
		public void FinisheIndent()
		{
			_pointStart = _pointEnd;

			_indentIsActive = false;
			_labelCounter.text = _pointEnd.ToString();

			_colliderOk.enabled = true;
			_colliderSkip.enabled = false;

			//SE終了
			SoundManager.StopSE("SE_UICOMMON_COUNTER_01");

			//SE演奏
			SoundManager.PlaySE("SE_TOWN_GACHA_RESULT_CHAR_STAR5");
		}

		/// <summary>
		/// 時間による演出もしくは決定ボタンによるスキップ
		/// </summary>
		public void SkipFinished()
		{
			// After this, Update returns early because the count is no longer active.
			FinisheIndent();

			//加算ポイントのトゥイーン最後へ
			_bundleTweenPlus.Stop();
		}

		public void OnClickButton()
		{
			_manager.CloseWindow(0);    /* OKボタン */
		}

		#endregion
	}
}
