/*
 * Queues one MoveMonster action and ends on the following Update call, leaving the move itself to
 * that action. Parameter 0 is cast to a MinoType.SquareTarget, and parameter 1 becomes a boolean
 * that is true for any nonzero value.
 */
namespace DungeonPlayScene {
    public class MonsterSkillParts_1100021 : MonsterSkillParts {
        protected enum State {
            Move,
            MoveWait,
            End
        }

        protected State _state;

        public MonsterSkillParts_1100021(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Move;
        }

        /// <summary>
        /// Left empty because Update passes no effect resource, so GetEffectResourceData returns an
        /// empty array.
        /// </summary>
        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
        };
        private static readonly uint[] useBuffData = new uint[]{
        };

        public static Action.EffectResourceData[] GetEffectResourceData() {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData() {
            return useBuffData;
        }

        public override bool Update() {
            switch (_state) {
            case State.Move:
                ActionManager.Add(new MoveMonster(
                    this,
                    (MinoType.SquareTarget)(int)_parameters[0].value,
                    (_parameters[1].value != 0),
                    false
                ));
                _state = State.MoveWait;
                break;
            // One call after queuing, the part reaches End without waiting for the move.
            case State.MoveWait:
                _state = State.End;
                break;
            }

            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }
    }
}
