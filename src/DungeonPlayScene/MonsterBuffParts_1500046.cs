/*
 * Makes chosen monsters attack the host of the owning buff, and then steps through the target list
 * before ending. Target builds _targetMonsters, and _monsters is a pool that attackers are drawn
 * from. NextTarget draws a random attacker while loopCount is positive, and Attack queues a
 * MonsterToMonsterAttack against targetMonster. When no attacker remains, the MonsterDieJudge and
 * TimingMonsterAlive states walk a fresh copy of the targets until it is empty.
 */
using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500046 : BuffPartsBase
	{
		protected enum State
		{
			Target,                   //ターゲット
			NextTarget,               //次のターゲットの取得
			SkillPartsEffect,         //スキルパーツエフェクト
			SkillPartsEffectWait,     //スキルパーツエフェクト待ち
			Attack,                   //攻撃
			MonsterDieJudge,          //モンスターの生死判定
			TimingMonsterAlive,       //モンスターの生死処理
			End,                      //終了
		}
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected List<Monster> _monsters;
		protected Monster _attackMonster;
		protected const float skillEffectWait = .2f;	//エフェクト待ち時間
		protected float _effectWait;
		
		
		
		public MonsterBuffParts_1500046(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
			: base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			// loopCount of 1 means at most one attack per run.
			loopCount = 1;
			targetMonster = ownerMonsterBuff.hostMonster;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
		};
		private static readonly uint[] useBuffData =
		{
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
				// A target type of 3 means the attacker is the owner of the interrupted action:
				// its owner monster, or else the host of its owning buff. Any other value goes
				// through GetMonsterTargets, filtered to living monsters without debuff 1400004.
				if ((int)_parameters[0].value == 3) {
					Monster monster = null;
					if (_interruptedAction.ownerMonster != null) {
						monster = _interruptedAction.ownerMonster;
					} else if (_interruptedAction.ownerMonsterBuff != null) {
						monster = _interruptedAction.ownerMonsterBuff.hostMonster;
					}
					if (monster != null) {
						_targetMonsters.Add(monster);
					}
				} else {
					_targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)_parameters[0].value, monster =>
						{
							// 行動可能なモンスターかつ対象デバフを持っていないモンスター
							return monster.IsAlive() && (monster.debuffList.Find(buff => buff.buffID == 1400004) == null);
						}));
				}
				if (_targetMonsters.Count > 0) {
					_monsters = new List<Monster>(_targetMonsters);
					_state = State.NextTarget;
				} else {
					success = false;
					_state = State.End;
				}
				break;
			case State.NextTarget:
				_attackMonster = null;
				//loopCount回回すと安全に回さないと無限ループになる
				if(loopCount > 0) {
					// When the pool runs dry, it is refilled from the targets that are still
					// alive, so a living monster can be drawn again.
					if (_monsters.Count <= 0) {
						_monsters = new List<Monster>(_targetMonsters);
						_monsters.RemoveAll(monster => !monster.IsAlive());
					}
					if (_monsters.Count > 0) {
						_attackMonster = _monsters[UnityEngine.Random.Range(0, _monsters.Count)];
						_monsters.Remove(_attackMonster);
					}
				}

				// 次の対象がいます
				if(_attackMonster != null) {
					loopCount--;
					_state = State.SkillPartsEffect;
				}
				// 次の対象がいません。終わりです
				else {
					//次のステートに進める
					_monsters = new List<Monster>(_targetMonsters);
					_state = State.MonsterDieJudge;
				}
				break;
			case State.SkillPartsEffect:
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				if(_effectWait <= 0f) {
					_state = State.Attack;
				} else {
					_effectWait -= UnityEngine.Time.deltaTime;
					return false;
				}
				break;
			case State.Attack:
				// Attacker and defender are passed explicitly, and the defender is the buff host
				// set in the constructor.
				ActionManager.Add(new MonsterToMonsterAttack(partsID, _attackMonster, targetMonster));
				// 連射するので次の攻撃に進む
				_state = State.NextTarget;
				break;
			case State.MonsterDieJudge:
				// _monsters is never empty here, because Target ends the part early when
				// _targetMonsters is empty.
				_attackMonster = _monsters[0];
				_state = State.TimingMonsterAlive;
				break;
			case State.TimingMonsterAlive:
				_monsters.Remove(_attackMonster);
				if (_monsters.Count > 0) {
					_state = State.MonsterDieJudge;
				} else {
					_state = State.End;
				}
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
