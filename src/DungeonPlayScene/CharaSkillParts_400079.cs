/*
 * Runs a multi-hit skill as a per-frame state machine. It gathers living monsters, then for each
 * hit picks a random target, plays an element effect, waits briefly and sets damage scaled by a
 * count of board squares. Each hit fires the before/after damage interrupts around a queued
 * DamageMonster action and logs the element result. Targets are drawn without repeats from
 * _monsters until it empties, then it is refilled from the survivors of _targetMonsters. When hits
 * run out or no living target remains, every monster in _targetMonsters is visited once in the
 * MonsterDieJudge/TimingMonsterAlive pair before End.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Table;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400079 : CharaSkillParts
	{
		#region メンバ変数
		/// <summary>
		/// Each Update call advances at most one state, and only SkillPartsEffectWait can stay on
		/// the same state across frames.
		/// </summary>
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
		protected State _state;
		/// <summary>
		/// Every monster found at start, minus dead ones. It stays fixed for the rest of the skill
		/// and is the source of each refill of _monsters.
		/// </summary>
		protected List<Monster> _targetMonsters = new List<Monster>();

		/// <summary>
		/// During the hit loop this is the pool of targets not yet hit in the current round.
		/// Afterwards it is reused as the queue walked by MonsterDieJudge.
		/// </summary>
		protected List<Monster> _monsters;

		protected EffectBase _skillEffect;
		protected EffectBase _hitEffect;
		/// <summary>
		/// Seconds left before damage is applied, reset to effectWait (0.1) each time an effect is
		/// played.
		/// </summary>
		protected float _effectWait;
		protected const float effectWait = 0.1f;
		#endregion

		#region Monobehaviour
		public CharaSkillParts_400079( uint partsID, float[] parameters, Character owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos ) : base( partsID, parameters, owner, parameterInfos )
		{
			Initialize();
		}

		public CharaSkillParts_400079( uint partsID, float[] parameters, uint owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos ) : base( partsID, parameters, owner, parameterInfos )
		{
			Initialize();
		}
		#endregion

		#region スキル定義
		/// <summary>
		/// Six effects, indexed through the element converter in SkillPartsEffect rather than
		/// directly by the element value.
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData( "SkillAttackFire01", 5 ),
			new Action.EffectResourceData( "SkillAttackThunder01", 5 ),
			new Action.EffectResourceData( "SkillAttackIce01", 5 ),
			new Action.EffectResourceData( "SkillAttackWind01", 5 ),
			new Action.EffectResourceData( "SkillAttackLight", 5 ),
			new Action.EffectResourceData( "SkillAttackDark", 5 ),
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
		/// <summary>
		/// Precondition: parametersInfo needs at least ten entries, since the clamp loop reads
		/// _boostMax for indices 0 through 9.
		/// </summary>
		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			float[] parameters = new float[10];
			// 当たり判定位置数
			float value = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[0]._initial.value;
			// The line above interpolates linearly from _initial at level 1 to _levelMax at
			// maxLevel, and Max(maxLevel - 1, 1) avoids dividing by zero when maxLevel is 1.
			// Example: initial 100, levelMax 300 at level 5 of 9 gives 200*4/8+100 = 200. The soul
			// bonus is max(132*300/1980, 20) = 20 per boost, so 2 boosts give 240.
			value += Mathf.Max( 132.0f * parametersInfo[0]._levelMax.value / 1980.0f, 20.0f ) * soulBoostNum;	// 魂補正： 132 * 最大 / 1980（最低20） * 補正回数
			value = Mathf.Floor( value );
			parameters[0] = value;
			// 回数
			float value2 = parametersInfo[1]._initial.value;
			parameters[1] = value2;
			// 属性
			float value3 = parametersInfo[2]._initial.value;
			parameters[2] = value3;
			// 対象位置
			float value4 = parametersInfo[3]._initial.value;
			parameters[3] = value4;
			// 対象の床オブジェクトを判定
			float value5 = parametersInfo[4]._initial.value;
			parameters[4] = value5;

			// パラメータ範囲制限
			for ( int i = 0; i < 10; ++i )
			{
				// Every slot is limited to [0, _boostMax]; slots 5 to 9 are never set and stay 0.
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );
			}
			return parameters;
		}
		#endregion

		#region メソッド
		private void Initialize()
		{
			_state = State.Target;
			// Parameter 1, truncated to int, is the number of hits; a value of 0 or less goes
			// straight to the MonsterDieJudge pass.
			loopCount = (int)_parameters[1].value;
		}
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch(_state)
			{
			case State.Target:
				//ターゲットモンスター取得
				_targetMonsters.AddRange( core.monsterManager.GetLocatableTargetObjects( null ) );
				// Monsters already dead at cast time never become targets.
				_targetMonsters.RemoveAll( IsDead );
				// With no living monster the skill reports failure and ends without any effect or
				// damage.
				if ( _targetMonsters.Count > 0 )
				{
					//モンスターリストを作成しておき使うたびにターゲットを解除する
					_monsters = new List<Monster>( _targetMonsters );
					_state = State.NextTarget;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.NextTarget:
				targetMonster = null;
				if ( loopCount > 0 )
				{
					//死んじゃうモンスターがいるため空だったらリストを作り直す
					if ( _monsters.Count <= 0 )
					{
						// Refilling only from living monsters starts a new round once the pool has
						// been used up.
						_monsters = new List<Monster>( _targetMonsters );
						_monsters.RemoveAll( IsDead );
					}
					if ( _monsters.Count > 0 )
					{
						// Random.Range with int bounds excludes the upper bound, so any index of
						// the pool can be chosen.
						targetMonster = _monsters[UnityEngine.Random.Range( 0, _monsters.Count )];
						_monsters.Remove( targetMonster );
					}
				}
				//死んじゃうモンスターがいるためnullかチェックをする
				if ( targetMonster != null )
				{
					// A hit is counted only when a target was found. If no monster is alive after
					// a refill, targetMonster stays null and the hit loop ends early.
					--loopCount;
					_state = State.SkillPartsEffect;
				}
				else
				{
					// Full copy including dead monsters, so the following pass visits every
					// original target.
					_monsters = new List<Monster>( _targetMonsters );
					_state = State.MonsterDieJudge;
				}
				break;
			case State.SkillPartsEffect:
			{
				// Maps the element value (0 to 6, per the labels) to an effectFileInfos index;
				// none and fire share index 0. Precondition: the element parameter must be 0 to 6.
				int[] skillEffectIndexConverter =
				{
					0,	//無属性
					0,	//火
					1,	//雷
					2,	//氷
					3,	//風
					4,	//光
					5,	//闇
				};

				_skillEffect = core.charaSkillEffectManager.Play( effectFileInfos[skillEffectIndexConverter[(int)_parameters[2].value]], targetMonster.transform.position );
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			}
			case State.SkillPartsEffectWait:
				// Counts down by frame time and returns false while waiting. The check runs before
				// the subtraction, so one more frame passes after the timer reaches zero.
				if ( _effectWait <= 0.0f )
				{
					_state = State.TimingDamageBefore;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.TimingDamageBefore:
				int targetNum = 0;
				//対象の床オブジェクトを判定
				if ( _parameters[4].value == 0.0f )
				{
					//床オブジェクトを持っていないボード上を判定
					targetNum = GetSquareTargets( (MinoType.SquareTarget)_parameters[3].value, delegate ( Action.FloorPosition square ) { return ( core.panelManager[square.col, square.row] == null ); } ).Length;
				}
				else
				{
					// A nonzero parameter 4 counts every square of the target kind, whether or not
					// a panel object is on it.
					targetNum = GetSquareTargets( (MinoType.SquareTarget)_parameters[3].value, null ).Length;
				}
				// When parameter 3 equals 3 and the player holds an item, one extra square is
				// counted.
				if ( (int)_parameters[3].value == 3
					&& core.player.GetKeepItem() != Game.Defines.InvalidID )
				{
					targetNum++;
				}
				// Damage is parameter 0 per counted square, e.g. 120 with 4 squares gives 480,
				// with parameter 2 as the element.
				damage.SetDamage( (int)_parameters[0].value * targetNum, (MinoType.ElementType)_parameters[2].value, targetMonster );
				// ダメージ系の割り込み
				InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this );
				_state = State.Damage;
				break;

			case State.Damage:
				// With parameter info present, the last DamageMonster argument comes from
				// _boostMax of parameter 0; otherwise it is 9999.
				if ( _parameterInfos != null )
				{
					ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Skill, (int)_parameterInfos[0]._boostMax.value ) );
				}
				else
				{
					ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Skill, 9999 ) );
				}
				_state = State.Log;
				break;
			case State.Log:
				if ( damage.elementResist > 1.0f )
				{
					PutSituationMessage( 1 );	//1が有効
				}
				else if ( damage.elementResist < 1.0f )
				{
					PutSituationMessage( 2 );	//2が無効
				}
				else
				{
					PutSituationMessage( 0 );	//0が通常
				}
				_state = State.TimingDamageAfter;
				break;
			case State.TimingDamageAfter:
				InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this );
				// Returns to NextTarget, which decides whether another hit follows.
				_state = State.NextTarget;
				break;
			case State.MonsterDieJudge:
				// _monsters is non-empty here, because this state is reached only through the full
				// copy of the non-empty _targetMonsters.
				targetMonster = _monsters[0];
				_state = State.TimingMonsterAlive;
				break;
			case State.TimingMonsterAlive:
				// Each pass removes the current head, so every monster in the copy is visited
				// once, in list order, before End.
				_monsters.Remove( targetMonster );
				if ( _monsters.Count > 0 )
				{
					_state = State.MonsterDieJudge;
				}
				else
				{
					_state = State.End;
				}
				break;
			}
			return true;
		}
		public override bool IsEnd()
		{
			return ( _state == State.End );
		}

		/// <summary>
		/// Predicate for RemoveAll that drops monsters whose IsAlive returns false.
		/// </summary>
		private static bool IsDead( Monster monster )
		{
			return !monster.IsAlive();
		}
		#endregion
	}
}
