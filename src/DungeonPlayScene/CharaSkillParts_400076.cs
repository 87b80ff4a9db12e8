/*
 * Draws random visible monsters one at a time and sets each one's attack to a value derived from
 * the player's defense plus a fixed amount. Each draw plays a rise or fall effect over the
 * monster, waits briefly, applies the change and logs a message. Initialize seeds loopCount from
 * parameter 0. The Target state collects candidates once into _targetMonsters. NextTarget draws
 * without repeats from the working copy _monsters, refilling it with the living candidates when it
 * runs empty, so a monster can be picked again once all have had a turn. The NextTarget →
 * SkillPartsEffect → SkillPartsEffectWait → AddAttack → Log cycle repeats until loopCount reaches
 * zero or no living candidate remains.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


namespace DungeonPlayScene
{
    public class CharaSkillParts_400076 : CharaSkillParts
	{
		#region Constant
		protected enum State
		{
			Target,
			NextTarget,
			SkillPartsEffect,
			SkillPartsEffectWait,
			AddAttack,
			Log,
			End
		}
		#endregion

		#region Structure
		#endregion

		#region Variable
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected List<Monster> _monsters = null;
		#endregion

		#region Properties
		#endregion
//----------------------------------------------------------------------

		#region Initialize
		public CharaSkillParts_400076( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner, null )
		{
			Initialize();

			// Only this overload assigns targetCharacter; the uint overload leaves it as the base
			// constructor set it.
			targetCharacter = owner;
		}
		public CharaSkillParts_400076( uint partsID, float[] parameters, uint owner )
			: base( partsID, parameters, owner, null )
		{
			Initialize();
		}
		#endregion

		#region Validate
		#endregion

		#region Update
		// エフェクトファイル情報
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillAddingAttack", 1 ),
			new Action.EffectResourceData( "SkillReducingAttack", 1 ),
		};

		// 連動して再生するバフIDの配列
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		// エフェクトリソースデータ取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		// 利用バフデータ取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		// パラメータ取得
		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			float[] parameters = new float[10];	// スキルバフのパラメータ
			// Slots 0 to 2 take the initial values without level or soul boost scaling.
			parameters[0] = parametersInfo[0]._initial.value;	// 0:追加攻撃回数
			parameters[1] = parametersInfo[1]._initial.value;	// 1:対象モンスター
			parameters[2] = parametersInfo[2]._initial.value;	// 2:追加攻撃力（防御力参照対象%）
			// Scales linearly from level 1 up to maxLevel, and a maxLevel of 1 gives the initial value.
			// Example: initial 10, levelMax 30, level 5 of 9 gives 20*4/8+10 = 20. Soul boost adds
			// (boostMax-initial)*soulBoostNum/50, so boostMax 40 and 25 boosts add 15, which is
			// then floored.
			float addAttack = (parametersInfo[3]._levelMax.value-parametersInfo[3]._initial.value) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[3]._initial.value;
			addAttack += ( parametersInfo[3]._boostMax.value - parametersInfo[3]._initial.value ) * soulBoostNum / 50.0f;
			addAttack = Mathf.Floor( addAttack );
			parameters[3] = addAttack;								// 3:追加攻撃力（固定値）

			// 最大値でクリップ
			for( int i=0; i<10; i++ )
			{
				// Every slot, including the soul-boosted addAttack, ends up within 0..boostMax of
				// its entry. This reads ten table entries.
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );
			}

			return parameters;
		}
		
		// メソッド化
		protected const float effectWait = 0.1f;
		protected float _effectWait;

		// メソッド化
		private void Initialize()
		{
			_state = CharaSkillParts_400076.State.Target;

			// The parameter is truncated to int. A value of 0 or less makes the first NextTarget
			// go straight to End with no effect.
			loopCount = (int)_parameters[0].value;
		}

		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state)
			{
			// 攻撃対象の探索
			case State.Target:
				// A value of 0 excludes bosses from the candidates; any other value takes every
				// locatable visible monster.
				if( _parameters[1].value == 0 )
				{
					_targetMonsters.AddRange( dungeonCore.monsterManager.GetLocatableVisibleObjects( ( monster ) => { return ( monster.IsBoss() == false ); } ) );
				}
				else
				{
					_targetMonsters.AddRange( dungeonCore.monsterManager.GetLocatableVisibleObjects( null ) );
				}

				// With no candidate, success is cleared and the part ends without any effect or
				// log.
				if( _targetMonsters.Count > 0 )
				{
					// _monsters is the per-pass pool that draws are removed from, while
					// _targetMonsters keeps the full candidate list.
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
				// 子攻撃対象をクリア
				targetMonster = null;

				// ループが残っていたら対象を抽選
				if( loopCount > 0 )
				{
					if( _monsters.Count <= 0 )
					{
						_monsters = new List<Monster>( _targetMonsters );
						// Dead monsters are filtered only at refill time, because _targetMonsters
						// can still hold monsters that died after Target ran.
						_monsters.RemoveAll( ( Monster monster ) => { return ( monster.IsAlive() == false ); } );
					}
					if( _monsters.Count > 0 )
					{
						// Random.Range with int arguments excludes the maximum, so the index is
						// 0..Count-1. Removing the drawn monster prevents repeats within a pass.
						targetMonster = _monsters[UnityEngine.Random.Range( 0, _monsters.Count )];
						_monsters.Remove( targetMonster );

						// Example: defense 200, parameter 2 of 0.5 and parameter 3 of 30 give
						// (int)(100 + 30) = 130 as the monster's intended total attack.
						addAttack = (int)( dungeonCore.player.GetDefense() * _parameters[2].value + _parameters[3].value );

					}
				}

				// 子攻撃対象が抽出できたら演出へ、できなかったら終了
				if( targetMonster != null )
				{
					loopCount--;
					_state = State.SkillPartsEffect;
				}
				else
				{
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				// 変化なし（増減値0）
				// 減った場合は赤、増えた場合は白
				if( targetMonster.addAttack > ( addAttack - targetMonster.GetAttackBase() ) )
				{
					// 減少エフェクト
					dungeonCore.charaSkillEffectManager.Play( effectFileInfos[1], targetMonster.transform.position );
				}
				else
				{
					// 変化なし＆上昇エフェクト
					dungeonCore.charaSkillEffectManager.Play( effectFileInfos[0], targetMonster.transform.position );
				}
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// Update returns false while waiting. The wait ends on the first call after
				// _effectWait reaches 0 or below, so the delay lasts at least effectWait, in whole
				// frames.
				if( _effectWait <= 0.0f )
				{
					_state = State.AddAttack;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.AddAttack:
				// The addition is set relative to the base, so base plus addition equals
				// addAttack.
				targetMonster.SetAdditionAttack( addAttack - targetMonster.GetAttackBase() );
				_state = State.Log;
				break;
			case State.Log:
				PutSituationMessage( 0 );
				// Returns to NextTarget for the next draw, which also clears targetMonster.
				_state = State.NextTarget;
				break;
			}
			return true;
		}

		public override bool IsEnd()
		{
			// End is reached both after the last draw and when no candidate was found.
			return ( _state == State.End );
		}
		#endregion

		#region Debug
		#endregion
//----------------------------------------------------------------------
	}
}
