/*
 * Raises the defense of party members by an amount that scales with how many monster squares are
 * found, advancing one state per Update call. GetParameters builds a ten-slot float array from
 * table values, level and soul boost. Update reads _parameters slots 0 to 3 as defense per square,
 * party target, square filter flag and square cap. CalcParameter computes the bonus once and
 * Target collects the recipients. Each recipient then passes through an effect, a short timed
 * wait, the defense add and a log message in turn, and the part stops early with success false
 * when the bonus is zero or a recipient already holds the defense ceiling.
 */
namespace DungeonPlayScene
{
    public class CharaSkillParts_400069 : CharaSkillParts
    {
        /// <summary>
        /// Seconds counted down per recipient after its effect starts and before its defense is
        /// raised.
        /// </summary>
        protected const float effectWait = 0.1f;
        protected enum State
        {
            CalcParameter,      //パラメータ計算
            Target,             //ターゲット確認
            NextTarget,         //次のターゲット
            SkillPartsEffect,   //スキルパーツのエフェクト
            SkillPartsEffectWait,//スキルパーツのエフェクト待ち
            AddDefense,         //防御力の加算
            Log,                //ログ
            End,                //終了
        }

        //パラメータ
        protected State _state;                         //ステート
        /// <summary>
        /// Taken from parameter slot 1 in Initialize; Action.GetPartyTargetCharacters uses it to
        /// pick the recipients.
        /// </summary>
        protected MinoType.PartyTarget _partyTarget;    //加算する対象

        //作業用
        protected float _effectWait;													//エフェクトが表示きるまでの間の待ち時間
        /// <summary>
        /// Filled in a single step by the Target state and emptied from the front by NextTarget; an
        /// empty list sends the part to End.
        /// </summary>
        protected System.Collections.Generic.List<Character> _targetCharacters = new System.Collections.Generic.List<Character>();//効果を受けるキャラクター
        protected System.Collections.Generic.List<EffectBase> _effectList = new System.Collections.Generic.List<EffectBase>();     //使用したエフェクトのリスト

        //コンストラクタ
        public CharaSkillParts_400069(uint partsID, float[] parameters, Character owner)
         : base(partsID, parameters, owner, null)
        {
            Initialize();
            // The uint overload does not preset targetCharacter; in both overloads NextTarget
            // assigns it per recipient.
            targetCharacter = owner;
        }

        public CharaSkillParts_400069(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner, null)
        {
            Initialize();
        }

        //エフェクトデータ
        static readonly Action.EffectResourceData[] effectFileInfos
        = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillAddDefense", 1),
        };

        //必要となるエフェクトデータを返す
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Entry 0 is the effect that SkillPartsEffect plays for each recipient.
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
            // Only slots 0 to 3 get computed values; the remaining six stay 0 and only pass
            // through the clamp.
            float[] param = new float[10];

            // Level scaling runs from _initial at level 1 to _levelMax at maxLevel: initial 5,
            // levelMax 15, level 3 and maxLevel 6 give 10 * 2 / 5 + 5 = 9, and maxLevel 1 still
            // divides by 1.
            float addDefense = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            // The soul boost multiplies by 1.02 per boost, so 9 with 10 boosts becomes 10.8,
            // floored to 10 on the next line.
            addDefense = addDefense * (1 + 0.02f * soulBoostNum);
            addDefense = UnityEngine.Mathf.Floor(addDefense);
            param[0] = addDefense;

            // The party target and the filter flag come straight from _initial, with no level or
            // boost scaling.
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

            // Each slot is bounded by 0 and its own _boostMax, so parametersInfo must have ten or
            // more entries.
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

            // The cast to PartyTarget truncates the float in slot 1.
            _partyTarget = (MinoType.PartyTarget)_parameters[1].value;
        }

        //更新
        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            // One state runs per call and chooses the next; an End state matches no case and stays
            // put.
            switch (_state)
            {
                case State.CalcParameter:		//パラメータ計算
                    {
                        Action.FloorPosition[] squares = null;
                        //空白指定でない場合は
                        if (_parameters[2].value != 0)
                        {
                            // When slot 2 is nonzero, no filter is passed and all monster squares
                            // count.
                            squares = GetSquareTargets(MinoType.SquareTarget.Monster, null);
                        }
                        //空白指定の場合は
                        else
                        {
                            squares = GetSquareTargets(MinoType.SquareTarget.Monster
                                , delegate (Action.FloorPosition square)
                                {
                                    // When slot 2 is zero, a monster square counts only if
                                    // panelManager holds no panel there.
                                    return ((core.panelManager[square.col, square.row] == null) ? true : false);
                                });
                        }
                        //防御力の計算
                        addDefense = (int)(System.Math.Min(squares.Length, _parameters[3].value) * _parameters[0].value);
                        //追加する防御力が0の場合はスキル失敗
                        if (addDefense == 0)
                        {
                            // addDefense is Min(square count, slot 3) times slot 0, truncated to
                            // int: 4 squares, a cap of 2 and 15 per square give 30, while zero
                            // squares or a product under 1 ends the part here without touching
                            // anyone.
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
                        // Recipients are looked up only once, then processed one at a time through
                        // NextTarget.
                        _state = State.NextTarget;
                    }
                    break;
                case State.NextTarget:		//次のターゲット
                    {
                        //ターゲットがいる場合は
                        if (_targetCharacters.Count > 0)
                        {
                            targetCharacter = _targetCharacters[0];
                            // Dropping the entry just taken moves the next recipient to index 0.
                            _targetCharacters.Remove(targetCharacter);
                            _state = State.SkillPartsEffect;
                        }
                        //ターゲットがいない場合は
                        else
                        {
                            // Reached at once when no recipients exist, and success is left as it
                            // was.
                            _state = State.End;
                        }
                    }
                    break;
                case State.SkillPartsEffect:  //スキルパーツのエフェクト
                    {
                        // One recipient at CharacterDefenseMax stops the whole part with success
                        // false; the remaining recipients are skipped, and those already handled
                        // keep their bonus.
                        if (targetCharacter.GetCharacter().defence < Game.Defines.CharacterDefenseMax)
                        {
                            // Every recipient's effect is played at Vector3.zero.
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
                            _state = State.AddDefense;
                        }
                        else
                        {
                            // Time is subtracted per frame, so 0.1 seconds at 60 frames per second
                            // needs about six calls before a further call sees it at or below
                            // zero.
                            _effectWait -= UnityEngine.Time.deltaTime;
							// Update returns false only while this countdown is running.
							return (false);
                        }
                    }
                    break;
                case State.AddDefense:       //防御力の上昇
                    {
                        // The same addDefense value from CalcParameter goes to each recipient.
                        targetCharacter.AddDefense(addDefense);

                        _state = State.Log;
                    }
                    break;
                case State.Log:             //ログ
                    {
                        PutSituationMessage(0);
                        // Looping back here produces one log message per recipient.
                        _state = State.NextTarget;
                    }
                    break;
            }

            return (true);
        }

        //終了確認
        public override bool IsEnd()
        {
            // Becomes true after any failure path or after the recipient list runs out.
            return (_state == State.End);
        }
    }
}
