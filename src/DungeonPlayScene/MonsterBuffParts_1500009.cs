/*
 * Gives the host monster a chance to dodge the player's attack. A percent roll either ends the
 * part at once, or cancels the interrupted action, plays a player-attack effect with a miss sound
 * and hands control to that effect's animation events. The constructor reads the player's buff
 * list only once, so the effect variant is fixed when the part is built. Update advances _state
 * one step per call. OnDamagePlayerAttack is the only shown way out of AttackEffect; after it a
 * DamageMonster action is queued, then the situation message is posted, then IsEnd reports true.
 */
using System;
using Defines = Game.Defines;

namespace DungeonPlayScene {
 
    //----------------------------------------------------------------------
    // parameter specifications
    // 0 -> avoid rate (percent)
    //----------------------------------------------------------------------
    public class MonsterBuffParts_1500009 : BuffPartsBase, PlayerAttackAnimationEvent.IAnimationEventListener {

        //===============================================
        // protected labels
        //===============================================
        protected enum State {
            Avoid,
            AttackEffect,
            Damage,
            Log,
            End,
        };

        //===============================================
        // protected variables
        //===============================================
           protected State _state;
        /// <summary>
        /// Set on the first AttackEffect update; once it is non-null, later updates in that state
        /// do not play the effect or the sound again.
        /// </summary>
        protected EffectBase  _attackEffect;
        protected bool        _dragonization;
        protected bool        _nightmare;

        //===============================================
        // public methods
        //===============================================
        public MonsterBuffParts_1500009(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
            : base(partsID, parameters, interruptedAction, owner) {
            DungeonCore instance = DungeonCore.Instance;
            _state = State.Avoid;
            // True when the player holds buff 600014 at construction; it is checked before
            // _nightmare, so it wins when both are held.
            _dragonization = instance.player.buffList.Find(buff => buff.buffID == 600014) != null;
            _nightmare     = instance.player.buffList.Find(buff => buff.buffID == 600017) != null;
            targetMonster  = owner.hostMonster;
        }

        //===============================================
        // getter/setter methods
        //===============================================
        private static readonly Action.EffectResourceData[] effectFileInfos = {
        };
        private static readonly uint[] useBuffData = {
        };

        //--------------------------------------
        // retrieve data
        public static Action.EffectResourceData[] GetEffectResourceData() { return effectFileInfos; }
        public static uint[] GetUseBuffData() { return useBuffData; }

        //===============================================
        // public methods
        //===============================================
        public override bool Update() {
            DungeonCore instance = DungeonCore.Instance;
            switch (_state) {
            case State.Avoid : // try to avoid
                // UnityEngine.Random.Range with int bounds returns 0 to 99. A parameter of 30
                // passes on rolls 0 to 29, which is 30 chances in 100; 0 never passes and 100 or
                // more always passes.
                if (UnityEngine.Random.Range(0, 100) < _parameters[0].value) {
                    _interruptedAction.RequestCancel();
                    _state = State.AttackEffect;
                } else {
                    _state = State.End;
                }
                break;
            case State.AttackEffect : // player's attack is missed.
                // Returning false below keeps the part in this state across updates, so this guard
                // stops the effect from being spawned on every call.
                if (_attackEffect == null) {
                    if (_dragonization) {
                        _attackEffect = instance.effectManager.Play(EffectManager.EffectType.PlayerAttackDragon, targetMonster.transform.position);
                    } else if (_nightmare) {
                        _attackEffect = instance.effectManager.Play(EffectManager.EffectType.PlayerAttackNightmare, targetMonster.transform.position);
                    } else {
                        _attackEffect = instance.effectManager.Play(EffectManager.EffectType.PlayerAttack, targetMonster.transform.position);
                    }
                    Evlalin.SoundManager.PlaySE("SE_DUNGEON_PLAYER_ATTACK_MISS", 0.0f, -1);

                    // Registering this part as listener is what lets OnDamagePlayerAttack later
                    // move _state out of AttackEffect.
                    var target = _attackEffect.GetComponentInChildren<PlayerAttackAnimationEvent>();
                    if (target != null) {
                        target.SetEventListener(this);
                    }
                }
                // wait for the animation events to move the state on
                return false;
            case State.Damage : // exterminate
                // Damage is not applied here; a DamageMonster action is queued with this part as
                // its first argument and a fixed value of 9999.
                ActionManager.Add(new DamageMonster(this, false, false, Defines.DamageType.NormalAttack, 9999));
                _state = State.Log;
                break;
            case State.Log : // log is placed after damage action
                PutSituationMessage();
                _state = State.End;
                break;
            }
            return true;
        }

        public override bool IsEnd() {
            return _state == State.End;
        }

        /// <summary>
        /// Animation-event callback: calls Avoid on the host monster and leaves _state unchanged.
        /// </summary>
        public void OnHitPlayerAttack() {
            targetMonster.Avoid();
        }

        /// <summary>
        /// Animation-event callback that releases the AttackEffect wait; the next Update queues the
        /// damage.
        /// </summary>
        public void OnDamagePlayerAttack() {
            _state = State.Damage;
        }
     }
}
