/*
 * Queues a single TryChara action carrying the skill's whole parameter array, then ends after one
 * more Update. GetParameters supplies those values and scales two of them by level.
 */
using UnityEngine;
using System;
using Table;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400081 : CharaSkillParts
	{
		#region メンバ変数
		/// <summary>
		/// Try queues the action, TryWait only spends one Update, and then the state is End.
		/// </summary>
		protected enum State
		{
			Try,
			TryWait,
			End,
		}
		protected State _state;
		#endregion

		public CharaSkillParts_400081( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}

		public CharaSkillParts_400081( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}
		#region スキル定義
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
		};
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			float[] parameters = new float[10];
			for( int i = 0; i < 10; ++i )
			{
				// Every slot starts as its floored initial value; slots 3 and 4 are then replaced
				// by level-interpolated values.
				parameters[i] = Mathf.Floor( parametersInfo[i]._initial.value );
			}
			// fever増加量
			float fever_up = ( parametersInfo[3]._levelMax.value - parametersInfo[3]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[3]._initial.value;
			fever_up = Mathf.Floor( fever_up );
			parameters[3] = fever_up;
			// feverを削る量
			float fever_down = ( parametersInfo[4]._levelMax.value - parametersInfo[4]._initial.value ) * ( level - 1 ) / Mathf.Max( maxLevel - 1, 1 ) + parametersInfo[4]._initial.value;
			fever_down = Mathf.Floor( fever_down );
			parameters[4] = fever_down;

			// パラメータ範囲制限
			for( int i = 0; i < 10; ++i )
			{
				// Clamps all ten slots to [0, _boostMax], so parametersInfo needs ten entries.
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );
			}
			return parameters;
		}
		#endregion

		#region メソッド
		private void Initialize()
		{
			_state = State.Try;
		}
		public override bool Update()
		{
			switch( _state )
			{
			case State.Try:
				// Passes the parameter array itself to TryChara.
				ActionManager.Add( new TryChara( this, _parameters ) );
				_state = State.TryWait;
				break;
			case State.TryWait:
				_state = State.End;
				break;
			}
			return true;
		}
		public override bool IsEnd()
		{
			return ( _state == State.End );
		}
		#endregion
	}
}
