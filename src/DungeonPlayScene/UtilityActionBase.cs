/*
 * Base for utility actions, created either with no parent and an invalid ID or under a parent
 * action.
 */
using System;
using Evlalin;

namespace DungeonPlayScene
{
	public class UtilityActionBase : Action
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public UtilityActionBase() : base(Game.Defines.InvalidID, Action.ActionType.Utility)
		{
		}
		public UtilityActionBase(Action action) : base(action, Action.ActionType.Utility)
		{
		}
	}
}
