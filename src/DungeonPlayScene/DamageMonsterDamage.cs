/*
 * Runs a skill or item damage effect as a state machine in which each Update call advances one
 * state; the caller keeps calling until IsEnd reports End. It gathers the living targets once,
 * then repeatedly draws a random target without replacement. For each target it plays the
 * element's effect, waits briefly, sets the damage (capped, and nonlethal when asked), fires the
 * before-damage interrupt, queues a DamageMonster action, logs a message by element resistance and
 * fires the after-damage interrupt. When no target is left, it walks the original target list in a
 * final pass and then ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
    /// <summary>
    /// ターゲットの特定、ダメージ、エフェクト等をまとめたダメージを与えるアクションクラス
    /// </summary>
    public class DamageMonsterDamage : UtilityActionBase
    {
        /// <summary>
        /// Actionの動作定義
        /// </summary>
        protected enum State
        {
            Target = 0,                 // ターゲットモンスターの取得
            NextTarget,                 // 次のターゲットの取得
            SkillPartsEffect,           // スキル効果のエフェクト
            SkillPartsEffectWait,       // スキル効果のエフェクトの終了待ち
            TimingDamageBefore,         // ダメージ計算前のタイミング
            Damage,                     // ダメージ量の決定
            Log,                        // スキル効果の相性ログ
            TimingDamageAfter,          // スキル効果後のタイミング
            MonsterDieJudge,            // 倒したモンスターの判定
            TimingMonsterAlive,         // 生存モンスターのタイミング
            End,                        // 終了
        }

        /// <summary>
        /// This is the current step. It starts at Target, cycles from NextTarget through
        /// TimingDamageAfter once per hit, then runs the final pass to End.
        /// </summary>
        protected State _state;

        // ターゲットの保持
        protected MinoType.MonsterTarget        _monsterTargetID;
        // ダメージ
        protected int                           _damage;
        // 攻撃の属性
        protected MinoType.ElementType          _elementType;
        // モンスター最高ダメージ
        protected int                           _damageMax;
        // モンスター死亡抑止
        protected bool                          _noDeath;
        // ダメージ前メッセージ
        protected int                           _beforeMessageIndex;
        // 通常ダメージメッセージ
        protected int                           _defaultDamageMessageIndex;
        // 有効ダメージメッセージ
        protected int                           _weekDamageMessageIndex;
        // 半減ダメージメッセージ
        protected int                           _resistDamageMessageIndex;
        // エフェクトリソース
        protected Action.EffectResourceData[]   _effectFileInfos;
        // キャラエフェクト
        protected bool                          _charaEffect;

        /// <summary>
        /// Holds every living target found at the start. It is the source for refilling the hit
        /// pool and for the final pass.
        /// </summary>
        protected List<Monster> _targetMonsters = new List<Monster>();
        protected List<Monster> _monsters;
        /// <summary>
        /// Holds the seconds left before damage is computed, counted down in SkillPartsEffectWait.
        /// </summary>
        protected float             _effectWait;

        protected const float effectWait = 0.1f;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DamageMonsterDamage( Action action, MinoType.MonsterTarget monsterTargetID, int damage, MinoType.ElementType elementType, int loopCount, int damageMax, bool noDeath,
            int beforeMessageIndex,
            int defaultDamageMessageIndex, int weekDamageMessageIndex, int resistDamageMessageIndex,
            Action.EffectResourceData[] effectFileInfos, bool charaEffect
             ) : base(action)
        {
            this._state = State.Target;
            this._monsterTargetID = monsterTargetID;
            this._damage = damage;
            this._elementType = elementType;
            this._damageMax = damageMax;
            this._noDeath = noDeath;
            this._beforeMessageIndex = beforeMessageIndex;
            this._defaultDamageMessageIndex = defaultDamageMessageIndex;
            this._weekDamageMessageIndex = weekDamageMessageIndex;
            this._resistDamageMessageIndex = resistDamageMessageIndex;
            this._effectFileInfos = effectFileInfos;
            this._charaEffect = charaEffect;
            // loopCount is the base-class count of remaining hits, and NextTarget picks a target
            // only while it is above zero. For example, with a looping target kind, two targets
            // and loopCount 3, both targets are hit in random order, the pool is refilled with the
            // living ones, and one more hit brings the count to 0.
            this.loopCount = loopCount;
        }

        public override bool Update()
        {
            DungeonCore core = DungeonCore.Instance;
            switch (this._state)
            {

                case State.Target:
                    // Only monsters alive at this moment are collected, and this list is filled
                    // once per action.
                    this._targetMonsters.AddRange(this.GetMonsterTargets(this._monsterTargetID, (Monster monster) => { return monster.IsAlive(); }));

                    if (this._targetMonsters.Count > 0)
                    {
                        // _monsters is the working pool of targets not yet hit in this round. It
                        // is a copy, so removing picks leaves _targetMonsters whole.
                        this._monsters = new List<Monster>(this._targetMonsters);

                        // A value of -1 means no message for this slot. The three result messages
                        // below follow the same convention.
                        if (this._beforeMessageIndex != -1)
                            this.PutSituationMessage(this._beforeMessageIndex);

                        this._state = State.NextTarget;
                    }
                    else
                    {
                        // With no living target the action fails and goes straight to End, with no
                        // effect, damage or interrupt.
                        this.success = false;
                        this._state = State.End;
                    }
                    break;

                case State.NextTarget:

                    // The target is cleared first, so a null target after this block means the
                    // hits are over.
                    this.targetMonster = null;
                    if (base.loopCount > 0)
                    {
                        // 候補がなくなっていれば
                        if (this._monsters.Count <= 0 && CanLoop())
                        {
                            // また候補を作る
                            this._monsters = new List<Monster>(this._targetMonsters);
                            // The refilled pool drops monsters that died during earlier hits, so a
                            // new round does not pick them.
                            this._monsters.RemoveAll(IsDead);
                        }
                        // 候補があれば取り出す
                        if (this._monsters.Count > 0)
                        {
                            // Range with int arguments excludes the upper bound, so index is
                            // always a valid position. Removing the pick means each pool member is
                            // hit at most once per round.
                            var index = UnityEngine.Random.Range(0, this._monsters.Count);
                            this.targetMonster = this._monsters[index];
                            this._monsters.Remove(this.targetMonster);
                        }
                    }

                    // ターゲットが決まれば
                    if (this.targetMonster != null)
                    {
                        // ループカウント減らす
                        if (CanLoop())
                            --base.loopCount;

                        this._state = State.SkillPartsEffect;
                    }
                    else
                    {
                        // The pool is restored to every original target, alive or dead, for the
                        // MonsterDieJudge pass. It cannot be empty because Target only moved on
                        // when it found at least one target.
                        this._monsters = new List<Monster>(this._targetMonsters); // 元の候補を再構築
                        this._state = State.MonsterDieJudge;
                    }
                    break;

                case State.SkillPartsEffect:
                {
                    // Maps the element value to an effect slot. Values 0 to 3 use slots 0 to 3,
                    // and values 4, 5 and 6 all use slot 4; for example, element 6 plays
                    // _effectFileInfos[4]. The array therefore needs at least five entries.
                    int[] index = {
                        (int)( 0 ),
                        (int)( 1 ),
                        (int)( 2 ),
                        (int)( 3 ),
                        (int)( 4 ), (int)( 4 ), (int)( 4 )
                        };
                    core.charaSkillEffectManager.Play(this._effectFileInfos[index[(int)(this._elementType)]], this.targetMonster.transform.position);
        
                    // Starts the 0.1 second delay between the effect starting and the damage being
                    // computed.
                    this._effectWait = effectWait;
                    this._state = State.SkillPartsEffectWait;
                }
                break;

                case State.SkillPartsEffectWait:
                    // The timer is only checked against zero after decrements on later calls. At
                    // 60 frames per second, the wait ends after about six or seven Update calls.
                    if( this._effectWait <= 0.0f )
                        this._state = State.TimingDamageBefore;
                    else
                    {
                        this._effectWait -= UnityEngine.Time.deltaTime;
                        // This is the only place Update returns false, and it happens only while
                        // the effect wait runs.
                        return false;
                    }
                    break;

                case State.TimingDamageBefore:
                    // ダメージ計算を行う
                    {
                        // With noDeath, the damage cap is the current HP minus 1, so a hit leaves
                        // 1 HP at least. With damageMax 500 and HP 120, the cap is 119.
                        if( this._noDeath )
                            this.damage.SetDamage( this._damage, this._elementType, this.targetMonster, Math.Min( this.targetMonster.GetHP( ) - 1, this._damageMax ) );
                        else
                            this.damage.SetDamage( this._damage, this._elementType, this.targetMonster, this._damageMax );
                    }
                    // スキル攻撃演出前タイミング
                    InterruptManager.Interrupt(this.GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this);
                    // Interrupt handlers receive this action after its damage has been set and
                    // before the DamageMonster action is queued.
                    this._state = State.Damage;
                    break;

                case State.Damage:
                    {
                        // When a character owns the action the hit is queued as skill damage; with
                        // no owner, the same hit is queued as item damage.
                        if( this.ownerCharacter != null )
                            ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Skill ) );
                        else
                            ActionManager.Add( new DamageMonster( this, true, false, Defines.DamageType.Item ) );
                    }
                    this._state = State.Log;
                    break;

                case State.Log:
                    {
                        // An elementResist above 1 picks the weak message, below 1 the resist
                        // message, and exactly 1 the default message. For example, 1.5 logs the
                        // weak message and 0.5 logs the resist message.
                        if (damage.elementResist > 1)
                        {
                            if (this._weekDamageMessageIndex != -1)
                                this.PutSituationMessage(this._weekDamageMessageIndex);
                        }
                        else if (damage.elementResist < 1)
                        {
                            if (this._resistDamageMessageIndex != -1)
                                this.PutSituationMessage(this._resistDamageMessageIndex);
                        }
                        else
                        {
                            if (this._defaultDamageMessageIndex != -1)
                                this.PutSituationMessage(this._defaultDamageMessageIndex);
                        }
                    }
                    this._state = State.TimingDamageAfter;
                    break;

                case State.TimingDamageAfter:
                    // スキル攻撃演出後タイミング
                    InterruptManager.Interrupt(this.GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this);
                    // Returns to NextTarget, so each hit repeats the effect, damage, log and
                    // interrupt sequence for the next target.
                    this._state = State.NextTarget;
                    break;

                case State.MonsterDieJudge:
                    // _monsters has at least one entry here. NextTarget rebuilt it from the
                    // non-empty target list, and TimingMonsterAlive only returns here while
                    // entries remain.
                    this.targetMonster = this._monsters[0];
                    this._state = State.TimingMonsterAlive;
                    break;

                case State.TimingMonsterAlive:
                    // このモンスターを候補から外す
                    this._monsters.Remove(this.targetMonster);
                    // Each visit removes one monster, so the final pass takes two Update calls per
                    // original target; three targets take six calls before End.
                    if (this._monsters.Count > 0)
                        this._state = State.MonsterDieJudge;
                    else
                        this._state = State.End;
                    break;

            default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// アクションの終了判定
        /// </summary>
        /// <returns>アクション終了フラグ</returns>
        public override bool IsEnd()
        {
            // End is reached only after the final pass, or directly from Target when no living
            // monster was found.
            return this._state == State.End;
        }

        /// <summary>
        /// モンスターが死亡しているかを判定するデリゲート
        /// </summary>
        /// <param name="monster"></param>
        /// <returns></returns>
        private static bool IsDead(Monster monster)
        {
            // This is the predicate for RemoveAll when the hit pool is refilled.
            return !monster.IsAlive();
        }

        /// <summary>
        /// 連続攻撃ができるかを判定する
        /// </summary>
        /// <returns></returns>
        private bool CanLoop()
        {
            // Only the four target kinds listed allow the pool to refill and loopCount to drop.
            // For any other kind each target is hit at most once, because the count never falls
            // and the pool only shrinks.
            switch (this._monsterTargetID)
            {
                case MinoType.MonsterTarget.RandomVisibleOne:
                case MinoType.MonsterTarget.SkillPlayer:
                    {
                        // 当スキル効果が発動した対象
                        return true;
                    }
                case MinoType.MonsterTarget.TimingTarget:
                    {
                        // タイミングにより特定された対象
                        return true;
                    }
                case MinoType.MonsterTarget.RandomExceptPlayerOne:
                    {
                        // 当スキル効果が発動した対象を除く、他の一体をランダムに選択
                        return true;
                    }
            }
            // Any target kind not listed above falls through to false.
            return false;
        }
    }
}
