/*
 * Queues one LocatPanels action and ends on the next Update call. The constructor truncates the
 * first parameter into loopCount, which is passed as the count. The second parameter is cast to
 * the SquareTarget mode.
 */
namespace DungeonPlayScene
{
public class PartyBuffParts_800057 : BuffPartsBase
{
	protected enum State
	{
		SetPanel,
		SetPanelWait,
		End
	}

	protected State _state = State.SetPanel;

	private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[1]
	{
		new Action.EffectResourceData("SkillSealMonsterByPanel", 5)
	};

	private static readonly uint[] useBuffData = new uint[0];

	public PartyBuffParts_800057(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
		: base(partsID, parameters, interruptedAction, owner)
	{
		_state = State.SetPanel;
		loopCount = (int)_parameters[0].value;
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
		case State.SetPanel:
			// The single effect entry is passed with charaEffect on and waitOnlyLast off.
			ActionManager.Add(new LocatPanels(this, loopCount, (MinoType.SquareTarget)_parameters[1].value, effectFileInfos[0], charaEffect: true, waitOnlyLast: false));
			_state = State.SetPanelWait;
			break;
		case State.SetPanelWait:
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
