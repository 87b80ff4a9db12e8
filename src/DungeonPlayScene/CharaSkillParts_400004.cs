/*
 * Raises the target character's attack. If that attack is below Defines.CharacterAttackMax, it
 * plays the effect at the world origin, waits briefly, adds slot 0's amount through AddAttack,
 * logs and ends. Otherwise it fails at once. Unlike the heal and soul parts, it raises no
 * interrupts.
 */
using UnityEngine;
using System.Collections.Generic;
using MinoType;
using Evlalin;
using Game;

namespace DungeonPlayScene
{	// キャラスキル部品 ID400004 攻撃力アップ(一次)
	public class CharaSkillParts_400004 : CharaSkillParts
	{
		// 1	攻撃増加数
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
			AddAttack,					// 攻撃増加 //
			Log,						// ログ作成 //
			End,						// 終了 //
		}
		protected State								_state;

		protected const float effectWait = 0.1f;			// キャラスキルエフェクトと当たり演出の間隔(しばしば使う) //
		protected float								_effectWait;		// キャラスキルエフェクトと当たり演出の間隔が必要 //

		protected List<EffectBase>					_effectList = new List<EffectBase>();	// 当たり演出 //


		//---------------------------------------------
		// コンストラクタ //
		public CharaSkillParts_400004( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner )
		{
			// Initialize only resets the state. The Character overload then points targetCharacter
			// at the owner, which both SkillPartsEffect and AddAttack read.
			this.Initialize();
			// ターゲットをownerに変更
			this.targetCharacter = owner;
		}
		public CharaSkillParts_400004( uint partsID, float[] parameters, uint owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}

		// エフェクトのリソースについて返す //
		static readonly Action.EffectResourceData[]	effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillAddAttack", 1 ),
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

			// 攻撃力アップの値 //
			float aadd = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * (level-1) / Mathf.Max(maxLevel-1, 1) + parametersInfo[0]._initial.value;
			// Soul増加分を割合に設定 //
			aadd *= ( 1.0f + 0.02f * soulBoostNum);

			// Uses the same 2% per boost scaling. Example: an interpolated 25 with five boosts
			// becomes 25 * 1.1 = 27.5, which is floored to 27.
			aadd = Mathf.Floor( aadd );		// 少数のままだめ
			parameters[0] = aadd;

			// Each of the ten slots is clamped to the range 0 through its _boostMax, so the info
			// array needs ten entries.
			for( int i=0; i<10; ++i )
				// 下限値調整 //
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );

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
			// The cap is checked once, before the effect. The amount added in AddAttack is not
			// reduced to stay under the cap in this code.
			case State.SkillPartsEffect:	// 部品のエフェクト //
			{
				// プレイヤーの攻撃力が最大値以下だったら //
				if( targetCharacter.GetCharacter().attack < Defines.CharacterAttackMax )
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
					this._state = State.AddAttack;
				}
				else
				{
					// Returns false until the 0.1 second frame-time countdown ends.
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;
			}
			// The increase is truncated from slot 0 and stored on the part in addAttack before it
			// is applied to the character.
			case State.AddAttack:	// 攻撃増加 //
			{
				// 増加数//
				this.addAttack = (int)_parameters[0].value;
				// キャラの攻撃力上昇 //
				this.targetCharacter.AddAttack( this.addAttack );		// Value型の暗黙的キャスト //

				this._state = State.Log;
				break;
			}
			case State.Log:	// ログ作成 //
			{
				// ログ作成 //
				PutSituationMessage( 0 );
	
				this._state = State.End;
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
