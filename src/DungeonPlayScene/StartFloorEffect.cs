/*
 * Shows the start of a floor as one action. On the first Update it plays the floor-start display
 * and the special-floor display for the floor's type, read from DungeonData. It then counts down
 * 0.1 seconds, returning false while counting, before it ends. When dungeonProgressing is false,
 * it also posts a situation message for monster, golden and serpent floors; other floor types get
 * none.
 */
using UnityEngine;
using Evlalin;
using MinoType;

namespace DungeonPlayScene
{
    public class StartFloorEffect : EffectActionBase
    {
        protected const float effectWait = 0.1f;

        protected enum State
        {
            FloorStart, 
            FloorStartWait,

            End 
        }
        protected State _state;
        protected bool _dungeonProgressing;
        protected float _effectWait;

        public StartFloorEffect(int floor, bool dungeonProgressing)
        {
            _state = State.FloorStart;

            _dungeonProgressing = dungeonProgressing;
            // targetFloor is an inherited field; Update reads it for both displays and for the
            // floor data lookup.
            targetFloor = floor;
        }
        void Initialise()
        {
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.FloorStart:
                    // The second argument is whether DungeonCore reports this floor as the deepest
                    // one.
                    dungeonCore.showSet._floorStartShow.Play(targetFloor, dungeonCore.IsDeepestFloor(targetFloor));

                    // The floor type is stored as a raw value in the floor data and cast to
                    // FloorType, which drives both the special-floor display and the choice of
                    // message.
                    FloorType floorType = (FloorType)PlayData.DungeonData.GetFloorData(targetFloor)._floorType.value;
                    dungeonCore.showSet._specialfloorShow.Play(floorType);

                    if (!_dungeonProgressing)
                    {
                        if (floorType == FloorType.MonsterFloor)
                            PutSituationMessage(CommonProgramText.LogMessage.Txt90030);
                        else if (floorType == FloorType.GoldenFloor)
                            PutSituationMessage(CommonProgramText.LogMessage.Txt90031);
                        else if (floorType == FloorType.SerpentFloor)
                            PutSituationMessage(CommonProgramText.LogMessage.Txt90032);
                    }

                    _effectWait = effectWait;
                    _state = State.FloorStartWait;
                    break;
                case State.FloorStartWait:
                    // Counts the 0.1 seconds down by frame time; at 60 frames a second, about six
                    // calls return false before the action ends.
                    if (_effectWait <= 0.0f)
                        _state = State.End;
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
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
