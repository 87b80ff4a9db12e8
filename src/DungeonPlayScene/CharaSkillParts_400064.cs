/*
 * Skill part that queues one debuff action against monsters and finishes after two Update calls.
 * GetParameters turns table entries, skill level and soul-boost count into a ten-slot float array.
 * The constructors call Initialize, which sets the state to AddBuff. Each Update then moves
 * AddBuff to AddBuffWait to End, and IsEnd reports End. Update also reads the same static effect
 * and buff tables that the Get methods hand out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400064 : CharaSkillParts
	{
		// 追加フィールド
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		
		// 本来はコンストラクタで初期化
		public CharaSkillParts_400064(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400064(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		// 読み込みデータ
		private	static readonly Action.EffectResourceData[]	effectFileInfos	= new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakingTaming", 5),
		};
		private static readonly uint[]	useBuffData	= new uint[]
		{
			1400004,
		};
		
		// 対象パラメータ↓
		// 0 : 持続ターン数
		// 1 : 対象人数
		// 2 : 対象条件
		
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

			// 0 	持続ターン数
			
			float	param0	=   (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Level interpolation is followed by a soul-boost bonus of one fiftieth of the
			// boostMax minus initial gap per boost. For example, initial 2, levelMax 4, boostMax
			// 6, level 3 of 5 and boost 25 give 2 + 2*2/4 = 3, plus 4*25/50 = 2, for 5.
			param0	+=   (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			// Flooring makes the turn count whole before clamping.
			param0	=	Mathf.Floor(param0);
			parameters[0]	=	param0;
				
			// 1 	対象人数
			float	param1	=   (parametersInfo[1]._levelMax.value - parametersInfo[1]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[1]._initial.value;
			param1	+=   (parametersInfo[1]._boostMax.value - parametersInfo[1]._initial.value) * soulBoostNum / 50.0f;
			param1	=	Mathf.Floor(param1);
			parameters[1]	=	param1;

			// 2 	対象条件
			float	param2	=   parametersInfo[2]._initial.value;
			param2	=	Mathf.Floor(param2);
			parameters[2]	=	param2;


			// Every slot, including the unset ones left at 0, is clamped to 0 through its own
			// entry's boostMax, so parametersInfo needs at least ten entries.
			for ( int i = 0; i < 10; i++ ) {
				parameters[i]	=	Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}
			
			return	parameters;
		}
		
		// 作成者定義-------------------------------------------------
		private void Initialize()
		{
			_state	=	State.AddBuff;
		}
		public override bool Update()
		{
			switch ( _state ) {
				case State.AddBuff:
					// Slot 2 is cast to the monster target kind, slot 1 to the target count, and
					// slot 0 is the duration. The buff ID and effect are the first entries of the
					// static tables.
					ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget)(int)_parameters[2].value, (int)_parameters[1].value, useBuffData[0], _parameters[0].value, effectFileInfos[0], true));
					_state	=	State.AddBuffWait;
					break;
				// This state only adds one Update call between queueing and End. It does not check
				// whether the queued action has finished.
				case State.AddBuffWait:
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
			AddBuff,
			AddBuffWait,
			End,
		}
	}
}
