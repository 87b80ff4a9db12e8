/*
 * Four small state machines, each advanced by repeated Update calls, raise one InterruptManager
 * timing for a party buff or debuff: the Before classes raise CastBuffBefore or CastDebuffBefore,
 * and the After classes raise CastBuffAfter or CastDebuffAfter. Each keeps its position in a
 * protected _state field and moves at most one state per call. Each reports completion through
 * IsEnd once _state reaches End. The Before variants first pass through TargetSelect and Log,
 * which do no work here, so their interrupt is raised on the third call; the After variants raise
 * theirs on the first call. In all four, Update returns true on every call.
 */
using UnityEngine;
using Game;
using MinoType;

namespace DungeonPlayScene
{
    public class CommonPartyBuffAfter : CommonActionBase
    {
        protected enum State
        {
            TimingPlayBuffAfter, 

            End 
        }
        protected State _state;

        /// <summary>
        /// Starts at the interrupt state, so no setup call is needed before Update; the PartyBuff
        /// goes to the base constructor as the owner.
        /// </summary>
        public CommonPartyBuffAfter(PartyBuff owner) : base(owner)
        {
            _state = State.TimingPlayBuffAfter;
        }
        void Initialise()
        {
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.TimingPlayBuffAfter:
                    // Passes this action itself with PlayerNormalAction as the source; moving to
                    // End right after means the interrupt is raised once per instance, however
                    // often Update is called.
                    InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.CastBuffAfter, this);
                    _state = State.End;
                    break;

                // End lands here: extra calls change nothing and still return true.
                default:
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }

    public class CommonPartyBuffBefore : CommonActionBase
    {
        protected enum State
        {
            TargetSelect, 
            Log,
            TimingPlayBuffBefore, 

            End 
        }
        protected State _state;
        protected BuffBase _buff;

        /// <summary>
        /// Unlike the After classes, this constructor hands no owner to the base constructor; the
        /// buff is only kept in _buff.
        /// </summary>
        public CommonPartyBuffBefore(BuffBase buff)
        {
            _state = State.TargetSelect;
            _buff = buff;
        }

        void Initialise()
        {
        }

        public override bool Update()
        {
            switch (_state)
            {
                // TargetSelect and Log just advance the state, adding one call each before the
                // interrupt.
                case State.TargetSelect:
                    _state = State.Log;
                    break;
                case State.Log:
                    _state = State.TimingPlayBuffBefore;
                    break;

                case State.TimingPlayBuffBefore:
                    InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.CastBuffBefore, this);
                    _state = State.End;
                    break;
                default:
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }

    public class CommonPartyDebuffAfter : CommonActionBase
    {
        protected enum State
        {
            TimingPlayDebuffAfter, 

            End 
        }
        protected State _state;

        /// <summary>
        /// Same shape as CommonPartyBuffAfter, but it takes a PartyDebuff owner and raises
        /// CastDebuffAfter.
        /// </summary>
        public CommonPartyDebuffAfter(PartyDebuff owner) : base(owner)
        {
            _state = State.TimingPlayDebuffAfter;
        }
        void Initialise()
        {
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.TimingPlayDebuffAfter:
                    InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.CastDebuffAfter, this);
                    _state = State.End;
                    break;

                default:
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }
    }

    public class CommonPartyDebuffBefore : CommonActionBase
    {
        protected enum State
        {
            TargetSelect, 
            Log,
            TimingPlayDebuffBefore, 

            End 
        }
        protected State _state;
        protected BuffBase _buff;

        /// <summary>
        /// Mirrors CommonPartyBuffBefore, stepping through the same states toward the
        /// CastDebuffBefore timing.
        /// </summary>
        public CommonPartyDebuffBefore(BuffBase buff)
        {
            _state = State.TargetSelect;
            _buff = buff;
        }

        void Initialise()
        {
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.TargetSelect:
                    _state = State.Log;
                    break;
                case State.Log:
                    _state = State.TimingPlayDebuffBefore;
                    break;

                case State.TimingPlayDebuffBefore:
                    // As in the buff version, the source is PlayerNormalAction and the interrupt
                    // fires only once before End.
                    InterruptManager.Interrupt(InterruptSource.PlayerNormalAction, InterruptTiming.CastDebuffBefore, this);
                    _state = State.End;
                    break;
                default:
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
