/*
 * Deals damage equal to a percentage of each struck monster's own max HP, repeated loopCount times
 * and advanced one state per Update call. Living targets are gathered once. Each hit draws one at
 * random from a pool without repeats, and the pool refills with survivors when it runs dry. Every
 * hit plays an element effect, waits, fires the damage-before interrupt, queues a DamageMonster,
 * logs and fires the damage-after interrupt. The full original target list is then walked before
 * ending.
 */
using System;
using System.Collections.Generic;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class DamageMonsterPercentage : UtilityActionBase
	{
		protected const float				effectWait	= 0.1f;

		protected enum State
		{
			Target,
			NextTarget,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingDamageBefore,
			Damage,
			Log,
			TimingDamageAfter,
			MonsterDieJudge,
			TimingMonsterAlive,
			End,
		}

		protected State		_state;

		protected MinoType.MonsterTarget			_monsterTargetID;
		protected float								_damagePercentage;
		protected MinoType.ElementType				_elementType;
		protected int								_damageMax;

		protected int						_messageIndex;
		protected Action.EffectResourceData[]		_effectFileInfos;
		protected bool						_charaEffect;

		protected List<Monster>				_targetMonsters		= new List<Monster>();
		protected List<Monster>				_monsters;
		protected float						_effectWait;

		public DamageMonsterPercentage( Action action, MinoType.MonsterTarget monsterTargetID, float damagePercentage, MinoType.ElementType elementType, int loopCount, int damageMax,
				int messageIndex, Action.EffectResourceData[] effectFileInfos, bool charaEffect = false ) : base( action )
		{
			_state = State.Target;

			_monsterTargetID	= monsterTargetID;
			_damagePercentage	= damagePercentage;
			_elementType		= elementType;
			this.loopCount		= loopCount;
			_damageMax			= damageMax;

			_messageIndex		= messageIndex;
			_effectFileInfos	= effectFileInfos;
			_charaEffect		= charaEffect;
		}

		public override bool Update()
		{
			DungeonCore	core	= DungeonCore.Instance;
			switch ( _state )
			{
			case State.Target:
				{
					// An empty result marks the parent action unsuccessful and skips straight to
					// End.
					_targetMonsters.AddRange( GetMonsterTargets( _monsterTargetID, monster => monster.IsAlive() ) );
					if ( _targetMonsters.Count > 0 )
					{
						_monsters = new List<Monster>( _targetMonsters );
						_state = State.NextTarget;
					}
					else
					{
						parentAction.success = false;
						_state = State.End;
					}
				}
				break;
			case State.NextTarget:
				{
					targetMonster	=	null;
					if ( loopCount > 0 )
					{
						// The pool is refilled only once it is empty. Dead monsters are dropped
						// then, so a hit never lands on a monster already known dead at refill
						// time.
						if ( _monsters.Count <= 0 )
						{
							_monsters = new List<Monster>( _targetMonsters );
							_monsters.RemoveAll( IsDead );
						}

						if ( _monsters.Count > 0 )
						{
							targetMonster = _monsters[ UnityEngine.Random.Range( 0, _monsters.Count ) ];
							_monsters.Remove( targetMonster );
						}
					}

					

					if ( targetMonster != null )
					{
						loopCount--;
						_state = State.SkillPartsEffect;
					}
					else
					{
						// With the loop spent or every target dead, the full list is reloaded for
						// the closing walk.
						_monsters = new List<Monster>( _targetMonsters );
						_state = State.MonsterDieJudge;
					}
				}
				break;
			case State.SkillPartsEffect:
				{
					// Elements 0 to 3 each map to their own effect entry, while 4, 5 and 6 all
					// share entry 4, so _effectFileInfos needs at least five entries.
					int[]		icon	= { 0, 1, 2, 3, 4, 4, 4 };
					core.charaSkillEffectManager.Play( _effectFileInfos[ icon[ (int)_elementType ] ], targetMonster.transform.position );
					_effectWait = effectWait;
					_state = State.SkillPartsEffectWait;
				}
				break;
			case State.SkillPartsEffectWait:
				{
					if ( _effectWait <= 0.0f )
					{
						_state = State.TimingDamageBefore;
					}
					else
					{
						// Returns false until the 0.1 second countdown reaches zero or below.
						_effectWait -= UnityEngine.Time.deltaTime;

						return	false;
					}
				}
				break;
			case State.TimingDamageBefore:
				{
					// A monster with maxHP 850 at 10 percent takes 85. maxHP 855 also gives 85,
					// because 85.5 is truncated.
					damage.SetDamage( (int)(targetMonster.maxHP * _damagePercentage / 100.0f), _elementType, targetMonster );
					InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this );
					_state = State.Damage;
				}
				break;
			case State.Damage:
				{
						// A character owner makes this skill damage, otherwise it is item damage,
						// with _damageMax as the cap.
						if ( ownerCharacter != null )
						{
							ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Skill, _damageMax ) );
						}
						else
						{
							ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Item, _damageMax ) );
						}
					_state = State.Log;
				}
				break;
			case State.Log:
				{
					// Index -1 chooses by elementResist: above 1 gives message 1, below 1 gives
					// message 2, and exactly 1 gives message 0.
					if ( _messageIndex == -1 )
					{
						if ( damage.elementResist > 1.0f )					PutSituationMessage( 1 );
						else if ( damage.elementResist < 1.0f )				PutSituationMessage( 2 );
						else												PutSituationMessage( 0 );
					}
					else
					{
						PutSituationMessage( _messageIndex );
					}
					_state = State.TimingDamageAfter;
				}
				break;
			case State.TimingDamageAfter:
				{
					InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this );
					_state = State.NextTarget;
				}
				break;
			case State.MonsterDieJudge:
				{
					// _monsters was just refilled from the target list, which is non-empty past
					// the Target state, so index 0 exists.
					targetMonster = _monsters[ 0 ];
					_state = State.TimingMonsterAlive;
				}
				break;
			case State.TimingMonsterAlive:
				{
					_monsters.Remove( targetMonster );
					if ( _monsters.Count > 0 )
					{
						_state = State.MonsterDieJudge;
					}
					else
					{
						_state = State.End;
					}
				}
				break;
			}

			return	true;
		}

		public override bool IsEnd()
		{
			return	_state == State.End;
		}

		private static bool IsDead( Monster monster )		{ return !monster.IsAlive(); }
	}

}
