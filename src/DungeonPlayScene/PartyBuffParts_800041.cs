/*
 * Party buff part that queues one CheckFloor action with its parameters on the first Update, then
 * moves to End on the next Update. After that, IsEnd returns true and Update does nothing more but
 * still returns true.
 */
using UnityEngine;

namespace DungeonPlayScene
{
    public class PartyBuffParts_800041 : BuffPartsBase
    {
        protected enum State
        {
            Try,
            TryWait,
            End
        }

        protected State _state;

        public PartyBuffParts_800041(uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.Try;
        }

        /// <summary>
        /// Both tables are empty, so this part declares no effect resources and no extra buff data.
        /// </summary>
        private static readonly Action.EffectResourceData[] effectFileInfos =
        {};
        private static readonly uint[] useBuffData =
        {};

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
                case State.Try:
                    ActionManager.Add(new CheckFloor(this, _parameters));
                    _state = State.TryWait;
                    break;
                // The queued action's progress is not checked here; the second call always ends
                // this part.
                case State.TryWait:
                    _state = State.End;
                    break;
            }
            return true;
        }
        public override bool IsEnd()
        {
            return (_state == State.End);
        }
    }
}
