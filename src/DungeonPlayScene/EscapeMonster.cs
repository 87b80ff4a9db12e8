/*
 * Moves a monster out of the dungeon as a timed sequence: it checks its cell, triggers its escape,
 * plays a skill effect at its position, removes it and logs a message. Update is called repeatedly
 * and advances one state per call until End. It returns false while a timer is still counting
 * down, and IsEnd reports completion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
    /// <summary>
    /// モンスターを逃がす
    /// </summary>
    public class EscapeMonster : UtilityActionBase
    {
        /// <summary>
        /// States run in declaration order, except that Ready can jump straight to End.
        /// </summary>
        protected enum State
        {
            Ready,
            Escape,         //離脱行動を起こす
            EscapeEffectWait,       //離脱エフェクト完了待ち

            SkillPartsEffect,   //スキルエフェクト
            SkillPartsEffectWait,   //スキルエフェクト待ち
            Remove,
            Log,
            End,
        }

        /// <summary>
        /// Seconds to wait after Escape before the skill effect starts.
        /// </summary>
        protected const float escapeWait = 0.1f;

        protected State _state;
        protected Monster _sourceMonster;

        protected Action.EffectResourceData _effectFileInfo;
        protected float _effectWaitMax;
        protected bool _charaEffect;
        protected float _effectWait;

        /// <summary>
        /// When true, a monster standing on stairs or a return circle is not moved out.
        /// </summary>
        protected bool _noEscapeOnStairs = true;
        public EscapeMonster(Action action, bool noEscapeOnStairs, Action.EffectResourceData effectFileInfo, float effectWait, bool charaEffect = false) : base(action)
        {
            _state = State.Ready;
            _noEscapeOnStairs = noEscapeOnStairs;
            _effectFileInfo = effectFileInfo;
            _effectWaitMax = effectWait;
            _charaEffect = charaEffect;

            // When a buff owns this action, the buff's host monster is the one that escapes
            // instead of the owner.
            _sourceMonster = ownerMonster;
            if (ownerMonsterBuff != null) _sourceMonster = ownerMonsterBuff.hostMonster;
        }
        /// <summary>
        /// Returns false only while a wait timer is still running, and true after any state change
        /// or once in End.
        /// </summary>
        public override bool Update()
        {
            var dungeonCore = DungeonCore.Instance;

            switch (_state)
            {
                case State.Ready:
                    {
                        if (_noEscapeOnStairs)
                        {
                            var target_col = _sourceMonster.col;
                            var target_row = _sourceMonster.row;

                            var stairs = dungeonCore.stairsManager[target_col, target_row];
                            // Going straight to End skips the escape, the effect, the removal and
                            // the log message entirely.
                            if (stairs != null) { _state = State.End; break; }

                            var returnCircle = dungeonCore.returnCircleManager[target_col, target_row];
                            if (returnCircle != null) { _state = State.End; break; }
                        }

                        _state = State.Escape;
                    }
                    break;
                case State.Escape:
                    _sourceMonster.Escape();
                    _effectWait = escapeWait;
                    _state = State.EscapeEffectWait;
                    break;
                case State.EscapeEffectWait:
                    {
                        // The timer drops by the frame time on each call; with 0.05 s frames, 0.1
                        // needs at least two calls before a later call moves on.
                        if (_effectWait <= 0.0f) _state = State.SkillPartsEffect;
                        else
                        {
                            _effectWait -= UnityEngine.Time.deltaTime;
                            return false;
                        }
                    }
                    break;
                case State.SkillPartsEffect:
                    // The effect is placed at the monster's position before removal, so that
                    // position is still valid here.
                    if (_charaEffect) dungeonCore.charaSkillEffectManager.Play(_effectFileInfo, _sourceMonster.transform.position);
                    else              dungeonCore.floorSkillEffectManager.Play(_effectFileInfo, _sourceMonster.transform.position);

                    _effectWait = _effectWaitMax;
                    _state = State.SkillPartsEffectWait;
                    break;
                case State.SkillPartsEffectWait:
                    {
                        if (_effectWait <= 0.0f) _state = State.Remove;
                        else
                        {
                            _effectWait -= UnityEngine.Time.deltaTime;
                            return false;
                        }
                    }
                    break;
                case State.Remove:
                    _effectWait = 0.0f;
                    // Indicators are refreshed after removal so they no longer include this
                    // monster.
                    dungeonCore.monsterManager.Remove(_sourceMonster);
                    dungeonCore.SetupIndication();
                    _state = State.Log;
                    break;
                case State.Log:
                    // The message is written only after removal, never when the Ready check ended
                    // the sequence.
                    PutSituationMessage(0);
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
