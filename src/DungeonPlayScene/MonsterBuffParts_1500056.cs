/*
 * Chooses monsters and has the host monster of the owning buff deal damage to each of them once,
 * in random order, with an optional cut-in before each hit. Update is a state machine run one step
 * per call. Target selects once, then NextTarget, CutIn, an optional CutInWait and Attack repeat
 * for every pick. MonsterDieJudge with TimingMonsterAlive then step through the whole selection
 * again before End. _targetMonsters holds the selection and _monsters is the list being used up,
 * while OnAttackEffect, given to the cut-in as its callback, releases CutInWait.
 */
using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500056 : BuffPartsBase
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

        protected State _state;
    
        protected List<Monster> _monsters;
        protected List<Monster> _targetMonsters = new List<Monster>();

        public MonsterBuffParts_1500056(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) : base(partsID, parameters, interruptedAction, owner)
        {
            this._state = State.Target;
        }

        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[0];

        private static readonly uint[] useBuffData = new uint[0];

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return MonsterBuffParts_1500056.effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return MonsterBuffParts_1500056.useBuffData;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (this._state)
            {
                case State.Target:
                    // The first parameter, cast to MonsterTarget, chooses which monsters are
                    // considered. With the second parameter at 0, monsters carrying debuff 1400004
                    // are left out; any other value accepts every live monster.
                    if (this._parameters[1].value == 0)
                    {
                        this._targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)this._parameters[0].value, delegate(Monster monster) {
                            return monster.IsAlive() && monster.debuffList.Find((BuffBase buff) => buff.buffID == 1400004) == null;
                                }));
                    }
                    else
                    {
                        this._targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)this._parameters[0].value, delegate(Monster monster) { 
                                return monster.IsAlive(); 
                            }));
                    }

                    // No candidates ends the part with success false, which guarantees a non-empty
                    // list for the later passes.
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
                        // Random.Range with int bounds excludes its upper bound, so any index from
                        // 0 to Count-1 can be drawn, and removing the pick stops a monster being
                        // hit twice. Three targets give three rounds of NextTarget, CutIn and
                        // Attack before a NextTarget finds nothing.
                        this.targetMonster = this._monsters[UnityEngine.Random.Range(0, this._monsters.Count)];
                        this._monsters.Remove(this.targetMonster);
                    }
                    if (this.targetMonster != null)
                    {
                        this._state = State.CutIn;
                    }
                    else
                    {
                        // Restart from the full selection for the MonsterDieJudge walk, which
                        // needs _monsters[0] to exist.
                        this._monsters = new List<Monster>(this._targetMonsters);
                        this._state = State.MonsterDieJudge;
                    }
                    break;
                case State.CutIn:
                    // Plays only with full attack effects on, and then only if always-show is set
                    // or the host's monster ID is not yet recorded. The ID is recorded right
                    // after, so later picks in the same run normally go straight to Attack.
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
                    // Returning false keeps the part here until OnAttackEffect runs.
                    return false;
                case State.Attack:
                    // Queues a MonsterToMonsterDamage action with the third and fourth parameters
                    // truncated to int, then returns to NextTarget for the next pick.
                    ActionManager.Add(new MonsterToMonsterDamage(this.partsID, this.ownerMonsterBuff, this.targetMonster, (int)this._parameters[2].value, (int)this._parameters[3].value));
                    this._state = State.NextTarget;
                    break;
                case State.MonsterDieJudge:
                    // Removes one entry every two updates, so two targets need four updates to
                    // reach End.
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
        /// Completion callback handed to PlayAttack.
        /// </summary>
        private void OnAttackEffect()
        {
            this._state = State.Attack;
        }
    }
}
