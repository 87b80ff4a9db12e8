using System;
using DungeonPlayScene;


namespace DungeonPlayScene
{
    /// <summary>
    /// 一部のスキルからしか使用されない行動集。
    /// </summary>
    public class SkillParts : Action
    {
        /// <summary>
        /// スキルパーツのIDの何番目か。情報表示UIのAction側の行動の途中の状態に使われる。
        /// SkillActionUI に割り当てる前に使われるので、UI側で容れ物を用意するのではなく、ここで決めている
        /// </summary>
        public int skillPartsIndex { get; set; }

        /// <summary>
        /// パーティメンバーのスキル
        /// </summary>
        public SkillParts(uint partsID, Character owner, ActionType actionType = ActionType.CharaSkill) : base(partsID, owner, actionType)
        {
        }
        /// <summary>
        /// テーブルデータを伴わないスキル
        /// </summary>
        public SkillParts(uint partsID, uint owner, ActionType actionType = ActionType.CharaSkill) : base(partsID, owner, actionType)
        {
        }
        /// <summary>
        /// モンスターのスキル
        /// </summary>
        public SkillParts(uint partsID, Monster owner, ActionType actionType = ActionType.MonsterSkill) : base(partsID, owner, actionType)
        {
        }
        /// <summary>
        /// パーティバフ
        /// </summary>
        public SkillParts(uint partsID, PartyBuffBase owner, ActionType actionType = ActionType.PartyBuff) : base(partsID, owner, actionType)
        {
        }
        /// <summary>
        /// モンスターバフ
        /// </summary>
        public SkillParts(uint partsID, MonsterBuffBase owner, ActionType actionType = ActionType.MonsterBuff) : base(partsID, owner, actionType)
        {
        }
    }
}
