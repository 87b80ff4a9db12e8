/*
 * Plays a floor-wide effect at the origin, calls SetClearComboBonus with clear set to false on the
 * dungeon core, and then posts a message. Update steps through SkillPartsEffect,
 * SkillPartsEffectWait, Log and End, one state per call. It returns false only while the short
 * effect timer is still above zero. The effect handle returned by Play is kept in _skillEffect.
 */
using UnityEngine;

namespace DungeonPlayScene
{
public class PartyBuffParts_800049 : BuffPartsBase
{
	protected enum State
	{
		SkillPartsEffect,
		SkillPartsEffectWait,
		Log,
		End
	}

	protected const float effectWait = 0.01f;

	protected State _state = State.SkillPartsEffect;

	protected EffectBase _skillEffect;

	protected float _effectWait;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillChain", 5)
	};

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800049(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.SkillPartsEffect;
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
		case State.SkillPartsEffect:
			// The combo setting is changed on the first call, before any waiting, so it takes
			// effect even if the later steps are delayed.
			instance.SetClearComboBonus(clear: false);
			_skillEffect = instance.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
			_effectWait = 0.01f;
			_state = State.SkillPartsEffectWait;
			break;
		case State.SkillPartsEffectWait:
			if (_effectWait <= 0f)
			{
				_state = State.Log;
			}
			else
			{
				// Time.deltaTime is subtracted on each waiting call; the log step runs only after
				// a call finds the timer at or below zero.
				_effectWait -= Time.deltaTime;
				return false;
			}
			break;
		case State.Log:
			PutSituationMessage(0);
			_state = State.End;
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
