/*
 * Applies one debuff to the monster targeted by the interrupted action, stepping through a small
 * state machine on repeated Update calls. The constructor resolves that monster, either directly
 * or from the monster manager cell at the targeted panel. Update queues an AddMonsterDebuff action
 * unless the monster is already at its debuff limit, in which case it records failure and ends at
 * once. After a successful queue, one more call moves to End, which IsEnd reports.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800045 : BuffPartsBase
{
	protected enum State
	{
		AddBuff,
		AddBuffWait,
		End
	}

	protected State _state = State.AddBuff;

	protected BuffIcon _targetBuffIcon;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillTakingCharm", 5)
	};

	private static readonly uint[] useBuffData = new uint[1] { 1400005u };

	public PartyBuffParts_800045(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		DungeonCore instance = DungeonCore.Instance;
		_state = State.AddBuff;
		// A direct monster target takes precedence over a panel target; if neither is set,
		// targetMonster is not assigned here.
		if (interruptedAction.targetMonster != null)
		{
			targetMonster = interruptedAction.targetMonster;
		}
		else if (interruptedAction.targetPanel != null)
		{
			targetMonster = instance.monsterManager[interruptedAction.targetPanel.col, interruptedAction.targetPanel.row];
		}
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
		switch (_state)
		{
		case State.AddBuff:
			if (!targetMonster.IsDebuffMax())
			{
				// The first parameter goes to the queued action with the fixed debuff id, and the
				// interrupt source comes from the owning party buff, not from this part.
				ActionManager.Add(new AddMonsterDebuff(this, 1400005u, _parameters[0].value, effectFileInfos[0], charaEffect: false, ownerPartyBuff.GetInterruptSource()));
				_state = State.AddBuffWait;
			}
			else
			{
				success = false;
				_state = State.End;
			}
			break;
		case State.AddBuffWait:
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
