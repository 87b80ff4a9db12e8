/*
 * A skill part that does nothing. It is constructed already in End, so IsEnd is true before any
 * Update, Update returns true without side effects, and it requests no effect resources or buffs.
 */
using UnityEngine;
using Evlalin;

namespace DungeonPlayScene
{
	public class MonsterSkillParts_1100025 : MonsterSkillParts
	{
		protected enum State
		{
			End,
		};

		protected State _state;

		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
		};

		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public MonsterSkillParts_1100025(uint partsID, float[] parameters, Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.End;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public override bool Update()
		{
			return true;
		}

		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
