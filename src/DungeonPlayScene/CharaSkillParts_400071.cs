/*
 * Skill part that gives the party a buff scaled by how many monster-target squares the skill
 * covers. GetParameters derives the per-square value, the empty-square rule and the square cap. In
 * CalcParameter, Update counts the target squares and computes targetBuffParameter, ending with
 * success false when that is zero. In AddBuff it queues an AddPartyBuff unless the player's buffs
 * are already at max, then finishes after one wait call.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400071 : CharaSkillParts
	{
		// 追加フィールド
		protected State	_state;
		
		// 本来はコンストラクタで初期化
		public CharaSkillParts_400071(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400071(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		// 読み込みデータ
		private	static readonly Action.EffectResourceData[]	effectFileInfos	= new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakeHardening", 1),
		};
		private	static readonly uint[]	useBuffData	= new uint[]{
		600002,
		};
		
		// 対象パラメータ↓
		// 0 : 対象マスの数に応じたバフ値（１マスに対し）
		// 1 : 空マスを含めるか（０：含む　１：含まない）
		// 2 : 最大参照マス数	
		
		// 本来はstaticメソッドでない方が良い
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return	effectFileInfos;
		}
		public static uint[] GetUseBuffData()
		{
			return	useBuffData;
		}
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[]	parameters	= new float[10];

			// 0 	バフ値
						
			float	param0	=   (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			param0	+=   (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			param0	=	Mathf.Floor(param0);
			parameters[0]	=	param0;
				
			// 1 	対象条件
			float	param1	=   parametersInfo[1]._initial.value;
			param1	=	Mathf.Floor(param1);
			parameters[1]	=	param1;

			// 2 	参照マス数上限
			float	param2	=  (parametersInfo[2]._levelMax.value - parametersInfo[2]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[2]._initial.value;
			// The cap grows by 2% of its level value per soul boost instead of moving toward
			// boostMax. For example, initial 3, levelMax 5, level 10 of 10 and boost 25 give 5 *
			// 1.5 = 7.5, floored to 7.
			param2	*=   1f + 0.02f * soulBoostNum;
			param2	=	Mathf.Floor(param2);
			parameters[2]	=	param2;
			
			
			for ( int i = 0; i < 10; i++ ) {
				parameters[i]	=	Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			return	parameters;
		}
		
		// 作成者定義-------------------------------------------------
		private void Initialize()
		{
			_state	=	State.CalcParameter;
		}
		public override bool Update()
		{
			DungeonCore	core	=	DungeonCore.Instance;

			switch ( _state ) {
				case State.CalcParameter:
					Action.FloorPosition[]	squares;
					// Slot 1 not equal to 0 keeps only squares with a panel; 0 takes every
					// monster-target square, empty ones included.
					if ( _parameters[1].value != 0 ) {
						squares	=	GetSquareTargets(MinoType.SquareTarget.Monster, square =>
						{
							return	(core.panelManager[square.col, square.row] != null);
						});
					}else{
						squares	=	GetSquareTargets(MinoType.SquareTarget.Monster, null);
					}
					
					// The square count is capped by slot 2 and then multiplied by the per-square
					// value. For example, 6 squares, a cap of 4 and a value of 5 give 20. No
					// squares, a cap of 0 or a value of 0 each give 0.
					targetBuffParameter	=	Math.Min(squares.Length, _parameters[2].value) * _parameters[0].value;
					
					if ( targetBuffParameter == 0 ) {
						success	=	false;
						_state	=	State.End;
					}else{
						_state	=	State.AddBuff;
					}
					break;
				case State.AddBuff:
					// When the player's buff is already at max, nothing is queued and the part
					// reports failure.
					if ( !core.player.IsBuffMax() ) {
					    // The literal 600002 matches useBuffData[0] and must be kept in step with
					    // it.
					    ActionManager.Add(	new AddPartyBuff(
					    									this, 
					    									600002,
					    									targetBuffParameter,
					    									effectFileInfos,
					    									true,
					    									GetInterruptSource()));
						_state	=	State.AddBuffWait;
					}else{
						success	=	false;
						_state	=	State.End;
					}
					break;
				case State.AddBuffWait:
					// One extra Update passes after queueing before IsEnd turns true.
					_state	=	State.End;
					break;
			}
			
			return	true;
		}
		
		public override bool IsEnd()
		{
			return	(_state == State.End);
		}
		
		protected enum State
		{
			CalcParameter,
			AddBuff,
			AddBuffWait,
			End,
		}
	}

}
