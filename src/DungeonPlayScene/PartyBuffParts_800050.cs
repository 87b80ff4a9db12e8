/*
 * Queues one AddMonstersDebuff action that applies a debuff across several monsters, and ends on
 * the next Update call. The parameters are read in a fixed layout. The third is cast to a
 * MonsterTarget selector and the second is truncated to an int count. The first is passed with the
 * fixed debuff id.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800050 : BuffPartsBase
{
	protected enum State
	{
		AddBuff,
		AddBuffWait,
		End
	}

	protected State _state = State.AddBuff;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillTakingParalys", 5)
	};

	private static readonly uint[] useBuffData = new uint[1] { 1400002u };

	public PartyBuffParts_800050(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.AddBuff;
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
			// Force-adding of the buff parameter is on, mimics are not excluded, and the last
			// argument is passed as false.
			ActionManager.Add(new AddMonstersDebuff(this, (MinoType.MonsterTarget)_parameters[2].value, (int)_parameters[1].value, 1400002u, _parameters[0].value, effectFileInfos[0], charaEffect: false, forceAddBuffParameter: true, excludeMimic: false, false));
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
