/*
 * Adds soul to the dungeon's soul gauge. If the gauge is below Defines.KeepSoulMax, it plays the
 * effect, waits briefly, raises GetSoulBefore, adds gotSoulNum, raises GetSoulAfter, logs and
 * ends. A gauge at or above the limit makes the part fail at once. The amount comes from parameter
 * slot 0 and is fixed when the part is constructed.
 */
using UnityEngine;
using MinoType;
using Evlalin;
using Game;

namespace DungeonPlayScene
{	// キャラスキル部品 ID400002 Soulを与える(一次)
	public class CharaSkillParts_400002 : CharaSkillParts
	{
		// 1	ソウル量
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
			TimingGetSoulBefore,		// ソウルゲージにソウル与える直前 //
			GetSoul,					// ソウルを与える //
			TimingGetSoulAfter,			// ソウルゲージにソウル与える直後 //
			Log,						// ログ作成 //
			End,						// 終了 //
		}
		protected State								_state;

		protected const float effectWait = 0.1f;			// キャラスキルエフェクトと当たり演出の間隔(しばしば使う) //
		protected float								_effectWait;		// キャラスキルエフェクトと当たり演出の間隔が必要 //


		//---------------------------------------------
		// コンストラクタ //
		public CharaSkillParts_400002( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}
		public CharaSkillParts_400002( uint partsID, float[] parameters, uint owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}

		// エフェクトのリソースについて返す //
		static readonly Action.EffectResourceData[]	effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillAddSoul", 1 ),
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
			float[] parameters = new float[10];	// 10個分作成 //

			// ソウル量 //
			float sadd = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * (level-1) / Mathf.Max(maxLevel-1, 1) + parametersInfo[0]._initial.value;

			// Soul増加分を割合に設定 //
			sadd *= ( 1.0f + 0.02f * soulBoostNum );

			// The interpolated amount grows by 2% per boost before flooring. Example: initial 40,
			// levelMax 60, level 6, maxLevel 11 gives 20*5/10+40 = 50, and three boosts multiply
			// it by 1.06 to give 53.
			sadd = Mathf.Floor( sadd );		// 少数のままだめ
			parameters[0] = sadd;

			// All ten slots are clamped to the range 0 through _boostMax, so the info array must
			// hold ten entries.
			for( int i=0; i<10; ++i )
				// 下限値調整 //
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );

			return parameters;
		}

		// 初期化 //
		void Initialize()
		{
			// gotSoulNum is truncated from slot 0 here, at construction. The gauge check waits
			// until the first Update.
			this._state = State.SkillPartsEffect;

			// Soul //
			this.gotSoulNum = (int)this._parameters[0].value;
		}

		// 更新する //
		override public bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			switch( this._state )
			{
			// The gauge is checked once, on the first call. The amount added later is not trimmed
			// to fit the limit in this code. The effect is placed at a fixed local point of the
			// effect manager's transform, converted to world space.
			case State.SkillPartsEffect:	// 部品のエフェクト //
			{
				// ソウルゲージが最大値じゃなかったら //
				if( dungeonCore.soulGauge.GetSoul() < Defines.KeepSoulMax )
				{
					// 技エフェクト //
					dungeonCore.charaSkillEffectManager.Play
						( effectFileInfos[0], dungeonCore.charaSkillEffectManager.transform.TransformPoint( new Vector3( -145, 566 ) ) );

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
					this._state = State.TimingGetSoulBefore;
				}
				else
				{
					// Frame-time countdown that returns false until the 0.1 second wait is used
					// up.
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;
			}
			// The order GetSoulBefore, AddSoul, GetSoulAfter is kept by moving one state per call.
			// Each interrupt passes this part.
			case State.TimingGetSoulBefore:	// ソウルゲージにソウル与える直前 //
			{
				// 中断判定 //
				InterruptManager.Interrupt
				(
					this.GetInterruptSource(),
					InterruptTiming.GetSoulBefore,
					this
				);

				_state = State.GetSoul;
				break;
			}
			case State.GetSoul:	// ソウルを与える //
			{
				// Soul与える //
				dungeonCore.soulGauge.AddSoul( this.gotSoulNum );
			
				_state = State.TimingGetSoulAfter;
				break;
			}
			case State.TimingGetSoulAfter:	// ソウルゲージにソウル与える直後 //
			{
				// 中断判定 //
				InterruptManager.Interrupt
				(
					this.GetInterruptSource(),
					InterruptTiming.GetSoulAfter,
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
