/*
 * Drops a copy of the item that owns the interrupted action onto randomly chosen floor squares,
 * after playing an effect on each. Update moves through Target, BuffPartsEffect,
 * BuffPartsEffectWait, Drop and End on successive calls. Target collects the squares that
 * CheckSquareTarget accepts, then trims the list at random down to _skillCount entries. The wait
 * step subtracts frame time, and until the timer expires it returns false. Drop queues one
 * DropItem action per kept square.
 */
using System.Collections.Generic;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
public class PartyBuffParts_800047 : BuffPartsBase
{
	protected enum State
	{
		Target,
		BuffPartsEffect,
		BuffPartsEffectWait,
		Drop,
		End
	}

	protected const float effectWait = 0.01f;

	protected State _state = State.Target;

	protected uint _itemID;

	/// <summary>
	/// This is the number of squares kept after random trimming; with 7 candidates and a count of
	/// 1, six random removals leave one square.
	/// </summary>
	protected int _skillCount = 1;

	protected float _effectWait;

	protected List<Action.FloorPosition> _targetSquares = new List<Action.FloorPosition>();

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillDropItem", 1)
	};

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800047(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.Target;
	}

	public static Action.EffectResourceData[] GetEffectResourceData()
	{
		return effectFileInfos;
	}

	public static uint[] GetUseBuffData()
	{
		return useBuffData;
	}

	public override bool Update()
	{
		DungeonCore instance = DungeonCore.Instance;
		switch (_state)
		{
		case State.Target:
			_itemID = _interruptedAction.ownerItemID;
			_targetSquares.AddRange(GetSquareTargets(MinoType.SquareTarget.All, CheckSquareTarget));
			// The part fails and ends without effect when the interrupted action has no owning
			// item or when no square qualifies.
			if (_itemID != Game.Defines.InvalidID && _targetSquares.Count > 0)
			{
				success = true;
				// removeCount is fixed before the loop, so the list shrinks to exactly
				// _skillCount. When there are fewer candidates than that, removeCount is negative
				// and nothing is removed.
				for (int removeCount = _targetSquares.Count - _skillCount, i = 0; i < removeCount; i++)
				{
					_targetSquares.RemoveAt(Random.Range(0, _targetSquares.Count));
				}
				_state = State.BuffPartsEffect;
			}
			else
			{
				success = false;
				_state = State.End;
			}
			break;
		case State.BuffPartsEffect:
		{
			foreach (Action.FloorPosition targetSquare in _targetSquares)
			{
				// The square's position is turned into world space through the effect manager's
				// transform before the effect plays there.
				instance.charaSkillEffectManager.Play(effectFileInfos[0], instance.charaSkillEffectManager.transform.TransformPoint(SquareInfo.GetPosition(targetSquare.col, targetSquare.row)));
			}
			_effectWait = 0.01f;
			_state = State.BuffPartsEffectWait;
			break;
		}
		case State.BuffPartsEffectWait:
			// The state advances on the first call that finds the timer at or below zero; earlier
			// calls decrement it and return false.
			if (_effectWait <= 0f)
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
		{
			foreach (Action.FloorPosition targetSquare2 in _targetSquares)
			{
				// Each kept square gets its own DropItem action with the same item id; the
				// trailing 100 is passed as given.
				ActionManager.Add(new DropItem(this, _itemID, targetSquare2.col, targetSquare2.row, 100));
			}
			_state = State.End;
			break;
		}
		}
		return true;
	}

	public override bool IsEnd()
	{
		return _state == State.End;
	}

	/// <summary>
	/// This filter for candidate squares accepts only squares whose floor object type is Stairs,
	/// ReturnCircle or None.
	/// </summary>
	private bool CheckSquareTarget(Action.FloorPosition square)
	{
		DungeonCore instance = DungeonCore.Instance;
		switch (instance.floorManager.GetFloorObjectType(square.col, square.row))
		{
		case Defines.FloorObjectManagerType.Stairs:
		case Defines.FloorObjectManagerType.ReturnCircle:
		case Defines.FloorObjectManagerType.None:
			return true;
		default:
			return false;
		}
	}
}
}
