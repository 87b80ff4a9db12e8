/*
 * Runs a multi-hit attack as a state machine that moves one step per Update call. It gathers the
 * living locatable monsters. For each remaining hit it picks one at random, plays the element's
 * effect, waits briefly, fills the damage record, raises DamageBefore, queues a DamageMonster
 * action, logs the element result and raises DamageAfter. When hits run out or no living candidate
 * is left, it walks the original target list and then reaches End. GetParameters builds the array
 * the part is constructed with.
 */
using UnityEngine;
using System.Collections.Generic;
using MinoType;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{	// キャラスキル部品 ID400000 攻撃(一次)
	public class CharaSkillParts_400000 : CharaSkillParts
	{
		// 1	ダメージ
		// 2	攻撃する回数
		// 3	属性
		// 4	仕様なし
		// 5	仕様なし
		// 6	仕様なし
		// 7	仕様なし
		// 8	仕様なし

		protected enum State
		{
			Target,						// ターゲットを得る //
			NextTarget,					// 次のターゲットを得る //
			SkillPartsEffect,			// 部品のエフェクト //
			SkillPartsEffectWait,		// 部品のエフェクトの待機 //
			TimingDamageBefore,			// モンスタに与えるダメージ直前 //
			Damage,						// ダメージ //
			Log,						// ログ作成 //
			TimingDamageAfter,			// モンスタに与えるダメージ直後 //
			MonsterDieJudge,			// モンスタが死んでいるか //
			TimingMonsterAlive,			// モンスタが死んでいない //
			End,						// 終了 //
		}
		protected State								_state;

		/// <summary>
		/// Pool of candidates not yet hit in the current round. Each picked monster is removed, and
		/// the pool is refilled from _targetMonsters when it is empty.
		/// </summary>
		protected List<Monster>						_monsters;			// リストのコピー //
		protected List<Monster>						_targetMonsters = new List<Monster>();	// 攻撃対象 //
		/// <summary>
		/// Hits still to make. It is set from parameter slot 1 and lowered once for each chosen
		/// target.
		/// </summary>
		protected int								_attackCount;		// 攻撃回数 //

		protected EffectBase						_skillEffect;		// 技エフェクト //
		protected EffectBase						_hitEffect;			// 当たり演出 //

		protected const float effectWait = 0.1f;			// キャラスキルエフェクトと当たり演出の間隔(しばしば使う) //
		protected float								_effectWait;		// キャラスキルエフェクトと当たり演出の間隔が必要 //

		
		//---------------------------------------------
		// コンストラクタ //
		public CharaSkillParts_400000
		( uint partsID, float[] parameters, Character owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos )
			: base( partsID, parameters, owner, parameterInfos )
		{
			this.Initialize();
		}
		public CharaSkillParts_400000
		( uint partsID, float[] parameters, uint owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos )
			: base( partsID, parameters, owner, parameterInfos )
		{
			this.Initialize();
		}

		// エフェクトのリソースについて返す //
		static readonly Action.EffectResourceData[]	effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillAttackFire01", 5 ),
			new Action.EffectResourceData( "SkillAttackThunder01", 5 ),
			new Action.EffectResourceData( "SkillAttackIce01", 5 ),
			new Action.EffectResourceData( "SkillAttackWind01", 5 ),
			new Action.EffectResourceData( "SkillAttackLight", 5 ),
			new Action.EffectResourceData( "SkillAttackDark", 5 ),
		};
		static readonly uint[]	useBuffData = new uint[]
		{
		};
		// リソースのファイルパスを返す //
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		// バフのID返す //
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		// 初期化データを返す //
		public static float[] GetParameters
		( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			// Slot 0 is the damage, interpolated linearly from _initial at level 1 to _levelMax at
			// maxLevel; Mathf.Max keeps the divisor at least 1. Example: initial 100, levelMax
			// 1000, level 5, maxLevel 10 gives 900*4/9+100 = 500. The per-boost bonus is
			// max(132*1000/1980, 20) = 66.67, so two boosts give 633.33, which is floored to 633.
			float[] parameters = new float[10];	// 10個分作成 //

			// ダメージ //
			float damage = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * (level-1) / Mathf.Max(maxLevel-1, 1) + parametersInfo[0]._initial.value;
			damage += Mathf.Max( 132.0f * parametersInfo[0]._levelMax.value / 1980.0f, 20.0f ) * soulBoostNum;
			damage = Mathf.Floor( damage );		// 少数のままだめ
			parameters[0] = damage;

			// 攻撃回数 //
			float num = parametersInfo[1]._initial.value;
			parameters[1] = num;

			// 属性 //
			float element = parametersInfo[2]._initial.value;
			parameters[2] = element;

			// Each of the ten slots is clamped to the range 0 through that slot's _boostMax, so
			// parametersInfo needs at least ten entries. Slots that were never set stay 0.
			for( int i=0; i<10; ++i )
				// 下限値調整 //
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );

			return parameters;
		}

		// 初期化 //
		void Initialize()
		{
			this._state = State.Target;

			// 攻撃回数作成 //
			this._attackCount = (int)this._parameters[1].value;
		}

		// 更新する //
		override public bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			// Each call does one state's work and one transition. Only SkillPartsEffectWait
			// returns false, and only while its timer is still running.
			switch( this._state )
			{
			case State.Target:	// ターゲットを得る //
			{
				// リストの追加 //
				// 取得//
				_targetMonsters.AddRange( dungeonCore.monsterManager.GetLocatableTargetObjects(null) );	// 対象：モンスタ
				// 中で生きてるか調べて, 生きてなかったら削除する //
				_targetMonsters.RemoveAll( IsDead );
				// もし0ならなにもしない//
				if( _targetMonsters.Count > 0 )
				{
					// 選考候補のモンスタ作成 //
					this._monsters = new List<Monster>( this._targetMonsters );

					// The candidate pool starts as a copy, so picking from it leaves
					// _targetMonsters intact for refills and for the final walk.
					this._state = State.NextTarget;
				}
				// 成功するか否か //
				else
				{
					// No living monster means the part fails and stops without playing any effect.
					this.success = false;
					_state = State.End;
				}

				break;
			}
			case State.NextTarget:	// 次のターゲットを得る //
			{
				// ターゲットを初期化 //
				this.targetMonster = null;

				// 攻撃回数が残っているとき //
				if( _attackCount > 0 )
				{
					// 要素がなかったらもう一度リストに再登録 //
					if( this._monsters.Count <= 0 )
					{
						// When a round is used up, the pool is refilled with every original target
						// still alive. Example: targets A and B with five hits pick A and B in
						// random order, refill, pick both again, refill, and pick one.
						this._monsters = new List<Monster>( this._targetMonsters );
						// 中で生きてるか調べて, 生きてなかったら削除する //
						this._monsters.RemoveAll( IsDead );
					}

					// 候補からモンスタがいるとき //
					if( this._monsters.Count > 0 )
					{
						this.targetMonster = this._monsters[Random.Range( 0, this._monsters.Count )];	// ランダムで抽出 //
						this._monsters.Remove( this.targetMonster );
					}
				}

				// ターゲットのモンスタが得られているとき
				if( this.targetMonster != null )
				{
					// 攻撃回数を減らす //
					this._attackCount--;

					this._state = State.SkillPartsEffect;
				}
				else
				{
					// スキルによって登場するモンスタを倒したときの処理 //
					this._monsters = new List<Monster>( this._targetMonsters );
					// Reached when the hits are spent or every original target is dead. The pool
					// is refilled with all original targets, alive or dead, for the judge loop.
					this._state = State.MonsterDieJudge;
				}

				break;
			}
			case State.SkillPartsEffect:	// 部品のエフェクト //
			{
				// 技エフェクト //
				int[] id = new int[] { 0, 0, 1, 2, 3, 4, 5 };
				// Element values 0 and 1 both select the first effect entry, and values 2 through
				// 6 select the next five in order. The effect plays at the chosen monster's
				// position.
				this._skillEffect = dungeonCore.charaSkillEffectManager.Play( effectFileInfos[ id[(int)this._parameters[2].value] ], targetMonster.transform.position );

				// エフェクトの間隔 //
				this._effectWait = effectWait;

				// エフェクトの待機としてステートを変更 //
				this._state = State.SkillPartsEffectWait;
				break;
			}
			case State.SkillPartsEffectWait:	// 部品のエフェクトの待機 //
			{
				// 当たり演出待ち //
				if( this._effectWait <= 0.0f )
				{
					this._state = State.TimingDamageBefore;
				}
				else
				{
					// The 0.1 second wait is drained by frame time. At about 60 frames per second
					// it takes roughly six or seven calls before the next state is reached.
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;
			}
			// The damage record is filled before the interrupt is raised, so InterruptManager
			// receives this part with the hit's amount, element and target already set.
			case State.TimingDamageBefore:	// モンスタに与えるダメージ直前 //
			{
				// ダメージの算出 //
				damage.SetDamage( (int)this._parameters[0].value, (MinoType.ElementType)(int)this._parameters[2].value, this.targetMonster );

				// 中断判定 //
				InterruptManager.Interrupt
				(
					this.GetInterruptSource(),
					InterruptTiming.DamageBefore,
					this
				);

				this._state = State.Damage;
				break;
			}
			case State.Damage:	// ダメージ //
			{
				// パラメータ情報がある場合はその上限値、ない場合は既定の上限値を使う
				if( _parameterInfos != null )
				{
					ActionManager.Add(
						new DamageMonster( this, true, false, Defines.DamageType.Skill, (int)_parameterInfos[ 0 ]._boostMax.value ) );
				}
				else
				{
					ActionManager.Add(
						new DamageMonster( this, true, false, Defines.DamageType.Skill, 9999 ) );
				}

				this._state = State.Log;
				break;
			}
			// A resist above 1 logs message 1 (Good), below 1 logs message 2 (Bad), and exactly 1
			// logs message 0 (Normal), matching the order of SituationType.
			case State.Log:	// ログ作成 //
			{
				// ログ作成 //
				if( damage.elementResist > 1.0f )
				{
					this.PutSituationMessage( 1 );		// 弱点 //
				}
				else if ( damage.elementResist < 1.0f )
				{
					this.PutSituationMessage( 2 );		// 半減 //
				}
				else
				{
					this.PutSituationMessage( 0 );		// 通常 //
				}
				this._state = State.TimingDamageAfter;
				break;
			}
			case State.TimingDamageAfter:	// モンスタに与えるダメージ直後 //
			{
				// 中断判定 //
				InterruptManager.Interrupt
				(
					this.GetInterruptSource(),
					InterruptTiming.DamageAfter,
					this
				);

				this._state = State.NextTarget;
				break;
			}
			case State.MonsterDieJudge:	// スキル対策 モンスタが死んでいるか //
			{
				// Takes two calls per original target: this state makes the first list entry
				// targetMonster, and the next state removes it. The loop repeats until the list is
				// empty and the part ends. The list is never empty on entry, because Target only
				// continues when there is at least one monster.
				this.targetMonster = this._monsters[0];	// ターゲットをモンスタリストの1番目に設定 //
				this._state = State.TimingMonsterAlive;
				break;
			}
			case State.TimingMonsterAlive:	// スキル対策 モンスタが死んでいない //
			{
				this._monsters.Remove( this.targetMonster );
				// モンスタ残っていたら //
				if( this._monsters.Count > 0 )
				{
					// モンスタに対しての判定が終わっていなかったら判定処理を続ける
					this._state = State.MonsterDieJudge;
				}
				else
				{
					// モンスタに対しての判定が終わっていたら終了する //
					this._state = State.End;
				}
				break;
			}
			}

			return true;
		}

		//---------------------------------------------
		// 描画が終了しているか調べる //
		override public bool IsEnd()
		{
			// レッスンダメージ部品が終了したら終わり //
			return this._state == State.End;
		}

		// 死んでいたら //
		static bool IsDead( Monster monster )
		{
			return ( !monster.IsAlive() );
		}

		//---------------------------------------------
		// クローンを生成する //
		public override object Clone()
		{
			CharaSkillParts_400000 parts = (CharaSkillParts_400000)base.Clone();

			// Restarts the clone at Target with a hit count read from its copied parameters. The
			// clone also gets its own empty target list in place of whatever the base clone left
			// in that field.
			parts.Initialize();		// 初期化 //

			parts._targetMonsters = new List<Monster>();	// 攻撃対象 //

			return parts;
		}
	}

} // namespace DungeonPlayScene
