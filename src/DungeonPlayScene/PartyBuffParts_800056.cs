/*
 * Overrides the attack element of the interrupted action in one Update call, using the first
 * parameter cast directly to ElementType. The element is written both into this part's own damage
 * record and into the interrupted action's damage. The part then posts the situation message and
 * ends.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800056 : BuffPartsBase
{
	protected enum State
	{
		ChangingElement,
		End
	}

	protected State _state = State.ChangingElement;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800056(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.ChangingElement;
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
		if (_state == State.ChangingElement)
		{
			damage.attackElementType = (MinoType.ElementType)_parameters[0].value;
			_interruptedAction.damage.attackElementType = (MinoType.ElementType)_parameters[0].value;
			PutSituationMessage(0);
			_state = State.End;
		}
		return true;
	}

	public override bool IsEnd()
	{
		return _state == State.End;
	}
}
}
