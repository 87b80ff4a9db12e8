/*
 * Queues a single EvolveAnotherMonster action and ends on the following Update call, leaving the
 * change itself to that action. The first four parameters are passed through: parameter 0 cast to
 * uint, parameter 1 to int, and parameters 2 and 3 turned into booleans that are true for any
 * nonzero value.
 */
namespace DungeonPlayScene {
    /// <summary>
    /// 他の魔物に進化
    /// </summary>
    public class MonsterSkillParts_1100015 : MonsterSkillParts {
        protected enum State {
            Evolve,
            EvolveWait,
            End
        }

        protected State _state;

        public MonsterSkillParts_1100015(uint partsID, float[] parameters, Monster monster) : base(partsID, parameters, monster) {
            _state = State.Evolve;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillEvolvingAnotherMonster", 8),
        };
        private static readonly uint[] useBuffData = new uint[]{
        };

        public static uint[] GetUseBuffData() {
            return useBuffData;
        }

        public static Action.EffectResourceData[] GetEffectResourceData() {
            return effectFileInfos;
        }

        public override bool Update() {
            switch (_state) {
            case State.Evolve:
                // Both numeric casts drop the fraction, so a positive parameter of 12.9 passes 12.
                // The last two arguments are the part's single effect and a fixed 0.2.
                ActionManager.Add(new EvolveAnotherMonster(
                        this,
                        (uint)_parameters[0].value,
                        (int)_parameters[1].value,
                        (_parameters[2].value != 0),
                        (_parameters[3].value != 0),
                        true,
                        effectFileInfos[0],
                        0.2f
                    )
                );
                _state = State.EvolveWait;
                break;
            // The part does not wait for the queued action; it only reaches End one call later.
            case State.EvolveWait:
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
