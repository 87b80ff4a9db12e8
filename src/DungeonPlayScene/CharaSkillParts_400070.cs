/*
 * Adds souls to the soul gauge in an amount that scales with how many monster squares are found,
 * advancing one state per Update call. GetParameters builds a ten-slot float array from table
 * values, level and soul boost, and Update reads _parameters slots 0 to 2 as souls per square,
 * square filter flag and square cap. Once the amount is computed and the gauge is found below its
 * ceiling, an effect plays and a short timed wait runs. GetSoulBefore and GetSoulAfter interrupts
 * then fire around AddSoul, each in its own call, and a log message ends the run. A zero amount or
 * a full gauge ends it early with success false.
 */
namespace DungeonPlayScene
{
    public class CharaSkillParts_400070 : CharaSkillParts
    {
        /// <summary>
        /// Seconds counted down after the effect starts, before the interrupts and the soul gain
        /// run.
        /// </summary>
        protected const float effectWait = 0.1f;
        protected enum State
        {
            CalcParameter,      //パラメータ計算
            SkillPartsEffect,   //スキルパーツのエフェクト
            SkillPartsEffectWait,//スキルパーツのエフェクト待ち
            TimingGetSoulBefore,                        //ソウル獲得開始時
            GetSoul,            //ソウルの獲得
            TimingGetSoulAfter,                         //ソウル獲得終了時
            Log,                //ログ
            End,                //終了
        }

        //パラメータ
        protected State _state;                         //ステート

        //作業用
        protected float _effectWait;													//エフェクトが表示きるまでの間の待ち時間

        //コンストラクタ
        public CharaSkillParts_400070(uint partsID, float[] parameters, Character owner)
         : base(partsID, parameters, owner, null)
        {
            Initialize();
        }

        public CharaSkillParts_400070(uint partsID, float[] parameters, uint owner)
            : base(partsID, parameters, owner, null)
        {
            Initialize();
        }

        //エフェクトデータ
        static readonly Action.EffectResourceData[] effectFileInfos
        = new Action.EffectResourceData[]{
            new Action.EffectResourceData("SkillAddSoul", 1),
        };

        //必要となるエフェクトデータを返す
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Entry 0 is the effect played once in SkillPartsEffect.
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
            // Only slots 0 to 2 are computed; the other seven stay 0 and only pass through the
            // clamp.
            float[] param = new float[10];

            // With initial 2, levelMax 6, level 4 and maxLevel 5, the result is 4 * 3 / 4 + 2 = 5;
            // with 10 boosts the next line gives 5.5, floored to 5.
            float addSoul = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
            addSoul = addSoul * (1 + 0.02f * soulBoostNum);
            addSoul = UnityEngine.Mathf.Floor(addSoul);
            param[0] = addSoul;

            // Slot 1 here is the square filter flag, taken from _initial only, while slot 2 is the
            // level-scaled square cap.
            float isSpaceCharacterNum = parametersInfo[1]._initial.value;
            isSpaceCharacterNum = UnityEngine.Mathf.Floor(isSpaceCharacterNum);
            param[1] = isSpaceCharacterNum;

            float characterNum = (parametersInfo[2]._levelMax.value - parametersInfo[2]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[2]._initial.value;
            characterNum = characterNum * (1 + 0.02f * soulBoostNum);
            characterNum = UnityEngine.Mathf.Floor(characterNum);
            param[2] = characterNum;

            // Each slot is clamped between 0 and its own _boostMax, so parametersInfo needs at
            // least ten entries.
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
        }

        //更新
        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            // One state runs per call; End has no case and stays unchanged.
            switch (_state)
            {
                case State.CalcParameter:		//パラメータ計算
                    {
                        Action.FloorPosition[] squares = null;
                        //空白指定でない場合は
                        if (_parameters[1].value != 0)
                        {
                            // A nonzero slot 1 applies no filter, so every monster square is
                            // counted.
                            squares = GetSquareTargets(MinoType.SquareTarget.Monster, null);
                        }
                        //空白指定の場合は
                        else
                        {
                            squares = GetSquareTargets(MinoType.SquareTarget.Monster
                                , delegate (Action.FloorPosition square)
                                {
                                    // With slot 1 at zero, only monster squares with no panel in
                                    // panelManager are counted.
                                    return ((core.panelManager[square.col, square.row] == null) ? true : false);
                                });
                        }
                        //ソウル獲得量の計算
                        gotSoulNum = (int)(System.Math.Min(squares.Length, _parameters[2].value) * _parameters[0].value);
                        //ソウルを獲得しない場合はスキル失敗
                        if (gotSoulNum == 0)
                        {
                            // gotSoulNum is Min(square count, slot 2) times slot 0, truncated to
                            // int: 2 squares with a cap of 3 and 4 souls each give 8. No squares,
                            // or a product below 1, gives 0 and fails here.
                            success = false;
                            _state = State.End;
                        }
                        //獲得する場合は
                        else
                        {
                            _state = State.SkillPartsEffect;
                        }
                    }
                    break;
                case State.SkillPartsEffect:  //スキルパーツのエフェクト
                    {
                        // Only the current soul is compared with KeepSoulMax; the full gotSoulNum
                        // is then passed to AddSoul without being reduced here.
                        if (core.soulGauge.GetSoul() < Game.Defines.KeepSoulMax)
                        {

                            // The effect appears at a fixed local point on the effect manager's
                            // transform, converted to world space by TransformPoint.
                            core.charaSkillEffectManager.Play(effectFileInfos[0], core.charaSkillEffectManager.transform.TransformPoint(new UnityEngine.Vector3(-145, 566)));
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
                            _state = State.TimingGetSoulBefore;
                        }
                        else
                        {
                            // At 60 frames per second, the 0.1 seconds takes about six calls, plus
                            // one more call to see it at or below zero.
                            _effectWait -= UnityEngine.Time.deltaTime;
							// This is the only place Update returns false.
							return (false);
                        }
                    }
                    break;
                case State.TimingGetSoulBefore:       //獲得開始時
                    {
                        // Fires in its own call before the gain, passing this part together with
                        // its interrupt source.
                        InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.GetSoulBefore, this);
                        _state = State.GetSoul;
                    }
                    break;
                case State.GetSoul:       //ソウルの獲得
                    {
                        // Adds the amount fixed in CalcParameter.
                        core.soulGauge.AddSoul(gotSoulNum);
                        _state = State.TimingGetSoulAfter;
                    }
                    break;
                case State.TimingGetSoulAfter:       //獲得終了時
                    {
                        // Fires in a separate call after AddSoul has run.
                        InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.GetSoulAfter, this);
                        _state = State.Log;
                    }
                    break;
                case State.Log:             //ログ
                    {
                        PutSituationMessage(0);
                        // There is a single gain per run, so the log leads straight to End.
                        _state = State.End;
                    }
                    break;
            }

            return (true);
        }

        //終了確認
        public override bool IsEnd()
        {
            // True after the log step or either failure has set End.
            return (_state == State.End);
        }
    }
}
