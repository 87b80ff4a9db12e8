/*
 * Runs one monster's normal attack on the player as a per-frame state machine. An optional cut-in
 * plays first and blocks until its animation calls back; then damage is set from the monster's
 * attack against the player's defense, a hit and critical roll is made, and the attack and hit
 * effects are timed over a few frames. A hit goes through the damage interrupts and deals damage,
 * while a miss makes the player avoid and skips ahead to the closing states. Interrupts are raised
 * at each named timing with this action passed in.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// モンスターを攻撃.
    /// </summary>
    public class MonsterAttack : NormalActionBase
    {
        protected enum State
        {
            CutIn,
            CutInWait,
            TimingHitCheckBefore,           // HIT計算前割り込み
            HitCheck,                       // HIT計算
            TimingHitCheckAfter,            // HIT計算後割り込み
            AttackEffect,                   // 攻撃エフェクト再生
            HitEffect,                      // 着弾エフェクト再生
            DamageEffect,                   // ダメージエフェクト再生
            TimingDamageBefore,             // ダメージ前割り込み
            Damage,                         // ダメージ
            TimingDamageAfter,              // ダメージ後割り込み
            Log,                            // 文字送り
            PlayerDieJudge,                 // プレイヤーの死亡判定
            TimingPlayerAlive,              // プレイヤーが生き残った時の割り込み
            End,                            // 終了
        }

        /// <summary>
        /// Both are thresholds on one timer that starts at 0 in AttackEffect and is not reset
        /// between them, so the damage step begins about 0.04 s after the attack effect, not 0.06
        /// s.
        /// </summary>
        protected const float effectWaitHit = 0.02f;
        protected const float effectWaitDamage = 0.04f;
    
        protected State _state;

        /// <summary>
        /// Both start false and are set only in HitCheck, never both together, because a miss skips
        /// the critical roll.
        /// </summary>
        protected bool _miss;
        protected bool _criticalHit;

        /// <summary>
        /// Counts up in seconds, where GetFloorObject's wait counts down.
        /// </summary>
        protected float _effectWait;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="monster">モンスター.</param>
        public MonsterAttack(Monster monster) : base(monster)
        {
            _state = State.CutIn;
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        void Initialise()
        {
        }

        /// <summary>
        /// 途中経過処理.
        /// </summary>
        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
            case State.CutIn:
                // A cut-in needs the full attack-effect setting on, and then either the
                // always-show setting or a monster ID not yet recorded as shown; otherwise the hit
                // check begins on the next call.
                if (Backup.BackupData.userInfo.flgMonsterAttackEffectFull)
                {
                    if (Backup.BackupData.userInfo.flgMonsterAttackEffectAlwaysShow || !Backup.BackupData.dungeonProcessInfo.IsShownCutInMonsterID(ownerMonster.GetMonsterID()))
                    {
                        dungeonCore.monsterCutIn.PlayAttack(ownerMonster.GetBodyAtlas(), ownerMonster.GetBodySpriteName(), OnAttackEffect);
                        dungeonCore.monsterCutIn.startSpeed = 2.0f;
                        Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_CHARIN");
                        // Recording the ID means that, without always-show, each monster ID gets
                        // its cut-in only the first time it attacks while the saved dungeon
                        // progress holds that record.
                        Backup.BackupData.dungeonProcessInfo.AddShownCutInMonsterID(ownerMonster.GetMonsterID());
                        _state = State.CutInWait;
                        break;
                    }
                }
                _state = State.TimingHitCheckBefore;
                break;

            // If the callback never fires, the state never leaves CutInWait and IsEnd stays false.
            case State.CutInWait:
                // カットイン演出終了（アニメーションからコールバックOnAttackEffectが呼ばれるのを待つ.）
                return false;

            case State.TimingHitCheckBefore:
                // Damage is set before the interrupt, so the handler that receives this action
                // already finds it filled in.
                damage.SetDamage(ownerMonster.GetAttackDamage(dungeonCore.player.GetDefense()), MinoType.ElementType.None);
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckBefore, this);
                _state = State.HitCheck;
                break;

            case State.HitCheck:
                // In the tutorial both rolls are skipped and the attack always hits without a
                // critical. Otherwise avoidance is rolled first, only if the player can avoid,
                // against the parameter's avoidance rate; the critical roll uses the monster's
                // table rate and happens only when the attack was not avoided.
                bool tutorial = dungeonCore.IsTutorial();
                if (tutorial == false
                        && dungeonCore.player.CanAvoid()
                        && !damage.IsHit(100.0f, dungeonCore.parameter.avoidanceRate))
                {
                    _miss = true;
                }
                else if (tutorial == false
                         && damage.IsCritical(Table.MonsterTable.GetCritical(ownerMonster.GetMonsterID())))
                {
                    _criticalHit = true;
                }
                _state = State.TimingHitCheckAfter;
                break;

            case State.TimingHitCheckAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckAfter, this);
                _state = State.AttackEffect;
                break;

            // Both branches play the same effect at the player's HP position, converted from the
            // effect manager's local space into world space; only the sound differs. The timer is
            // zeroed here for the two waits that follow.
            case State.AttackEffect:
                if (_miss)
                {
                    dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterAttack, dungeonCore.effectManager.transform.TransformPoint(Defines.playerHPPosition));
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS");
                }
                else
                {
                    dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterAttack, dungeonCore.effectManager.transform.TransformPoint(Defines.playerHPPosition));
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_ATTACK_COMMON");
                }
                _effectWait = 0.0f;
                _state = State.HitEffect;
                return false;

            case State.HitEffect:
                // Trace with a steady deltaTime of 0.016: HitEffect sees 0 and 0.016 and waits,
                // then at 0.032 plays the hit effect; DamageEffect waits once at 0.032, reaching
                // 0.048, and moves on the next call.
                if (_effectWait >= effectWaitHit)
                {
                    if (_miss)
                    {
                    }
                    else
                    {
                        dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterHit, dungeonCore.effectManager.transform.TransformPoint(Defines.playerHPPosition));
                    }
                    _state = State.DamageEffect;
                }
                else
                {
                    _effectWait += Time.deltaTime;
                    return false;
                }
                break;

            case State.DamageEffect:
                if (_effectWait >= effectWaitDamage)
                {
                    // A miss skips the damage-before interrupt and goes straight to Damage, where
                    // it becomes an avoid.
                    if (_miss)
                    {
                        _state = State.Damage;
                    }
                    else
                    {
                        _state = State.TimingDamageBefore;
                    }
                }
                else
                {
                    _effectWait += Time.deltaTime;
                    return false;
                }
                break;

            case State.TimingDamageBefore:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageBefore, this);
                _state = State.Damage;
                break;

            case State.Damage:
                if (_miss)
                {// ミス→回避
                    dungeonCore.player.Avoid();
                }
                else
                {// ダメージ
                    // The amount dealt is read back from lastDamage, so GetDamage must run before
                    // player.Damage.
                    damage.GetDamage(_criticalHit, 9999);
                    dungeonCore.player.Damage(damage.lastDamage);
                }
                _state = State.Log;
                break;

            case State.Log:
                if (_miss)
                {
                    // A miss flagged hitRate0 writes no log line at all.
                    if (!damage.hitRate0)
                    {
                        PutSituationMessage(CommonProgramText.LogMessage.Txt90014);
                    }
                }
                else
                {
                    PutSituationMessage(CommonProgramText.LogMessage.Txt90013);
                }
                // 死亡判定へ.
                if (_miss)
                {// ミスの場合はダメージがないので、content文字数が0となり
                    // ダメージOnDamage中にFlashMessageWindowの挙動（contentPlayingOut＝trueが必ず入る、コントローラーへの
                    // コールバック）が動かないので、割り込みが発生せず。
                    // 回避とダメージを分離するので、Missの場合は死亡判定ステートまでスキップとする。
                    _state = State.PlayerDieJudge;
                }
                else
                {
                    _state = State.TimingDamageAfter;
                }
                break;

            case State.TimingDamageAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageAfter, this);
                _state = State.PlayerDieJudge;
                break;

            case State.PlayerDieJudge:
                // PlayerDieJudge and TimingPlayerAlive only pass the state on, one call each,
                // before End.
                _state = State.TimingPlayerAlive;
                break;

            case State.TimingPlayerAlive:
                _state = State.End;
                break;
            }
            
            return true;
        }

        /// <summary>
        /// 終了判定.
        /// </summary>
        public override bool IsEnd()
        {
            return (_state == State.End);
        }

        /// <summary>
        /// カットイン時アタックエフェクトハンドラ
        /// </summary>
        private void OnAttackEffect()
        {
            // Called by the cut-in animation; it only moves the state, so the hit check's damage
            // setup runs on the next Update after the callback.
            _state = State.TimingHitCheckBefore;
        }
    }
}
