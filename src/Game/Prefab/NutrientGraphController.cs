/*
 * Displays a character's level and three nutrient experience counters (meat, fish and vegetable)
 * as labels plus two bar graphs cloned from one prefab, and animates them after eating. Awake
 * builds both graph objects, captures default label colours and clears the display, so it must run
 * before any other member is used. SetData draws a static snapshot, either from the character's
 * saved nutrient data or from a DrawNutrientParameter. For the eating animation, a
 * DrawNutrientParameterForRestaurantEatScene is filled in, given its own Initialize, and passed to
 * InitializeAnimation. After that, PlayAnimation or SkipAnimation starts it, and every frame
 * Update calls UpdateAnimation, which steps that object's state machine and copies its
 * interpolated values into the labels and graphs.
 */
using UnityEngine;

using Evlalin;
using Game.Prefab;

namespace Game.Prefab
{
	public class NutrientGraphController : MonoBehaviour
	{
		/// <summary>
		/// Plain data for SetData: when it is passed non-null, these three totals and afterLevel
		/// replace the character's saved totals and level.
		/// </summary>
		public class DrawNutrientParameter
		{
			public int numMeat;
			public int numFish;
			public int numVegeta;
			public int afterLevel;
		}


		/// <summary>
		/// A per-level animation from the pre-meal values up to the character's saved values.
		/// Points are fill ratios from 0 to 1 and Nutrients are counter values; in each Vector3, x
		/// is meat, y is fish and z is vegetable. Every level crossed between _beforeLevel and
		/// _character.level is played as its own segment that ends full.
		/// </summary>
		public class DrawNutrientParameterForRestaurantEatScene
		{
			/// <summary>
			/// Polling waits for PlayAnimation, Move interpolates segment by segment, Wait holds
			/// for a fixed number of Update calls, and End has no case in Update, so nothing more
			/// happens.
			/// </summary>
			public enum GraphState
			{
				Polling,
				Move,
				Wait,
				End,
				Max
			}

			/// <summary>
			/// Invoked once for each level boundary crossed, in both Update and SkipAnimation.
			/// </summary>
			public delegate void LevelUpEvent();

			/// <summary>
			/// Counted in Update calls, not seconds, so how long Wait lasts depends on the frame
			/// rate.
			/// </summary>
			const int waitCountMax = 30;

			/// <summary>
			/// Initialize and SetInfo read _character, so it and the four _before fields must be
			/// set before Initialize is called.
			/// </summary>
			public Character _character;
			/// <summary>
			/// Advances by one at each level-up segment until it equals _character.level.
			/// </summary>
			public int _beforeLevel;
			/// <summary>
			/// Reduced by that level's threshold at each level-up, so it holds the experience
			/// carried into the next level.
			/// </summary>
			public int _beforeNutrientMeat;
			public int _beforeNutrientFish;
			public int _beforeNutrientVegeta;


			public Vector3 _originalPoint = new Vector3();

			public Vector3 _startPoint = new Vector3();
			Vector3 _startNutrient = new Vector3();
			/// <summary>
			/// Starts full so that an unset channel would lerp toward a full bar.
			/// </summary>
			Vector3 _endPoint = new Vector3(1, 1, 1);
			Vector3 _endNutrient = new Vector3();

			/// <summary>
			/// The outputs of each step, read by UpdateAnimation to drive the eat-scene graph
			/// (_nowPoint) and the counter labels (_nowNutrient).
			/// </summary>
			public Vector3 _nowPoint = new Vector3();
			public Vector3 _nowNutrient = new Vector3();

			/// <summary>
			/// The experience needed at _beforeLevel. All three come from the same table lookup, so
			/// they are equal.
			/// </summary>
			private int _meatMax;
			private int _fishMax;
			private int _vegetaMax;

			/// <summary>
			/// Segment progress from 0 to 1. _waitCount counts Update calls spent in Wait.
			/// </summary>
			private float _graphTime;
			private int _waitCount;


			LevelUpEvent _levelUpCallback;

			public int _maxLevel;          // [Backup.BackupData.CharaInfo.Character.level]のキャラのMaxレベル
			public int _countStopMax;      // グラフの伸びが止まる経験値(MaxレベルのNextEXP)
			public bool _isChangeColorForLabelGraphLevel;  // [this._maxLevel]のレベルに達したとき、レベルのラベルの色を変える必要があるか


			public GraphState State { get; set; }



			/// <summary>
			/// Puts the state machine in Polling, stores the callback and builds the first segment
			/// with isInitialize set, then looks up the level cap and the counter ceiling that are
			/// used once the max level is reached.
			/// </summary>
			public void Initialize(LevelUpEvent callback)
			{
				State = GraphState.Polling;

				_levelUpCallback = callback;
				SetInfo(false, true);

				this._maxLevel = Table.CharaTable.GetMaxLevel(this._character.charaID);
				MinoType.CharaGrowthType charaGrowthType = Table.CharaTable.GetCharaGrowthType(this._character.charaID);
				// The experience threshold of the level just below the cap. For a cap of 50, this
				// is level 49's next-level EXP; UpdateAnimation shows it as the frozen counter
				// value at max level.
				this._countStopMax = Table.CharaGrowthTypeExpTable.GetNextLevelEXP(charaGrowthType, this._maxLevel - 1);
			}

			/// <summary>
			/// Builds the start and end of the segment for the current _beforeLevel. On a level-up
			/// it first carries the overflow forward and increments the level. The last level
			/// animates toward the saved totals, while an intermediate level animates to a full
			/// bar. It finishes by rewinding progress to the segment start.
			/// </summary>
			private void SetInfo(bool isLevelUp, bool isInitialize = false)
			{
				if (isLevelUp)
				{
					// The carried value is what remains after paying this level's threshold. With
					// a threshold of 100 and 130 meat, the next level starts from 30.
					_beforeNutrientMeat -= _meatMax;
					_beforeNutrientFish -= _fishMax;
					_beforeNutrientVegeta -= _vegetaMax;
					_beforeLevel++;
				}



				_meatMax = Table.CharaGrowthTypeExpTable.GetNextLevelEXP(Table.CharaTable.GetCharaGrowthType(_character.charaID), _beforeLevel);
				_fishMax = _meatMax;
				_vegetaMax = _meatMax;


				// Last segment: the bar moves to the character's saved totals rather than to full.
				if (_beforeLevel == _character.level)
				{
					// 現在のレベルの場合
					Backup.BackupData.NutrientInfo.DisplayParameter nutrientDispInfo = _character.nutrientInfo.GetDisplayParameter(_character.charaID);

					// オーバーフローフラグ(最新の第一引数か第二引数の料理順序がオーバーフローかつ最後)が付いている料理を食べたときの処理
					if (_beforeNutrientMeat > _meatMax)
					{
						// Over-threshold case: both ends are pinned at 1, so the bar stays full.
						// After a level-up the counter also starts at its end value and does not
						// count.
						_endNutrient[0] = nutrientDispInfo.meat.total;
						_endPoint[0] = 1;
						_startNutrient[0] = isLevelUp ? _endNutrient[0] : _beforeNutrientMeat;
						_startPoint[0] = 1;
					}
					else
					{
						// Normal case. With 40 meat before eating, a threshold of 100 and a saved
						// total of 70, the bar goes from 0.4 to 0.7 and the counter from 40 to 70.
						// After a level-up, both start from 0.
						_startNutrient[0] = isLevelUp ? 0 : _beforeNutrientMeat;
						_startPoint[0] = isLevelUp ? 0 : (float)_startNutrient[0] / (float)_meatMax;
						_endNutrient[0] = nutrientDispInfo.meat.total;
						_endPoint[0] = (float)nutrientDispInfo.meat.total / (float)_meatMax;
					}

					// Fish uses the same rules as meat, on the y channel.
					if (_beforeNutrientFish > _fishMax)
					{
						_endNutrient[1] = nutrientDispInfo.fish.total;
						_endPoint[1] = 1;
						_startNutrient[1] = isLevelUp ? _endNutrient[1] : _beforeNutrientFish;
						_startPoint[1] = 1;
					}
					else
					{
						_startNutrient[1] = isLevelUp ? 0 : _beforeNutrientFish;
						_startPoint[1] = isLevelUp ? 0 : (float)_startNutrient[1] / (float)_fishMax;
						_endNutrient[1] = nutrientDispInfo.fish.total;
						_endPoint[1] = (float)nutrientDispInfo.fish.total / (float)_fishMax;
					}

					// Vegetable uses the same rules as meat, on the z channel.
					if (_beforeNutrientVegeta > _vegetaMax)
					{
						_endNutrient[2] = nutrientDispInfo.vegetable.total;
						_endPoint[2] = 1;
						_startNutrient[2] = isLevelUp ? _endNutrient[2] : _beforeNutrientVegeta;
						_startPoint[2] = 1;
					}
					else
					{
						_startNutrient[2] = isLevelUp ? 0 : _beforeNutrientVegeta;
						_startPoint[2] = isLevelUp ? 0 : (float)_startNutrient[2] / (float)_vegetaMax;
						_endNutrient[2] = nutrientDispInfo.vegetable.total;
						_endPoint[2] = (float)nutrientDispInfo.vegetable.total / (float)_vegetaMax;
					}


					// Reaching the cap stops the counter sound effect, because the counters are
					// frozen at that point.
					if (_beforeLevel == _maxLevel)
						SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
				}
				else
				{
					// (グラフ伸びて)レベルアップする場合
					int nextExp = _meatMax;
					// Intermediate level: the counter starts at 0, except on the first segment,
					// where it starts at the pre-meal value. The bar starts at the carried ratio,
					// clamped to the range 0 to 1, and ends full with the counter at the
					// threshold.
					int nextNutrient = 0;
					if (isInitialize)
						nextNutrient = _beforeNutrientMeat;
					// Clamped because the carried value can exceed the threshold (for example 150
					// / 100 = 1.5) or be negative.
					float nextPoint = (float)_beforeNutrientMeat / (float)_meatMax;
					if (nextPoint > 1.0f)
						nextPoint = 1.0f;
					else if (nextPoint < 0.0f)
						nextPoint = 0.0f;


					// Overflow keeps the counter still at its raw value. With 150 against a
					// threshold of 100, the counter reads 150 to 150 while the bar sits at 1.
					if (_beforeNutrientMeat > _meatMax)
					{
						nextNutrient = _beforeNutrientMeat;
						nextExp = _beforeNutrientMeat;
						nextPoint = 1;
					}

					_startNutrient[0] = nextNutrient;
					_startPoint[0] = nextPoint;
					_endNutrient[0] = nextExp;
					_endPoint[0] = 1;


					// Fish repeats the meat steps, written to the y channel.
					nextExp = _fishMax;
					nextNutrient = 0;
					if (isInitialize)
						nextNutrient = _beforeNutrientFish;
					nextPoint = (float)_beforeNutrientFish / (float)_fishMax;
					if (nextPoint > 1.0f)
						nextPoint = 1.0f;
					else if (nextPoint < 0.0f)
						nextPoint = 0.0f;

					if (_beforeNutrientFish > _fishMax)
					{
						nextNutrient = _beforeNutrientFish;
						nextExp = _beforeNutrientFish;
						nextPoint = 1;
					}

					_startNutrient[1] = nextNutrient;
					_startPoint[1] = nextPoint;
					_endNutrient[1] = nextExp;
					_endPoint[1] = 1;


					// Vegetable repeats the meat steps, written to the z channel.
					nextExp = _vegetaMax;
					nextNutrient = 0;
					if (isInitialize)
						nextNutrient = _beforeNutrientVegeta;
					nextPoint = (float)_beforeNutrientVegeta / (float)_vegetaMax;
					if (nextPoint > 1.0f)
						nextPoint = 1.0f;
					else if (nextPoint < 0.0f)
						nextPoint = 0.0f;

					if (_beforeNutrientVegeta > _vegetaMax)
					{
						nextNutrient = _beforeNutrientVegeta;
						nextExp = _beforeNutrientVegeta;
						nextPoint = 1;
					}

					_startNutrient[2] = nextNutrient;
					_startPoint[2] = nextPoint;
					_endNutrient[2] = nextExp;
					_endPoint[2] = 1;
				}
				
				// Rewinding here lets the Move branch of Update, which sees _graphTime back below
				// 1, continue straight into the new segment on the next frame.
				_graphTime = 0;
				_nowPoint = Vector3.Lerp(_startPoint, _endPoint, _graphTime);
				_nowNutrient = Vector3.Lerp(_startNutrient, _endNutrient, _graphTime);
			}

			/// <summary>
			/// Starts the current segment from its beginning; nothing moves until Update runs.
			/// </summary>
			public void PlayAnimation()
			{
				_graphTime = 0;
				State = GraphState.Move;
			}

			/// <summary>
			/// Jumps through every remaining segment in one call, invoking the callback once for
			/// each level crossed. It ends only once _beforeLevel equals _character.level, so it
			/// expects _beforeLevel to start at or below that level.
			/// </summary>
			public void SkipAnimation()
			{
				while(true)
				{
					_graphTime = 1;
					if(_beforeLevel == _character.level)
					{
						_nowPoint = Vector3.Lerp(_startPoint, _endPoint, 1);
						_nowNutrient = Vector3.Lerp(_startNutrient, _endNutrient, 1);
						State = GraphState.End;
						break;
					}
					else
					{
						_nowPoint = Vector3.Lerp(_startPoint, _endPoint, 1);
						_nowNutrient = Vector3.Lerp(_startNutrient, _endNutrient, 1);
						SetInfo(true);
						if(_levelUpCallback != null)
						{
							_levelUpCallback.Invoke();
						}
					}
				}
				SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
			}

			/// <summary>
			/// Called once per frame by the controller's UpdateAnimation. Polling and Wait
			/// repeatedly stop the counter sound effect, so PlaySE for it must come after the first
			/// Update in Polling.
			/// </summary>
			public void Update()
			{
                switch (State)
                {
                    case GraphState.Polling:
                        SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
						break;

                    case GraphState.Move:
                        if (_graphTime < 1)
                        {
                            // At 0.6 per second a segment takes about 1.67 s; at 60 fps that is
                            // roughly 0.01 per frame. A small overshoot past 1 is harmless because
                            // Vector3.Lerp clamps t to the range 0 to 1.
                            _graphTime += 0.6f * Time.deltaTime;
                            _nowPoint = Vector3.Lerp(_startPoint, _endPoint, _graphTime);
                            _nowNutrient = Vector3.Lerp(_startNutrient, _endNutrient, _graphTime);
                        }
                        else if (_beforeLevel == _character.level)
                        {
							// 最終値
                            _nowPoint = Vector3.Lerp(_startPoint, _endPoint, 1);
                            _nowNutrient = Vector3.Lerp(_startNutrient, _endNutrient, 1);
                            // The final segment has finished, so the animation moves to Wait.
                            State = GraphState.Wait;
							SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
						}
                        else
                        {
                            _nowPoint = Vector3.Lerp(_startPoint, _endPoint, 1);
                            _nowNutrient = Vector3.Lerp(_startNutrient, _endNutrient, 1);
							// An intermediate segment has finished: SetInfo(true) advances the
							// level and resets _graphTime, so the next frame animates the
							// following level.
							SoundManager.PlaySE("SE_TOWN_EAT_DIAGRAM_MAX");
                            SetInfo(true);
                            if (_levelUpCallback != null)
                            {
                                _levelUpCallback.Invoke();
                            }
						}
						break;

                    case GraphState.Wait:
                        SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
                        // After 30 calls in Wait, the state becomes End.
                        if (++_waitCount >= waitCountMax)
							State = GraphState.End;
						break;
                }
			}
		}

		/// <summary>
		/// Cloned twice in Awake: once for the static current graph and once for the eat-scene
		/// overlay, which share position, scale and depth.
		/// </summary>
		[Header("●Object Property")]
		[Tooltip("現在値グラフのプレハブ")]
		[SerializeField] GameObject _prefabCurrentGraph;
		[Tooltip("現在値グラフのスケール調整用ターゲット")]
		[SerializeField] GameObject _targetScaleForCurrentGraph;
		[Tooltip("現在値グラフの座標オフセット")]
		[SerializeField] public Vector2 _offsetPositionCurrentGraph = new Vector2(0.0f, 0.0f);
		/// <summary>
		/// Created in Awake, and every other method depends on them existing.
		/// </summary>
		[System.NonSerialized] GameObject _objectCurrentGraph;
		[System.NonSerialized] public CurrentNutrientGraph _componentCurrentGraph;
		[System.NonSerialized] GameObject _objectEatSceneGraph;
		[System.NonSerialized] public CurrentNutrientGraph _componentEatSceneGraph;

		[Header("●Chara Level Property")]
		[Tooltip("キャラクターレベル単位のラベル")]
		[SerializeField] public UILabel _labelLevel;
		[Tooltip("キャラクターレベル現在値のラベル")]
		[SerializeField] public UILabel _labelCurrentLevel;
		[Tooltip("キャラクターレベル最大値のラベル")]
		[SerializeField] public UILabel _labelMaxLevel;

		[Header("●Nutrient Property")]
		[Tooltip("ベジタブル経験値のラベル")]
		[SerializeField] public UILabel _labelVegetaMolecule;
		[Tooltip("ベジタブル経験値の上限ラベル")]
		[SerializeField] public UILabel _labelVegetaMax;
		[Tooltip("ベジタブル経験値の残りラベル")]
		[SerializeField] public UILabel _labelVegetaRest;
		[Tooltip("ミート経験値のラベル")]
		[SerializeField] public UILabel _labelMeatMolecule;
		[Tooltip("ミート経験値の上限ラベル")]
		[SerializeField] public UILabel _labelMeatMax;
		[Tooltip("ミート経験値の残りラベル")]
		[SerializeField] public UILabel _labelMeatRest;
		[Tooltip("フィッシュ経験値のラベル")]
		[SerializeField] public UILabel _labelFishMolecule;
		[Tooltip("フィッシュ経験値の上限ラベル")]
		[SerializeField] public UILabel _labelFishMax;
		[Tooltip("フィッシュ経験値の残りラベル")]
		[SerializeField] public UILabel _labelFishRest;
		
		/// <summary>
		/// Used for a nutrient counter that has no remaining experience to fill.
		/// </summary>
		[Tooltip("栄養が満タンの場合のベース色")]
		[SerializeField, ColorUsage(true)] public Color _colorBaseNutrientFull = new Color();
		[Tooltip("栄養が満タンの場合のエフェクト色")]
		[SerializeField, ColorUsage(true)] public Color _colorEffectNutrientFull = new Color();
		/// <summary>
		/// Overwritten in Awake with the meat label's own colours, so any inspector value here is
		/// replaced at runtime.
		/// </summary>
		[Tooltip("栄養素表示のデフォルトベース色")]
		[SerializeField, ColorUsage(true)] public Color _colorBaseNutrientDefault = new Color();
		[Tooltip("栄養素表示のデフォルトエフェクト色")]
		[SerializeField, ColorUsage(true)] public Color _colorEffectNutrientDefault = new Color();


		[Header("●Title Property")]
		[SerializeField] public GameObject _gameObjectTitleNutrientGraph;



		/// <summary>
		/// Overwritten in Awake from _labelCurrentLevel, along with the gradient and effect
		/// defaults below.
		/// </summary>
		[Tooltip("レベル表示のデフォルトベース色")]
		[SerializeField, ColorUsage(true)] public Color _colorBaseLevelDefault = new Color();
		[Tooltip("レベル表示のデフォルトグラデーション上端色色")]
		[SerializeField, ColorUsage(true)] public Color _colorGradientTopLevelDefault = new Color();
		[Tooltip("レベル表示のデフォルトグラデーション下端色")]
		[SerializeField, ColorUsage(true)] public Color _colorGradientBottomLevelDefault = new Color();
		[Tooltip("レベル表示のデフォルトエフェクト色")]
		[SerializeField, ColorUsage(true)] public Color _colorEffectLevelDefault = new Color();
		[Tooltip("レベル最大時のベース色")]
		[SerializeField, ColorUsage(true)] public Color _colorBaseLevelMax = new Color();
		[Tooltip("レベル最大時のグラデーション上端色色")]
		[SerializeField, ColorUsage(true)] public Color _colorGradientTopLevelMax = new Color();
		[Tooltip("レベル最大時のグラデーション下端色")]
		[SerializeField, ColorUsage(true)] public Color _colorGradientBottomLevelMax = new Color();
		[Tooltip("レベル最大時のエフェクト色")]
		[SerializeField, ColorUsage(true)] public Color _colorEffectLevelMax = new Color();

		[Tooltip("レベルアップ時のグラデーション上端色色")]
		[SerializeField, ColorUsage(true)] public Color _colorGradientTopLevelUp = new Color();
		[Tooltip("レベルアップ時のグラデーション下端色")]
		[SerializeField, ColorUsage(true)] public Color _colorGradientBottomLevelUp = new Color();
		[Tooltip("レベルアップ時のエフェクト色")]
		[SerializeField, ColorUsage(true)] public Color _colorEffectLevelUp = new Color();


		// チェック後バックアップ
		[System.NonSerialized] private int _numRestVegeta;
		[System.NonSerialized] private int _numRestFish;
		[System.NonSerialized] private int _numRestMeat;
		
		/// <summary>
		/// Stays null until InitializeAnimation, and UpdateAnimation does nothing while it is null.
		/// </summary>
		[System.NonSerialized] private DrawNutrientParameterForRestaurantEatScene _eatSceneGraphInfo;

		/// <summary>
		/// True when that nutrient's remaining experience is 0. SetData recomputes them;
		/// UpdateAnimation sets them only at max level and never clears them.
		/// </summary>
		public bool IsFullVegeta { get; set; }
		public bool IsFullFish { get; set; }
		public bool IsFullMeat { get; set; }
		/// <summary>
		/// Affects only the eat-scene graph object.
		/// </summary>
		public void SetEnableColorAnimeForCurrentGraph(bool isEnable)
		{
			this._componentEatSceneGraph._isEnableColorAnimation = isEnable;
		}

		/// <summary>
		/// Forwards the flag to both graph components.
		/// </summary>
		public void SetControlRenderQueue(bool isControl)
		{
			_componentCurrentGraph.SetContorlRenderQueue(isControl);
			_componentEatSceneGraph.SetContorlRenderQueue(isControl);
		}

		/// <summary>
		/// Restores the default gradients and effect colours of both level labels and the three
		/// counter labels' colours; the level labels' base colours are left unchanged.
		/// </summary>
		public void ResetTextColor()
		{
			this._labelLevel.gradientTop = this._colorGradientTopLevelDefault;
			this._labelLevel.gradientBottom = this._colorGradientBottomLevelDefault;
			this._labelLevel.effectColor = this._colorEffectLevelDefault;
			this._labelCurrentLevel.gradientTop = this._colorGradientTopLevelDefault;
			this._labelCurrentLevel.gradientBottom = this._colorGradientBottomLevelDefault;
			this._labelCurrentLevel.effectColor = this._colorEffectLevelDefault;
			this._labelFishMolecule.color = this._colorBaseNutrientDefault;
			this._labelFishMolecule.effectColor = this._colorEffectNutrientDefault;
			this._labelMeatMolecule.color = this._colorBaseNutrientDefault;
			this._labelMeatMolecule.effectColor = this._colorEffectNutrientDefault;
			this._labelVegetaMolecule.color = this._colorBaseNutrientDefault;
			this._labelVegetaMolecule.effectColor = this._colorEffectNutrientDefault;
		}

		/// <summary>
		/// Draws a static snapshot and hides the eat-scene overlay. For each nutrient, remaining =
		/// threshold − value, clamped to the range from 0 to the threshold, and the fill is
		/// (threshold − remaining) / threshold. Colours are only set toward max or full here;
		/// ResetTextColor or Clear is needed to return to the defaults.
		/// </summary>
		public void SetData(Character data, DrawNutrientParameter nutrientExp = null)
		{
			_componentEatSceneGraph.gameObject.SetActive(false);

			IsFullFish = false;
			IsFullMeat = false;
			IsFullVegeta = false;

			Backup.BackupData.NutrientInfo.DisplayParameter backupNutrient = data.nutrientInfo.GetDisplayParameter(data.charaID);

			int currentLevel = (nutrientExp != null) ? nutrientExp.afterLevel : data.level;
			if(nutrientExp != null)
			{
				currentLevel = nutrientExp.afterLevel;
			}

			// currentLevel is clamped to the cap, so a later equality test with level means "at
			// max level".
			int level= Table.CharaTable.GetMaxLevel(data.charaID);
			if(currentLevel >= level)
			{
				currentLevel = level;
			}
			_labelCurrentLevel.text = currentLevel.ToString();
			_labelMaxLevel.text = "/" + level.ToString();

			if(currentLevel >= level)
			{
				_labelLevel.gradientTop = _colorGradientTopLevelMax;
				_labelLevel.gradientBottom = _colorGradientBottomLevelMax;
				_labelLevel.effectColor = _colorEffectLevelMax;
				_labelCurrentLevel.gradientTop = _colorGradientTopLevelMax;
				_labelCurrentLevel.gradientBottom = _colorGradientBottomLevelMax;
				_labelCurrentLevel.effectColor = _colorEffectLevelMax;
			}

			// The experience needed at the displayed level; it is both the denominator and the
			// basis for the remaining counts.
			int nextLevel = Table.CharaGrowthTypeExpTable.GetNextLevelEXP(Table.CharaTable.GetCharaGrowthType(data.charaID), currentLevel);


			int numFish = 0;
			int numMeat = 0;
			int numVegeta = 0;
			if(nutrientExp == null)
			{
				numVegeta = backupNutrient.vegetable.total;
				numFish = backupNutrient.fish.total;
				numMeat = backupNutrient.meat.total;
			}
			else
			{
				numVegeta = nutrientExp.numVegeta;
				numFish = nutrientExp.numFish;
				numMeat = nutrientExp.numMeat;
			}

			// 栄養ラベルセット
			_labelVegetaMolecule.text = numVegeta.ToString();
			_labelFishMolecule.text = numFish.ToString();
			_labelMeatMolecule.text = numMeat.ToString();
			_labelVegetaMax.text = "/" + nextLevel.ToString();
			_labelFishMax.text = "/" + nextLevel.ToString();
			_labelMeatMax.text = "/" + nextLevel.ToString();


			// At max level nothing remains, which also makes every IsFull flag true and every fill
			// 1.
			if(currentLevel == level)
			{
				_numRestVegeta = 0;	
				_numRestFish = 0;
				_numRestMeat = 0;
			}
			else if(nutrientExp == null)
			{
				_numRestVegeta = nextLevel - backupNutrient.vegetable.total;	
				_numRestFish = nextLevel - backupNutrient.fish.total;
				_numRestMeat = nextLevel - backupNutrient.meat.total;
			}
			else
			{
				_numRestVegeta = nextLevel - nutrientExp.numVegeta;	
				_numRestFish = nextLevel - nutrientExp.numFish;
				_numRestMeat = nextLevel - nutrientExp.numMeat;
			}

			// With a threshold of 200, a value of 250 gives −50, which is raised to 0; a negative
			// value would push remaining above 200, which is lowered to 200.
			if(_numRestVegeta >= nextLevel)
			{
				_numRestVegeta = nextLevel;	
			}
			else if(_numRestVegeta < 0)
			{
				_numRestVegeta = 0;	
			}

			if(_numRestFish >= nextLevel)
			{
				_numRestFish = nextLevel;	
			}
			else if(_numRestFish < 0)
			{
				_numRestFish = 0;	
			}

			if(_numRestMeat >= nextLevel)
			{
				_numRestMeat = nextLevel;	
			}
			else if(_numRestMeat < 0)
			{
				_numRestMeat = 0;	
			}

			_labelVegetaRest.text = _numRestVegeta.ToString();
			_labelFishRest.text = _numRestFish.ToString();
			_labelMeatRest.text = _numRestMeat.ToString();




			// Example: a threshold of 200 with 150 meat gives 50 remaining, so the fill is 150 /
			// 200 = 0.75.
			_componentCurrentGraph.TravelPointMeat = (currentLevel == level) ? 1.0f : (float)(nextLevel - _numRestMeat) / (float)nextLevel;
			_componentCurrentGraph.TravelPointFish = (currentLevel == level) ? 1.0f : (float)(nextLevel - _numRestFish) / (float)nextLevel;
			_componentCurrentGraph.TravelPointVegeta = (currentLevel == level) ? 1.0f : (float)(nextLevel - _numRestVegeta) / (float)nextLevel;

			// The same ceiling as _countStopMax in the animation class: the threshold of the level
			// below the cap.
			int maxLevelNextLevel = Table.CharaGrowthTypeExpTable.GetNextLevelEXP(Table.CharaTable.GetCharaGrowthType(data.charaID), level - 1);
			if(_numRestFish == 0)
			{
				// Tests data.level, the stored level, rather than the clamped currentLevel taken
				// from afterLevel.
				if(data.level == level)
				{
					_labelFishMolecule.text = maxLevelNextLevel.ToString();
					_labelFishMax.text = maxLevelNextLevel.ToString();
				}
				_labelFishMolecule.color = this._colorBaseNutrientFull;
				_labelFishMolecule.effectColor = this._colorEffectNutrientFull;
			}
			if(_numRestMeat == 0)
			{
				if(data.level == level)
				{
					_labelMeatMolecule.text = maxLevelNextLevel.ToString();
					_labelMeatMax.text = maxLevelNextLevel.ToString();
				}
				_labelMeatMolecule.color = this._colorBaseNutrientFull;
				_labelMeatMolecule.effectColor = this._colorEffectNutrientFull;
			}
			if(_numRestVegeta == 0)
			{
				if(data.level == level)
				{
					_labelVegetaMolecule.text = maxLevelNextLevel.ToString();
					_labelVegetaMax.text = maxLevelNextLevel.ToString();
				}
				_labelVegetaMolecule.color = this._colorBaseNutrientFull;
				_labelVegetaMolecule.effectColor = this._colorEffectNutrientFull;
			}

			// Recomputed on every call from the clamped remaining counts.
			this.IsFullFish = (_numRestFish == 0) ? true : false;
			this.IsFullMeat = (_numRestMeat == 0) ? true : false;
			this.IsFullVegeta = (_numRestVegeta == 0) ? true : false;

			// Orange is used only when afterLevel rises above the stored level but stays below the
			// cap; reaching the cap keeps the graph green.
			bool isUpLevel = false;
			if(nutrientExp != null)
			{
				if(nutrientExp.afterLevel > data.level)
				{
					if(nutrientExp.afterLevel != level)
					{
						isUpLevel = true;
					}
				}
			}

			if(isUpLevel)
			{
				_componentCurrentGraph.SetGraphColor(new Color32(255, 204, 102, 255));//light_orange
			}
			else
			{
				_componentCurrentGraph.SetGraphColor(new Color32(141, 255, 216, 255));//light_green
			}
			// Applies the travel points and colour set above to the static graph.
			_componentCurrentGraph.UpdateGraph();
		}

		/// <summary>
		/// Delegates entirely to SetData.
		/// </summary>
		public void SetDataForRestaurant(Character data, DrawNutrientParameter nutrientExp = null)
		{
			SetData(data, nutrientExp);
		}

		/// <summary>
		/// Stores the animation object for UpdateAnimation and makes the static graph green. The
		/// overlay is made green only if the animation starts at the cap; otherwise UpdateAnimation
		/// turns it green when the cap is reached.
		/// </summary>
		public void InitializeAnimation(DrawNutrientParameterForRestaurantEatScene nutrient)
		{
			_eatSceneGraphInfo = nutrient;
			_componentCurrentGraph.SetGraphColor(new Color32(141, 255, 216, 255));
			if(_eatSceneGraphInfo._beforeLevel == _eatSceneGraphInfo._maxLevel)
			{
				_componentEatSceneGraph.SetGraphColor(new Color32(141, 255, 216, 255));
			}
		}

		/// <summary>
		/// Needs InitializeAnimation first, or the call on the stored object throws.
		/// UpdateAnimation runs first so the labels show the start values while still in Polling;
		/// that Polling step stops the counter sound, so PlaySE must come last.
		/// </summary>
		public void PlayAnimation()
		{
			UpdateAnimation();
			_eatSceneGraphInfo.PlayAnimation();
			SoundManager.PlaySE("SE_UICOMMON_COUNTER_01");
		}

		/// <summary>
		/// Finishes every segment inside the animation object, then pushes the final values to the
		/// labels and graphs in the same frame.
		/// </summary>
		public void SkipAnimation()
		{
			_eatSceneGraphInfo.SkipAnimation();
			UpdateAnimation();
		}

		/// <summary>
		/// Steps the animation by one Update, then mirrors its state. Counters, denominators,
		/// remaining counts and overlay fill all come from the animated level's threshold; at the
		/// cap, they are pinned to _countStopMax and full bars.
		/// </summary>
		public void UpdateAnimation()
		{
			if(this._eatSceneGraphInfo != null)
			{
				this._eatSceneGraphInfo.Update();
				int nextLevelMolecule = Table.CharaGrowthTypeExpTable.GetNextLevelEXP(Table.CharaTable.GetCharaGrowthType(_eatSceneGraphInfo._character.charaID), _eatSceneGraphInfo._beforeLevel);

				int numVegeta = 0;
				int numFish = 0;
				int numMeat = 0;
				if(this._eatSceneGraphInfo._beforeLevel == _eatSceneGraphInfo._maxLevel)
				{
					numVegeta = this._eatSceneGraphInfo._countStopMax;
					numFish = this._eatSceneGraphInfo._countStopMax;
					numMeat = this._eatSceneGraphInfo._countStopMax;
					nextLevelMolecule = this._eatSceneGraphInfo._countStopMax;
				}
				else
				{
					// The cast truncates, so a counter lerped to 69.8 displays as 69.
					numVegeta = (int)this._eatSceneGraphInfo._nowNutrient[2];
					numFish = (int)this._eatSceneGraphInfo._nowNutrient[1];
					numMeat = (int)this._eatSceneGraphInfo._nowNutrient[0];
				}
				this._labelVegetaMolecule.text = numVegeta.ToString();
				this._labelFishMolecule.text = numFish.ToString();
				this._labelMeatMolecule.text = numMeat.ToString();

				if(_eatSceneGraphInfo._beforeLevel == _eatSceneGraphInfo._maxLevel)
				{
					this._labelVegetaMolecule.color = this._colorBaseNutrientFull;
					this._labelVegetaMolecule.effectColor = _colorEffectNutrientFull;
					this._labelFishMolecule.color = this._colorBaseNutrientFull;
					this._labelFishMolecule.effectColor = _colorEffectNutrientFull;
					this._labelMeatMolecule.color = this._colorBaseNutrientFull;
					this._labelMeatMolecule.effectColor = _colorEffectNutrientFull;
				}
				else
				{
					// 経験値の文字色をアニメーション完了時点で満タンかそうでないか
					if(numVegeta > nextLevelMolecule)
					{
						this._labelVegetaMolecule.color = this._colorBaseNutrientFull;
						this._labelVegetaMolecule.effectColor = _colorEffectNutrientFull;
					}
					else
					{
						this._labelVegetaMolecule.color = this._colorBaseNutrientDefault;
						this._labelVegetaMolecule.effectColor = _colorEffectNutrientDefault;
					}

					if(numFish > nextLevelMolecule)
					{
						this._labelFishMolecule.color = this._colorBaseNutrientFull;
						this._labelFishMolecule.effectColor = _colorEffectNutrientFull;
					}
					else
					{
						this._labelFishMolecule.color = this._colorBaseNutrientDefault;
						this._labelFishMolecule.effectColor = _colorEffectNutrientDefault;
					}

					if(numMeat > nextLevelMolecule)
					{
						this._labelMeatMolecule.color = this._colorBaseNutrientFull;
						this._labelMeatMolecule.effectColor = _colorEffectNutrientFull;
					}
					else
					{
						this._labelMeatMolecule.color = this._colorBaseNutrientDefault;
						this._labelMeatMolecule.effectColor = _colorEffectNutrientDefault;
					}
				}


				this._labelCurrentLevel.text = this._eatSceneGraphInfo._beforeLevel.ToString();
				this._labelMaxLevel.text = "/" + this._eatSceneGraphInfo._maxLevel.ToString();
				if(this._eatSceneGraphInfo._beforeLevel == _eatSceneGraphInfo._maxLevel)
				{
					this._labelVegetaMax.text = "/" + this._eatSceneGraphInfo._countStopMax.ToString();
					this._labelFishMax.text = "/" + this._eatSceneGraphInfo._countStopMax.ToString();
					this._labelMeatMax.text = "/" + this._eatSceneGraphInfo._countStopMax.ToString();
					// The level labels change colour only when the animation object asks for it;
					// otherwise they keep their current colours.
					if(this._eatSceneGraphInfo._isChangeColorForLabelGraphLevel)
					{
						this._labelLevel.gradientTop = this._colorGradientTopLevelMax;
						this._labelLevel.gradientBottom = this._colorGradientBottomLevelMax;
						this._labelLevel.effectColor = this._colorEffectLevelMax;
						this._labelCurrentLevel.gradientTop = this._colorGradientTopLevelMax;
						this._labelCurrentLevel.gradientBottom = this._colorGradientBottomLevelMax;
						this._labelCurrentLevel.effectColor = this._colorEffectLevelMax;
					}
				}
				else
				{
					this._labelVegetaMax.text = "/" + nextLevelMolecule.ToString();
					this._labelFishMax.text = "/" + nextLevelMolecule.ToString();
					this._labelMeatMax.text = "/" + nextLevelMolecule.ToString();
					if(this._eatSceneGraphInfo._isChangeColorForLabelGraphLevel)
					{
						this._labelLevel.gradientTop = this._colorGradientTopLevelUp;
						this._labelLevel.gradientBottom = this._colorGradientBottomLevelUp;
						this._labelLevel.effectColor = this._colorEffectLevelUp;
						this._labelCurrentLevel.gradientTop = this._colorGradientTopLevelUp;
						this._labelCurrentLevel.gradientBottom = this._colorGradientBottomLevelUp;
						this._labelCurrentLevel.effectColor = this._colorEffectLevelUp;
					}
				}
				


				// At the cap all remaining counts are zero and the flags are set true; below the
				// cap the flags are left as they were.
				if(this._eatSceneGraphInfo._beforeLevel == _eatSceneGraphInfo._maxLevel)
				{
					_numRestVegeta = 0;	
					_numRestFish = 0;
					_numRestMeat = 0;

					IsFullMeat = true;
					IsFullFish = true;
					IsFullVegeta = true;
				}
				else 
				{
					// Example: a threshold of 100 with a counter at 70.4 gives 100 − 70 = 30
					// remaining, clamped below as in SetData.
					this._numRestVegeta = nextLevelMolecule - (int)this._eatSceneGraphInfo._nowNutrient[2];	
					this._numRestFish = nextLevelMolecule - (int)this._eatSceneGraphInfo._nowNutrient[1];
					this._numRestMeat = nextLevelMolecule - (int)this._eatSceneGraphInfo._nowNutrient[0];
				}

				if(this._numRestVegeta >= nextLevelMolecule)
				{
					this._numRestVegeta = nextLevelMolecule;	
				}
				else if(this._numRestVegeta < 0)
				{
					this._numRestVegeta = 0;	
				}

				if(this._numRestFish >= nextLevelMolecule)
				{
					this._numRestFish = nextLevelMolecule;	
				}
				else if(this._numRestFish < 0)
				{
					this._numRestFish = 0;	
				}

				if(this._numRestMeat >= nextLevelMolecule)
				{
					this._numRestMeat = nextLevelMolecule;	
				}
				else if(this._numRestMeat < 0)
				{
					this._numRestMeat = 0;	
				}

				this._labelVegetaRest.text = this._numRestVegeta.ToString();
				this._labelFishRest.text = this._numRestFish.ToString();
				this._labelMeatRest.text = this._numRestMeat.ToString();




				// At the cap the static graph is emptied and the overlay is filled completely in
				// green. Below it, the static graph holds _originalPoint while the overlay follows
				// the interpolated fill.
				if(this._eatSceneGraphInfo._beforeLevel == _eatSceneGraphInfo._maxLevel)
				{
					_componentCurrentGraph.TravelPointMeat = 0.0f;
					_componentCurrentGraph.TravelPointFish = 0.0f;
					_componentCurrentGraph.TravelPointVegeta = 0.0f;
					_componentEatSceneGraph.TravelPointMeat = 1.0f;
					_componentEatSceneGraph.TravelPointFish = 1.0f;
					_componentEatSceneGraph.TravelPointVegeta = 1.0f;
					_componentEatSceneGraph.SetGraphColor(new Color32(141, 255, 216, 255));//light_green
				}
				else
				{
					_componentCurrentGraph.TravelPointMeat = this._eatSceneGraphInfo._originalPoint[0];
					_componentCurrentGraph.TravelPointFish = this._eatSceneGraphInfo._originalPoint[1];
					_componentCurrentGraph.TravelPointVegeta = this._eatSceneGraphInfo._originalPoint[2];
					_componentEatSceneGraph.TravelPointMeat = this._eatSceneGraphInfo._nowPoint[0];
					_componentEatSceneGraph.TravelPointFish = this._eatSceneGraphInfo._nowPoint[1];
					_componentEatSceneGraph.TravelPointVegeta = this._eatSceneGraphInfo._nowPoint[2];
				}
				_componentCurrentGraph.UpdateGraph();
				_componentEatSceneGraph.UpdateGraph();
			}
		}

		/// <summary>
		/// Resets labels to dashes, zeroes the remaining counts and empties the static graph. The
		/// eat-scene overlay and the IsFull flags are not touched.
		/// </summary>
		public void Clear()
		{
			_labelCurrentLevel.text = "-";
			_labelMaxLevel.text = "/-";


			_labelLevel.gradientTop = _colorGradientTopLevelDefault;
			_labelLevel.gradientBottom= _colorGradientBottomLevelDefault;
			_labelLevel.effectColor = _colorEffectNutrientDefault;
			_labelCurrentLevel.gradientTop = _colorGradientTopLevelDefault;
			_labelCurrentLevel.gradientBottom= _colorGradientBottomLevelDefault;
			_labelCurrentLevel.effectColor = _colorEffectNutrientDefault;

			_labelVegetaMolecule.text = "-";
			_labelFishMolecule.text = "-";
			_labelMeatMolecule.text = "-";
			_labelVegetaMax.text = "/-";
			_labelFishMax.text = "/-";
			_labelMeatMax.text = "/-";

			_numRestVegeta = 0;	
			_numRestFish = 0;
			_numRestMeat = 0;
			_labelVegetaRest.text = "-";
			_labelFishRest.text = "-";
			_labelMeatRest.text = "-";

			_componentCurrentGraph.TravelPointMeat = 0;
			_componentCurrentGraph.TravelPointFish = 0;
			_componentCurrentGraph.TravelPointVegeta = 0;
			_componentCurrentGraph.UpdateGraph();

			_labelFishMolecule.color = this._colorBaseNutrientDefault;
			_labelFishMolecule.effectColor = this._colorEffectNutrientDefault;
			_labelMeatMolecule.color = this._colorBaseNutrientDefault;
			_labelMeatMolecule.effectColor = this._colorEffectNutrientDefault;
			_labelVegetaMolecule.color = this._colorBaseNutrientDefault;
			_labelVegetaMolecule.effectColor = this._colorEffectNutrientDefault;
		}

		/// <summary>
		/// Order matters here. The default colours must be read before any method recolours the
		/// labels, and both graphs must exist before Clear runs, because Clear writes to
		/// _componentCurrentGraph.
		/// </summary>
		void Awake () 
		{
			IsFullFish = false;
			IsFullMeat = false;
			IsFullVegeta = false;

			// The defaults are read from the meat counter label and the current-level label; the
			// other labels are assumed to share these colours when they are restored.
			_colorBaseNutrientDefault = _labelMeatMolecule.color;
			_colorEffectNutrientDefault = _labelMeatMolecule.effectColor;
			_colorBaseLevelDefault = _labelCurrentLevel.color;
			_colorGradientTopLevelDefault = _labelCurrentLevel.gradientTop;
			_colorGradientBottomLevelDefault = _labelCurrentLevel.gradientBottom;
			_colorEffectLevelDefault = _labelCurrentLevel.effectColor;


			// 動的にオブジェクトをインスタンスしてコンポーネントGetComponent
			_objectCurrentGraph = Instantiate(_prefabCurrentGraph) as GameObject;
			_objectCurrentGraph.transform.SetParent(transform, false);
			_objectCurrentGraph.transform.localPosition = _prefabCurrentGraph.transform.localPosition;
			// x is shifted by the offset, while y is scaled by the target's y scale and then
			// shifted. Example: with a prefab y of 10, a scale y of 0.8 and an offset y of 5, the
			// new y is 13.
			var position00 = _objectCurrentGraph.transform.localPosition.x + this._offsetPositionCurrentGraph.x;
			var position01 = _objectCurrentGraph.transform.localPosition.y * _targetScaleForCurrentGraph.transform.localScale.y + this._offsetPositionCurrentGraph.y; 
			_objectCurrentGraph.transform.localPosition = new Vector3(position00, position01, _objectCurrentGraph.transform.localPosition.z);
			_objectCurrentGraph.transform.localScale = _targetScaleForCurrentGraph.transform.localScale;
			_componentCurrentGraph = _objectCurrentGraph.GetComponent<CurrentNutrientGraph>();
			// The clone takes this object's layer so it renders alongside the labels.
			_componentCurrentGraph.gameObject.layer = gameObject.layer; 
			_objectCurrentGraph.gameObject.layer = gameObject.layer; 
			
			// The overlay is built in exactly the same way, from the same prefab, so it sits
			// directly over the static graph.
			_objectEatSceneGraph = Instantiate(_prefabCurrentGraph) as GameObject;
			_objectEatSceneGraph.transform.SetParent(transform, false);
			_objectEatSceneGraph.transform.localPosition = _prefabCurrentGraph.transform.localPosition;
			var position10 = _objectEatSceneGraph.transform.localPosition.x + this._offsetPositionCurrentGraph.x;
			var position11 = _objectEatSceneGraph.transform.localPosition.y * _targetScaleForCurrentGraph.transform.localScale.y + this._offsetPositionCurrentGraph.y;
			// The z value comes from the current graph object, which keeps both graphs on the same
			// depth plane.
			_objectEatSceneGraph.transform.localPosition = new Vector3(position10, position11, _objectCurrentGraph.transform.localPosition.z);
			_objectEatSceneGraph.transform.localScale = _targetScaleForCurrentGraph.transform.localScale;
			_componentEatSceneGraph = _objectEatSceneGraph.GetComponent<CurrentNutrientGraph>();
			_componentEatSceneGraph.gameObject.layer = gameObject.layer; 
			_objectEatSceneGraph.gameObject.layer = gameObject.layer; 
			
			// Both graphs get the same render depth of 14.
			_componentCurrentGraph.GetComponent<UIUnityRenderer>().depth = 14;
			_componentEatSceneGraph.GetComponent<UIUnityRenderer>().depth = _componentCurrentGraph.GetComponent<UIUnityRenderer>().depth;
			Clear();
		}

		/// <summary>
		/// Applies the formula to the current positions, not the prefab's, so each call compounds
		/// it. A y of 13 with a scale of 0.8 and an offset of 5 becomes 15.4.
		/// </summary>
		public void UpdateOffset()
		{
			var position00 = _objectCurrentGraph.transform.localPosition.x + this._offsetPositionCurrentGraph.x;
			var position01 = _objectCurrentGraph.transform.localPosition.y * _targetScaleForCurrentGraph.transform.localScale.y + this._offsetPositionCurrentGraph.y;
			_objectCurrentGraph.transform.localPosition = new Vector3(position00, position01, _objectCurrentGraph.transform.localPosition.z);
			
			var position10 = _objectEatSceneGraph.transform.localPosition.x + this._offsetPositionCurrentGraph.x;
			var position11 = _objectEatSceneGraph.transform.localPosition.y * _targetScaleForCurrentGraph.transform.localScale.y + this._offsetPositionCurrentGraph.y;
			_objectEatSceneGraph.transform.localPosition = new Vector3(position10, position11, _objectCurrentGraph.transform.localPosition.z);
		}

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			// Drives the eat-scene animation every frame; this does nothing until
			// InitializeAnimation has stored an object.
			UpdateAnimation();
		}


	}
}
