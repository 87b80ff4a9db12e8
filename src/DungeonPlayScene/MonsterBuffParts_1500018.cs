/*
 * Runs a monster's ordinary attack on the player as a state machine that moves at most one step
 * per Update call. It may play a cut-in and wait for its callback. It then sets the damage, rolls
 * for a miss and a critical, and plays timed attack and hit effects. It applies damage unless the
 * attack missed, and writes a log line. At four timings it passes itself to
 * InterruptManager.Interrupt so other handlers can act, and it finishes when IsEnd sees the End
 * state.
 */
using UnityEngine;
using System;
using Evlalin;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    ///     通常攻撃
    /// </summary>
    public class MonsterBuffParts_1500018 : BuffPartsBase
    {
        /// <summary>
        /// Steps run in declared order. CutIn may skip CutInWait, and only OnAttackEffect moves the
        /// state out of CutInWait.
        /// </summary>
        protected enum State
        {
            CutIn = 0,
            CutInWait,
            TimingHitCheckBefore,
            HitCheck,
            TimingHitCheckAfter,
            AttackEffect,
            HitEffect,
            DamageEffect,
            TimingDamageBefore,
            Damage,
            TimingDamageAfter,
            Log,
            PlayerDieJudge,
            TimingPlayerAlive,
            End,
        }

        protected State _state;

        /// <summary>
        /// Both waits use one counter that starts at the attack effect. The hit plays at 0.02 s and
        /// the damage steps begin at 0.04 s, about 0.02 s after the hit.
        /// </summary>
        protected const float effectWaitHit = 0.02f;
        protected const float effectWaitDamage = 0.04f;

        static readonly Action.EffectResourceData[] effectFileInfos = {
        };

        static readonly uint[] useBuffData = {
        };

        /// <summary>
        /// These are set at most once and never cleared. The else-if keeps them from both being
        /// true.
        /// </summary>
        protected bool _miss;
        protected bool _criticalHit;

        protected float _effectWait;

        public MonsterBuffParts_1500018(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.CutIn;
        }

        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }

        public static uint[] GetUseBuffData()
        {
            return useBuffData;
        }

        // トランザクション型関数の性質上、無名数値を使わない
        public override bool Update()
        {
            DungeonCore Core = DungeonCore.Instance;

            switch (_state) {
            case State.CutIn:
            {
                //カットイン演出を行うかどうかを確認し切り替える
                if (Backup.BackupData.userInfo.flgMonsterAttackEffectFull) {
                    // The cut-in needs full attack effects, plus either always-show or a monster
                    // ID not yet recorded. Recording the ID makes later attacks by this monster
                    // skip the cut-in unless always-show is set.
                    if (Backup.BackupData.userInfo.flgMonsterAttackEffectAlwaysShow || !Backup.BackupData.dungeonProcessInfo.IsShownCutInMonsterID(ownerMonsterBuff.hostMonster.GetMonsterID())) {
                        Core.monsterCutIn.PlayAttack(ownerMonsterBuff.hostMonster.GetBodyAtlas(), ownerMonsterBuff.hostMonster.GetBodySpriteName(), OnAttackEffect);
                        Core.monsterCutIn.startSpeed = 2f;
                        Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_CHARIN");

                        Backup.BackupData.dungeonProcessInfo.AddShownCutInMonsterID(ownerMonsterBuff.hostMonster.GetMonsterID());

                        // This break skips the assignment below, which would otherwise bypass the
                        // cut-in wait.
                        _state = State.CutInWait;
                        break;
                    }
                }
                _state = State.TimingHitCheckBefore;
            }
                break;
            case State.CutInWait:
            {
                // Returns false on every call until OnAttackEffect changes the state.
                return false;
            }
            case State.TimingHitCheckBefore:
                //通常攻撃
                damage.SetDamage(ownerMonsterBuff.hostMonster.GetAttackDamage(Core.player.GetDefense()));
                // The damage is set before this interrupt, so handlers at HitCheckBefore see it.
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckBefore, this);
                _state = State.HitCheck;
                break;
            case State.HitCheck:
                // In the tutorial neither roll is made, so the attack always hits and never crits.
                // Otherwise a miss needs the player able to avoid and IsHit to fail. The critical
                // roll uses the monster's MonsterTable value and happens only when there was no
                // miss.
                bool isTutorial = Core.IsTutorial(); // チュートリアル中か
                //ヒット
                if (!isTutorial && Core.player.CanAvoid() && !damage.IsHit(100, Core.parameter.avoidanceRate, 50)) {
                    _miss = true;
                }
                //クリティカル
                else if (!isTutorial && damage.IsCritical(Table.MonsterTable.GetCritical(ownerMonsterBuff.hostMonster.GetMonsterID()))) {
                    _criticalHit = true;
                }
                _state = State.TimingHitCheckAfter;
                break;
            case State.TimingHitCheckAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckAfter, this);
                _state = State.AttackEffect;
                break;
            case State.AttackEffect:
                //エフェクト表示　攻撃エフェクト
                if (_miss) {
                    // Both branches play the same effect; only the sound differs.
                    Core.effectManager.Play(EffectManager.EffectType.MonsterAttack, Core.effectManager.transform.TransformPoint(Defines.playerHPPosition));
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS");
                } else {
                    Core.effectManager.Play(EffectManager.EffectType.MonsterAttack, Core.effectManager.transform.TransformPoint(Defines.playerHPPosition));
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_ATTACK_COMMON");
                }
                // Resets the counter shared by both waits.
                _effectWait = 0f;
                _state = State.HitEffect;
                return false;
            case State.HitEffect:
                //エフェクト表示　着弾エフェクト
                if (_effectWait >= effectWaitHit) {
                    if (_miss) {
                        //外したエフェクト
                    } else {
                        Core.effectManager.Play(EffectManager.EffectType.MonsterHit, Core.effectManager.transform.TransformPoint(Defines.playerHPPosition));
                    }
                    _state = State.DamageEffect;
                } else {
                    // At 60 fps (deltaTime about 0.0167) the counter goes 0, 0.0167, 0.0333, so
                    // the hit plays on the third call. DamageEffect then adds once more, to about
                    // 0.05, and passes on the next call.
                    _effectWait += UnityEngine.Time.deltaTime;
                    return false;
                }
                break;
            case State.DamageEffect:
                //ダメージ エフェクト
                if (_effectWait >= effectWaitDamage) {
                    _state = State.TimingDamageBefore;
                } else {
                    _effectWait += UnityEngine.Time.deltaTime;
                    return false;
                }
                break;
            case State.TimingDamageBefore:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageBefore, this);
                _state = State.Damage;
                break;
            case State.Damage:
                //ダメージ
                if (_miss) {
                    //ダメージなし
                } else {
                    // GetDamage takes the critical flag and 9999 and fills lastDamage, which the
                    // player takes. On a miss neither call runs.
                    damage.GetDamage(_criticalHit, 9999);
                    Core.player.Damage(damage.lastDamage);
                }
                _state = State.TimingDamageAfter;
                break;
            case State.TimingDamageAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageAfter, this);
                _state = State.Log;
                break;
            case State.Log:
                //表示 ログ
                if (_miss) {
                    // A miss logs Txt90014 unless hitRate0 is set, in which case it logs nothing.
                    // A hit always logs Txt90013.
                    if(!damage.hitRate0)
                        PutSituationMessage(CommonProgramText.LogMessage.Txt90014);
                } else {
                    PutSituationMessage(CommonProgramText.LogMessage.Txt90013);
                }
                _state = State.PlayerDieJudge;
                break;
            // PlayerDieJudge and TimingPlayerAlive only advance the state, one Update each.
            case State.PlayerDieJudge:
                _state = State.TimingPlayerAlive;
                break;
            case State.TimingPlayerAlive:
                _state = State.End;
                break;
            case State.End:
            default:
                break;
            }

            return true;
        }

        public override bool IsEnd()
        {
            return _state == State.End;
        }

        /// <summary>
        /// Cut-in callback that releases CutInWait.
        /// </summary>
        private void OnAttackEffect()
        {
            _state = State.TimingHitCheckBefore;
        }
    }
}
