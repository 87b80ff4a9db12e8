/*
 * Queues one EscapeMonster action carrying this part, its single effect and a 0.3 second timing
 * value, then ends on the next Update call.
 */
namespace DungeonPlayScene {
    public class MonsterSkillParts_1100020 : MonsterSkillParts {
        protected enum State {
            Escape,
            EscapeWait,
            End
        }

        /// <summary>
        /// This part does not wait on this value; it is handed to EscapeMonster, and the part
        /// itself ends one call after queuing.
        /// </summary>
        protected const float effectWait = 0.3f;

        protected State _state;

        public MonsterSkillParts_1100020(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Escape;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillEscape", 5),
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
            case State.Escape:
                ActionManager.Add(new EscapeMonster(
                    this,
                    true,
                    effectFileInfos[0],
                    effectWait
                ));
                _state = State.EscapeWait;
                break;
            // The escape is left to the queued action, and IsEnd reports true from the second
            // Update call on.
            case State.EscapeWait:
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
