/*
 * Grants a party buff with this part's fixed buff id and the first parameter, then reaches End one
 * Update call later. The constructor also resolves a target monster from the interrupted action.
 * The AddPartyBuff action receives the whole effect list, with charaEffect enabled and this part's
 * own interrupt source.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800051 : BuffPartsBase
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
		new Action.EffectResourceData("SkillTakeDragonization", 5)
	};

	private static readonly uint[] useBuffData = new uint[1] { 600014u };

	public PartyBuffParts_800051(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		DungeonCore instance = DungeonCore.Instance;
		_state = State.AddBuff;
		// A direct monster target takes precedence; a panel target is looked up in the monster
		// manager by column and row.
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
			ActionManager.Add(new AddPartyBuff(this, 600014u, _parameters[0].value, effectFileInfos, charaEffect: true, GetInterruptSource()));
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
