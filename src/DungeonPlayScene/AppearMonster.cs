/*
 * Makes a monster appear, or reveals one that is mimicking, as a per-frame state machine that
 * moves one state forward per Update and returns false while it waits on an animation or timer. A
 * normal monster gets "before" and "after" interrupts, a log line, an autosave reservation and a
 * reset of the continued-tactical flag. The first appearance of a boss takes a longer staged path:
 * the BGM fades out, the monster's appearing animation finishes, the boss effect plays with its
 * sound, a short delay passes, and then the BGM restarts. A mimicking monster is only made visible
 * and marked as appeared.
 */
using Evlalin;
using UnityEngine;

namespace DungeonPlayScene
{
    public class AppearMonster : UtilityActionBase
    {
        protected enum State
        {
            TimingAppearMonsterBefore,
            AppearMonster,
            AppearMonsterWait,
            AppearBossEffect,
            AppearBossEffectWait,
            BGMPlay,
            TimingAppearMonsterAfter,
            End
        }

        /// <summary>
        /// Delay in seconds between the end of the boss effect and the BGM restarting.
        /// </summary>
        protected const float effectWait = 0.4f;

        protected State _state;
        protected Panel _targetPanel;
        protected bool _summon;
        /// <summary>
        /// Countdown for that delay. It is loaded from effectWait when the boss effect ends and is
        /// reduced by the frame time in BGMPlay.
        /// </summary>
        protected float _effectWait;

        public AppearMonster(Action action, Monster monster, bool summon = false) :
            base(action)
        {
            _state = State.TimingAppearMonsterBefore;
            _summon = summon;
            targetMonster = monster;
        }

        private void Initialise()
        {

        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;

            switch (_state)
            {
                case State.TimingAppearMonsterBefore:
                    // A null monster ends the action at once, with no interrupts or messages.
                    if (targetMonster != null)
                    {
                        // Mimicking monsters skip the interrupts both here and in
                        // TimingAppearMonsterAfter.
                        if (targetMonster.IsMimicking() == false)
                        {
                            InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.AppearMonsterBefore, this);
                        }
                        _state = State.AppearMonster;
                    }
                    else
                    {
                        _state = State.End;
                    }
                    break;
                case State.AppearMonster:
                    // A monster that has already appeared makes no Appear or Summon call, but the
                    // "after" state still runs.
                    if (targetMonster != null && !targetMonster.IsAppeared())
                    {
                        // Revealing a mimic only sets its visibility and appeared flags and skips
                        // every message, autosave and boss staging step.
                        if (targetMonster.IsMimicking())
                        {
                            targetMonster.SetVisible(true);
                            targetMonster.SetAppeared(true);
                            _state = State.TimingAppearMonsterAfter;
                        }
                        else
                        {
                            // The flag is read before Appear or Summon runs, so any change those
                            // calls make to it does not affect the boss-staging decision below.
                            bool _isBossAppeared = targetMonster.IsBossAppeared();
                            if (_summon)
                            {
                                targetMonster.Summon();
                            }
                            else
                            {
                                targetMonster.Appear();
                            }

                            core.SetContinuedTactical(false);
                            core.ReserveAutoSave();

                            // Only a boss whose flag was still false takes the staged path. Repeat
                            // appearances get the ordinary message.
                            if (targetMonster.IsBoss() && _isBossAppeared == false)
                            {
                                core.BGMStop(Evlalin.FadeController.GetDefaultFadeTime());
                                PutSituationMessage(CommonProgramText.LogMessage.Txt90022);

                                _state = State.AppearMonsterWait;
                            }
                            else
                            {
                                PutSituationMessage(CommonProgramText.LogMessage.Txt90003);
                                _state = State.TimingAppearMonsterAfter;
                            }
                        }
                    }
                    else
                    {
                        _state = State.TimingAppearMonsterAfter;
                    }
                    break;
                case State.AppearMonsterWait:
                    // Returning false while the monster is still appearing keeps this state for
                    // the next frame.
                    if (!targetMonster.IsAppearing())
                    {
                        _state = State.AppearBossEffect;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case State.AppearBossEffect:
                    core.effectAppearBoss.Play(targetMonster.GetBodyAtlas(), targetMonster.GetBodySpriteName());

                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_BOSS_STAGING");

                    _state = State.AppearBossEffectWait;
                    break;
                case State.AppearBossEffectWait:
                    if (!core.effectAppearBoss.IsPlaying())
                    {
                        _effectWait = effectWait;
                        _state = State.BGMPlay;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case State.BGMPlay:
                    // Example: at about 60 frames per second, deltaTime is near 0.0167, so the 0.4
                    // s countdown goes below zero after roughly 25 frames.
                    _effectWait -= Time.deltaTime;
                    if (_effectWait < 0.0f)
                    {
                        core.BGMPlay();

                        _state = State.TimingAppearMonsterAfter;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case State.TimingAppearMonsterAfter:
                    // targetMonster cannot be null here, because the null case jumps straight to
                    // End from the first state.
                    if (targetMonster.IsMimicking() == false)
                    {
                        InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.AppearMonsterAfter, this);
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
