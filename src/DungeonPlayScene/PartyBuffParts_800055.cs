/*
 * Adds to the interrupted action's damage multiplier in a single Update call, but only when its
 * attack element is Dark. The amount is the first parameter times the second, divided by 100, so
 * 10 and 30 add 3. A message is posted only in that case, and the state ends either way.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800055 : BuffPartsBase
{
	protected enum State
	{
		AddDamage,
		End
	}

	protected State _state = State.AddDamage;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800055(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.AddDamage;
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
		if (_state == State.AddDamage)
		{
			if (_interruptedAction.damage.attackElementType == MinoType.ElementType.Dark)
			{
				_interruptedAction.damage.damageMultiAdd += _parameters[0].value * _parameters[1].value / 100f;
				PutSituationMessage(0);
			}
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
