/*
 * Spreads the host monster's own debuff 1400006 to other monsters, copying its parameter. The
 * Target step gathers eligible monsters once. NextTarget, AddBuff and AddBuffWait then loop,
 * drawing one random monster and queuing AddMonsterDebuff on each pass, until the list runs out.
 * Without the host debuff or any eligible monster, success is set false and the part ends at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * 指定モンスター数に1～指定数のシャリ病付与
 */

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500066 : BuffPartsBase
	{
		protected enum State
		{
			Target,
			NextTarget,
			AddBuff,
			AddBuffWait,
			End
		}

		protected State _state;

		protected List<Monster> _targetMonsters = new List<Monster>();

		protected float _shariParameter;

		//■効果発動パーツで使用するエフェクトの素材ファイル
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingFever", 1)
		};

		//■使用するバフIDの配列
		private static readonly uint[] useBuffData = new uint[] { 1400006U };

		//■エフェクト素材情報の取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		//■使用バフID情報の取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public MonsterBuffParts_1500066(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
			base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			this._shariParameter = 0;
		}

		public override bool Update()
		{
			switch(_state)
			{
			case State.Target:
				// The host's debuff parameter becomes the strength of every debuff applied; if the
				// host lacks this debuff, the target list stays empty.
				BuffBase featureBuff = ownerMonsterBuff.hostMonster.debuffList.Find(buff => (uint)buff.buffID==1400006U);
				if(featureBuff != null)
				{
					this._shariParameter = featureBuff.parameter;
					// Parameter 0 selects the target group, keeping alive non-boss monsters whose
					// debuffs are not full; parameter 1 equal to 1 also drops mimicking ones.
					_targetMonsters.AddRange(GetMonsterTargets((MinoType.MonsterTarget)(int)_parameters[0].value,
					(monster) => { return monster.IsAlive() && !monster.IsDebuffMax() && monster.IsBoss() == false; }));

					if (this._parameters[1].value == 1)
					{
						_targetMonsters.RemoveAll(monster => monster.IsMimicking());
					}
				}

				if(_targetMonsters.Count > 0)
				{
					_state = State.NextTarget;
				}
				else
				{
					this.success = false;
					_state = State.End;
				}
				break;
			case State.NextTarget:
				{
					targetMonster = null;
					while (_targetMonsters.Count > 0)
					{
						Monster monster = _targetMonsters[UnityEngine.Random.Range(0, _targetMonsters.Count)];
						// Each drawn monster leaves the list, so none is picked twice. IsDebuffMax
						// is checked again because debuffs may have changed since Target. If every
						// remaining monster is full, the part ends without marking failure.
						_targetMonsters.Remove(monster);
						
						if (monster.IsDebuffMax() == false)
						{
							targetMonster = monster;
							break;
						}
					}

					if (targetMonster!=null) // 攻撃対象ok
					{
						_state = State.AddBuff;
					}
					else
					{
						_state = State.End;
					}
				}
				break;
			case State.AddBuff:
				ActionManager.Add(new AddMonsterDebuff(this, 1400006, this._shariParameter, effectFileInfos[0], false, this.ownerMonsterBuff.GetInterruptSource()));
				_state = State.AddBuffWait;
				break;
			case State.AddBuffWait:
				_state = State.NextTarget;
				break;
			}

			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
