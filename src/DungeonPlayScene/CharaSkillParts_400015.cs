/*
 * Multiplies the dungeon's current combo bonus by a level-scaled factor as one skill step.
 * Initialize reads the factor from the first parameter slot. Each Update call then advances one
 * state: it plays an effect, waits about 0.1 seconds, adds the extra bonus, posts a log message
 * and ends. If the bonus is already at its maximum, the part ends at once with success set to
 * false.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	// コンボボーナス倍化
	public class CharaSkillParts_400015 : CharaSkillParts
	{
		protected enum SITUATION_MESSAGE { BASE }

		#region 変数

		// 状態
		protected enum State
		{
			SkillPartsEffect,           // スキル発動エフェクト開始
			SkillPartsEffectWait,       // スキル発動エフェクト待ち
			MultiplyComboBonus,    // コンボボーナス倍化
			Log,                        // ログ
			End,                        // 終了
		}

		// エフェクト待ち時間
		protected const float effectWait = 0.1f;

		protected State _state = State.SkillPartsEffect;

		// 効果時間
		protected float _effectWait;

		#endregion

		#region コンストラクタ

		public CharaSkillParts_400015(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		public CharaSkillParts_400015(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		#endregion
		
		#region staticメソッド

		private static readonly Action.EffectResourceData[] effectFileInfos =
			new Action.EffectResourceData[]
			{
				new Action.EffectResourceData("SkillAddComboBonus", 1),
			};

		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		// パラメータの取得
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[CharaSkillParts.parameterLength];
			// Interpolates linearly from the initial value at level 1 to the level-max value at
			// maxLevel; a maxLevel of 1 gives the initial value.
			float rate = (float)(parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + (float)parametersInfo[0]._initial.value;
			// Each soul boost adds 2 percent before the value is rounded down to two decimals. For
			// example, initial 1.5, level max 2.0 and level 3 of 5 give 1.75, and 5 boosts make
			// 1.925, which is stored as 1.92.
			rate *= (1+0.02f*soulBoostNum);
			rate = Mathf.Floor(rate * 100) / 100;

			parameters[0] = rate;
			for (int cnt = 0; cnt < CharaSkillParts.parameterLength; ++cnt)
			{
				// Every slot, including unset zeros, is clamped to [0, boostMax] from the
				// same-index table entry, so parametersInfo needs parameterLength entries.
				parameters[cnt] = Mathf.Clamp(parameters[cnt], 0, parametersInfo[cnt]._boostMax.value);
			}

			return parameters;
		}

		#endregion

		#region 関数

		// 初期化
		private void Initialize()
		{
			_state = State.SkillPartsEffect;
			// This relies on the base constructor having already filled _parameters, which holds
			// because Initialize runs in the constructor body.
			this.multiComboBonus = _parameters[0].value;
		}

		// 更新
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch(_state)
			{
			case State.SkillPartsEffect:
				// The maximum is checked only here, before the effect plays; the multiply step
				// reads the bonus again later.
				if (core.combo.GetBonus() < core.combo.comboBonusMax)
				{
					core.charaSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
				}
				else
				{
					this.success = false;
					_state = State.End;
				}
				break;

			case State.SkillPartsEffectWait:
				if (_effectWait <= 0f)
				{
					_state = State.MultiplyComboBonus;
				}
				else
				{
					// While time remains, this step returns false; the call that finds the wait at
					// or below zero switches state and returns true.
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			case State.MultiplyComboBonus:
				// Adds bonus × (factor − 1), truncated to int, so the total becomes about bonus ×
				// factor. For example, a bonus of 50 with factor 1.5 adds 25. A factor of 1.0 adds
				// zero, and a factor below 1.0 adds a negative amount.
				core.combo.AddComboBonus((int)(core.combo.GetBonus()*(this.multiComboBonus-1.0f)));
				_state = State.Log;
				break;

			case State.Log:
				PutSituationMessage((int)SITUATION_MESSAGE.BASE);
				_state = State.End;
				break;
			}

			return true;
		}

		// 終了判定
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		#endregion
	}
}
