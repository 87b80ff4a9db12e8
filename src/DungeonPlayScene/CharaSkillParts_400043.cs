/*
 * Gives the buff 1300000 to up to a set number of monsters picked at random. Target state gathers
 * candidates with GetMonsterTargets, using the selector in slot 2. NextTarget draws monsters at
 * random without repeats and skips any whose buffs are full. AddBuff queues an AddMonsterBuff with
 * slot 0's value, and AddBuffWait loops back to NextTarget. The loop ends when the count from slot
 * 1 is used up or no candidates remain; success is set to false only when no candidate was found
 * at the start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400043 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			NextTarget,
			AddBuff,
			AddBuffWait,
			End,
		}
		protected State _state;
		/// <summary>
		/// Number of buffs still to hand out; it starts from slot 1 and drops by one per chosen
		/// monster.
		/// </summary>
		protected int _addBuffCount;
		/// <summary>
		/// Pool of candidates not yet drawn; each monster is removed when drawn, so none is buffed
		/// twice.
		/// </summary>
		protected List<Monster> _targetMonsters = new List<Monster>();

		public CharaSkillParts_400043(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400043(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}

		// パーツで使用するエフェクトリソースのリスト
		private static readonly Action.EffectResourceData[] effectFileInfos = {
			new Action.EffectResourceData("SkillTakingShield", 5),
		};
		// パーツで使用するバフの参照情報
		private static readonly uint[] useBuffData = {
			1300000,	// 防御力指定なし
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
			
			// Slot 1, the monster count, is level- and boost-scaled in the same way as slot 0. For
			// example, initial 1, levelMax 3, level 5 of 5 and no boosts gives 3.
			float value1 = (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			value1 += (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum / 50.0f;
			value1 = Mathf.Floor(value1);
			ret[1] = value1;

			// Slot 2 is a selector taken as-is from row 2's initial value and floored, with no
			// scaling.
			var value2 = parametersInfo[2]._initial.value;
			value2 = Mathf.Floor(value2);
			ret[2] = value2;
			
			for(int i = 0; i < 10; i++)
			{
				ret[i] = Mathf.Clamp(ret[i], 0.0f, parametersInfo[i]._boostMax.value);
			}
			
			return ret;
		}

		private void Initialize()
		{
			_state = State.Target;
			// The count is truncated to int; if it is 0, NextTarget ends the part after targets
			// are found, with no buff given.
			_addBuffCount = (int)_parameters[1].value;
		}
		public override bool Update()
		{
			switch(_state)
			{
			case State.Target:
				// The float in slot 2 is cast to int and then to MinoType.MonsterTarget to choose
				// which monsters are candidates.
				_targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[2].value, null));
				if(_targetMonsters.Count > 0)
				{
					_state = State.NextTarget;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.NextTarget:
				// For example, a count of 2 with three candidates, one of them already full on
				// buffs, buffs two monsters unless the full one is among the draws, in which case
				// it is dropped and another is drawn.
				if(_addBuffCount > 0)
				{
					targetMonster = null;
					while(_targetMonsters.Count > 0)
					{
						// Random.Range with an int upper bound excludes that bound, so every index
						// in the pool can be drawn.
						var monster = _targetMonsters[UnityEngine.Random.Range(0, _targetMonsters.Count)];
						_targetMonsters.Remove(monster);
						if(!monster.IsBuffMax())
						{
							targetMonster = monster;
							break;
						}
					}
					// targetMonster was reset to null above, so it is non-null only when a monster
					// with room for a buff was found.
					if(targetMonster != null)
					{
						_addBuffCount--;
						_state = State.AddBuff;
					}
					else
					{
						// The pool ran out before the count did; the part ends while success keeps
						// its current value.
						_state = State.End;
					}
				}
				else
				{
					_state = State.End;
				}
				break;
			case State.AddBuff:
				// The action is queued on this part, while targetMonster still refers to the
				// monster just drawn.
				ActionManager.Add( new AddMonsterBuff(	this, 
														1300000,
														_parameters[0].value, 
														effectFileInfos[0], 
														true, GetInterruptSource() ) );
				_state = State.AddBuffWait;
				break;
			case State.AddBuffWait:
				// Going back to NextTarget only after this extra Update keeps one buff request per
				// monster per pass.
				_state = State.NextTarget;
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
