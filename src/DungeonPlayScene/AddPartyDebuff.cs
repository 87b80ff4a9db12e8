/*
 * Tries to add one party debuff and drives the steps as a state machine, advancing one state per
 * Update call until IsEnd reports State.End. The steps run in a fixed order: a capacity check on
 * the party, a "before" interrupt, adding the debuff, a queued visual effect, an "after"
 * interrupt, and a log message. The interrupts receive this action, so their handlers run between
 * the surrounding steps. When the party is already at its debuff limit, the parent action is
 * marked failed and nothing else happens.
 */
using Evlalin;

namespace DungeonPlayScene
{
    public class AddPartyDebuff : UtilityActionBase
    {
        protected enum State
        {
            Target,
            TimingAddPartyDebuffBefore,
            AddBuff,
            BuffInEffect,
            TimingAddPartyDebuffAfter,
            Log,
            End
        }

        /// <summary>
        /// Current step; starts at Target and only moves forward, ending at End.
        /// </summary>
        protected State _state;
        protected uint _partyDebuffID;
        protected float _parameter;
        protected Action.EffectResourceData _effectFileInfo;
        protected bool _charaEffect;
        protected MinoType.InterruptSource _interruptSource;
        protected BuffIcon _targetBuffIcon;

        public AddPartyDebuff(Action action, uint partyDebuffID, float parameter, Action.EffectResourceData effectFileInfo, bool charaEffect , MinoType.InterruptSource interruptSource) :
        base(action)
        {
            _state = State.Target;
            _partyDebuffID = partyDebuffID;
            _parameter = parameter;
            _effectFileInfo = effectFileInfo;
            _charaEffect = charaEffect;
            _interruptSource = interruptSource;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (_state)
            {
                case State.Target:
                    // A full debuff list fails the whole parent action, and no interrupt, effect
                    // or log runs for it.
                    if (!core.player.IsDebuffMax())
                    {
                        _state = State.TimingAddPartyDebuffBefore;
                    }
                    else
                    {
                        parentAction.success = false;
                        _state = State.End;
                    }
                    break;
                case State.TimingAddPartyDebuffBefore:
                    InterruptManager.Interrupt(_interruptSource, MinoType.InterruptTiming.AddPartyDebuffBefore, this);
                    _state = State.AddBuff;
                    break;
                case State.AddBuff:
                    // A new PartyDebuff is built on every pass through this state, from the ID and
                    // parameter given to the constructor.
                    PartyDebuff debuff = new PartyDebuff(_partyDebuffID, _parameter, 2);
                    // AddDebuff can refuse the debuff. targetBuff is then left unset and no icon
                    // is looked up.
                    if (core.player.AddDebuff(debuff, false))
                    {
                        targetBuff = debuff;
                        _targetBuffIcon = core.statusView.buffViewer.GetBuffIcon(targetBuff);
                    }
                    // Without an icon, both the effect and the "after" interrupt are skipped and
                    // control goes straight to logging.
                    if (_targetBuffIcon != null)
                    {
                        _state = State.BuffInEffect;
                    }
                    else
                    {
                        _state = State.Log;
                    }
                    break;
                case State.BuffInEffect:
                    // The effect runs as its own action under ActionManager, so this state
                    // finishes in the same Update without waiting for it.
                    ActionManager.Add(new DebuffInEffect(_targetBuffIcon, _effectFileInfo, _charaEffect));
                    _state = State.TimingAddPartyDebuffAfter;
                    break;
                case State.TimingAddPartyDebuffAfter:
                    InterruptManager.Interrupt(_interruptSource, MinoType.InterruptTiming.AddPartyDebuffAfter, this);
                    _state = State.Log;
                    break;
                case State.Log:
                    // targetBuff is set only when AddDebuff accepted the debuff, so a refused
                    // debuff writes no log line.
                    if (targetBuff != null)
                    {
                        PutSituationMessage(CommonProgramText.LogMessage.Txt90012);
                    }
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
