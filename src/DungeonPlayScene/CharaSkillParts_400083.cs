/*
 * Drops the item from parameter 0 on up to parameter 1 board squares. It picks squares whose floor
 * object is stairs, a return circle or none, taking squares where panelManager returns null first.
 * It then plays a drop effect on each, waits briefly, and queues one DropItem action per square.
 * With no eligible square, the skill fails and ends at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Table;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400083 : CharaSkillParts
	{
		#region メンバ変数
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			Drop,
			End,
		}
		protected State _state;

		/// <summary>
		/// Maximum number of squares to use, from parameter 1.
		/// </summary>
		protected int _skillCount;

		/// <summary>
		/// Replaced by the selection result in Target, which lists squares without a panel object
		/// first.
		/// </summary>
		protected List<Action.FloorPosition> _targetSquares = new List<Action.FloorPosition>();
		protected float _effectWait;
		protected const float effectWait = 0.1f;
		#endregion
		#region Monobehaviour
		public CharaSkillParts_400083( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}

		public CharaSkillParts_400083( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner, null )
		{
			Initialize();
		}
		#endregion

		#region スキル定義
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[] {
			new Action.EffectResourceData( "SkillDropItem", 3 ),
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
			// Parameter 0 is the item ID and parameter 1 the square count, both taken unchanged
			// from _initial.
			float value = parametersInfo[0]._initial.value;
			parameters[0] = value;
			float value2 = parametersInfo[1]._initial.value;
			parameters[1] = value2;

			// パラメータ範囲制限
			for ( int i = 0; i < 10; ++i )
			{
				// Also clamps the item ID to its slot's _boostMax.
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );
			}
			return parameters;
		}
		#endregion

		#region メソッド
		private void Initialize()
		{
			_state = State.Target;
			_skillCount = (int)_parameters[1].value;
		}
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			switch( _state )
			{
			case State.Target:
				// Can return fewer squares than _skillCount when not enough are eligible.
				_targetSquares = GetSquareTargets();
				if ( _targetSquares.Count > 0 )
				{
					success = true;	//アイテム配置の音を出すためここに区分
					_state = State.SkillPartsEffect;
				}
				else
				{
					success = false;
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				foreach ( Action.FloorPosition square in _targetSquares )
				{
					// The SquareInfo position is converted to world space through the effect
					// manager's transform.
					core.charaSkillEffectManager.Play( effectFileInfos[0], core.charaSkillEffectManager.transform.TransformPoint( SquareInfo.GetPosition( square.col, square.row ) ) );
				}
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				// Returns false while waiting; later states return true.
				if ( _effectWait <= 0.0f )
				{
					_state = State.Drop;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.Drop:
				// Uses the same squares the effects were played on.
				foreach ( Action.FloorPosition square in _targetSquares )
				{
					// ItemID, 場所, 確率
					ActionManager.Add( new DropItem( this, (uint)_parameters[0].value, square.col, square.row, 100 ) );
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

		/// <summary>
		/// Chooses up to _skillCount squares at random, first from squares where panelManager
		/// returns null, then from the rest. Example with count 3: 1 such square and 4 others gives
		/// a first trim of nothing (1 - 3 is negative) and a second trim of 4 - (3 - 1) = 2, for 3
		/// squares. With 5 such squares, the first set is cut to 3 and all 4 others are removed.
		/// </summary>
		private List<Action.FloorPosition> GetSquareTargets()
		{
			DungeonCore core = DungeonCore.Instance;
			List<Action.FloorPosition> allSquare = new List<Action.FloorPosition>();
			List<Action.FloorPosition> noObjectSquare = new List<Action.FloorPosition>();

			// Only squares passing CheckSquareTarget become candidates.
			allSquare.AddRange( GetSquareTargets( MinoType.SquareTarget.All, CheckSquareTarget ) );
			foreach ( Action.FloorPosition square in allSquare )
			{
				if ( core.panelManager[square.col, square.row] == null )
				{
					noObjectSquare.Add( square );
				}
			}
			foreach ( Action.FloorPosition square in noObjectSquare )
			{
				// After this, allSquare holds only squares that have a panel object.
				allSquare.Remove( square );
			}
			int destroyingIndex = noObjectSquare.Count - _skillCount;
			for ( int i = 0; i < destroyingIndex; ++i )
			{
				noObjectSquare.RemoveAt( UnityEngine.Random.Range( 0, noObjectSquare.Count ) );
			}
			// Slots left after the panel-free picks decide how many of the other squares are kept.
			destroyingIndex = allSquare.Count - ( _skillCount - noObjectSquare.Count );
			for ( int i = 0; i < destroyingIndex; ++i )
			{
				allSquare.RemoveAt( UnityEngine.Random.Range( 0, allSquare.Count ) );
			}

			List<Action.FloorPosition> targetSquare = new List<Action.FloorPosition>();
			// Panel-free squares come first in the result.
			targetSquare.AddRange( noObjectSquare.ToArray() );
			targetSquare.AddRange( allSquare.ToArray() );

			return targetSquare;
		}
		/// <summary>
		/// Stairs, ReturnCircle and None are the eligible floor object types; any other type is
		/// excluded.
		/// </summary>
		private bool CheckSquareTarget( Action.FloorPosition square )
		{
			DungeonCore core = DungeonCore.Instance;

			switch ( core.floorManager.GetFloorObjectType( square.col, square.row ) )
			{
			case Defines.FloorObjectManagerType.Stairs:
			case Defines.FloorObjectManagerType.ReturnCircle:
			case Defines.FloorObjectManagerType.None:
				return true;
			}
			return false;
		}
		#endregion
	}
}
