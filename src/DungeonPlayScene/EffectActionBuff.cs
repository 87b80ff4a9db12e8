/*
 * Plays visual effects at a BuffIcon's position as step-by-step actions. Each Update returns false
 * while a timer runs and true after a state change. BuffIconEffect plays one skill effect through
 * either the character or the floor skill effect manager, chosen by charaEffect, then waits a
 * duration given by the caller. BuffInEffect and DebuffInEffect differ only in the EffectManager
 * type they play first. Each plays that effect, waits at least 0.15 seconds, then plays the given
 * skill effect on the chosen manager and calls the icon's In. It then waits a further 0.01 seconds
 * before ending.
 */
using System;
using UnityEngine;
using Evlalin;
using Game;
using MinoType;

namespace DungeonPlayScene
{
    public class BuffIconEffect : EffectActionBase
    {
        protected enum State
        {
            SkillPartsEffect, 
            SkillPartsEffectWait, 

            End 
        }
        protected State _state;
        protected BuffIcon _buffIcon;
        protected Action.EffectResourceData _effectFileInfo;
        protected float _effectWaitMax;
        protected bool _charaEffect;
        protected float _effectWait;

        /// <summary>
        /// effectWait is kept as the full duration; the running timer is only loaded once the
        /// effect has played.
        /// </summary>
        public BuffIconEffect(BuffIcon buffIcon, Action.EffectResourceData effectFileInfo, float effectWait, bool charaEffect)
        {
            _state = State.SkillPartsEffect;

            _buffIcon = buffIcon;
            _effectFileInfo = effectFileInfo;
            _effectWaitMax = effectWait;

            _charaEffect = charaEffect;
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.SkillPartsEffect:
                    // With a null icon nothing is played, and the action ends without waiting.
                    if (_buffIcon != null)
                    {
                        // charaEffect picks the character skill effect manager; otherwise the
                        // floor one is used, both at the icon's position.
                        if (_charaEffect)
                            dungeonCore.charaSkillEffectManager.Play(_effectFileInfo, _buffIcon.transform.position);
                        else
                            dungeonCore.floorSkillEffectManager.Play(_effectFileInfo, _buffIcon.transform.position);

                        _effectWait = _effectWaitMax;
                        _state = State.SkillPartsEffectWait;
                    }
                    else
                        _state = State.End;
                    break;
                case State.SkillPartsEffectWait:
                    // Counts down by frame time and returns false while time remains. For example,
                    // a 0.3 wait with steady 0.1-second frames gives about three false returns
                    // before the call that ends it. A wait of zero or less ends on the first call
                    // here.
                    if (_effectWait <= 0.0f)
                        _state = State.End;
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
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

    public class BuffInEffect : EffectActionBase
    {
        /// <summary>
        /// effectWaitTake is the delay counted up after the BuffIn effect; effectWait is the
        /// countdown after the icon's In call.
        /// </summary>
        protected const float effectWaitTake = 0.15f;
        protected const float effectWait = 0.01f;

        protected enum State
        {
            EffectStart, 
            EffectWait,
            SkillPartsEffect, 
            SkillPartsEffectWait, 

            End 
        }
        protected State _state;
        protected BuffIcon _targetBuffIcon;
        protected Action.EffectResourceData _effectResourceData;
        protected bool _charaEffect;
        protected float _effectWait;

        public BuffInEffect(BuffIcon buffIcon, Action.EffectResourceData effectResourceData, bool charaEffect)
        {
            _state = State.EffectStart;
            _targetBuffIcon = buffIcon;
            _effectResourceData = effectResourceData;
            _charaEffect = charaEffect;
        }
        void Initialise()
        {
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                // Unlike the other transitions, this one returns false, so the call that starts
                // the effect counts as waiting.
                case State.EffectStart:
                    // The icon must be non-null, since its transform is read here and again in
                    // SkillPartsEffect.
                    dungeonCore.effectManager.Play(EffectManager.EffectType.BuffIn, _targetBuffIcon.transform.position);
                    _effectWait = 0.0f;
                    _state = State.EffectWait;
                    return false;
                case State.EffectWait:
                    // Counts up from zero to at least 0.15 seconds. At about 0.0167 seconds per
                    // frame, that is roughly nine false returns, and the state changes on the call
                    // that finds the threshold reached.
                    if (_effectWait >= effectWaitTake)
                        _state = State.SkillPartsEffect;
                    else
                    {
                        _effectWait += Time.deltaTime;
                        return false;
                    }
                    break;
                case State.SkillPartsEffect:
                    if (_charaEffect)
                        dungeonCore.charaSkillEffectManager.Play(_effectResourceData, _targetBuffIcon.transform.position);
                    else
                        dungeonCore.floorSkillEffectManager.Play(_effectResourceData, _targetBuffIcon.transform.position);

                    // The short countdown is loaded on the same call that starts the skill effect
                    // and the icon's In, so all three begin together.
                    _effectWait = effectWait;
                    _targetBuffIcon.In();
                    _state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    // Any frame of 0.01 seconds or longer drains this wait in one call, so the
                    // action usually ends on the call after that.
                    if (_effectWait <= 0.0f)
                        _state = State.End;
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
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

    /// <summary>
    /// Matches BuffInEffect step for step, except that the first effect played is DebuffIn.
    /// </summary>
    public class DebuffInEffect : EffectActionBase
    {
        protected const float effectWaitTake = 0.15f;
        protected const float effectWait = 0.01f;

        protected enum State
        {
            EffectStart, 
            EffectWait,
            SkillPartsEffect, 
            SkillPartsEffectWait, 

            End 
        }
        protected State _state;
        protected BuffIcon _targetBuffIcon;
        protected Action.EffectResourceData _effectResourceData;
        protected bool _charaEffect;
        protected float _effectWait;

        public DebuffInEffect(BuffIcon buffIcon, Action.EffectResourceData effectResourceData, bool charaEffect)
        {
            _state = State.EffectStart;
            _targetBuffIcon = buffIcon;
            _effectResourceData = effectResourceData;
            _charaEffect = charaEffect;
        }
        void Initialise()
        {
        }

        public override bool Update()
        {
            DungeonCore dungeonCore = DungeonCore.Instance;
            switch (_state)
            {
                case State.EffectStart:
                    dungeonCore.effectManager.Play(EffectManager.EffectType.DebuffIn, _targetBuffIcon.transform.position);
                    _effectWait = 0.0f;
                    _state = State.EffectWait;
                    return false;
                case State.EffectWait:
                    if (_effectWait >= effectWaitTake)
                        _state = State.SkillPartsEffect;
                    else
                    {
                        _effectWait += Time.deltaTime;
                        return false;
                    }
                    break;
                case State.SkillPartsEffect:
                    if (_charaEffect)
                        dungeonCore.charaSkillEffectManager.Play(_effectResourceData, _targetBuffIcon.transform.position);
                    else
                        dungeonCore.floorSkillEffectManager.Play(_effectResourceData, _targetBuffIcon.transform.position);

                    _effectWait = effectWait;
                    // Uses the same BuffIcon.In call as the buff version, so both icon kinds
                    // appear the same way.
                    _targetBuffIcon.In();
                    _state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    if (_effectWait <= 0.0f)
                        _state = State.End;
                    else
                    {
                        _effectWait -= Time.deltaTime;
                        return false;
                    }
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
