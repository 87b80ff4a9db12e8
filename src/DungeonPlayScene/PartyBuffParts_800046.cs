/*
 * Raises the interrupted action's damage multiplier in a single Update call, but only when its
 * attack element is Light. The amount added to damageMultiAdd is the first parameter times the
 * second, divided by 100; for 20 and 50 that is 20 * 50 / 100 = 10. Other elements are left
 * untouched and post no message, and the state still moves to End.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800046 : BuffPartsBase
{
	protected enum State
	{
		AddDamage,
		End
	}

	protected State _state = State.AddDamage;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800046(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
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
			if (_interruptedAction.damage.attackElementType == MinoType.ElementType.Light)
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
