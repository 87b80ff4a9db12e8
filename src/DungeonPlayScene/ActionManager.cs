/*
 * Keeps the dungeon's queued actions in one shared list, and the list's first element is the
 * action being run. It also keeps the action sets that group some of those actions. UpdateAction
 * drives the head each call, removes it once it ends or is cancelled, and moves straight on to the
 * next head. Each action keeps a back reference to its set, so removing an action also shrinks its
 * set and drops the set once it is empty. All state sits on the singleton Instance and is reached
 * only through the static methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public class ActionManager : Evlalin.SingletonMonoBehaviour<ActionManager>
	{
		private List<Action>	_actionList = new List<Action>();
		/// <summary>
		/// Sets that still hold queued actions; Remove(Action) drops a set when its last action
		/// leaves it.
		/// </summary>
		private List<ActionSet>	_actionSetList = new List<ActionSet>();
		
		private ActionManager() {}
		
		public static void UpdateAction()
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			if (actionMgr._actionList.Count == 0)
				return;
			
			// fst holds the head's last Update result: true means the same head runs again within
			// this call.
			bool	fst = true;
			Action	beforeAction = null;
			while (true) {
				Action	action = actionMgr._actionList[0];
				// The loop stops once the head is unchanged from the last pass and its last Update
				// returned false; removing a head lets the next one start in the same call.
				if (!fst && beforeAction == action)
					break;
				beforeAction = action;
				
				if (!action.IsCancel())
					fst = action.Update();
				
				if (action.IsCancel() || action.IsEnd()) {
					List<Monster>	beforeTargetMonsterList = new List<Monster>();
					
					// Targets gathered by the finished action are moved out of its set and handed
					// to the set's next action, so they carry across the set's steps.
					ActionSet	actionSet = action.actionSet;
					if (actionSet != null) {
						beforeTargetMonsterList.AddRange(actionSet._beforeTargetMonsterList);
						actionSet._beforeTargetMonsterList.Clear();
					}
					Remove(action);
					
					if (IsEmpty())
						break;
					
					if (actionSet != null && actionSet._actionList.Count > 0)
						actionSet._actionList[0].beforeTargetMonsterList = beforeTargetMonsterList;
					
					// Cancelling a Utility action also asks the new head to cancel.
					if (action.actionType == Action.ActionType.Utility && action.IsCancel()) {
						action = actionMgr._actionList[0];
						action.RequestCancel();
					}
				}
			}
		}
		
		/// <summary>
		/// Newest first: the added action runs before everything already queued.
		/// </summary>
		public static void Add(Action action)
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			actionMgr._actionList.Insert(0, action);
		}
		public static void Insert(int index, Action action)
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			actionMgr._actionList.Insert(index, action);
		}
		public static void Insert(Action baseAction, Action action)
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			// baseAction must be queued; the new action goes just before it, so it runs first.
			actionMgr._actionList.Insert(actionMgr._actionList.IndexOf(baseAction), action);
		}
		public static void Remove(Action action)
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			actionMgr._actionList.Remove(action);
			
			ActionSet	actionSet = action.actionSet;
			if (actionSet != null) {
				actionSet.Remove(action);
				if (actionSet._actionList.Count == 0)
					actionMgr._actionSetList.Remove(actionSet);
			}
		}
		
		public static void Add(ActionSet actionSet)
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			actionMgr._actionSetList.Add(actionSet);
			
			int	loop1 = actionSet._actionList.Count;
			// Inserting from last to first leaves the set in order at the front: with [X] queued
			// and a set [A, B], inserting B and then A gives [A, B, X].
			for (int i1 = loop1-1;  i1 >= 0;  i1--)
				actionMgr._actionList.Insert(0, actionSet._actionList[i1]);
		}
		public static void Remove(ActionSet actionSet)
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			// Takes the set's actions out of the queue but leaves the set's own list and each
			// action's back reference as they are.
			foreach (Action action in actionSet._actionList) {
				actionMgr._actionList.Remove(action);
			}
			actionMgr._actionSetList.Remove(actionSet);
		}

		public static void Reset()
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			actionMgr._actionList.Clear();
			actionMgr._actionSetList.Clear();
		}
		public static bool IsEmpty()
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			return (actionMgr._actionList.Count == 0);
		}
		public static int GetActionCount()
		{
			ActionManager	actionMgr = ActionManager.Instance;
			
			return (actionMgr._actionList.Count);
		}

		
		public class ActionSet
		{
			public readonly Action.ActionType	actionType;
			public List<Action>	_actionList = new List<Action>();
			
			public List<Monster>	_beforeTargetMonsterList = new List<Monster>();

			public		ActionSet(Action.ActionType type)
			{
				actionType = type;
			}
			
			public virtual void	Add(Action action)
			{
				action.actionSet = this;
				_actionList.Add(action);
			}
			
			public virtual void	Remove(Action action)
			{
				action.actionSet = null;
				_actionList.Remove(action);
			}
		}
		
		public class SkillActionSet<T> : ActionSet where T : SkillParts
		{
			public Dictionary<T, bool>	_skillPartsList = new Dictionary<T, bool>();
			
			public	SkillActionSet(Action.ActionType type)
			:	base(type)
			{
			}
			
			/// <summary>
			/// A value typed as Action runs this override, which assigns no skillPartsIndex and
			/// adds no dictionary entry; a value typed as T picks Add(T).
			/// </summary>
			public override void	Add(Action action)
			{
				base.Add(action);
			}
			public virtual void	Add(T action)
			{
				// Indices follow insertion order (0, 1, 2, ...); Dictionary.Add throws if the same
				// part is added twice.
				action.skillPartsIndex = _skillPartsList.Count;
				base.Add(action);
				_skillPartsList.Add(action, true);
			}
			
			/// <summary>
			/// A part's entry starts true and, when the part is removed, takes that part's success
			/// value.
			/// </summary>
			public override void	Remove(Action action)
			{
				base.Remove(action);
				T	actionT = action as T;
				if (actionT != null) {
					if (_skillPartsList.ContainsKey(actionT))
						_skillPartsList[actionT] = action.success;
				}
			}
			
			/// <summary>
			/// True while any part is still pending or ended with success: with parts A and B,
			/// removing A as failed still gives true until B also fails.
			/// </summary>
			public bool		IsSkillSuccess()
			{
				return _skillPartsList.ContainsValue(true);
			}
		}
		
		public class CharaSkillActionSet : SkillActionSet<CharaSkillParts>
		{
			public	CharaSkillActionSet(Action.ActionType type) : base(type) {}
		}
		public class MonsterSkillActionSet : SkillActionSet<MonsterSkillParts>
		{
			public	MonsterSkillActionSet(Action.ActionType type) : base(type) {}
		}
		public class BuffActionSet : SkillActionSet<BuffPartsBase>
		{
			public	BuffActionSet(Action.ActionType type) : base(type) {}
		}
	}
}
