/*
 * Holds the party-buff effect parts, each a small state machine that a caller advances by calling
 * Update repeatedly until IsEnd reports the End state. Most parts work on the interrupted action
 * handed to the constructor: they edit its damage record, read its target, or derive a target
 * monster from its target panel. Longer effects are not done inline but queued on ActionManager:
 * damage, debuffs, party buffs, normal attacks and checks. Some parts also raise
 * DamageBefore/DamageAfter or HealBefore/HealAfter interrupts around their main step. Each class
 * exposes its effect resources and status-effect IDs through static getters that return shared
 * arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	// パーティバフ効果パーツ　属性ダメージ攻撃
	public class PartyBuffParts_800030 : BuffPartsBase
	{
		/// <summary>
		/// Seconds to hold in SkillPartsEffectWait after the hit effect starts; it is counted down
		/// by Time.deltaTime, so at normal frame rates one frame of waiting is enough.
		/// </summary>
		protected const float effectWait = 0.01f;

		/// <summary>
		/// Update advances one state per call. It loops NextTarget through TimingMonsterAlive once
		/// for each queued monster, then goes back to Target for the next attack round.
		/// </summary>
		protected enum State
		{
			Target,			// ターゲット選定
			NextTarget,		// 次の対象アサイン
			SkillPartsEffect,	// パーツ演出再生
			SkillPartsEffectWait,	// パーツ演出完了待ち
			TimingDamageBefore,	// タイミングダメージ前
			Damage,			// ダメージ処理
			TimingDamageAfter,	// タイミングダメージ後
			Log,			// ログ
			MonsterDieJudge,	// 死亡判定
			TimingMonsterAlive,	// 生存時
			End,			// 終了
		}
		protected State				_state;
		/// <summary>
		/// Working queue for the current round: a copy of _targetMonsters that NextTarget removes
		/// from front to back, so the gathered target list itself is not consumed.
		/// </summary>
		protected List<Monster>		_monsters;	// ターゲットとなっているモンスター群
		/// <summary>
		/// Remaining attack rounds, taken from parameter 1. Each round hits every living target
		/// once, so 2 rounds against 3 targets gives 6 hits.
		/// </summary>
		protected int				_attackCount;	// 攻撃回数

		/// <summary>
		/// Rebuilt from scratch in each Target state, so monsters killed in an earlier round drop
		/// out before the next round starts.
		/// </summary>
		protected List<Monster>		_targetMonsters = new List<Monster>();

		// 属性タイプ
		protected MinoType.ElementType	_elementType;

		// 再生しているエフェクトクラス
		protected EffectBase		_skillEffect;	// パーツ演出エフェクト
		protected EffectBase		_hitEffect;		// ヒット演出ダメージエフェクト
		protected EffectBase		_damageEffect;	// ヒット演出ダメージエフェクト

		// ダメージ演出までのEffectウエイト時間
		protected float				_effectWait;

		/// <summary>
		/// Parameter 0 is the damage percentage of player attack, 1 the round count, 2 the element
		/// (cast through int), and 3 the target type, where 3 selects the interrupted action's own
		/// target.
		/// </summary>
		public PartyBuffParts_800030( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.Target;

			_attackCount = (int)_parameters[1].value;

			// 属性設定
			_elementType = (MinoType.ElementType)(int)_parameters[2].value;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillAttackNormalPercentage01",	5 ),
			new Action.EffectResourceData( "SkillAttackFirePercentage01",	5 ),
			new Action.EffectResourceData( "SkillAttackThunderPercentage01",	5 ),
			new Action.EffectResourceData( "SkillAttackWindPercentage01",	5 ),
			new Action.EffectResourceData( "SkillAttackIcePercentage01",	5 ),
		};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			// Returns the shared static array itself, not a copy, so callers must not modify its
			// elements.
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// Returns false only while the effect wait is counting down and true on every other call,
		/// including the call that reaches End; completion is reported by IsEnd.
		/// </summary>
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state )
			{
			case State.Target:
				// モンスター群に対して
				_targetMonsters.Clear();

				// スキルターゲット設定
				if( (int)_parameters[3].value == 3 )
				{
					// タイミング対象
					Monster targetMonster = null;
					// For the timing target, a monster set directly on the interrupted action
					// takes priority over the monster found at its target panel's column and row;
					// if neither yields a monster, the list stays empty and the part ends.
					if( _interruptedAction.targetMonster != null )
					{
						targetMonster = _interruptedAction.targetMonster;
					}
					else if( _interruptedAction.targetPanel != null )
					{
						targetMonster = dungeonCore.monsterManager[_interruptedAction.targetPanel.col, _interruptedAction.targetPanel.row];
					}

					if( targetMonster != null )
					{
						_targetMonsters.Add( targetMonster );
					}
				}
				else
				{
					// タイミング対象以外
					_targetMonsters.AddRange( GetMonsterTargets( (MinoType.MonsterTarget)_parameters[3].value, null ) );
				}

				// 死亡しているモンスターを対象から除外
				_targetMonsters.RemoveAll( IsDead );

				// With no rounds left or no living targets, the part goes straight to End without
				// playing any effect or dealing damage.
				if( 0 < _attackCount && _targetMonsters != null && 0 < _targetMonsters.Count )
				{
					// A fresh copy is made every round, so removals during NextTarget never touch
					// the list that will be rebuilt.
					_monsters = new List<Monster>( _targetMonsters );

					_state = State.NextTarget;
				}
				else
				{
					_state = State.End;
				}
				break;

			case State.NextTarget:
				// ターゲット変更(initMonster=_monster[0])
				if( 0 < _monsters.Count )
				{
					// Assigns the inherited targetMonster field, which the effect, damage and log
					// states of this round then read.
					targetMonster = _monsters[0];
					_monsters.Remove( targetMonster );

					_state = State.SkillPartsEffect;
				}
				else
				{
					// 攻撃回数減らす
					_attackCount --;
					// Reached only when the round's queue is empty. For example, a count of 2
					// becomes 1 and targeting reruns once, while a count of 1 becomes 0 and ends
					// the part.
					if( 0 < _attackCount )
					{
						_state = State.Target;
					}
					else
					{
						_state = State.End;
					}
				}
				break;

			case State.SkillPartsEffect:
				// キャラクタースキル　パーツ毎演出
				int[] index = new int[]{ 0, 1, 2, 3, 4, 4, 4 };
				// The element value indexes a lookup table: values 0 to 4 select the matching
				// effect, and values 5 and 6 both reuse the last entry, effectFileInfos[4].
				_skillEffect = dungeonCore.floorSkillEffectManager.Play( effectFileInfos[ index[(int)_elementType] ], targetMonster.transform.position );

				// 演出時間で待機
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:
				// 演出が終了しているか
				if( _effectWait <= 0 )
				{
					_state = State.TimingDamageBefore;
				}
				else
				{
					// ウエイトカウント減少更新処理
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			// Damage is player attack times parameter 0 percent, truncated to int; attack 200 at
			// 150 gives (int)(200*150/100) = 300. It is set on the damage record before the
			// DamageBefore interrupt so that interrupt handlers can still adjust it.
			case State.TimingDamageBefore:
				// ダメージ計算
				damage.SetDamage( (int)( DungeonCore.Instance.player.GetAttack() * _parameters[0].value / 100f ), _elementType, targetMonster );

				// ダメージ前
				InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this );

				_state = State.Damage;
				break;
			case State.Damage:
				// ダメージ処理
				ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Buff, 9999  ) );

				_state = State.TimingDamageAfter;
				break;
			case State.TimingDamageAfter:
				// ダメージ後
				InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this );

				_state = State.Log;
				break;
			case State.Log:
				// elementResist above 1 selects message 1, below 1 selects message 2, and exactly
				// 1 selects message 0.
				if( 1 < damage.elementResist )	// 弱点属性有効
				{
					PutSituationMessage( 1 );
				}
				else if( damage.elementResist < 1 )	// 弱点属性無効
				{
					PutSituationMessage( 2 );
				}
				else
				{
					PutSituationMessage( 0 );
				}

				_state = State.MonsterDieJudge;
				break;

			// Both this state and TimingMonsterAlive only advance the state, so every monster in
			// the queue is visited whatever its HP after the hit.
			case State.MonsterDieJudge:
				// HPが残っているかどうか
				_state = State.TimingMonsterAlive;
				break;

			case State.TimingMonsterAlive:
				// 対象変更
				_state = State.NextTarget;
				break;
			}

			// 完了していない
			return true;
		}
		/// <summary>
		/// True only once Update has moved the state to End.
		/// </summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		/// <summary>
		/// Passed to RemoveAll so that monsters whose IsAlive returns false are removed from the
		/// gathered targets.
		/// </summary>
		private static bool IsDead( Monster monster )
		{
			return ! monster.IsAlive();
		}
	}


	// パーティバフ効果パーツ　回避値増加
	public class PartyBuffParts_800031 : BuffPartsBase
	{
		/// <summary>
		/// Declared for the part's timing, but Update here never counts it down; every state simply
		/// advances on the next call.
		/// </summary>
		protected const float effectWait = 0.5f;

		protected enum State
		{
			SkillPartsEffect,		// パーツ演出再生
			SkillPartsEffectWait,	// パーツ演出完了待ち
			AdditionAvoidance,		// 回避値計算
			Log,					// ログ
			End,
		}
		protected State _state;

		// ダメージ演出までのEffectウエイト時間
		protected float			_effectWait;

		public PartyBuffParts_800031( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.SkillPartsEffect;

			// The amount read from parameter 0 is stored in the inherited addAvoidance field and
			// applied later in the AdditionAvoidance state.
			addAvoidance = _parameters[0].value;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// Takes four calls to reach End. Only the third call changes game data; the others advance
		/// the state without side effects.
		/// </summary>
		public override bool Update()
		{
			switch( _state )
			{
			case State.SkillPartsEffect:
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				_state = State.AdditionAvoidance;
				break;

			case State.AdditionAvoidance:	// 回避値増加（回避値加算）
				// Adds to the avoidance rate on the interrupted action's damage record, so the
				// bonus applies to that one action only. Every run of this part adds once more.
				_interruptedAction.damage.avoidanceRate += addAvoidance;

				_state = State.Log;
				break;

			case State.Log:
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　特定属性(炎族)攻撃によるダメージ増加
	public class PartyBuffParts_800032 : BuffPartsBase
	{
		protected enum State
		{
			AddDamage,	// ダメージ増加
			End,
		}
		protected State _state;


		public PartyBuffParts_800032( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.AddDamage;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// Finishes in a single call: the damage boost is applied or skipped, and the state is End
		/// either way.
		/// </summary>
		public override bool Update()
		{
			switch( _state )
			{
			case State.AddDamage:								// ダメージ増加

				// Applies only when the interrupted attack's element is Flame. Parameters 0 and 1
				// are multiplied as a percentage, so 20 and 50 add 10 to damageMultiAdd; the
				// message is put only when the bonus applies.
				if( _interruptedAction.damage.attackElementType == MinoType.ElementType.Flame )
				{
					_interruptedAction.damage.damageMultiAdd += _parameters[0].value * _parameters[1].value / 100f;

					PutSituationMessage( 0 );	// 属性で強くなった！
				}

				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　特定属性(電族)攻撃によるダメージ増加
	public class PartyBuffParts_800033 : BuffPartsBase
	{
		protected enum State
		{
			AddDamage,	// ダメージ増加
			End,
		}
		protected State _state;


		public PartyBuffParts_800033( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.AddDamage;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch( _state )
			{
			case State.AddDamage:								// ダメージ増加

				// Same formula as the Flame part, parameter 0 times parameter 1 divided by 100,
				// but it triggers on Thunder attacks.
				if( _interruptedAction.damage.attackElementType == MinoType.ElementType.Thunder )
				{
					_interruptedAction.damage.damageMultiAdd += _parameters[0].value * _parameters[1].value / 100f;

					PutSituationMessage( 0 );	// 属性で強くなった！
				}

				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　特定属性(氷属性)攻撃によるダメージ増加
	public class PartyBuffParts_800034 : BuffPartsBase
	{
		protected enum State
		{
			AddDamage,	// ダメージ増加
			End,
		}
		protected State _state;


		public PartyBuffParts_800034( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.AddDamage;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch( _state )
			{
			case State.AddDamage:								// ダメージ増加

				// 対象属性の確認
				if( _interruptedAction.damage.attackElementType == MinoType.ElementType.Ice )
				{
					// Adds parameter 0 times parameter 1 divided by 100 to the multiplier; 40 and
					// 25, for example, add 10.
					_interruptedAction.damage.damageMultiAdd += _parameters[0].value * _parameters[1].value / 100f;

					PutSituationMessage( 0 );	// 属性で強くなった！
				}

				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　特定属性(風族)攻撃によるダメージ増加
	public class PartyBuffParts_800035 : BuffPartsBase
	{
		protected enum State
		{
			AddDamage,	// ダメージ増加
			End,
		}
		protected State _state;


		public PartyBuffParts_800035( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.AddDamage;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch( _state )
			{
			case State.AddDamage:								// ダメージ増加

				// Triggers only on Wind attacks; any other element ends the part with no message.
				if( _interruptedAction.damage.attackElementType == MinoType.ElementType.Wind )
				{
					_interruptedAction.damage.damageMultiAdd += _parameters[0].value * _parameters[1].value / 100f;

					PutSituationMessage( 0 );	// 属性で強くなった！
				}

				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　移動不可状態異常付与
	public class PartyBuffParts_800036 : BuffPartsBase
	{
		protected enum State
		{
			AddBuff,	// 状態異常付与
			AddBuffWait,
			End,
		}
		protected State _state;
		protected BuffIcon _targetBuffIcon;


		public PartyBuffParts_800036( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			_state = State.AddBuff;

			// Resolves the target once, at construction: the interrupted action's monster first,
			// otherwise the monster at its target panel's column and row.
			if( interruptedAction.targetMonster != null )
			{
				targetMonster = interruptedAction.targetMonster;
			}
			else if( interruptedAction.targetPanel != null )
			{
				targetMonster = dungeonCore.monsterManager[interruptedAction.targetPanel.col, interruptedAction.targetPanel.row];
			}
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillTakingParalys", 5 ),
		};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
			1400002,	// 移動不可
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// Takes two calls to reach End; the debuff is queued on ActionManager on the first call
		/// rather than applied here.
		/// </summary>
		public override bool Update()
		{
			switch( _state )
			{
			case State.AddBuff:						// 状態異常付与
				// When the target already holds its maximum number of debuffs, no debuff is queued
				// and success is set to false.
				if( ! targetMonster.IsDebuffMax() )
				{
					// デバフを付与
					ActionManager.Add( new AddMonsterDebuff( this, 1400002, _parameters[0].value, effectFileInfos[0], false, ownerPartyBuff.GetInterruptSource() ) );
					_state = State.AddBuffWait;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.AddBuffWait:
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　寄生
	public class PartyBuffParts_800037 : BuffPartsBase
	{
		protected const float effectWait = 0.01f;

		protected enum State
		{
			SkillPartsEffect,		// パーツ演出再生
			TimingHealBefore,	// タイミング回復前
			RecoverHP,		// HP回復
			TimingHealAfter,	// タイミング回復後
			Log,			// ログ
			End,
		}
		protected State _state;

		// 再生しているエフェクトクラス
		protected EffectBase		_skillEffect;	// パーツ演出エフェクト

		// ダメージ演出までのEffectウエイト時間
		protected float			_effectWait;

		public PartyBuffParts_800037( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.SkillPartsEffect;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillReduceAirShort", 1 ),
		};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// The effect is queued first. Healing, with its interrupts, happens only when the player
		/// is alive and below max HP; otherwise success is false and the part ends.
		/// </summary>
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state )
			{
			case State.SkillPartsEffect:
				BuffIcon	buffIcon;
				// Looks up the status-bar icon for the inherited targetBuff, so the effect plays
				// on that buff's icon rather than in the dungeon.
				buffIcon = dungeonCore.statusView.buffViewer.GetBuffIcon( targetBuff );

				ActionManager.Add( new BuffIconEffect( buffIcon, effectFileInfos[0], effectWait, false ) );

				if( dungeonCore.player.GetHP() < dungeonCore.player.GetMaxHP() && dungeonCore.player.IsAlive() )
				{
					_state = State.TimingHealBefore;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;

			case State.TimingHealBefore:
				// タイミング回復前
				InterruptManager.Interrupt( MinoType.InterruptSource.CharaSkill, MinoType.InterruptTiming.HealBefore, this );

				_state = State.RecoverHP;
				break;

			case State.RecoverHP:
				// Heal is max HP times parameter 0 percent, truncated. Max HP 350 at 0.2 gives
				// (int)0.7 = 0, which the floor below raises to 1.
				healPoint = (int)( dungeonCore.player.GetMaxHP() * _parameters[0].value/100f );

				// 回復量補正（最低保証）
				if( healPoint < 1 )
				{
					healPoint = 1;
				}

				// The heal amount is replaced by the value Heal returns, so the log state decides
				// on the amount actually restored rather than the amount requested.
				healPoint = dungeonCore.player.Heal( healPoint, false );

				_state = State.TimingHealAfter;
				break;

			case State.TimingHealAfter:
				// タイミング回復後
				InterruptManager.Interrupt( MinoType.InterruptSource.CharaSkill, MinoType.InterruptTiming.HealAfter, this );

				_state = State.Log;
				break;

			case State.Log:
				// The message appears only when the returned heal amount is positive.
				if( 0 < healPoint )
				{
					PutSituationMessage( 0 );	// ＨＰを回復した
				}

				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　混乱系スキルによるダメージ増加
	public class PartyBuffParts_800038 : BuffPartsBase
	{
		/// <summary>
		/// Zero, so the wait state passes on the very next call and never returns false.
		/// </summary>
		protected const float effectWait = 0.0f;

		protected enum State
		{
			SkillPartsEffect,		// パーツ演出再生
			SkillPartsEffectWait,	// パーツ演出完了待ち
			AddDamage,				// ダメージ増加
			Log,					// ログ
			End,
		}
		protected State _state;

		// 再生しているエフェクトクラス
		protected EffectBase	_skillEffect;	// パーツ演出エフェクト

		// ダメージ演出までのEffectウエイト時間
		protected float			_effectWait;

		public PartyBuffParts_800038( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.SkillPartsEffect;
			// Uses only the interrupted action's monster, with no panel fallback; the effect state
			// plays at this monster's position.
			targetMonster = _interruptedAction.targetMonster;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillIndignation", 9 ),
		};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state )
			{
			case State.SkillPartsEffect:
				// キャラクタースキル　パーツ毎演出
				_skillEffect = dungeonCore.floorSkillEffectManager.Play( effectFileInfos[0], targetMonster.transform.position );

				// 演出時間で待機
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:
				// 演出が終了しているか
				if( _effectWait <= 0 )
				{
					_state = State.AddDamage;
				}
				else
				{
					// ウエイトカウント減少更新処理
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			// Parameter 0 acts as a multiplier: subtracting 1 turns 1.5 into a 0.5 increase in
			// damageMultiAdd, and 1.0 adds nothing.
			case State.AddDamage:
				// ダメージ増加
				_interruptedAction.damage.damageMultiAdd += _parameters[0].value - 1f;

				_state = State.Log;
				break;

			case State.Log:
				PutSituationMessage( 0 );	// のダメージが大幅増加した
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　スキル発動阻害系状態異常付与
	public class PartyBuffParts_800039 : BuffPartsBase
	{
		protected enum State
		{
			AddBuff,	// 状態異常付与
			AddBuffWait,
			End,
		}
		protected State _state;
		protected BuffIcon _targetBuffIcon;


		public PartyBuffParts_800039( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			_state = State.AddBuff;

			if( interruptedAction.targetMonster != null )
			{
				targetMonster = interruptedAction.targetMonster;
			}
			else if( interruptedAction.targetPanel != null )
			{
				targetMonster = dungeonCore.monsterManager[interruptedAction.targetPanel.col, interruptedAction.targetPanel.row];
			}
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillTakeIndignation", 5 ),
		};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
			600011,		// 魅了
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch( _state )
			{
			case State.AddBuff:						// 状態異常付与
				// Queues party buff useBuffData[0] with parameter 0 and the whole effect array,
				// using this part's interrupt source; the buff is applied when ActionManager runs
				// it.
				ActionManager.Add( new AddPartyBuff( this, useBuffData[0], _parameters[0].value, effectFileInfos, true, GetInterruptSource() ) );
				_state = State.AddBuffWait;
				break;
			case State.AddBuffWait:
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}


	// パーティバフ効果パーツ　ランダム対象への通常攻撃
	public class PartyBuffParts_800040 : BuffPartsBase
	{
		protected const float effectWait = 0.1f;

		protected enum State
		{
			Target,			// ターゲット対象
			NextTarget,		// 次の対象アサイン
			SkillPartsEffect,	// パーツ演出再生
			SkillPartsEffectWait,	// パーツ演出完了待ち
			Attack,			// アタック処理
			Log,			// ログ
			End,
		}
		protected State _state;

		protected List<Monster>		_targetMonsters = new List<Monster>();
		protected MinoType.MonsterTarget _targetType;






		// ダメージ演出までのEffectウエイト時間
		protected float			_effectWait;

		public PartyBuffParts_800040( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.Target;
			// Parameter 0 is read as the monster target type; TimingTarget switches targeting to
			// the interrupted action's own target.
			_targetType = (MinoType.MonsterTarget)_parameters[0].value;

			targetMonster = _interruptedAction.targetMonster;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state )
			{

			case State.Target:
				// Only living monsters enter the list on both branches: the timing target is
				// checked with IsAlive, and the other branch passes IsAlive as the filter.
				if( _targetType == MinoType.MonsterTarget.TimingTarget )
				{
					// 変数から取ってきてターゲットに一時代入する
					Monster			targetMonster	= null;

					if( _interruptedAction.targetMonster != null )
					{
						targetMonster	= _interruptedAction.targetMonster;
					}
					else if( _interruptedAction.targetPanel != null )
					{
						targetMonster	= dungeonCore.monsterManager[_interruptedAction.targetPanel.col, _interruptedAction.targetPanel.row];
					}

					if( targetMonster != null && targetMonster.IsAlive() )
					{
						// それを相手のリストに代入する
						_targetMonsters.Add( targetMonster );
					}
				}
				else
				{
					_targetMonsters.AddRange( GetMonsterTargets( _targetType, (monster)=>{ return monster.IsAlive(); } ) );
				}

				// Message 0 is put once, when at least one target is found. An empty list sets
				// success to false and ends the part.
				if( 0 < _targetMonsters.Count )
				{
					PutSituationMessage( 0 );
					_state = State.NextTarget;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;

			case State.NextTarget:
				// リストの中から対象をランダムで選択しアサイン
				targetMonster = null;
				if( 0 < _targetMonsters.Count )
				{
					// Random.Range with int arguments excludes its upper bound, so any index from
					// 0 to Count - 1 can be chosen; the chosen monster is removed so it cannot be
					// picked twice.
					targetMonster = _targetMonsters[ UnityEngine.Random.Range( 0, _targetMonsters.Count ) ];
					_targetMonsters.Remove( targetMonster );
				}

				if( targetMonster != null )
				{
					_state = State.SkillPartsEffect;
				}
				else
				{
					_state = State.End;
				}

				break;

			// No effect is played here. This state and the wait state each just advance, so the
			// attack is queued on the fourth call.
			case State.SkillPartsEffect:
				// キャラクタースキル　パーツ毎演出
				_effectWait    =   effectWait;
				_state         =   State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:
				// 演出が終了しているか
				_state = State.Attack;
				break;

			// Queues a normal player attack on the chosen monster; the attack itself is resolved
			// by ActionManager, not in this part.
			case State.Attack:
				// 通常攻撃を行う
				ActionManager.Add( new PlayerNormalAttack( this, targetMonster ) );

				_state = State.Log;
				break;

			// Goes straight to End rather than back to NextTarget, so only one randomly chosen
			// target is attacked per run even when the list holds more.
			case State.Log:
				_state = State.End;
				break;

			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}

	}


	// パーティバフ効果パーツ　旧遺品効果測定
	public class PartyBuffParts_800042 : BuffPartsBase
	{
		protected enum State
		{
			Try,	// 測定
			TryWait,
			End,
		}
		protected State _state;


		public PartyBuffParts_800042( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.Try;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch( _state )
			{
			case State.Try:
				// Passes the whole parameter array to the queued CheckParty action; this part
				// never reads the parameters itself.
				ActionManager.Add( new CheckParty(this, _parameters) );
				_state = State.TryWait;
				break;
			case State.TryWait:
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}

	//パーティ生存判定
	public class PartyBuffParts_800043 : BuffPartsBase
	{
		protected enum State
		{
			Try,	// 測定
			TryWait,
			End,
		}
		protected State _state;


		public PartyBuffParts_800043( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.Try;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			switch( _state )
			{
			case State.Try:
				// Passes the whole parameter array to the queued CheckChara action and finishes on
				// the following call.
				ActionManager.Add( new CheckChara(this, _parameters) );
				_state = State.TryWait;
				break;
			case State.TryWait:
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}

	// パーティバフ効果パーツ　ガード
	public class PartyBuffParts_800044 : BuffPartsBase
	{
		protected const float effectWait = 0.01f;

		protected enum State
		{
			SkillPartsEffect,		// パーツ演出再生
			SkillPartsEffectWait,	// パーツ演出完了待ち
			Log,			// ログ
			End,
		}
		protected State _state;

		// 再生しているエフェクトクラス
		protected EffectBase	_skillEffect;	// パーツ演出エフェクト

		// ダメージ演出までのEffectウエイト時間
		protected float			_effectWait;

		public PartyBuffParts_800044( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, parameters, interruptedAction, owner )
		{
			_state = State.SkillPartsEffect;
		}

		// エフェクトデータ
		static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillShieldPlayer", 5 ),
		};

		// 使用状態異常データ
		static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトデータの取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 状態異常データの取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state )
			{
			// Setting damage0 on the interrupted action's damage record is done before the effect
			// plays, so the guard is in place even before the wait ends.
			case State.SkillPartsEffect:
				// ダメージ無効化
				_interruptedAction.damage.damage0 = true;

				// Plays the shield effect at Vector3.zero rather than at any monster's position.
				_skillEffect = dungeonCore.floorSkillEffectManager.Play( effectFileInfos[0], Vector3.zero );
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

			// Returns false while the 0.01 second wait counts down by Time.deltaTime, then moves
			// to Log on the next call.
			case State.SkillPartsEffectWait:
				// 演出が終了しているか
				if( _effectWait <= 0 )
				{
					_state = State.Log;
				}
				else
				{
					// ウエイトカウント減少更新処理
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;

			// Message 0 is put every time the guard runs; there is no success check.
			case State.Log:
				PutSituationMessage( 0 );
				_state = State.End;
				break;
			}

			// 完了していない
			return true;
		}
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
