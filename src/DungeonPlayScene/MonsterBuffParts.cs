/*
 * Defines monster buff parts. Each part is a small state machine built from a parts ID, a
 * parameter list, the action it interrupted and the owning MonsterBuffBase, and it is advanced by
 * repeated Update calls until IsEnd. Each part keeps static tables of effect resources and buff
 * IDs, which callers can fetch ahead of time through GetEffectResourceData and GetUseBuffData.
 * Depending on the part, it changes the interrupted action's damage figures directly, queues a
 * follow-up AddMonsterDebuff, AddMonsterBuff or AddPartyDebuff through ActionManager, or cancels
 * sibling actions on a random roll. Parts that find the target at its limit clear success and end
 * at once.
 */
using System;
using UnityEngine;
using Game;
using MinoType;
using PlayData;
using Evlalin;

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500001 : BuffPartsBase
    {
        protected enum State
        {
            SkillPartsEffect,
            SkillPartsEffectWait,
            Log,

            End
        }
        protected State _state;

        public MonsterBuffParts_1500001(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.SkillPartsEffect;
            // The target is the host monster of the owning MonsterBuffBase.
            targetMonster = owner.hostMonster;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Returns the static array itself, so every caller shares one instance; for this part
            // it is empty.
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.SkillPartsEffect:
                    // Lowers the interrupted action's hit rate by the product of the first two
                    // parameters; for example, values 10 and 2 subtract 20. At least two
                    // parameters are required.
                    _interruptedAction.damage.hitRate -= _parameters[0].value * _parameters[1].value;

                    // The next two states do no work, so the part reaches End on its third Update
                    // call.
                    _state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    _state = State.Log;
                    break;
                case State.Log:
                    _state = State.End;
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

    public class MonsterBuffParts_1500002 : BuffPartsBase
    {
        /// <summary>
        /// Seconds the part waits after starting the guard effect before it logs.
        /// </summary>
        protected const float effectWait = 0.2f;

        protected enum State
        {
            SkillPartsEffect,
            SkillPartsEffectWait,
            Log,

            End
        }
        protected State _state;
        protected EffectBase _skillEffect;
        protected float _effectWait;

        public MonsterBuffParts_1500002(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.SkillPartsEffect;
            targetMonster = owner.hostMonster;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
			// SEエフェクト
			new Action.EffectResourceData("SkillGuard", 1),		//ガード軽減
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.SkillPartsEffect:
                    // Lowers the interrupted action's total damage multiplier by the first
                    // parameter read as a percentage. For example, 30 subtracts 0.3, so a
                    // multiplier of 1.0 would become 0.7.
                    _interruptedAction.damage.damageTotalMulti -= _parameters[0].value/100f;
                    // Plays entry 0 of effectFileInfos through the floor skill effect manager at
                    // the target monster's position, and keeps the returned effect in
                    // _skillEffect.
                    _skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
                    _effectWait = effectWait;
                    _state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    // Counts the 0.2-second wait down by frame time, returning false until it runs
                    // out.
                    if (_effectWait <= 0.0f)
                        _state = State.Log;
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
                    break;
                case State.Log:
                    {
                        // The message index depends on the overall interrupting source: 0 for
                        // either normal action, 1 for a character skill, and 2 for anything else.
                        InterruptSource interruptSource = ownerMonsterBuff.GetTotalInterruptingSource();
                        switch (interruptSource)
                        {
                            // 攻撃
                            case InterruptSource.PlayerNormalAction:
                            case InterruptSource.MonsterNormalAction:
                                PutSituationMessage(0);
                                break;
                            // スキル
                            case InterruptSource.CharaSkill:
                                PutSituationMessage(1);
                                break;
                            // その他
                            default:
                                PutSituationMessage(2);
                                break;
                        }
                    }
                    _state = State.End;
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
    public class MonsterBuffParts_1500004 : BuffPartsBase
    {
        protected enum State
        {
            AddBuff,
            AddBuffWait,

            End
        }
        protected State _state;

        public MonsterBuffParts_1500004(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddBuff;
            targetMonster = owner.hostMonster;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
			// SEエフェクト
			new Action.EffectResourceData("SkillTakingSleep", 5),		//睡眠付与
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
            1400000
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.AddBuff:
                    // Only a living target below its debuff limit gets the debuff; otherwise
                    // success is cleared and the part ends on this call without queuing anything.
                    if (targetMonster.IsAlive() && !targetMonster.IsDebuffMax())
                    {
                        // Queues a separate AddMonsterDebuff with this part as its first argument,
                        // the first parameter as the value and the owner buff's interrupt source.
                        // The ID literal must match useBuffData for GetUseBuffData to cover it.
                        ActionManager.Add(new AddMonsterDebuff(this, 1400000, _parameters[0].value,effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
                        _state = State.AddBuffWait;
                    }
                    else
                    {
                        success = false;
                        _state = State.End;
                    }
                    break;
                // Ends on the next call; nothing here waits on or checks the queued action.
                case State.AddBuffWait:
                    _state = State.End;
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
    public class MonsterBuffParts_1500005 : BuffPartsBase
    {
        protected enum State
        {
            AddBuff,
            AddBuffWait,

            End
        }
        protected State _state;

        public MonsterBuffParts_1500005(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddBuff;
            targetMonster = owner.hostMonster;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
			// SEエフェクト
			new Action.EffectResourceData("SkillTakingShield", 1),	//シールド付与
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
            1300000
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.AddBuff:
                    // Only the buff limit is checked, not whether the target is alive. At the
                    // limit, success is cleared and nothing is queued.
                    if (!targetMonster.IsBuffMax())
                    {
                        // Queues AddMonsterBuff the same way part 1500004 queues its debuff; the
                        // ID literal and useBuffData must stay in agreement.
                        ActionManager.Add(new AddMonsterBuff(this, 1300000, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
                        _state = State.AddBuffWait;
                    }
                    else
                    {
                        success = false;
                        _state = State.End;
                    }
                    break;
                case State.AddBuffWait:
                    _state = State.End;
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
    public class MonsterBuffParts_1500006 : BuffPartsBase
    {
        protected enum State
        {
            Trying,

            End
        }
        protected State _state;

        /// <summary>
        /// Unlike the other parts that set a target, this one leaves targetMonster unset.
        /// </summary>
        public MonsterBuffParts_1500006(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.Trying;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.Trying:
                {
                    // Random.Range with int bounds returns 0 to 9999, and the roll is compared
                    // with the first parameter times 100. For example, 30 gives 3000, so 7000
                    // rolls in 10000 reach it and the cancel runs. A parameter of 100 or more
                    // never cancels; 0 or less always does.
                    if (UnityEngine.Random.Range(0, 10000) >= (int)(_parameters[0].value * 100))
                    {
                        // Asks every other action in actionSet with the same actionType as this
                        // part to cancel, skipping this part itself.
                        foreach (Action otherAction in actionSet._actionList)
                        {
                            if (otherAction.actionType == actionType && otherAction != this)
                                otherAction.RequestCancel();
                        }
                    }
                    // Ends on the same call whether or not the roll cancelled anything.
                    _state = State.End;
                    break;
                }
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
    public class MonsterBuffParts_1500007 : BuffPartsBase
    {
        protected enum State
        {
            AddBuff,
            AddBuffWait,

            End
        }
        protected State _state;

        public MonsterBuffParts_1500007(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            // No target is set here, and Update makes no alive or limit check; it always queues
            // the party debuff.
            _state = State.AddBuff;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
			// SEエフェクト
			new Action.EffectResourceData("SkillTakePoison", 1),	//毒付与
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
            700000
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.AddBuff:
                    // Queues AddPartyDebuff with the first parameter as the value and the owner
                    // buff's interrupt source; the ID literal must match useBuffData.
                    ActionManager.Add(new AddPartyDebuff(this, 700000, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
                    _state = State.AddBuffWait;
                    break;
                case State.AddBuffWait:
                    _state = State.End;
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
    public class MonsterBuffParts_1500008 : BuffPartsBase
    {
        protected enum State
        {
            AddBuff,
            AddBuffWait,

            End
        }
        protected State _state;

        public MonsterBuffParts_1500008(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddBuff;
        }

        // 使用するエフェクト情報
        static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        {
			// SEエフェクト
			new Action.EffectResourceData("SkillTakeFrostbite", 1),		//凍傷付与
        };
        // 使用するバフ情報
        static readonly uint[] useBuffData = new uint[]
        {
            700002
        };
        // エフェクトだけ先行取得したい場合にこの関数を呼ぶ
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        // バフだけ先行取得したい場合にこの関数を呼ぶ
        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        public override bool Update()
        {
            switch (_state)
            {
                case State.AddBuff:
                    // Works like part 1500007 but with a different debuff ID, which also has to
                    // agree with useBuffData.
                    ActionManager.Add(new AddPartyDebuff(this, 700002, _parameters[0].value, effectFileInfos[0], false, ownerMonsterBuff.GetInterruptSource()));
                    _state = State.AddBuffWait;
                    break;
                case State.AddBuffWait:
                    _state = State.End;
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
