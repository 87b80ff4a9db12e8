using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// 全行動基底（共通行動の場合の基底）
	/// </summary>
	public class CommonActionBase : Action
	{
		// コンストラクタ
		public CommonActionBase()	: base ( Game.Defines.InvalidID, Action.ActionType.Common )
		{
		}

		// コンストラクタ
		public CommonActionBase(Character owner)	: base ( Game.Defines.InvalidID, owner, Action.ActionType.Common )
		{
		}

		// コンストラクタ
		public CommonActionBase(uint owner) : base(Game.Defines.InvalidID, owner, Action.ActionType.Common )
		{
		}

		// コンストラクタ
		public CommonActionBase(Monster owner)	: base ( Game.Defines.InvalidID, owner, Action.ActionType.Common )
		{
		}

		// コンストラクタ
		public CommonActionBase(PartyBuffBase owner)	: base ( Game.Defines.InvalidID, owner, Action.ActionType.Common )
		{
		}

		// コンストラクタ
		public CommonActionBase(MonsterBuffBase owner)	: base ( Game.Defines.InvalidID, owner, Action.ActionType.Common )
		{
		}
	}

}
