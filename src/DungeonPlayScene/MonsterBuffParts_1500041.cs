/*
 * Runs as a per-frame state machine that adds to debuff 1400003 on each monster the target rule
 * picks, or gives that debuff to monsters that lack it. Update is called repeatedly. Target
 * collects the targets once. NextTarget draws them at random, one at a time, and removes each
 * draw, so every monster is handled once. AddBuffParameter queues the add action, and a one-frame
 * wait state separates targets. IsEnd reports completion.
 */
using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500041 : BuffPartsBase
	{
		protected enum State
		{
			Target,                 //ターゲット
			NextTarget,             //次のターゲットの取得
			AddBuffParameter,       //状態異常を加算
			AddBuffParameterWait,   //状態異常を加算待ち
			End,                    //終了
		}
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();

		public MonsterBuffParts_1500041(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
			: base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData("SkillTakingArmorbreak", 1)
		};
		
		/// <summary>
		/// Lists the same debuff id that Update searches for and creates, so resource preloading
		/// knows about it.
		/// </summary>
		private static readonly uint[] useBuffData =
		{
			1400003
		};
		
		public static new Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		
		public static new uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch (_state){
			case State.Target:
				// _parameters[1] chooses the targeting rule. If it yields no monsters, the part
				// ends at once and success is false.
				_targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)_parameters[1].value, null));
				if (_targetMonsters.Count > 0) {
					_state = State.NextTarget;
				} else {
					success = false;
					_state = State.End;
				}
				break;
			case State.NextTarget:
				targetMonster = null;
				if (_targetMonsters.Count > 0) {
					targetMonster = _targetMonsters[UnityEngine.Random.Range(0, _targetMonsters.Count)];
					_targetMonsters.Remove(targetMonster);
				}

				if (targetMonster != null) {
					_state = State.AddBuffParameter;
				} else {
					_state = State.End;
				}
				break;
			case State.AddBuffParameter:
				// The amount _parameters[0] is added to the existing debuff 1400003 when one is
				// found. Otherwise it becomes the starting value of a new one.
				targetBuff = targetMonster.debuffList.Find(
					(BuffBase buff) => { return buff.buffID == 1400003;}
				);
				if (targetBuff != null) {
					ActionManager.Add(new AddBuffParameter(this, targetBuff, _parameters[0].value, effectFileInfos[0], false, 1, 2));
				} else {
					// 加算するデバフがなかったので新規にデバフを設置する
					ActionManager.Add(new AddMonsterDebuff(this, 1400003, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
				}
				_state = State.AddBuffParameterWait;
				break;
			case State.AddBuffParameterWait:
				_state = State.NextTarget;
				break;
			}
			// Update returns true on every call, and completion is reported only through IsEnd.
			return true;
		}
		
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
