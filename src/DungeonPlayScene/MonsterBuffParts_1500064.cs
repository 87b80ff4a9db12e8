/*
 * Adds a combo bonus after a skill effect, stepping through effect, wait, bonus, log and end
 * states on successive Update calls. The constructor reads the bonus amount, and Update plays the
 * effect at the origin through the floor skill effect manager. It then counts down effectWait
 * seconds, adds the bonus to the dungeon combo and posts situation message 0. Update returns false
 * only while that countdown is still running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * 連鎖補正追加
 */

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500064 : BuffPartsBase
    {
        protected enum State
        {
            SkillPartsEffect,
            SkillPartsEffectWait,
            AddComboBonus,
            Log,
            End
        }

        protected State _state;
        protected float _effectWait;
        protected List<EffectBase> _effectList = new List<EffectBase>();

		//■効果発動パーツで使用するエフェクトの素材ファイル
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillAddComboBonus", 1)
		};

		//■使用するバフIDの配列
		private static readonly uint[] useBuffData = new uint[0];


		//■エフェクト素材情報の取得
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		//■使用バフID情報の取得
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

        protected const float effectWait = 0.2f;

        public MonsterBuffParts_1500064(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
            base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.SkillPartsEffect;
            // The cast truncates toward zero, so a parameter of 2.7 gives a bonus of 2.
            addComboBonus = (int)_parameters[0].value;
        }

        public override bool Update()
        {
            DungeonCore dc = DungeonCore.Instance;

            switch(_state)
            {
            case State.SkillPartsEffect:
                dc.floorSkillEffectManager.Play(effectFileInfos[0], Vector3.zero);
                _effectWait = effectWait;
                _state = State.SkillPartsEffectWait;
                break;
            case State.SkillPartsEffectWait:
                // The timer is checked before it is decremented, so with deltaTime near 0.05 about
                // four calls return false before the bonus step. A long frame can push it below
                // zero, which the <= test still accepts.
                if (_effectWait <= 0.0f)
                {
                    _state = State.AddComboBonus;
                }
                else
                {
                    _effectWait -= Time.deltaTime;
                    return false;
                }
                break;
            case State.AddComboBonus:
                dc.combo.AddComboBonus(addComboBonus);
                _state = State.Log;
                break;
            case State.Log:
                this.PutSituationMessage(0);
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
