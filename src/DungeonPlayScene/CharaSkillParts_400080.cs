/*
 * Runs a percentage-of-attack skill as a per-frame state machine. It gathers living monsters, then
 * repeats random-target hits whose damage is the player's attack times a percentage. Each hit has
 * an element effect, a short wait, before/after damage interrupts, a queued DamageMonster action
 * and an element log message. A target leaves the pool after its hit, and the pool is refilled
 * from surviving monsters when it empties. After the last hit, every monster from the start is
 * visited once in the MonsterDieJudge/TimingMonsterAlive pair before End.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Table;
using Defines = Game.Defines;

//攻撃力%ダメージスキル
namespace DungeonPlayScene
{
	public class CharaSkillParts_400080 : CharaSkillParts
	{
		#region メンバ変数
		/// <summary>
		/// Each hit runs SkillPartsEffect, SkillPartsEffectWait, TimingDamageBefore, Damage, Log,
		/// TimingDamageAfter, then NextCheck; the run order differs from the declaration order.
		/// </summary>
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			TimingDamageBefore,
			Damage,
			TimingDamageAfter,
			Log,
			NextCheck,
			MonsterDieJudge,
			TimingMonsterAlive,
			End,
		}
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();

		protected List<Monster> _monsters;
		/// <summary>
		/// Percentage of player attack from parameter 0, e.g. 150 means 1.5 times attack.
		/// </summary>
		protected float _damagePercentage;
		/// <summary>
		/// Remaining hits, decremented in NextCheck after each hit.
		/// </summary>
		protected int _attackCount;

		protected EffectBase _skillEffect;
		protected EffectBase _hitEffect;
		protected EffectBase _damageEffect;
		protected float _effectWait;
		protected const float effectWait = 0.1f;
		#endregion

		#region Monobehaviour
		public CharaSkillParts_400080( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}

		public CharaSkillParts_400080( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}
		#endregion

		#region スキル定義
		/// <summary>
		/// Five effects; the converter in SkillPartsEffect maps the seven element values onto them.
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData( "SkillAttackNormalPercentage01", 5 ),	// 通常
			new Action.EffectResourceData( "SkillAttackFirePercentage01", 5 ),	// 火
			new Action.EffectResourceData("SkillAttackThunderGunBullet", 5 ),	// 雷
			new Action.EffectResourceData( "SkillAttackIcePercentage01", 5 ),	// 氷
			new Action.EffectResourceData( "SkillAttackWindGunBullet", 5 ),		// 風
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
		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			float[] parameters = new float[10];
			// 攻撃%計
			float value = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[0]._initial.value;
			// Soul bonus is (boostMax - initial) / 50 per boost. Example: initial 100, levelMax
			// 150 at level 1 gives 100; boostMax 200 with 5 boosts adds 100*5/50 = 10, giving 110
			// before flooring and clamping.
			value += ( parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value ) * soulBoostNum / 50;	// 魂補正： ( 上限 - 初期 ) / 50 * 回数
			value = Mathf.Floor( value );
			parameters[0] = value;
			// 回数
			float value2 = parametersInfo[1]._initial.value;
			parameters[1] = value2;
			// 属性
			float value3 = parametersInfo[2]._initial.value;
			parameters[2] = value3;
			// Parameter 3 is taken unchanged and later passed as the last DamageMonster argument.
			float value4 = parametersInfo[3]._initial.value;
			parameters[3] = value4;

			// パラメータ範囲制限
			for ( int i = 0; i < 10; ++i )
			{
				// Clamps all ten slots to [0, _boostMax], so parametersInfo needs ten entries;
				// unset slots stay 0.
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );
			}
			return parameters;
		}
		#endregion

		#region メソッド
		private void Initialize()
		{
			_state = State.Target;
			_damagePercentage = _parameters[0].value;
			// Hits are counted down only after each hit, so a count of 0 or 1 still gives one hit.
			_attackCount = (int)_parameters[1].value;
		}
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch ( _state )
			{
			case State.Target:
				//全モンスター取得と生きてるモンスター取得
				_targetMonsters.AddRange( core.monsterManager.GetLocatableTargetObjects( delegate ( Monster monster ) { return monster.IsAlive(); } ) );
				// With no living monster the skill reports failure and ends with no hit.
				if ( _targetMonsters.Count > 0 )
				{
					//モンスターリストを作成しておき使うたびにターゲットを解除する
					_monsters = new List<Monster>( _targetMonsters );
					_monsters.RemoveAll( IsDead );
					_state = State.SkillPartsEffect;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				//モンスターリストからランダムで選ぶ
				targetMonster = _monsters[UnityEngine.Random.Range( 0, _monsters.Count )];

				// The chosen target stays in the pool until NextCheck removes it. Element values 5
				// and 6 reuse effect 3, and the element value must be 0 to 6.
				int[] skillEffectIndexConverter =
				{
					0,	//無属性
					1,	//火
					2,	//雷
					3,	//氷
					4,	//風 
					3,	//光		//例外適当
					3,	//闇		//例外適当
				};

				_skillEffect = core.charaSkillEffectManager.Play( effectFileInfos[skillEffectIndexConverter[(int)_parameters[2].value]], targetMonster.transform.position );
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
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
			// Damage is player attack times percentage / 100, truncated to int: attack 250 at 150
			// gives 375.
			case State.TimingDamageBefore:
				//何属性のダメージを与えているか教える
				damage.SetDamage( (int)( core.player.GetAttack() * _damagePercentage / 100.0f ), (MinoType.ElementType)_parameters[2].value, targetMonster );
				// ダメージ系の割り込み
				InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this );
				_state = State.Damage;
				break;
			case State.Damage:
				damage.GetDamage( false, 9999 );
				// With an owner character the damage is typed as Skill, otherwise as Item; both
				// pass parameter 3.
				if ( ownerCharacter != null )
				{
					ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Skill, (int)_parameters[3].value ) );
				}
				else
				{
					ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Item, (int)_parameters[3].value ) );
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
				_state = State.NextCheck;
				break;
			case State.NextCheck:
				// The hit is counted and the target removed before deciding whether to continue.
				--_attackCount;
				_monsters.Remove( targetMonster );
				//死んじゃう場合があるためリストが空をチェックする
				if ( _attackCount > 0 && _monsters.Count <= 0 )
				{
					// Refills the pool with living monsters only when more hits remain; if none is
					// alive, the remaining hits are dropped.
					_monsters = new List<Monster>( _targetMonsters );
					_monsters.RemoveAll( IsDead );
					if ( _monsters.Count <= 0 )
					{
						_attackCount = 0;
					}
				}
				if ( _attackCount > 0 )
				{
					_state = State.SkillPartsEffect;
				}
				else
				{
					// Full copy including dead monsters, so the closing pass visits every original
					// target.
					_monsters = new List<Monster>( _targetMonsters );
					_state = State.MonsterDieJudge;
				}
				break;
			case State.MonsterDieJudge:
				// _monsters is non-empty here because _targetMonsters had entries when Target
				// moved on.
				targetMonster = _monsters[0];
				_state = State.TimingMonsterAlive;
				break;
			case State.TimingMonsterAlive:
				// Removes the head each pass, visiting every monster once, in order.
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
