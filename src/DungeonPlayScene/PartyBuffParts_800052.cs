/*
 * Heals the player by a fixed amount after a floor-wide effect, then posts a message. Update
 * advances one state per call: effect play, a short timed wait, an empty pre-heal step, SettingHP,
 * an empty post-heal step, the log and End. Only the wait step returns false, and it does so while
 * its timer is above zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
public class PartyBuffParts_800052 : BuffPartsBase
{
	protected enum State
	{
		SkillPartsEffect,
		SkillPartsEffectWait,
		TimingHealBefore,
		SettingHP,
		TimingHealAfter,
		Log,
		End
	}

	protected const float effectWait = 0.01f;

	protected State _state = State.SkillPartsEffect;

	protected List<EffectBase> _effectList;

	protected float _effectWait;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillRecoverHp01", 1)
	};

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800052(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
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
			instance.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
			_effectWait = 0.01f;
			_state = State.SkillPartsEffectWait;
			break;
		case State.SkillPartsEffectWait:
			if (_effectWait <= 0f)
			{
				_state = State.TimingHealBefore;
			}
			else
			{
				_effectWait -= Time.deltaTime;
				return false;
			}
			break;
		// TimingHealBefore and TimingHealAfter only pass control on, so each adds one Update call
		// around the HP change.
		case State.TimingHealBefore:
			_state = State.SettingHP;
			break;
		case State.SettingHP:
			// The first parameter is truncated to an int, so 12.9 heals 12; the value is also kept
			// in healPoint.
			healPoint = (int)_parameters[0].value;
			instance.player.ChangeHP(healPoint);
			_state = State.TimingHealAfter;
			break;
		case State.TimingHealAfter:
			_state = State.Log;
			break;
		case State.Log:
			// The second parameter, truncated to an int, selects which situation message is
			// posted.
			PutSituationMessage((int)_parameters[1].value);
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
