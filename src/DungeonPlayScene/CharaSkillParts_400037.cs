/*
 * Removes poison debuffs (ID 700000) from the player party up to a total amount taken from
 * _parameters[0]. The Target state scans the party's debuff list and collects poison debuffs until
 * their summed parameters cover that amount. SkillPartsEffect plays an effect over each target's
 * buff icon, and SkillPartsEffectWait lets a short delay run out. RelieveBuff then subtracts from
 * each target in collection order, deleting any debuff that drops to zero, and the part ends
 * through Log. If no poison debuff is found, success is false and the part ends at once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400037 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			RelieveBuff,
			Log,
			End,
		}
		protected State _state;
		/// <summary>
		/// Holds only the most recently played effect, since the effect loop overwrites it for each
		/// target.
		/// </summary>
		protected EffectBase _skillEffect;
		/// <summary>
		/// Starts at 0, so if no target icon is found, no wait is set and the wait state passes on
		/// its first Update.
		/// </summary>
		protected float _effectWait;
		protected const float effectWait = 0.1f;
		/// <summary>
		/// Filled in Target state in the order found, and consumed in that same order by
		/// RelieveBuff.
		/// </summary>
		protected List<BuffBase> _targetBuffs = new List<BuffBase>();

		public CharaSkillParts_400037(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400037(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillRelievePoison", 5),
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
			value += (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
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
			_state = State.Target;
			// The amount is truncated to int, so a parameter of 4.9 would relieve 4.
			relieveBuffParamater = (int)_parameters[0].value;
		}
		public override bool Update()
		{
			var core = DungeonCore.Instance;
			switch(_state)
			{
			case State.Target:
				var debuffList = core.player.debuffList;
				var relieve = relieveBuffParamater;
				// Scans from the end of the debuff list and stops collecting once the running
				// remainder reaches 0. For example, amount 5 with poisons of 3 and 4 collects
				// both: 5 - 3 = 2, then 2 - 4 = -2, which stops the loop.
				for(int i = debuffList.Count - 1; i >= 0 ; i--)
				{
					var buff = debuffList[i];
					if(buff.buffID == 700000)	//	毒
					{
						_targetBuffs.Add(buff);
						// Each parameter is truncated to int before it is subtracted, so a poison
						// of 2.5 counts as 2 here.
						relieve -= (int)buff.parameter;
						if(relieve <= 0)
						{
							break;
						}
					}
				}
				if(_targetBuffs.Count > 0)
				{
					// Refreshes the buff viewer for the first collected target before any icon is
					// looked up in the next state.
					core.statusView.buffViewer.Refresh(_targetBuffs[0]);
					_state = State.SkillPartsEffect;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				// Every target with a visible icon gets its own effect at that icon's position;
				// targets without an icon are skipped without error.
				foreach(var buff in _targetBuffs)
				{
					targetBuff = buff;
					var buffIcon = core.statusView.buffViewer.GetBuffIcon(targetBuff);
					if(buffIcon != null)
					{
						_skillEffect = core.charaSkillEffectManager.Play( effectFileInfos[0], buffIcon.transform.position);
						_effectWait = effectWait;
					}
				}
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// The countdown uses frame time; while the wait has not run out, Update returns
				// false, and the next call resumes here.
				if(_effectWait <= 0.0f)
				{
					_state = State.RelieveBuff;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.RelieveBuff:
				// Relief is shared out in collection order: each target loses min(remaining, its
				// parameter). For example, 5 against targets of 3 and 4 removes 3 (deleting the
				// first target), then 2, leaving the second target at 2.
				var remainingParameter = relieveBuffParamater;
				foreach(var buff in _targetBuffs)
				{
					targetBuff = buff;
					// relieveBuffParamater is overwritten per target with the amount taken from
					// it, so each situation message sees that target's share and not the total.
					relieveBuffParamater = remainingParameter;
					
					// The amount is capped at the target's own parameter so no debuff is reduced
					// below zero by this step.
					if(relieveBuffParamater > targetBuff.parameter)
                	{
                	    relieveBuffParamater = (int)targetBuff.parameter;
                	}
					// The message is issued before the subtraction, while targetBuff and
					// relieveBuffParamater describe the pending relief.
					PutSituationMessage();
					targetBuff.parameter -= relieveBuffParamater;
					if(targetBuff.parameter <= 0)
					{
						// Deleted once its parameter reaches zero or less; a partly relieved
						// debuff stays with a smaller parameter.
						targetBuff.Delete(true);
					}
					// The loop stops as soon as the total amount is used up, so later collected
					// targets are left unchanged.
					remainingParameter -= relieveBuffParamater;
				   	if(remainingParameter <= 0)
					{
						break;
					}
				}
				_state = State.Log;
				break;
			case State.Log:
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
