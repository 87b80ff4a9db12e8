/*
 * Makes up to a parameter-given number of floor panels transparent, one at a time, with an effect
 * on each square first. Target gathers the squares that hold a panel not yet transparent, caps
 * loopCount at that number and posts the message. NextTarget then draws squares at random,
 * skipping any panel that became transparent in the meantime. Each chosen square goes through
 * effect, wait, SetTransparent and Log, then control returns to NextTarget. The loop stops when
 * loopCount reaches zero or no candidates remain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
public class PartyBuffParts_800053 : BuffPartsBase
{
	protected enum State
	{
		Target,
		NextTarget,
		SkillPartsEffect,
		SkillPartsEffectWait,
		TransparentPanel,
		Log,
		End
	}

	protected const float effectWait = 0.01f;

	protected State _state = State.Target;

	protected Action.FloorPosition _targetSquare;

	protected float _effectWait;

	protected List<Action.FloorPosition> _targetSquares = new List<Action.FloorPosition>();

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillRevealNonMonsterPanel", 5)
	};

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800053(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.Target;
		// loopCount holds the number of panels still to reveal, taken from the first parameter by
		// truncation.
		loopCount = (int)_parameters[0].value;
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
		DungeonCore core = DungeonCore.Instance;
		switch (_state)
		{
		case State.Target:
			// The second parameter picks the square selection mode, and the filter keeps only
			// squares with a panel that is not yet transparent.
			_targetSquares.AddRange(GetSquareTargets((MinoType.SquareTarget)_parameters[1].value, (Action.FloorPosition square) => core.panelManager[square.col, square.row] != null && !core.panelManager[square.col, square.row].IsTransparent()));
			if (_targetSquares.Count > 0)
			{
				// If 5 panels are requested and only 3 squares qualify, loopCount drops to 3.
				if (loopCount > _targetSquares.Count)
				{
					loopCount = _targetSquares.Count;
				}
				PutSituationMessage(0);
				_state = State.NextTarget;
			}
			else
			{
				// When no square qualifies, the part fails and ends without posting a message.
				success = false;
				_state = State.End;
			}
			break;
		case State.NextTarget:
		{
			_targetSquare = null;
			if (loopCount > 0)
			{
				// Each draw removes the square from the list whether or not it qualifies, so every
				// square is tried at most once. The repeated check catches panels that changed
				// since Target.
				while (_targetSquares.Count > 0)
				{
					Action.FloorPosition floorPosition = _targetSquares[Random.Range(0, _targetSquares.Count)];
					_targetSquares.Remove(floorPosition);
					if (core.panelManager[floorPosition.col, floorPosition.row] != null && !core.panelManager[floorPosition.col, floorPosition.row].IsTransparent())
					{
						_targetSquare = floorPosition;
						break;
					}
				}
			}
			// A null _targetSquare means the count ran out or the list emptied, and either case
			// ends the sequence.
			if (_targetSquare != null)
			{
				loopCount--;
				_state = State.SkillPartsEffect;
			}
			else
			{
				_state = State.End;
			}
			break;
		}
		case State.SkillPartsEffect:
			core.charaSkillEffectManager.Play(effectFileInfos[0], core.charaSkillEffectManager.transform.TransformPoint(SquareInfo.GetPosition(_targetSquare.col, _targetSquare.row)));
			_effectWait = 0.01f;
			_state = State.SkillPartsEffectWait;
			break;
		case State.SkillPartsEffectWait:
			if (_effectWait <= 0f)
			{
				_state = State.TransparentPanel;
			}
			else
			{
				_effectWait -= Time.deltaTime;
				return false;
			}
			break;
		case State.TransparentPanel:
		{
			Panel panel = core.panelManager[_targetSquare.col, _targetSquare.row];
			panel.SetTransparent(transparent: true);
			_state = State.Log;
			break;
		}
		case State.Log:
			// Log only loops back to NextTarget, so each revealed panel costs one extra Update
			// call.
			_state = State.NextTarget;
			break;
		}
		return true;
	}

	public override bool IsEnd()
	{
		return _state == State.End;
	}
}
}
