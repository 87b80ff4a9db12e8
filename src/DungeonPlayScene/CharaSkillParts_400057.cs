/*
 * Runs a skill part that lowers the skill stock of party targets, driven one step per Update call.
 * At the first step it gathers every target that has stock left, and if none exist it marks the
 * part as failed and ends. Otherwise it plays the effect on each target, waits out a short timer,
 * reduces each target's stock by parameter 0, puts one message per target, and ends. GetParameters
 * builds the parameter array that the constructors later read through _parameters.
 */
using System.Collections.Generic;
using Table;

namespace DungeonPlayScene {
public class CharaSkillParts_400057 : CharaSkillParts
{
    protected enum State
    {
        Target,
        SkillPartsEffect,
        SkillPartsEffectWait,
        ReduceStock,
        Log,
        End,
    }

    protected State _state;
    /// <summary>
    /// Read once from parameter 1 in Initialize and cast to the enum.
    /// </summary>
    protected MinoType.PartyTarget _partyTarget;
    protected float _effectWait;
    /// <summary>
    /// Timer length in seconds, counted down by frame time in the wait state.
    /// </summary>
    protected const float effectWait = 0.1f;
    /// <summary>
    /// Filled only in the Target state and reused by the later states, so every step acts on the
    /// same characters.
    /// </summary>
    protected List<Character> _targetCharacters = new List<Character>();


    public CharaSkillParts_400057(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner, null)
    {
        Initialize();
    }
    public CharaSkillParts_400057(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner, null)
    {
        Initialize();
    }


    private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
        new Action.EffectResourceData("SkillReduceStock", 6),
    };

    private static readonly uint[] useBuffData = new uint[]{};

    public static Action.EffectResourceData[] GetEffectResourceData()
    {
        return effectFileInfos;
    }

    public static uint[] GetUseBuffData()
    {
        return useBuffData;
    }

    /// <summary>
    /// Parameter 0 is interpolated from level, raised 2% per soul boost, floored, then clamped with
    /// the other nine entries to 0..boostMax. For example, initial 1, levelMax 5, level 3 and
    /// maxLevel 5 give 4*2/4+1 = 3; five boosts make 3.3, which floors to 3.
    /// </summary>
    public static float[] GetParameters(CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
    {
        float[] parameters = new float[10];
        // Mathf.Max keeps the divisor at 1 or more, so a maxLevel of 1 gives the initial value
        // instead of dividing by zero.
        float value1 = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;//減少スキルストック数
        value1 *= 1f + 0.02f * soulBoostNum;
        value1 = UnityEngine.Mathf.Floor(value1);
        parameters[0] = value1;
        float value2 = parametersInfo[1]._initial.value;// 対象ターゲットタイプ
        parameters[1] = value2;
        // parametersInfo must hold at least ten entries, because unset slots are also clamped
        // against their boostMax.
        for(int i = 0;i < 10;i++)
            {parameters[i] = UnityEngine.Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);}
        return parameters;
    }

    private void Initialize()
    {
        _state = State.Target;
        _partyTarget = (MinoType.PartyTarget)(int)_parameters[1].value;
    }

    public override bool Update()
    {
        var dungeonCore = DungeonCore.Instance;
        switch(_state){
        case State.Target:
            // Only characters whose stock is above zero pass the filter.
            _targetCharacters.AddRange(Action.GetPartyTargetCharacters(
                    _partyTarget,
                    ownerCharacter,
                    (Character character)=>{
            return character.GetCharacter().skillStock > 0;
                    }, true));
            if(_targetCharacters.Count > 0)
                {_state = State.SkillPartsEffect;}
            else{
                // No target reaches the effect or reduction steps.
                success = false;
                _state = State.End;
            }
            break;
        case State.SkillPartsEffect:
            foreach(var character in _targetCharacters)
            {
                dungeonCore.charaSkillEffectManager.Play(effectFileInfos[0], character.transform.position);
            }
            _effectWait = effectWait;
            _state = State.SkillPartsEffectWait;
            break;
        case State.SkillPartsEffectWait:
            // Only this state returns false, and only while time remains; the state changes on the
            // Update after the timer reaches zero or below.
            if(_effectWait <= 0f){
                _state = State.ReduceStock;
            }
            else{
                _effectWait -= UnityEngine.Time.deltaTime;
                return false;
            }
            break;
        case State.ReduceStock:
            // The amount is also kept in addSkillStock before it is applied to each target.
            addSkillStock = (int)_parameters[0].value;
            foreach(var character in _targetCharacters)
            {
                character.ReduceSkillStock(addSkillStock);
            }
            _state = State.Log;
            break;
        case State.Log:
            foreach(var character in _targetCharacters)
            {
                // targetCharacter is set to each target in turn before PutSituationMessage(0),
                // giving one message per target.
                targetCharacter = character;
                PutSituationMessage(0);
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
