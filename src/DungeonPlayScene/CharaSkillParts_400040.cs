/*
 * Raises the target character's maximum HP by _parameters[0]. It first plays an effect and waits a
 * short time, then fires the MaxHPAdditionBefore interrupt, adds the HP, fires MaxHPAdditionAfter
 * and logs a message. Each of these steps runs on a separate Update. If the character's max HP is
 * already at Game.Defines.CharacterHPMax or above, the part reports success as false and ends
 * without any effect. Soul boosts scale slot 0 by a percentage rather than adding an amount.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400040 : CharaSkillParts
	{
		protected enum State
		{
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingMaxHPAdditionBefore,
			AddMaxHp,
			TimingMaxHPAdditionAfter,
			Log,
			End,
		}
		protected State _state;
		protected List<EffectBase> _effectList = new List<EffectBase>();
		protected float _effectWait;
		/// <summary>
		/// Delay in seconds between starting the effect and the HP steps; it is counted down with
		/// Time.deltaTime.
		/// </summary>
		protected const float effectWait = 0.1f;

		public CharaSkillParts_400040(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
			// Only this constructor sets targetCharacter, to the owner itself.
			targetCharacter = owner;
		}
		public CharaSkillParts_400040(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillAddMaxHp", 1),
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static float[] GetParameters(CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] ret = new float[10];
			float value = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Each soul boost adds 2% of the level-scaled value. For example, 100 with 5 boosts
			// gives 100 * 1.1 = 110, then floor and clamp to _boostMax.
			value *= (1.0f + 0.02f * soulBoostNum);
			value = Mathf.Floor(value);
			ret[0] = value;
			
			for(int i = 0; i < 10; i++)
			{
				ret[i] = Mathf.Clamp(ret[i], 0.0f, parametersInfo[i]._boostMax.value);
			}
			
			return ret;
		}

		private void Initialize()
		{
			_state = State.SkillPartsEffect;
		}
		public override bool Update()
		{
			var core = DungeonCore.Instance;
			switch(_state)
			{
			case State.SkillPartsEffect:
				// The cap check happens only here, before the effect; the amount added later is
				// not limited by this check.
				if(targetCharacter.GetCharacter().maxHP < Game.Defines.CharacterHPMax)
				{
					// The effect is played at the world origin rather than at a character's
					// position.
					core.charaSkillEffectManager.Play( effectFileInfos[0], Vector3.zero);
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.SkillPartsEffectWait:
				// While the delay has not run out, Update returns false and the next call resumes
				// in this state.
				if(_effectWait <= 0.0f)
				{
					_state = State.TimingMaxHPAdditionBefore;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.TimingMaxHPAdditionBefore:
				// This interrupt fires before addMaxHP is assigned in this Update, so anything it
				// reads from this part does not yet hold the new amount.
				InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.MaxHPAdditionBefore, this);
				_state = State.AddMaxHp;
				break;
			case State.AddMaxHp:
				// Stored on the part before it is applied, so the After interrupt and the log
				// message can read the same amount.
				addMaxHP = (int)_parameters[0].value;
				targetCharacter.AddMaxHp(addMaxHP);
				_state = State.TimingMaxHPAdditionAfter;
				break;
			case State.TimingMaxHPAdditionAfter:
				// Fires on the Update after the HP was added, with the updated maximum already in
				// place.
				InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.MaxHPAdditionAfter, this);
				_state = State.Log;
				break;
			case State.Log:
				// The message comes last, after both interrupts have run.
				PutSituationMessage();
				_state = State.End;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			return (_state == State.End);
		}
	}
}
