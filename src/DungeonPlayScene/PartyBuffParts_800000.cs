/*
 * Carries out the burning part of a party buff against the monster targeted by the interrupted
 * action. It plays a burning effect and waits briefly. It then sets flame damage scaled from the
 * player's attack, fires the before and after damage interrupts around a queued DamageMonster
 * action, and puts a log message. A missing or dead target ends it at once.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーティーバフパーツ：その他：バーニングの部分
	/// </summary>
	public class PartyBuffParts_800000 : BuffPartsBase
	{
		/// <summary>
		/// 状態
		/// </summary>
		protected enum State
		{
			Target,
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

		/// <summary>
		/// Because it is above 0, SkillPartsEffectWait returns false at least once before the
		/// damage is set.
		/// </summary>
		protected const float attackEffectWait = 0.01f;

		protected State _state;		//状態
		protected EffectBase _attackEffect;		//攻撃エフェクトの情報
		protected EffectBase _hitEffect;		//被弾エフェクトの情報
		protected EffectBase _damageEffect;		//ダメージエフェクトの情報
		protected float _effectWait;							//エフェクトが再生中はWait

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PartyBuffParts_800000( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
            : base( partsID, parameters, interruptedAction, owner )
        {
			_state = State.Target;
		}

        /// <summary>
        /// エフェクト初期設定データ取得
        /// </summary>
        /// <returns>エフェクト初期設定データ</returns>
        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        { 
              new Action.EffectResourceData( "SkillBurning", 5 )
        };

        /// <summary>
        /// バフを使用しているか
        /// </summary>
        /// <returns>バフを使用しているか</returns>
        private static readonly uint[] useBuffData = new uint[]
        {
        };

        /// <summary>
        /// エフェクト初期設定データ取得
        /// </summary>
        /// <returns>エフェクト初期設定データ</returns>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Returns the shared static array itself, so every caller gets the same instance.
            return( effectFileInfos );
        }

        /// <summary>
        /// バフを使用しているか
        /// </summary>
        /// <returns>バフを使用しているか</returns>
        public static uint[] GetUseBuffData()
        {
            // The list is empty, so no buff data is reported.
            return( useBuffData );
        }

        /// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch( _state )
			{
			case State.Target:
				targetMonster = _interruptedAction.targetMonster;
                // A null or dead target goes straight to End, with no effect, damage or message.
                if( targetMonster != null && targetMonster.IsAlive() == true )
				{
					_state = State.SkillPartsEffect;
				}
				else
				{
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:		//攻撃エフェクト表示自体の発動
                _attackEffect = core.floorSkillEffectManager.Play( effectFileInfos[0], targetMonster.transform.position );

				_effectWait = attackEffectWait;

				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				if( _effectWait <= 0 )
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
                // Damage is attack × parameter 0 × parameter 1 / 100, truncated to int. For
                // example, attack 200 with parameters 1.5 and 50 gives 150. The damage is set
                // before the DamageBefore interrupt is fired with this action.
                damage.SetDamage( (int)(DungeonCore.Instance.player.GetAttack() * _parameters[0].value * _parameters[1].value / 100.0f)
                                    , MinoType.ElementType.Flame, targetMonster );
                InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this );
                _state = State.Damage;
                break;
			case State.Damage:		//攻撃モーション動作
                ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Buff, new Color32( 255, 204, 171, 255 ), 0.78f, true ) );

                _state = State.Log;
				break;
			case State.Log:			//SKILL文言をログ発生
                PutSituationMessage( 0 );
                _state = State.TimingDamageAfter;
				break;
            case State.TimingDamageAfter:
                InterruptManager.Interrupt( GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this );
                _state = State.MonsterDieJudge;
                break;
			case State.MonsterDieJudge:		//判定処理：敵死亡
				// This state and TimingMonsterAlive only advance the state toward End.
				_state = State.TimingMonsterAlive;
				break;
            case State.TimingMonsterAlive:
                _state = State.End;
                break;
			}
			return true;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		///	<summary>
		///	モンスターが死亡しているかのチェック処理
		///	</summary>
		///	<param name="monster"></param>
		///	<returns></returns>
		private static bool IsDead( Monster monster )
		{
            return !monster.IsAlive();
		}
	}
}
