/*
 * Skill part that queues one party buff whose value grows with skill level and soul boost.
 * GetParameters computes only slot 0 and clamps all ten slots to their entries' boostMax. Update
 * queues an AddPartyBuff carrying the effect table and interrupt source, waits one call, then sets
 * End for IsEnd.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400067 : CharaSkillParts
	{
		// 追加フィールド
		protected State _state;
		
		
		// 本来はコンストラクタで初期化
		public CharaSkillParts_400067(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400067(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		// 読み込みデータ
		private	static readonly Action.EffectResourceData[]	effectFileInfos	= new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakeShield", 3),
		};
		private	static readonly uint[]	useBuffData	= new uint[]
		{
			600012,
		};
		
		// 対象パラメータ↓
		// 0 : 付与バフ値
		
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
			
			// 0	付与バフ値
			float	param0	=   (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// For example, initial 10, levelMax 20, boostMax 30, level 5 of 9 and boost 10 give 10
			// + 10*4/8 = 15, plus 20*10/50 = 4, for 19. The clamp later caps this at 30.
			param0	+=   (parametersInfo[0]._boostMax.value - parametersInfo[0]._initial.value) * soulBoostNum / 50.0f;
			param0	=	Mathf.Floor(param0);
			parameters[0]	=	param0;
			
			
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
				    // The buff ID is a literal equal to useBuffData[0], so the two must change
				    // together or GetUseBuffData will disagree with the buff actually applied.
				    ActionManager.Add(	new AddPartyBuff(this, 
				    								 600012, 
				    								 _parameters[0].value,
				    								 effectFileInfos, 
				    								 true,
				    								 GetInterruptSource()));
					_state	=	State.AddBuffWait;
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
			AddBuff,
			AddBuffWait,
			End,
		}
	}
}
