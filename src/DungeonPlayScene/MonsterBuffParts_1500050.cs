/*
 * Picks a set of monsters and has the host monster of the owning buff attack each of them once, in
 * random order, with an optional cut-in before each attack. Update is a state machine that runs
 * one step per call. Target builds the selection once. Then NextTarget, CutIn, an optional
 * CutInWait and Attack repeat for every pick, and MonsterDieJudge with TimingMonsterAlive walk the
 * whole selection again before End. _targetMonsters keeps the full selection while _monsters is
 * used up as a work list, and the cut-in's callback OnAttackEffect is what moves CutInWait on to
 * Attack.
 */
using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500050 : BuffPartsBase
    {
        protected enum State
        {
            Target = 0,
            NextTarget,
            CutIn,
            CutInWait,
            Attack,
            MonsterDieJudge,
            TimingMonsterAlive,
            End
        }

        /// <summary>
        /// Current step of Update; it starts at Target, and IsEnd only checks it for End.
        /// </summary>
        protected State _state;

        /// <summary>
        /// Set once in the constructor from whether the host monster carries a debuff with ID
        /// 1400006; it decides which filter Target uses.
        /// </summary>
        protected bool _fevering;

        /// <summary>
        /// Work list copied from _targetMonsters; NextTarget draws from it, and it is refilled for
        /// the MonsterDieJudge walk.
        /// </summary>
        protected List<Monster> _monsters;
        /// <summary>
        /// Every monster chosen in Target; it is not changed afterwards, so both later passes can
        /// copy it.
        /// </summary>
        protected List<Monster> _targetMonsters = new List<Monster>();

        public MonsterBuffParts_1500050(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            this._state = State.Target;

            this._fevering = this.ownerMonsterBuff.hostMonster.debuffList.Find((BuffBase buff) => buff.buffID == 1400006) != null ? true : false;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

        private static readonly uint[] useBuffData = new uint[0];

        /// <summary>
        /// Returns the same shared empty array on each call, so this part declares no effect
        /// resources.
        /// </summary>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return MonsterBuffParts_1500050.effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return MonsterBuffParts_1500050.useBuffData;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (this._state)
            {
                case State.Target:
                    // When fevering, monsters without debuff 1400006 are preferred, and the looser
                    // CanTargetFever filter runs only if none pass, so the list is never filled
                    // from both.
                    if (this._fevering)
                    {
                        this._targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)this._parameters[0].value, CanTargetFeverNofever));
                        if (this._targetMonsters.Count <= 0)
                        {
                            this._targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)this._parameters[0].value, CanTargetFever));
                        }
                    }
                    else
                    {
                        this._targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)this._parameters[0].value, CanTargetTaming));
                    }

                    // An empty selection ends the part at once with success false, so the later
                    // states can count on at least one target.
                    if (this._targetMonsters.Count > 0)
                    {
                        this._monsters = new List<Monster>(this._targetMonsters);
                        this._state = State.NextTarget;
                    }
                    else
                    {
                        this.success = false;
                        this._state = State.End;
                    }
                    break;
                case State.NextTarget:
                    this.targetMonster = null;
                    if (this._monsters.Count <= 0)
                    {
                        this._monsters.RemoveAll((Monster monster) => !monster.IsAlive());
                    }
                    if (this._monsters.Count > 0)
                    {
                        // The int overload of Random.Range excludes its upper bound, so the index
                        // lies in 0..Count-1, and removing the pick means each monster is attacked
                        // once. With targets A and B this runs NextTarget, CutIn and Attack for
                        // one, the same for the other, then a NextTarget that finds nothing.
                        this.targetMonster = this._monsters[UnityEngine.Random.Range(0, this._monsters.Count)];
                        this._monsters.Remove(this.targetMonster);
                    }
                    if (this.targetMonster != null)
                    {
                        this._state = State.CutIn;
                    }
                    else
                    {
                        // Refill from the full selection for the MonsterDieJudge pass;
                        // _targetMonsters is non-empty here, so _monsters[0] below exists.
                        this._monsters = new List<Monster>(this._targetMonsters);
                        this._state = State.MonsterDieJudge;
                    }
                    break;
                case State.CutIn:
                    // The cut-in plays only when full attack effects are on and either always-show
                    // is set or this host's monster ID is not yet recorded. The ID is recorded
                    // just below, so later targets in the same run go straight to Attack unless
                    // always-show is set.
                    if (Backup.BackupData.userInfo.flgMonsterAttackEffectFull
                        && (Backup.BackupData.userInfo.flgMonsterAttackEffectAlwaysShow || !Backup.BackupData.dungeonProcessInfo.IsShownCutInMonsterID(this.ownerMonsterBuff.hostMonster.GetMonsterID())))
                    {
                        core.monsterCutIn.PlayAttack(this.ownerMonsterBuff.hostMonster.GetBodyAtlas(), this.ownerMonsterBuff.hostMonster.GetBodySpriteName(), OnAttackEffect);
                        core.monsterCutIn.startSpeed = 2f;
                        Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_CHARIN");
                        Backup.BackupData.dungeonProcessInfo.AddShownCutInMonsterID(this.ownerMonsterBuff.hostMonster.GetMonsterID());
                        this._state = State.CutInWait;
                    }
                    else
                    {
                        this._state = State.Attack;
                    }
                    break;
                case State.CutInWait:
                    // Returning false holds the part here on every update until the cut-in calls
                    // OnAttackEffect.
                    return false;
                case State.Attack:
                    // Queues the attack rather than running it here, passing the third parameter
                    // truncated to int, then goes back for the next pick.
                    ActionManager.Add(new MonsterToMonsterAttack(this.partsID, this.ownerMonsterBuff, this.targetMonster, (int)this._parameters[2].value));
                    this._state = State.NextTarget;
                    break;
                case State.MonsterDieJudge:
                    // Takes the first remaining monster, and the next state removes it, so one
                    // entry goes every two updates; two targets take four updates to reach End.
                    this.targetMonster = this._monsters[0];
                    this._state = State.TimingMonsterAlive;
                    break;
                case State.TimingMonsterAlive:
                    this._monsters.Remove(this.targetMonster);
                    if (this._monsters.Count > 0)
                    {
                        this._state = State.MonsterDieJudge;
                    }
                    else
                    {
                        this._state = State.End;
                    }
                    break;
            }
            return true;
        }

        public override bool IsEnd()
        {
            return this._state == State.End;
        }

        /// <summary>
        /// Callback given to PlayAttack; it leaves CutInWait by switching to Attack.
        /// </summary>
        private void OnAttackEffect()
        {
            this._state = State.Attack;
        }

        /// <summary>
        /// Accepts live monsters, and when the second parameter is 0 it also rejects those carrying
        /// debuff 1400004.
        /// </summary>
        private bool CanTargetTaming(Monster monster)
        {
            if (!monster.IsAlive())
            {
                return false;
            }

            if (this._parameters[1].value == 0)
            {
                if (monster.debuffList.Find((BuffBase buff) => buff.buffID == 1400004) != null)
                {//テイミング状態
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies exactly the same checks as CanTargetTaming.
        /// </summary>
        private bool CanTargetFever(Monster monster)
        {
            if (!CanTargetTaming(monster))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies CanTargetFever and also rejects monsters carrying debuff 1400006, the same ID
        /// the constructor checks on the host.
        /// </summary>
        private bool CanTargetFeverNofever(Monster monster)
        {
            if (!CanTargetFever(monster))
            {
                return false;
            }
            if (monster.debuffList.Find((BuffBase buff) => buff.buffID == 1400006) != null)
            {//フィーバー状態
                return false;
            }
            return true;
        }
    }
}
