/*
 * Scales the interrupted action's damage by the current combo bonus in one Update call.
 * addDamageRate is the combo bonus times the first parameter, and one hundredth of it is added to
 * damageMultiAdd. For example, a bonus of 3 with a parameter of 10 gives a rate of 30 and adds
 * 0.3. The situation message is posted every time, then the state ends.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800048 : BuffPartsBase
{
	protected enum State
	{
		AddDamage,
		End
	}

	protected const float effectWait = 1f;

	protected State _state = State.AddDamage;

	protected EffectBase _skillEffect;

	protected float _effectWait;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800048(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.AddDamage;
		targetMonster = _interruptedAction.targetMonster;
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
		if (_state == State.AddDamage)
		{
			addDamageRate = instance.combo.GetBonus() * _parameters[0].value;
			_interruptedAction.damage.damageMultiAdd += addDamageRate / 100f;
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
