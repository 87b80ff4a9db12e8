/*
 * Raises the attack of party members by an amount that scales with how many monster squares are
 * found, advancing one state per Update call. GetParameters builds a ten-slot float array from
 * table values, level and soul boost. Update reads _parameters slots 0 to 3 as attack per square,
 * party target, square filter flag and square cap. CalcParameter computes the bonus once and
 * Target collects the recipients. Each recipient then goes through an effect, a short timed wait,
 * the attack add and a log message before the next one is taken, and the part ends early with
 * success false when the bonus is zero or a recipient is already at the attack ceiling.
 */
namespace DungeonPlayScene
{
    public class CharaSkillParts_400068 : CharaSkillParts
    {
        /// <summary>
        /// Seconds to wait after each recipient's effect starts; it is copied into _effectWait and
        /// counted down before the attack is added.
        /// </summary>
        protected const float effectWait = 0.1f;
        protected enum State
        {
            CalcParameter,      //パラメータ計算
            Target,             //ターゲット確認
            NextTarget,         //次のターゲット
            SkillPartsEffect,   //スキルパーツのエフェクト
            SkillPartsEffectWait,//スキルパーツのエフェクト待ち
            AddAttack,          //攻撃力の加算
            Log,                //ログ
            End,                //終了
        }

        //パラメータ
        protected State _state;                         //ステート
        /// <summary>
        /// Read from parameter slot 1 in Initialize and passed to Action.GetPartyTargetCharacters
        /// to choose who receives the bonus.
        /// </summary>
        protected MinoType.PartyTarget _partyTarget;    //加算する対象

        //作業用
        protected float _effectWait;													//エフェクトが表示きるまでの間の待ち時間
        /// <summary>
        /// Filled once in the Target state and drained from the front in NextTarget; once it is
        /// empty, the part moves to End.
        /// </summary>
        protected System.Collections.Generic.List<Character> _targetCharacters = new System.Collections.Generic.List<Character>();//効果を受けるキャラクター
        protected System.Collections.Generic.List<EffectBase> _effectList = new System.Collections.Generic.List<EffectBase>();     //使用したエフェクトのリスト

        //コンストラクタ
        public CharaSkillParts_400068(uint partsID, float[] parameters, Character owner)
            : base(partsID, parameters, owner, null)
        {
            Initialize();
            // Only this overload presets targetCharacter to the owner; NextTarget later overwrites
            // it with each recipient.
            targetCharacter = owner;
        }

        public CharaSkillParts_400068(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner, null)
        {
            Initialize();
       }

        //エフェクトデータ
        static readonly Action.EffectResourceData[] effectFileInfos
        = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillAddAttack", 1),
        };

        //必要となるエフェクトデータを返す
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Index 0 of this array is the effect played for every recipient in SkillPartsEffect.
            return (effectFileInfos);
        }


        //必要となるバフを返す
        static readonly uint[] useBuffData
        = new uint[]{
        };

        public static uint[] GetUseBuffData()
        {
            return (useBuffData);
        }

        //パーツ毎の必要パラメータを返す
        public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
        {
            // Ten slots are returned but only slots 0 to 3 are computed; the rest stay 0 until the
            // clamp loop.
            float[] param = new float[10];

            // Linear interpolation from _initial at level 1 to _levelMax at maxLevel: with initial
            // 10, levelMax 30, level 5 and maxLevel 11, the result is 20 * 4 / 10 + 10 = 18, and
            // Max(maxLevel - 1, 1) keeps the divisor from being zero when maxLevel is 1.
            float addAttack = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            // Each soul boost adds 2 percent, so 18 with 5 boosts becomes 19.8, which the next
            // line floors to 19.
            addAttack = addAttack * (1 + 0.02f * soulBoostNum);
            addAttack = UnityEngine.Mathf.Floor(addAttack);
            param[0] = addAttack;

            // The party target and the square filter flag take only _initial and do not scale with
            // level or boost.
            float target = parametersInfo[1]._initial.value;
            target = UnityEngine.Mathf.Floor(target);
            param[1] = target;

            float isSpaceCharacterNum = parametersInfo[2]._initial.value;
            isSpaceCharacterNum = UnityEngine.Mathf.Floor(isSpaceCharacterNum);
            param[2] = isSpaceCharacterNum;

            float characterNum = (parametersInfo[3]._levelMax.value - parametersInfo[3]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[3]._initial.value;
            characterNum = characterNum * (1 + 0.02f * soulBoostNum);
            characterNum = UnityEngine.Mathf.Floor(characterNum);
            param[3] = characterNum;

            // Every slot is clamped between 0 and its own _boostMax, so parametersInfo needs at
            // least ten entries or the indexing throws.
            for (int i = 0; i < 10; i++)
            {
                param[i] = UnityEngine.Mathf.Clamp(param[i], 0, parametersInfo[i]._boostMax.value);
            }

            return (param);
        }

        //初期化
        void Initialize()
        {
            _state = State.CalcParameter;

            // The float in slot 1 is cast to the PartyTarget enum, and the cast drops any
            // fraction.
            _partyTarget = (MinoType.PartyTarget)_parameters[1].value;
        }

        //更新
        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            // Each call runs one state and sets the next, so a whole run spans many calls; End has
            // no case, so the state stays unchanged.
            switch (_state)
            {
                case State.CalcParameter:		//パラメータ計算
                    {
                        Action.FloorPosition[] squares = null;
                        //空白指定でない場合は
                        if (_parameters[2].value != 0)
                        {
                            // A nonzero slot 2 passes no filter, so every monster square is
                            // counted.
                            squares = GetSquareTargets(MinoType.SquareTarget.Monster, null);
                        }
                        //空白指定の場合は
                        else
                        {
                            squares = GetSquareTargets(MinoType.SquareTarget.Monster
                                , delegate (Action.FloorPosition square)
                                {
                                    // With slot 2 at zero, only monster squares with no panel in
                                    // panelManager are counted.
                                    return ((core.panelManager[square.col, square.row] == null) ? true : false);
                                });
                        }
                        //攻撃力の計算
                        addAttack = (int)(System.Math.Min(squares.Length, _parameters[3].value) * _parameters[0].value);
                        //追加する攻撃力が0の場合はスキル失敗
                        if (addAttack == 0)
                        {
                            // The bonus is Min(square count, slot 3) times slot 0, truncated to
                            // int: 3 squares with a cap of 5 and 20 per square give 60. No
                            // squares, or a product below 1, gives 0 and fails here before any
                            // recipient is touched.
                            success = false;
                            _state = State.End;
                        }
                        else
                        {
                            _state = State.Target;
                        }
                    }
                    break;
                case State.Target:			//ターゲット確認
                    {
                        //ターゲットを取得
                        _targetCharacters.AddRange(Action.GetPartyTargetCharacters(_partyTarget, ownerCharacter, null, true));
                        // Recipients are gathered only once per run; NextTarget then takes them
                        // one by one.
                        _state = State.NextTarget;
                    }
                    break;
                case State.NextTarget:		//次のターゲット
                    {
                        //ターゲットがいる場合は
                        if (_targetCharacters.Count > 0)
                        {
                            targetCharacter = _targetCharacters[0];
                            // Removing the entry just read keeps index 0 pointing at the next
                            // recipient.
                            _targetCharacters.Remove(targetCharacter);
                            _state = State.SkillPartsEffect;
                        }
                        //ターゲットがいない場合は
                        else
                        {
                            // Also reached directly when no recipients were found, in which case
                            // success is not changed.
                            _state = State.End;
                        }
                    }
                    break;
                case State.SkillPartsEffect:  //スキルパーツのエフェクト
                    {
                        // A recipient already at CharacterAttackMax ends the whole part with
                        // success false; later recipients are skipped, while earlier ones keep
                        // their bonus.
                        if (targetCharacter.GetCharacter().attack < Game.Defines.CharacterAttackMax)
                        {
                            // The effect plays at Vector3.zero, the same point for every
                            // recipient.
                            core.charaSkillEffectManager.Play(effectFileInfos[0], UnityEngine.Vector3.zero);
                            _effectWait = effectWait;
                            _state = State.SkillPartsEffectWait;
                        }
                        else
                        {
                            success = false;
                            _state = State.End;
                        }
                    }
                    break;
                case State.SkillPartsEffectWait:    //スキルパーツのエフェクト待ち
                    {
                        if (_effectWait <= 0) 
                        {
                            _state = State.AddAttack;
                        }
                        else
                        {
                            // The countdown uses frame time, so at 60 frames per second the 0.1
                            // seconds takes about six calls, plus one more call to see it at or
                            // below zero.
                            _effectWait -= UnityEngine.Time.deltaTime;
							// This is the only place Update returns false.
							return (false);
                        }
                    }
                    break;
                case State.AddAttack:       //攻撃力の上昇
                    {
                        // Every recipient gets the same addAttack value, computed once in
                        // CalcParameter.
                        targetCharacter.AddAttack(addAttack);

                        _state = State.Log;
                    }
                    break;
                case State.Log:             //ログ
                    {
                        PutSituationMessage(0);
                        // Going back to NextTarget gives one log message per recipient.
                        _state = State.NextTarget;
                    }
                    break;
            }

            return (true);
        }

        //終了確認
        public override bool IsEnd()
        {
            // True once a failure or an exhausted recipient list has set End.
            return (_state == State.End);
        }
    }
}
