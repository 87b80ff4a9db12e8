/*
 * Grants party buff 600004 once, with parameter 0 as its value, in two Update calls: the first
 * queues AddPartyBuff with the whole effect table and the interrupt source, and the second moves
 * to End so IsEnd turns true.
 */
using System;
using UnityEngine;

/*
 * 次のレベルアップまでのパネル種の出現確率アップ
 */

namespace DungeonPlayScene
{
    public class MonsterBuffParts_1500060 : BuffPartsBase
    {
        protected enum State
        {
            AddBuff,
            AddBuffWait,
            End
        }

        protected State _state;

		//■効果発動パーツで使用するエフェクトの素材ファイル
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillTakeShock", 5)
		};

		//■使用するバフIDの配列
		private static readonly uint[] useBuffData = new uint[] { 600004U };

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

        public MonsterBuffParts_1500060(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner) :
            base(partsID, parameters, interruptedAction, owner)
        {
            _state = State.AddBuff;
        }

        public override bool Update()
        {
            switch(_state)
            {
            case State.AddBuff:
                ActionManager.Add(new AddPartyBuff(this, 600004, _parameters[0].value, effectFileInfos, false, GetInterruptSource()));
                _state = State.AddBuffWait;
                break;
            // One extra call passes here after queuing before the part reports itself ended.
            case State.AddBuffWait:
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
