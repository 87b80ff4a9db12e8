/*
 * Heals the player by a percentage of maximum HP. When HP is below maximum, it plays the effect at
 * the world origin, waits briefly, raises HealBefore, heals, raises HealAfter, logs and ends. At
 * full HP it fails at once. GetParameters supplies the percentage in slot 0.
 */
using UnityEngine;
using MinoType;
using Evlalin;
using Game;

namespace DungeonPlayScene
{	// キャラスキル部品 ID400003 HP回復(一次)
	public class CharaSkillParts_400003 : CharaSkillParts
	{
		// 1	最大HPの何割回復する
		// 2	仕様なし
		// 3	仕様なし
		// 4	仕様なし
		// 5	仕様なし
		// 6	仕様なし
		// 7	仕様なし
		// 8	仕様なし

		protected enum State
		{
			SkillPartsEffect,			// 部品のエフェクト //
			SkillPartsEffectWait,		// 部品のエフェクトの待機 //
			TimingHealBefore,			// 回復直前 //
			RecoverHPPercentage,		// HP回復 //
			TimingHealAfter,			// 回復直後 //
			Log,						// ログ作成 //
			End,						// 終了 //
		}
		protected State								_state;

		protected const float effectWait = 0.1f;			// キャラスキルエフェクトと当たり演出の間隔(しばしば使う) //
		protected float								_effectWait;		// キャラスキルエフェクトと当たり演出の間隔が必要 //


		//---------------------------------------------
		// コンストラクタ //
		public CharaSkillParts_400003( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}
		public CharaSkillParts_400003( uint partsID, float[] parameters, uint owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}

		// エフェクトのリソースについて返す //
		static readonly Action.EffectResourceData[]	effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillRecoverHp01", 1 ),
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
		( Table.CharaSkillTable.SkillPartsParameter[] parameterInfos, int level, int maxLevel, int soulBoostNum )
		{
			float[] parameters = new float[10];	// 10個分作成 //

			// 最大HPの何割回復する //
			float rate = ( parameterInfos[0]._levelMax.value - parameterInfos[0]._initial.value ) * (level-1) / Mathf.Max(maxLevel-1, 1) + parameterInfos[0]._initial.value;

			// Soul増加分を増加割合に設定 //
			rate += ( rate * 0.1f + 1.0f ) * soulBoostNum;

			// Each boost adds a tenth of the interpolated rate plus one point. Example: a rate of
			// 20 with two boosts gives 20 + (2 + 1) * 2 = 26.
			rate = Mathf.Floor( rate );		// 少数のままだめ
			parameters[0] = rate;

			// Each slot is clamped to the range 0 through _boostMax, so slot 0 never exceeds the
			// table's boost maximum. Ten info entries are required.
			for( int i=0; i<10; ++i )
				// 下限値調整 //
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parameterInfos[i]._boostMax.value );

			return parameters;
		}
		// 初期化 //
		void Initialize()
		{
			this._state = State.SkillPartsEffect;
		}

		// 更新する //
		override public bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			switch( this._state )
			{
			// Full HP ends the part as a failure before any effect or interrupt runs.
			case State.SkillPartsEffect:	// 部品のエフェクト //
			{
				// 体力が最大値じゃなかったら //
				if( dungeonCore.player.GetHP() < dungeonCore.player.GetMaxHP() )
				{
					// 技エフェクト //
					dungeonCore.charaSkillEffectManager.Play
						( effectFileInfos[0], UnityEngine.Vector3.zero );
					
					// エフェクトの間隔 //
					this._effectWait = effectWait;

					// エフェクトの待機としてステートを変更 //
					this._state = State.SkillPartsEffectWait;
				}
				else
				{
					// 成功するか否か //
					this.success = false;
					_state = State.End;
				}
				break;
			}
			case State.SkillPartsEffectWait:	// 部品のエフェクトの待機 //
			{
				// エフェクト待ち //
				if( this._effectWait <= 0.0f )
				{
					this._state = State.TimingHealBefore;
				}
				else
				{
					// Returns false until the frame-time countdown of the 0.1 second wait runs
					// out.
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;
			}
			// The heal is placed between the HealBefore and HealAfter interrupts, each raised in
			// its own call and each passing this part.
			case State.TimingHealBefore:	// 回復直前 //
			{
				// 中断判定 //
				InterruptManager.Interrupt
				(
					this.GetInterruptSource(),
					InterruptTiming.HealBefore,
					this
				);

				_state = State.RecoverHPPercentage;
				break;
			}
			case State.RecoverHPPercentage:	// HP回復(割合) //
			{
				// 割合の値から、
				// プレイヤーの最大HPより回復力を算出 //
				healPoint = (int)( dungeonCore.player.GetMaxHP() * _parameters[0].value / 100 );
				// The heal amount is maxHP * percent / 100, truncated to an integer and raised to
				// at least 1. Example: max HP 150 at 26 percent gives 39. Max HP 3 at 20 percent
				// gives 0.6, which truncates to 0 and is raised to 1.
				if( healPoint < 1 ) healPoint = 1;

				// 回復 //
				dungeonCore.player.Heal( healPoint, true );
			
				_state = State.TimingHealAfter;
				break;
			}
			case State.TimingHealAfter:	// 回復直後 //
			{
				// 中断判定 //
				InterruptManager.Interrupt
				(
					this.GetInterruptSource(),
					InterruptTiming.HealAfter,
					this
				);

				_state = State.Log;
				break;
			}
			case State.Log:	// ログ作成 //
			{
				// ログ作成 //
				PutSituationMessage( 0 );
				_state = State.End;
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
	}
} // namespace DungeonPlayScene
