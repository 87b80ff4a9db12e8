/*
 * Queues one DamageMonsterPerPartyHPPercent action built from the skill's parameters, then
 * finishes. GetParameters turns the table's initial values into a ten-slot parameter array. The
 * constructors start the state machine at Damage. Update then steps Damage → DamageWait → End, one
 * step per call, so IsEnd turns true after the second Update call.
 */
using UnityEngine;

using System;


namespace DungeonPlayScene
{
    public class CharaSkillParts_400074 : CharaSkillParts
	{
		#region Constant
		/// <summary>
		/// Update walks these steps in declaration order, one per call.
		/// </summary>
		protected enum State
		{
			Damage,
			DamageWait,
			End
		}

		protected const float effectWait = 0.1f;
		#endregion

		#region Structure
		#endregion

		#region Variable
		protected State _state;
		protected float _effectWait;
		#endregion

		#region Properties
		#endregion
//----------------------------------------------------------------------

		#region Initialize
		public CharaSkillParts_400074( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner, null )
		{
			Initialize();
		}
		public CharaSkillParts_400074( uint partsID, float[] parameters, uint owner )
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
			new Action.EffectResourceData( "SkillAttackNormalPercentage01", 5 ),
			new Action.EffectResourceData( "SkillAttackFirePercentage01", 5 ),
			new Action.EffectResourceData( "SkillAttackThunderPercentage01", 5 ),
			new Action.EffectResourceData( "SkillAttackIcePercentage01", 5 ),
			new Action.EffectResourceData( "SkillAttackWindPercentage01", 5 ),
			new Action.EffectResourceData( "SkillAttackLight", 5 ),
			new Action.EffectResourceData( "SkillAttackWindPercentage01", 5 ),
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
			float[] attackLimit = new float[10];	// スキルバフのパラメータ
			// The slots take the initial values as they are, so level, maxLevel and soulBoostNum
			// have no effect on the result. Slots 5 to 9 stay zero.
			attackLimit[0] = parametersInfo[0]._initial.value;	// 0:ダメージ
			attackLimit[1] = parametersInfo[1]._initial.value;	// 1:属性
			attackLimit[2] = parametersInfo[2]._initial.value;	// 2:攻撃力参照割合（値 / 100※uLEにて除算済み）
			attackLimit[3] = parametersInfo[3]._initial.value;	// 3:参照攻撃力固定値
			attackLimit[4] = parametersInfo[4]._initial.value;	// 4:場所

			// 最大値でクリップ
			for( int i=0; i<10; i++ )
			{
				// Each slot is clamped to 0..boostMax of its table entry, so a negative initial
				// value becomes 0. The loop reads entries 0 through 9, so the table must supply at
				// least ten.
				attackLimit[i] = Mathf.Clamp( attackLimit[i], 0.0f, parametersInfo[i]._boostMax.value );
			}

			return attackLimit;
		}

		// メソッド化
		private void Initialize()
		{
			_state = State.Damage;
		}

		public override bool Update()
		{
			switch( _state)
			{
			// 指定した割合でダメージ
			case State.Damage:
				// Slot 4 picks the monster target, slot 0 the damage value and slot 1 the element.
				// Slots 2 and 3 are truncated to int for the attack reference share and the fixed
				// attack. The whole effect table is passed to the action.
				ActionManager.Add( new DamageMonsterPerPartyHPPercent( this, (MinoType.MonsterTarget)_parameters[4].value, _parameters[0].value, (MinoType.ElementType)_parameters[1].value, (int)_parameters[2].value, (int)_parameters[3].value, -1, effectFileInfos, true ) );
				_state = State.DamageWait;
				break;
			// ダメージ終了待ち
			case State.DamageWait:
				// The queued action is not awaited: the state moves to End on the next call
				// whether or not the damage has played out.
				_state = State.End;
				break;
			}
			// Update always returns true here; completion is reported only through IsEnd.
			return true;
		}

		public override bool IsEnd()
		{
			return ( _state == State.End );
		}
		#endregion

		#region Debug
		#endregion
//----------------------------------------------------------------------
	}
}
