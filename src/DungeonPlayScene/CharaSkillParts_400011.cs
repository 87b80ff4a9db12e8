/*
 * Hands the turn to the monsters by reserving the MonsterAction game state, provided at least one
 * monster is locatable and visible. If there are none, it sets success to false and ends. It has
 * no effects, no buffs and no parameters, and it finishes within two Update calls.
 */
using System;

using MinoType;

namespace DungeonPlayScene
{
    public class CharaSkillParts_400011 : CharaSkillParts
    {
        public CharaSkillParts_400011(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        public CharaSkillParts_400011(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner)
        {
            Initialize();
        }

        private static readonly Action.EffectResourceData[] effectFileInfos =
            new Action.EffectResourceData[]
            {
            };
        private static readonly uint[] useBuffData = new uint[]
            {
            };

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        /// <summary>
        /// Returns ten zeros; this part reads no parameters.
        /// </summary>
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            float[] pa = new float[10];
            return pa;
        }

        private void Initialize()
        {
            _state = State.CauseMonsterPhase;
        }

        public override bool Update()
        {
            var dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
                case State.CauseMonsterPhase:
                    // Passes null to GetLocatableVisibleObjects, and a non-zero Length decides
                    // whether the monster phase is requested.
                    if (dungeonCore.monsterManager.GetLocatableVisibleObjects(null).Length > 0)
                    {
                        // This only asks DungeonCore for the change. The part itself moves on to
                        // Log right away, without waiting for the monster phase.
                        dungeonCore.ReserveChangeGameState(DungeonState.GameState.MonsterAction);
                        _state = State.Log;
                    }
                    else
                    {
                        success = false;
                        _state = State.End;
                    }
                    break;
                // Writes no message; the part just ends on this call.
                case State.Log:
                    _state = State.End;
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }

        protected enum State
        {
            CauseMonsterPhase,
            Log,
            End,
        };

        protected State _state;
    }
}
