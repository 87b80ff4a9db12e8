/*
 * Runs a skill part that queues a CheckFloor action built from its own parameters and then ends.
 * It plays no effects and uses no buffs. GetParameters floors and clamps the ten initial values
 * and ignores level, maxLevel and soulBoostNum.
 */
using UnityEngine;
using Table;



namespace DungeonPlayScene {
public class CharaSkillParts_400061 : CharaSkillParts
{
    protected enum State
    {
        Try,
        TryWait,
        End,
    }

    protected State _state;

    
    public CharaSkillParts_400061(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
    {
        Initialize();
    }
    public CharaSkillParts_400061(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
    {
        Initialize();
    }


    private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{};

    private static readonly uint[] useBuffData = new uint[]{};

    public static Action.EffectResourceData[] GetEffectResourceData()
    {
        return effectFileInfos;
    }

    public static uint[] GetUseBuffData()
    {
        return useBuffData;
    }

    public static float[] GetParameters(CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
    {
        float[] parameters = new float[10];
        // parametersInfo needs at least ten entries, and every one is floored and then clamped to
        // 0..boostMax.
        for(int i = 0; i < 10;i++)
            {parameters[i] = UnityEngine.Mathf.Floor(parametersInfo[i]._initial.value);}
        for(int i = 0;i < 10;i++)
            {parameters[i] = UnityEngine.Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);}
        return parameters;
    }

    private void Initialize()
    {
        _state = State.Try;
    }

    public override bool Update()
    {
        switch(_state){
        case State.Try:
            // Only this part and its parameters go to the queued action; this class does no floor
            // check itself.
            ActionManager.Add(new CheckFloor(this, _parameters));
            _state = State.TryWait;
            break;
        // The End state comes on the Update after queuing, whatever the queued action has done by
        // then, and Update returns true in every state.
        case State.TryWait:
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
