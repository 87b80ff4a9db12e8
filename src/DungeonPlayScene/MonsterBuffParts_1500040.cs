/*
 * Applies the debuff whose ID is listed in useBuffData to eligible monsters one at a time in
 * random order. Update advances one step per call: it gathers monsters not at their debuff cap and
 * picks one. It then hands ActionManager an AddMonsterDebuff action carrying the buff ID,
 * parameter 0 as the effect value, the effect resource and the owner's interrupt source, and
 * returns to picking until the list is empty. An empty first gather marks the part unsuccessful.
 */
using System.Collections.Generic;
using UnityEngine;


namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500040 : BuffPartsBase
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

		public MonsterBuffParts_1500040(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingArmorbreak", 1),
		};

		/// <summary>
		/// GetUseBuffData exposes this list, and AddBuff always uses entry 0.
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
			1400003,//防御力ダウン
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}


		public override bool Update()
		{
			switch (_state)
			{
			case State.Target:
				_targetMonsters.AddRange(
						GetMonsterTargets(
							((MinoType.MonsterTarget)(int)_parameters[1].value),	//適用対象
							// 対象選定時のコールバック
							delegate(Monster monster)
							{
								// Only the debuff cap filters candidates here; whether the monster
								// is alive is not checked.
								return !monster.IsDebuffMax();
							}));

				if (_targetMonsters.Count > 0)
				{
					_state = State.NextTarget;
				}
				else
				{
					// モンスターがいないので失敗で終了.
					success = false;
					_state = State.End;
				}
				break;

			case State.NextTarget:
				targetMonster = null;
				while (_targetMonsters.Count > 0)
				{
					Monster addTarget = _targetMonsters[Random.Range(0, _targetMonsters.Count)];
					_targetMonsters.Remove(addTarget);

					// The cap is checked again at pick time, so a monster that has reached it
					// since gathering is skipped.
					if (!addTarget.IsDebuffMax())
					{
						targetMonster = addTarget;
						break;
					}
				}

				if(targetMonster != null)
				{
					_state = State.AddBuff;
				}
				else
				{
					_state = State.End;
				}
				break;

			case State.AddBuff:

				ActionManager.Add(new AddMonsterDebuff(
						this,
						useBuffData[0],					//付与するBuffID
						_parameters[0].value,			//防御低下効果
						effectFileInfos[0],	//スキル効果のエフェクトファイル名
						false,							//状態異常チェック
						ownerMonsterBuff.GetInterruptSource()//割り込み元
				));
				
				_state = State.AddBuffWait;

				break;
			case State.AddBuffWait:
				// debuffが追加された後も対応モンスターがいるなら、テーブルループさせる.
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
