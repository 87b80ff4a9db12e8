/*
 * Two actions carry out one monster hitting another as per-frame state machines: set damage
 * against the target, roll hit and critical using the target's avoidance, time the attack and hit
 * effects, then queue a DamageMonster action and write the log. MonsterToMonsterAttack uses the
 * owner's plain attack value and always raises interrupts as a monster normal action;
 * MonsterToMonsterDamage scales the attack by a percentage rate and takes its interrupt source
 * from GetInterruptSource. Each can be built from a Monster or from a MonsterBuffBase, whose
 * hostMonster then supplies the stats while the buff object itself goes to the base. On a miss
 * both skip the damage-before and damage-after interrupts.
 */
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// モンスターから他モンスターへの攻撃.
    /// </summary>
    public class MonsterToMonsterAttack : NormalActionBase
    {
        protected enum State
        {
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
            End,                            // 終了
        }

        /// <summary>
        /// One timer counted up from 0 in AttackEffect serves both waits, so the hit effect comes
        /// at 0.02 s and the damage step at 0.04 s in total.
        /// </summary>
        protected const float effectWaitHit = 0.02f;
        protected const float effectWaitDamage = 0.04f;

        protected State _state;
        protected Monster _ownerMonster; // 元が必ずモンスターなので、パーツかキャラかを調べることなくMonsterのメソッドが使えるように定義してしまう
        /// <summary>
        /// Stays 0 when the Monster constructor is used; Log writes the message at this index
        /// before the hit or miss line.
        /// </summary>
        protected int _messageIndex;
        protected bool _miss;
        protected bool _criticalHit;

        protected float _effectWait;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="owner">モンスター.</param>
        public MonsterToMonsterAttack(uint partsID, Monster owner, Monster targetMonster) : base(owner, partsID)
        {
            // Every constructor in both classes sets loopCount to 1.
            _state = State.TimingHitCheckBefore;
            _ownerMonster = owner;
            this.targetMonster = targetMonster;
            loopCount = 1;
        }

        // 命令元がモンスターパーツだった場合
        public MonsterToMonsterAttack(uint partsID, MonsterBuffBase owner, Monster targetMonster, int messageIndex = 0) : base(owner, partsID)
        {
            // The buff object goes to the base, but its hostMonster becomes _ownerMonster, so
            // attack, ID and critical rate come from the host.
            _state = State.TimingHitCheckBefore;
            _ownerMonster = owner.hostMonster;
            _messageIndex = messageIndex;
            this.targetMonster = targetMonster;
            loopCount = 1;
        }

        /// <summary>
        /// 途中経過処理.
        /// </summary>
        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
            case State.TimingHitCheckBefore:
                // Unlike the player attack, the target monster is passed with the damage; it is
                // set before the interrupt so the handler receiving this action finds it filled
                // in.
                damage.SetDamage(_ownerMonster.GetAttack(), MinoType.ElementType.None, targetMonster);
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckBefore, this);
                _state = State.HitCheck;
                break;

            case State.HitCheck:
                bool tutorial = dungeonCore.IsTutorial();
                // Outside the tutorial the target may dodge by its own avoidance value, and only a
                // hit gets the critical roll from the owner's table rate; in the tutorial the
                // attack always lands without a critical.
                if (tutorial == false
                        && targetMonster.CanAvoid()
                        && !damage.IsHit(100.0f, targetMonster.GetAvoidance()))
                {
                    _miss = true;
                }
                else if (tutorial == false
                         && damage.IsCritical(Table.MonsterTable.GetCritical(_ownerMonster.GetMonsterID())))
                {
                    _criticalHit = true;
                }
                _state = State.TimingHitCheckAfter;
                break;

            case State.TimingHitCheckAfter:
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.HitCheckAfter, this);
                _state = State.AttackEffect;
                break;

            case State.AttackEffect:
                if (_miss)
                {
                    // Both branches play the same effect at the target monster's position; only
                    // the sound tells a hit from a miss.
                    dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterAttack, targetMonster.transform.position);
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS");
                }
                else
                {
                    dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterAttack, targetMonster.transform.position);
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_ATTACK_COMMON");
                }
               
                _effectWait = 0.0f;
                _state = State.HitEffect;
                return false;

            case State.HitEffect:
                if (_effectWait >= effectWaitHit)
                {
                    if (_miss)
                    {
                        // The avoid reaction fires as soon as the hit delay ends, earlier than in
                        // the player attack, where Avoid waits for the Damage state.
                        targetMonster.Avoid();
                    }
                    else
                    {
                        dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterHit, targetMonster.transform.position);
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
                // A DamageMonster action is queued on a miss too, with false as its hit flag; no
                // damage is applied in this class itself, it is left to the queued action.
                ActionManager.Add(new DamageMonster(this, !_miss, _criticalHit, Defines.DamageType.NormalAttack));
                _state = State.Log;
                break;

            case State.Log:
                // The extra message goes out first for both outcomes; then a miss ends here
                // without the damage-after interrupt.
                PutSituationMessage(_messageIndex);
                if (_miss)
                {
                    PutSituationMessage(CommonProgramText.LogMessage.Txt90005);
                    _state = State.End;
                }
                else
                {
                    PutSituationMessage(CommonProgramText.LogMessage.Txt90004);
                    _state = State.TimingDamageAfter;
                }
                break;

            case State.TimingDamageAfter:
                // Reached only on a hit, after the damage action was queued and the log written;
                // End is reached on this same call.
                InterruptManager.Interrupt(MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.DamageAfter, this);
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
    }
    /// <summary>
    /// Same flow as MonsterToMonsterAttack, differing only in scaling the attack by _damageRate and
    /// in taking the interrupt source from GetInterruptSource for all four interrupts.
    /// </summary>
    public class MonsterToMonsterDamage : NormalActionBase
    {
        protected enum State
        {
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
            End,                            // 終了
        }

        protected const float effectWaitHit = 0.02f;
        protected const float effectWaitDamage = 0.04f;

        protected State _state;
        protected Monster _ownerMonster;
        protected int _messageIndex;
        protected bool _miss;
        protected bool _criticalHit;

        protected float _effectWait;
        /// <summary>
        /// Both constructors overwrite this default with the caller's rate.
        /// </summary>
        protected int _damageRate = 100;    // ダメージレート（パーセンテージ）

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public MonsterToMonsterDamage(uint partsID, Monster owner, Monster targetMonster, int damageRate) : base(owner, partsID)
        {
            _state = State.TimingHitCheckBefore;
            _ownerMonster = owner;
            _damageRate = damageRate;
            this.targetMonster = targetMonster;
            loopCount = 1;
        }
        /// <summary>
        /// The buff constructor alone accepts a message index; the Monster constructor leaves
        /// _messageIndex at 0.
        /// </summary>
        public MonsterToMonsterDamage(uint partsID, MonsterBuffBase owner, Monster targetMonster, int damageRate, int messageIndex = 0) : base(owner, partsID)
        {
            _state = State.TimingHitCheckBefore;
            _ownerMonster = owner.hostMonster;
            _damageRate = damageRate;
            _messageIndex = messageIndex;
            this.targetMonster = targetMonster;
            loopCount = 1;
        }

        /// <summary>
        /// 途中経過処理.
        /// </summary>
        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
            case State.TimingHitCheckBefore:
                // Multiplied before dividing: an attack of 40 at rate 150 gives 6000 / 100 = 60,
                // and at rate 50 gives 20.
                damage.SetDamage(_ownerMonster.GetAttack() * _damageRate / 100, MinoType.ElementType.None, targetMonster); // ダメージレートに応じてダメージを補正
                InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.HitCheckBefore, this);
                _state = State.HitCheck;
                break;

            case State.HitCheck:
                // HIT計算の結果はIsHit()を呼んだオブジェクトのダメージに影響されるので、端折らないこと.
                bool tutorial = dungeonCore.IsTutorial();
                // As in the attack class, the tutorial means a sure hit with no critical, and a
                // dodge rules out the critical roll.
                if (tutorial == false
                        && targetMonster.CanAvoid()
                        && !damage.IsHit(100.0f, targetMonster.GetAvoidance()))
                {
                    _miss = true;
                }
                else if (tutorial == false
                         && damage.IsCritical(Table.MonsterTable.GetCritical(_ownerMonster.GetMonsterID())))
                {
                    _criticalHit = true;
                }
                _state = State.TimingHitCheckAfter;
                break;

            case State.TimingHitCheckAfter:
                InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.HitCheckAfter, this);
                _state = State.AttackEffect;
                break;

            case State.AttackEffect:
                if (_miss)
                {
                    // Both branches play the same effect at the target's position; only the sound
                    // differs, and the timer restarts at 0 for the two waits.
                    dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterAttack, targetMonster.transform.position);
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS");
                }
                else
                {
                    dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterAttack, targetMonster.transform.position);
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_MONSTER_ATTACK_COMMON");
                }

                _effectWait = 0.0f;
                _state = State.HitEffect;
                return false;

            case State.HitEffect:
                if (_effectWait >= effectWaitHit)
                {
                    if (_miss)
                    {
                        targetMonster.Avoid(); // 回避発動
                    }
                    else
                    {
                        dungeonCore.effectManager.Play(EffectManager.EffectType.MonsterHit, targetMonster.transform.position);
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
                // A miss skips the damage-before interrupt and goes straight to queuing the damage
                // action.
                if (_effectWait >= effectWaitDamage)
                {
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
                InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this);
                _state = State.Damage;
                break;

            case State.Damage:
                // Queued on a miss as well, with false as the hit flag; the damage itself is left
                // to the queued action.
                ActionManager.Add(new DamageMonster(this, !_miss, _criticalHit, Defines.DamageType.NormalAttack));
                _state = State.Log;
                break;

            case State.Log:
                // The message at _messageIndex goes out first; then a miss writes its line and
                // ends without the damage-after interrupt, while a hit writes its line and
                // continues.
                PutSituationMessage(_messageIndex);
                if (_miss)
                {
                    PutSituationMessage(CommonProgramText.LogMessage.Txt90005);
                    _state = State.End;
                }
                else
                {
                    PutSituationMessage(CommonProgramText.LogMessage.Txt90004);
                    _state = State.TimingDamageAfter;
                }
                break;

            case State.TimingDamageAfter:
                // Reached only on a hit; the state reaches End on this same call.
                InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this);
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
    }
}
