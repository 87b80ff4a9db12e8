/*
 * Skill part that switches on a combo flag for every monster soul through DungeonCore and then
 * shows a situation message. Update runs SetFlag, then Log, one step per call, and IsEnd then
 * reports End. The part uses no parameters, so GetParameters returns ten zeros, and its effect and
 * buff tables are empty.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400066 : CharaSkillParts
	{
		// 追加フィールド
		protected State _state;
		
		// 本来はコンストラクタで初期化
		public CharaSkillParts_400066(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400066(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		// 読み込みデータ
		private	static readonly Action.EffectResourceData[]	effectFileInfos	= new Action.EffectResourceData[]
		{
			
		};
		private static readonly uint[]	useBuffData	= new uint[]
		{
		};
		
		// 対象パラメータ↓
		// 0 : 無し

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
			// All ten slots stay 0 because the part reads none of them.
			return	parameters;
		}
		
		// 作成者定義-------------------------------------------------
		private void Initialize()
		{
			_state	=	State.SetFlag;
		}
		public override bool Update()
		{
			// The singleton is fetched on every call, though only SetFlag uses it.
			DungeonCore	core	=	DungeonCore.Instance;
			
			switch ( _state ) {
				case State.SetFlag:
					// True switches the flag on; this part never switches it back off.
					core.SetComboToAllMonsterSoul(true);
					_state	=	State.Log;
					break;
				case State.Log:
					// Message index 0 is the only situation message this part shows.
					PutSituationMessage((int)0);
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
			SetFlag,
			Log,
			End,
		}
	}
}
