/*
 * Stuns monsters that are chosen at random, a set number of times. GetParameters builds the
 * duration (slot 0), use count (slot 1) and target kind (slot 2) from the skill table by level and
 * soul boost. Initialize copies the use count into loopCount. Update first collects the monsters
 * that can still take a debuff. Each pass then picks one at random, uses up one count, queues an
 * AddMonsterDebuff action and spends one call in AddBuffWait. It ends when the count runs out or
 * no eligible monster is left, and it sets success to false if none was found at the start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	//------------------------------------------------------
	/// <summary>
	/// 硬直
	/// </summary>
	public class CharaSkillParts_400053 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			NextTarget,
			AddBuff,
			AddBuffWait,
			End,
		}

		protected State				_state;
		protected List<Monster>		_targetMonsters	= new List<Monster>();

		//------------------------------------------------------
		public CharaSkillParts_400053(uint partsID, float[] parameters, Character owner)
			:base( partsID, parameters, owner )
		{
			Initialize();
		}

		public CharaSkillParts_400053(uint partsID, float[] parameters, uint owner)
			:base( partsID, parameters, owner )
		{
			Initialize();
		}

		//------------------------------------------------------
		#region Static get
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingParalys", 5),
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		private static readonly uint[]	useBuffData = new uint[]
		{
			1400002,	// Stun
		};

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			const int parameterSize = 10;
			var parameters = new float[ parameterSize ];

			float paraPow;
			// 効果時間
			paraPow = ( parametersInfo[ 0 ]._levelMax.value - parametersInfo[ 0 ]._initial.value )*( level - 1 )/Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[ 0 ]._initial.value;
			// Adds soul boost as a fraction of 50: with boostMax 10 and soulBoostNum 25, 5 +
			// (10-3)*25/50 = 8.5, and the floor gives 8.
			paraPow += ( parametersInfo[ 0 ]._boostMax.value - parametersInfo[ 0 ]._initial.value )*soulBoostNum/50;
			paraPow = Mathf.Floor( paraPow );
			parameters[ 0 ] = paraPow;
			// 使用回数
			paraPow = ( parametersInfo[ 1 ]._levelMax.value - parametersInfo[ 1 ]._initial.value )*( level - 1 )/Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[ 1 ]._initial.value;
			paraPow += ( parametersInfo[ 1 ]._boostMax.value - parametersInfo[ 1 ]._initial.value )*soulBoostNum/50;
			paraPow = Mathf.Floor( paraPow );
			parameters[ 1 ] = paraPow;
			// 対象
			paraPow	= parametersInfo[ 2 ]._initial.value;
			paraPow = Mathf.Floor( paraPow );
			parameters[ 2 ] = paraPow;

			// Clamps all ten slots into 0..boostMax, so parametersInfo needs ten entries; slots 3
			// to 9 stay zero.
			for( int iPara = 0; iPara < parameterSize; iPara++ )
			{
				parameters[ iPara ] = Mathf.Clamp( parameters[ iPara ], 0.0f, parametersInfo[ iPara ]._boostMax.value );
			}
			return parameters;
		}

		#endregion
		//------------------------------------------------------
		#region Skill Parts Methods

		private void Initialize()
		{
			_state			= State.Target;
			// The cast truncates the floored use count to an int.
			loopCount		= (int)_parameters[ 1 ].value;
		}

		//------------------------------------------------------
		public override bool Update()
		{
			switch( _state )
			{
				case State.Target:
					// Parameter 2 selects the target kind; monsters that are already at the debuff
					// limit are filtered out here.
					_targetMonsters.AddRange( GetMonsterTargets((MinoType.MonsterTarget)((int)_parameters[2].value), (Monster monster)=>{ return !monster.IsDebuffMax();}) ); // デバフに入れない場合は除く
					if( _targetMonsters.Count > 0 )
					{
						_state			= State.NextTarget;
					}
					else
					{
						success			= false;
						_state			= State.End;
					}
					break;

				case State.NextTarget:
					if( loopCount > 0 )
					{
						targetMonster	= null;
						while( _targetMonsters.Count > 0 )
						{
							// The int overload of Random.Range excludes its upper bound, so the
							// index is always valid. Removing the pick keeps any monster from
							// being chosen twice.
							var monster = _targetMonsters[ Random.Range( 0, _targetMonsters.Count ) ];
							_targetMonsters.Remove( monster );
							// Checked again because earlier stuns in this run may have filled a
							// monster's debuff slots.
							if( !monster.IsDebuffMax() )
							{
								// Target up.
								targetMonster = monster;
								break;
							}
						}

						if( targetMonster != null )
						{
							loopCount--;
							_state = State.AddBuff;
						}
						else
						{
							_state = State.End;
						}
					}
					else
					{
						_state = State.End;
					}
					break;
					
				case State.AddBuff:
					// Queues the stun (useBuffData[0]) with the duration from slot 0 and the hit
					// effect rather than applying it directly.
					ActionManager.Add(new AddMonsterDebuff(this, useBuffData[0], _parameters[0].value, effectFileInfos[0], true, GetInterruptSource()));
					_state = State.AddBuffWait;
					break;
					
				case State.AddBuffWait:
					// This one-call pause is the only gap before the next target is picked.
					_state = State.NextTarget;
					break;
			}

			return true;
		}

		//------------------------------------------------------
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		#endregion
	}
}
