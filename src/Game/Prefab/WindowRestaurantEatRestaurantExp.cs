/*
 * Animates a restaurant reputation rank gauge from a starting rank and experience to a final rank
 * and experience, one rank segment at a time. SetInfo works out the total experience gained and
 * calls SetInfoCore, which packs the start and end of the current rank's segment into two vectors.
 * Update then lerps between those vectors each frame. When a segment ends below the final rank,
 * Update calls SetInfoCore(true) to step up one rank; Skip runs the same chain of segments in one
 * call. After the final segment the state returns to Polling, the OK button is enabled and the
 * skip button disabled.
 */
using UnityEngine;
using Evlalin;
using Table;
using Network;
using LitJson;
using Backup;
using MinoType;
using Game.Utility;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	/// <summary>
	/// レストラン飯前人気向上PREFAB
	/// </summary>
	public class WindowRestaurantEatRestaurantExp : Window
	{
		//--------------------------------------------
		// シリアライズ変数

		[HeaderAttribute("●Object Property")]
		[TooltipAttribute ("経験値ビュー")]
		[SerializeField] private UISlider _componentUISlider = null;

		[TooltipAttribute ("テキストUI管理")]
		[SerializeField] public ProgramText _componentProgramText = null;

		[TooltipAttribute ("プレイヤー名")]
		[SerializeField] private UILabel _labelPlayerName = null;

		[TooltipAttribute ("現在経験値")]
		[SerializeField] private UILabel _labelNowExp = null;

		[TooltipAttribute ("次の評判度への必要経験値")]
		[SerializeField] private UILabel _labelToNextExp = null;

		[TooltipAttribute ("レベルアップ時に増加する必要経験値表記")]
		[SerializeField] private UILabel _labelAdditional = null;

		[TooltipAttribute ("評判度")]
		[SerializeField] private UILabel _labelRank = null;

		[TooltipAttribute ("はいボタン")]
		[SerializeField] private UIButton _buttonOK = null;

		[TooltipAttribute ("はいボタンコライダ")]
		[SerializeField] private BoxCollider _colliderOK = null;

		[TooltipAttribute ("スキップボタン")]
		[SerializeField] private UIButton _buttonSkip = null;

		[TooltipAttribute ("スキップボタンコライダ")]
		[SerializeField] private BoxCollider _colliderButtonSkip = null;

		//--------------------------------------------
		// シリアライズ変数(公開不可)

		/// <summary>
		/// コントローラステート。
		/// </summary>
		private ControllState	_controllState;

		/// <summary>
		/// 評判度。
		/// <remarks>※ 経験値カウント中に変動。</remarks>
		/// </summary>
		private int	_numRank;

		/// <summary>
		/// 現在経験値量。
		/// <remarks>※ 経験値カウント中に変動。</remarks>
		/// </summary>
		private int	_numNowExp;

		/// <summary>
		/// 最終評判度。
		/// <remarks>※ 経験値カウント中は変動なし。</remarks>
		/// </summary>
		private int	_numFinalRank;

		/// <summary>
		/// 最終経験値量。
		/// <remarks>※ 経験値カウント中は変動なし。</remarks>
		/// </summary>
		private int	_numFinalExp;

		/// <summary>
		/// カウント処理時間値。
		/// </summary>
		private float _drawTime;

		/// <summary>
		/// 次の評判度までに必要な経験値量値。
		/// </summary>
		private int		_numToNextLevel;

		/// <summary>
		/// 最終経験値量値。
		/// </summary>
		private int		_numTotal;

		/// <summary>
		/// 現在経験値量情報(Xがゲージ値、Yが経験値、Zが経験値変動)。
		/// </summary>
		private Vector3 _valueNowExp = new Vector3();

		/// <summary>
		/// 最終経験値量情報(Xがゲージ値、Yが経験値、Zが経験値変動)。
		/// </summary>
		private Vector3 _valueFinalExp = new Vector3();

		/// <summary>
		/// カウント速度用の数値。
		/// </summary>
		private float	_addTime;

		//--------------------------------------------

		/// <summary>
		/// コントローラステートの種類
		/// </summary>
		private enum ControllState
		{
			/// <summary>
			/// Also the initial state, since the field defaults to 0; while here, Update stops the
			/// counter sound every frame.
			/// </summary>
			Polling		= 0, // 操作受付状態。
			/// <summary>
			/// Update advances _drawTime and redraws the gauge, the experience number and the
			/// added-experience label until the segment ends.
			/// </summary>
			UpdateGauge	= 1, // 経験値カウント状態。
		}

		//--------------------------------------------

		/// <summary>
		/// Infoのセット処理
		/// </summary>
		/// <param name="rank">Rank.</param>
		/// <param name="nowExp">Now exp.</param>
		/// <param name="finalRank">Final rank.</param>
		/// <param name="finalExp">Final exp.</param>
		public void SetInfo(int rank, int nowExp, int finalRank, int finalExp)
		{
			// Stores the start and end values; the gauge only moves after this runs, because
			// SetInfoCore is what switches the state to UpdateGauge.
			_numRank      = rank;
			_numNowExp    = nowExp;
			_numFinalRank = finalRank;
			_numFinalExp  = finalExp;

			_valueNowExp.z = 0;

			// Within one rank the added-experience counter runs from the gained amount down to 0,
			// e.g. nowExp 30 and finalExp 80 give 50 → 0.
			if(rank == finalRank)
			{
				_valueNowExp.z 	= finalExp - nowExp;
				_valueFinalExp.z 	= 0;
			}
			else
			{
				// Sums the experience gained across ranks: what remained of each rank from rank up
				// to finalRank - 1 (the first one minus nowExp), then finalExp inside the final
				// rank.
				int currentRank = rank;
				int needExp = nowExp;
				int addExp = 0;
				while(true)
				{
					if(currentRank != finalRank)
					{
						// A rank's span is its table value minus the previous rank's value; for
						// rank 1 or lower the previous value is 0.
						var prevMinExp = (currentRank - 1 > 0) ? RestaurantRankTable.GetNextRankNeedEXP(currentRank - 1) : 0;
						int needExpToNextLevel = RestaurantRankTable.GetNextRankNeedEXP(currentRank) - prevMinExp;

						addExp += (needExpToNextLevel - needExp);
						needExp = 0;
						currentRank ++;
					}
					else
					{
						addExp += finalExp;
						break;
					}
				}

				var todayMinExp = (rank - 1 > 0) ? RestaurantRankTable.GetNextRankNeedEXP(rank - 1) : 0;
				int todayNeedExpToNextLevel = RestaurantRankTable.GetNextRankNeedEXP(rank) - todayMinExp;

				// Example with table values 100 for rank 1 and 250 for rank 2, starting at rank 2
				// with nowExp 30, finalRank 3 and finalExp 20: the span is 150 and addExp is 120 +
				// 20 = 140, so the counter runs 140 → 20 in the first segment; _numTotal keeps 140
				// for SetInfoCore.
				_valueFinalExp.z = addExp - (todayNeedExpToNextLevel - _numNowExp);
				_valueNowExp.z 	= addExp;
				_numTotal = addExp;
			}

			// Builds the first segment and sets UpdateGauge, so the counter sound started next is
			// not stopped by Update's Polling branch.
			SetInfoCore(false);

			SoundManager.PlaySE("SE_UICOMMON_COUNTER_01");
		}

		/// <summary>
		/// Infoの設定コア処理。
		/// </summary>
		public void SetInfoCore(bool isLevelUp)
		{
			// Called with true after a finished segment, so the rank moves up before the new
			// segment is built.
			if(isLevelUp) ++_numRank;

			// 最大レベルならゲージが伸びない。
			if(_numRank == RestaurantRankTable.GetSize())
			{
				// At the top rank (rank equal to the table size) the span comes from the last two
				// table values, and the gauge is shown full with no counting; with _addTime at 1.0
				// this segment lasts about one second.
				_numToNextLevel = RestaurantRankTable.GetNextRankNeedEXP(_numRank - 1) - 
					RestaurantRankTable.GetNextRankNeedEXP(_numRank - 2);

				_valueNowExp.y   	= _numToNextLevel;
				_valueFinalExp.y   	= _numToNextLevel;
				_valueNowExp.x 		= 1.0f;
				_valueFinalExp.x 		= 1.0f;
				_valueNowExp.z		= 0f;
				_valueFinalExp.z		= 0f;

				_addTime = 1.0f;

				_labelAdditional.GetComponent<TweenColor>().enabled = true;
				_labelAdditional.GetComponent<TweenPosition>().enabled = true;
				_componentUISlider.value  = _valueNowExp.x;
				_controllState 				= ControllState.UpdateGauge;
			}
			else
			{
				var prevMinExp = (_numRank - 1 > 0) ? RestaurantRankTable.GetNextRankNeedEXP(_numRank - 1) : 0;
				_numToNextLevel = RestaurantRankTable.GetNextRankNeedEXP(_numRank) - prevMinExp;

				// ゲージの起点値
				float gageBaseValue = 0f;
				// ゲージの終点値
				float gageLastValue = 0f;

				// 通常昇格。
				if(_numRank != _numFinalRank)
				{
					// Intermediate rank: the gauge runs from the stored experience fraction to
					// full, and the number runs to the rank's span; e.g. nowExp 30 of a span of
					// 150 starts the gauge at 0.2.
					gageBaseValue = (_numNowExp > 0) ? (float)_numNowExp / (float)_numToNextLevel : 0;
					gageLastValue = 1.0f;

					// After a level up the shown experience restarts from 0.
					_valueNowExp.y = isLevelUp ? 0 : _numNowExp;
					_valueFinalExp.y = (int)(_numToNextLevel);

					_valueNowExp.x = gageBaseValue;
					_valueFinalExp.x = gageLastValue;
				}
				else
				{
					if(isLevelUp)
					{
						gageBaseValue = 0f;
						_valueNowExp.y = 0;

						// Final rank reached by a level up: the counter starts at _numTotal minus
						// (the previous rank's span minus nowExp); in the example that is 140 -
						// (150 - 30) = 20, counting down to 0.
						var tmpRestaurantRankTable = RestaurantRankTable.GetNextRankNeedEXP(_numRank - 1 );
						var minExp = (_numRank - 2 > 0) ? RestaurantRankTable.GetNextRankNeedEXP(_numRank - 2) : 0;
						_valueNowExp.z 	= (int)(_numTotal - (tmpRestaurantRankTable - minExp - _numNowExp));
						_valueFinalExp.z = 0;

						// With nothing left to count, the counter sound stops here.
						if(_valueNowExp.z == 0)
						{
							SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
						}
					}
					else
					{
						// Start and final rank are equal, so the gauge starts from the stored
						// experience fraction.
						gageBaseValue = (_numNowExp > 0) ? (float)_numNowExp / (float)_numToNextLevel : 0;
						_valueNowExp.y = _numNowExp;
					}

					// The final segment ends at finalExp out of this rank's span, e.g. 20 of 200
					// gives 0.1.
					gageLastValue = (_numFinalExp > 0) ? (float)_numFinalExp / (float)_numToNextLevel : 0;
					_valueFinalExp.y = (int)(_numFinalExp);

					_valueNowExp.x = gageBaseValue;
					_valueFinalExp.x = gageLastValue;
				}

				// At 0.6 per second in Update, a segment takes about 1.7 seconds.
				_addTime = 0.6f;

				// The label tweens run while counting and are switched off when counting ends.
				_labelAdditional.GetComponent<TweenColor>().enabled = true;
				_labelAdditional.GetComponent<TweenPosition>().enabled = true;

				_componentUISlider.value  = gageBaseValue;
				_controllState = ControllState.UpdateGauge;
			}

			// The labels show the segment start; the added-experience text stays at +0 until
			// Update formats it with ProgramText entry 0.
			_labelRank.text 		= _numRank.ToString();
			_labelPlayerName.text	= BackupData.GetUserInfo().GetPlayerName();
			_labelNowExp.text		= _numNowExp.ToString();
			_labelToNextExp.text 	= _numToNextLevel.ToString();

			_labelAdditional.text = string.Format("+{0}", 0);// 追加経験値
		}

		/// <summary>
		/// 「はい」ボタン処理。
		/// </summary>
		public void PushButtonOKCallback()
		{
			// Stops the counter sound before closing; the manager receives 0 as the close result.
			SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
			Debug.Log("PushButtonOKCallback");
			// レストラン評価UIを閉じる。
			_manager.CloseWindow(0);
		}

		/// <summary>
		/// 「スキップボタン」ボタン処理。
		/// </summary>
		public void PushButtonSkipCallback()
		{
			// The skip controls are disabled first, so the button cannot be pressed again while
			// skipping.
			_buttonSkip.enabled = false;
			_colliderButtonSkip.enabled = false;

			Skip();

			Debug.Log("PushButtonSkipCallback");

			SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
		}

		/// <summary>
		/// スキップ処理。
		/// </summary>
		private void Skip()
		{
			while (true)
			{
				// _drawTime is never negative, so adding 1 and clamping always lands on 1, and
				// each pass draws the end of the current segment.
				_drawTime++;

				if (_drawTime > 1f)
				{
					_drawTime = 1f;
				}

				Vector3 posNum = Vector3.Lerp(_valueNowExp, _valueFinalExp, _drawTime);
				int tempNumber = (int)posNum.y;
				_componentUISlider.value = posNum.x;
				_labelNowExp.text = tempNumber.ToString();
				_labelAdditional.text = string.Format(_componentProgramText.GetText(0), (int)posNum.z);

				// Same end-of-segment handling as Update, but without the rank-up sound, so every
				// remaining rank is stepped through within this one call.
				if (_drawTime >= 1f)
				{
					// レストラン評判度が最終評価値じゃなければ評判度を上げる。
					if(_numRank != _numFinalRank)
					{
						_drawTime = 0f;
						// 評判度ゲージ再設定。
						SetInfoCore(true);
					}
					else
					{
						// ※ ※ 経験値が満了していたら、カウント終了。 ※ ※

						_drawTime = 0;

						// 操作受付状態にする。
						_controllState = ControllState.Polling;

						_labelAdditional.GetComponent<TweenColor>().enabled = false;
						_labelAdditional.GetComponent<TweenPosition>().enabled = false;

						_buttonOK.enabled = true;
						_colliderOK.enabled = true;

						_buttonSkip.enabled = false;
						_colliderButtonSkip.enabled = false;

						break;
					}
				}
			}

			SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
		}

		/// <summary>
		/// 初期化処理。
		/// </summary>
		protected override void Start()
		{
			// Starts with the gauge empty, OK unusable and skip usable; OK is enabled only when
			// counting ends.
			base.Start();

			// 経験値ゲージは0から開始。
			_componentUISlider.value = 0;

			// ボタン処理なし。
			_buttonOK.enabled = false;
			_colliderOK.enabled = false;

			// スキップボタン処理ON。
			_buttonSkip.enabled = true;
			_colliderButtonSkip.enabled = true;
		}

		/// <summary>
		/// 更新処理。
		/// </summary>
		protected override void Update()
		{
			base.Update();

			switch(_controllState)
			{
			case ControllState.Polling:
				SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
				break;

			case ControllState.UpdateGauge:

				// ゲージ処理。
				_drawTime += _addTime * Time.deltaTime;

				// Clamped so the lerp never overshoots the end vector.
				if (_drawTime > 1f)
				{
					_drawTime = 1f;
				}

				// 残数表示処理。
				Vector3 posNum = Vector3.Lerp(_valueNowExp, _valueFinalExp, _drawTime);
				// x is the gauge fraction, y the shown experience and z the added-experience
				// count; y and z are truncated to int.
				int tempNumber = (int)posNum.y;

				_componentUISlider.value = posNum.x;
				_labelNowExp.text = "" + tempNumber;
				_labelAdditional.text = string.Format(_componentProgramText.GetText(0), (int)posNum.z);

				if (_drawTime >= 1f)
				{
					// レストラン評判度が最終評価値じゃなければ評判度を上げる。
					if(_numRank != _numFinalRank)
					{
						_drawTime = 0f;
						// 評判度ゲージ再設定。
						SetInfoCore(true);
						// The rank-up sound plays only on this frame-driven path.
						SoundManager.PlaySE("SE_TOWN_EAT_DIAGRAM_MAX");
					}
					else
					{
						// ※ ゲージ処理終了 ※

						_drawTime = 0;
						// 操作受付状態にする。
						_controllState = ControllState.Polling;

						// Counting is finished: the sound and tweens stop, and OK replaces skip as
						// the usable button.
						SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
						_labelAdditional.GetComponent<TweenColor>().enabled = false;
						_labelAdditional.GetComponent<TweenPosition>().enabled = false;
						_buttonOK.enabled = true;
						_colliderOK.enabled = true;
						_buttonSkip.enabled = false;
						_colliderButtonSkip.enabled = false;
					}
				}
				break;
			}
		}
	}
}
