/*
 * Base for engine-driven actions: every constructor passes the invalid ID and the System action
 * type, with an optional monster, party buff or monster buff owner.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class SystemActionBase : Action
	{
		public SystemActionBase() : base(Game.Defines.InvalidID, ActionType.System)
		{
		}
		public SystemActionBase(Monster owner) : base(Game.Defines.InvalidID, owner, ActionType.System)
		{
		}
		public SystemActionBase(PartyBuffBase owner) : base(Game.Defines.InvalidID, owner, ActionType.System)
		{
		}

		public SystemActionBase(MonsterBuffBase owner) : base(Game.Defines.InvalidID, owner, ActionType.System)
		{
		}
	}
}
