/*
 * Checks the item returned by GetKeepItem once. If the player holds no item, or holds one other
 * than the ID required by parameter 0, it requests cancellation of every other action in the same
 * action set that has the same action type. The skill then ends after a single Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400082 : CharaSkillParts
	{
		#region メンバ変数
		protected enum State
		{
			Check,
			End,
		}
		protected State _state;

		protected List<Character> _targetCharacters = new List<Character>();
		#endregion

		#region Monobehaviour
		public CharaSkillParts_400082( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}

		public CharaSkillParts_400082( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}
		#endregion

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
			// Parameter 0 is the required item ID; when it equals InvalidID, any held item passes
			// the check. Parameter 1 chooses between a message and failure.
			float value = parametersInfo[0]._initial.value;
			parameters[0] = value;
			float value2 = parametersInfo[1]._initial.value;
			parameters[1] = value2;

			// パラメータ範囲制限
			for( int i = 0; i < 10; ++i )
			{
				// Clamping also bounds the item ID in parameter 0 to that slot's _boostMax.
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );
			}
			return parameters;
		}
		#endregion

		#region メソッド
		private void Initialize()
		{
			_state = State.Check;
		}
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch( _state )
			{
			case State.Check:
				//所持していない、もしくは判定のアイテム以外を所持している場合、スキルキャンセル
				if ( core.player.GetKeepItem() == Game.Defines.InvalidID
				|| ( (uint)_parameters[0].value != Game.Defines.InvalidID && (uint)_parameters[0].value != core.player.GetKeepItem() ) )
				{
					//フラッシュ出してからスキルキャンセルを流す
					if ( _parameters[1].value != 0.0f )
					{
						// A nonzero parameter 1 shows message 0 and leaves success as it is, while
						// zero marks the skill failed. Both branches still cancel the other
						// actions.
						PutSituationMessage( 0 );	//0が通常
					}
					else
					{
						success = false;
					}
					foreach ( Action action in actionSet._actionList )
					{
						// This action itself is excluded, so it still runs to End.
						if ( action.actionType == actionType && ( action != this ) )
						{
							action.RequestCancel();
						}
					}
				}
				else
				{
					// Holding the required item sets success to false and cancels nothing.
					success = false;
				}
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
