/*
 * Steps a monster's pre-skill sequence through repeated Update calls: it may play the monster's
 * attack cut-in, then raises the MonsterNormalAction CastSkillBefore interrupt, and ends one call
 * later. The cut-in plays only when the saved flgMonsterAttackEffectFull setting is on and the
 * constructor asked for it. Unless flgMonsterAttackEffectAlwaysShow is set, it also plays only for
 * a monster ID not yet recorded in dungeonProcessInfo. While the cut-in runs, Update returns false
 * until the OnAttackEffect callback moves the state to Log.
 */
using Evlalin;
using Game;
using MinoType;
using PlayData;
using UnityEngine;

namespace DungeonPlayScene
{
    public class CommonMonsterSkillBefore : CommonActionBase
    {
        protected enum State
        {
            TargetSelect,
            SkillPlayEffect,
            SkillPlayEffectWait,
            Log,
            TimingPlaySkillBefore,
            InterruptWait,
            End
        }
        protected State _state;
        protected bool _playCutIn;

        public CommonMonsterSkillBefore(Monster owner, bool playCutIn) : base(owner)
        {
            _state = State.TargetSelect;
            _playCutIn = playCutIn;
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.TargetSelect:
                    // Both the full-effect setting and _playCutIn are needed to try the cut-in;
                    // otherwise it skips straight to Log.
                    if (Backup.BackupData.userInfo.flgMonsterAttackEffectFull && _playCutIn)
                        _state = State.SkillPlayEffect;
                    else
                        _state = State.Log;
                    break;
                case State.SkillPlayEffect:
                    if (Backup.BackupData.userInfo.flgMonsterAttackEffectFull)
                    {
                        // With the always-show flag off, a monster whose ID is already recorded
                        // falls through to Log with no cut-in.
                        if (Backup.BackupData.userInfo.flgMonsterAttackEffectAlwaysShow || !Backup.BackupData.dungeonProcessInfo.IsShownCutInMonsterID(ownerMonster.GetMonsterID()))
                        {
                            dungeonCore.monsterCutIn.PlayAttack(ownerMonster.GetBodyAtlas(), ownerMonster.GetBodySpriteName(), OnAttackEffect);
                            dungeonCore.monsterCutIn.startSpeed = 2.0f;
                            SoundManager.PlaySE("SE_DUNGEON_MONSTER_CHARIN");
                            // Recording the ID here is what makes any later cut-in for the same
                            // monster depend on the always-show flag.
                            Backup.BackupData.dungeonProcessInfo.AddShownCutInMonsterID(ownerMonster.GetMonsterID());
                            _state = State.SkillPlayEffectWait;
                            break;
                        }
                    }
                    _state = State.Log;
                    break;
                case State.SkillPlayEffectWait:
                    // Returns false without changing state; only OnAttackEffect, handed to
                    // PlayAttack, moves on.
                    return false;
                case State.Log:
                    _state = State.TimingPlaySkillBefore;
                    break;

                case State.TimingPlaySkillBefore:
                    InterruptManager.Interrupt(InterruptSource.MonsterNormalAction, InterruptTiming.CastSkillBefore, this);
                    // InterruptWait costs one more call after the interrupt before End.
                    _state = State.InterruptWait;
                    break;
                case State.InterruptWait:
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

        void OnAttackEffect()
        {
            _state = State.Log;
        }
    }
}
