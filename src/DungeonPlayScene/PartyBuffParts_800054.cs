/*
 * Grants a party buff with this part's fixed buff id and the first parameter, passing the full
 * effect list with charaEffect on, then reaches End one Update call later. The constructor
 * resolves a target monster from the interrupted action. It uses the action's direct monster when
 * set, and otherwise the monster at its target panel.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800054 : BuffPartsBase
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
		new Action.EffectResourceData("SkillTakeShock", 5)
	};

	private static readonly uint[] useBuffData = new uint[1] { 600004u };

	public PartyBuffParts_800054(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		DungeonCore instance = DungeonCore.Instance;
		_state = State.AddBuff;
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
			// The interrupt source passed here is this part's own, not the owning party buff's.
			ActionManager.Add(new AddPartyBuff(this, 600004u, _parameters[0].value, effectFileInfos, charaEffect: true, GetInterruptSource()));
			_state = State.AddBuffWait;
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
