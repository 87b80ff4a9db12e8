/*
 * Base for buffs, debuffs, auto skills and equipment forces, each identified by an ID whose type
 * picks the table that supplies its name, sources, parameter type and effect data. A buff hooks
 * into InterruptManager through AddInterrupt. When a timing fires, the matching callback checks
 * the registered entries with IsInterrupt and CheckCondition, then plays the buff, counts endCount
 * down or deletes it. Delete unhooks the registered handlers and raises Deleting, and the
 * parameter setter raises ChangedParameter. A static counter gives each new buff a showPriority,
 * so buffs can be sorted by creation order or by endCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Table;

namespace DungeonPlayScene
{
	public abstract class BuffBase
	{
		public delegate void	ChangeParameterEventHandler(BuffBase buff, float parameter);
		public delegate void	DeleteEventHandler(BuffBase buff);

		/// <summary>
		/// Each new buff takes the current counter as its showPriority and then advances it, so
		/// later buffs sort after earlier ones. The parameter assignment here notifies nobody,
		/// because no handler can be attached before construction ends.
		/// </summary>
		public BuffBase(uint buffID, float parameter, int endCount = 2)
		{
			this.buffID = buffID;
			this.parameter = parameter;
			this.endCount = endCount;

			this.showPriority = nextShowPriority;
			nextShowPriority++;
		}
		public event ChangeParameterEventHandler	ChangedParameter;
		public event DeleteEventHandler				Deleting;
		
		public uint				buffID			{ get; protected set; }
		private float			_parameter;
		/// <summary>
		/// Remaining count-down matches; the default of 2 deletes the buff on its second matching
		/// CountDown interrupt.
		/// </summary>
		public virtual int		endCount		{ get; protected set; }
		public int				showPriority	{ get; set; }
		
		private static int		_nextShowPriority = 0;
		/// <summary>
		/// Upper bound for the priority counter, 65535 from UInt16.MaxValue.
		/// </summary>
		private static int		showPriorityMax = UInt16.MaxValue;
		public static int		nextShowPriority
		{
			get { return _nextShowPriority; }
			// Every write goes through Evlalin.Parameter.MinMax with the bounds 0 and
			// showPriorityMax.
			set { _nextShowPriority = Evlalin.Parameter.MinMax(value, 0, showPriorityMax);} 
		}
		
		public float	parameter
		{
			get { return _parameter; }
			set {
			// Capped at 99 with no lower bound: setting 120 stores 99, and ChangedParameter
			// receives the stored value, not the requested one.
			_parameter = Mathf.Min(value, 99);
				if (ChangedParameter != null)
					ChangedParameter(this, _parameter);
			}
		}
		
		/// <summary>
		/// One interrupt of the table row: cast, count-down or end.
		/// </summary>
		protected enum InterruptKind { Cast, CountDown, End }

		/// <summary>
		/// One registered interrupt. Its handler is set only on the entry that first registered its
		/// kind and timing, and it stays null on later entries.
		/// </summary>
		protected class InterruptEntry
		{
			public InterruptKind						kind;
			public MinoType.InterruptSource				source;
			public MinoType.InterruptTiming				timing;
			public MinoType.InterruptCondition[]		conditions;
			public InterruptManager.InterruptEventHandler	handler;
		}

		private List<InterruptEntry>	_interrupts = new List<InterruptEntry>();

		/// <summary>
		/// 割り込みを登録する. A timing is added to InterruptManager once per kind, however many
		/// entries share it.
		/// </summary>
		protected void	AddInterrupt(InterruptKind kind, MinoType.InterruptSource source, MinoType.InterruptTiming timing, MinoType.InterruptCondition[] conditions)
		{
			InterruptEntry	entry = new InterruptEntry();
			entry.kind = kind;
			entry.source = source;
			entry.timing = timing;
			entry.conditions = conditions;
			// Later entries keep a null handler, which Delete skips, so each hook is removed once;
			// Cast and CountDown entries on the same timing still get separate callbacks.
			if (_interrupts.Find((e) => e.kind == kind && e.timing == timing) == null) {
				switch (kind) {
				case InterruptKind.Cast:		entry.handler = CastInterruptCallBack;		break;
				case InterruptKind.CountDown:	entry.handler = CountDownInterruptCallBack;	break;
				// Any kind other than Cast and CountDown gets the end callback.
				default:						entry.handler = EndInterruptCallBack;		break;
				}
				// Delete later passes this same delegate back to InterruptManager.RemoveEvent
				// under the same timing.
				InterruptManager.AddEvent(timing, entry.handler);
			}
			_interrupts.Add(entry);
		}

		/// <summary>
		/// 割り込みに該当するか（発生源が一致するかAll、かつ条件を全て満たす）
		/// </summary>
		protected bool	IsInterrupt(InterruptKind kind, MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			// Matches if any entry fits; an entry with an empty conditions array passes the
			// condition check.
			foreach (InterruptEntry entry in _interrupts) {
				if (entry.kind == kind && entry.timing == timing &&
					(entry.source == MinoType.InterruptSource.All || entry.source == source) &&
					CheckConditions(entry.conditions, interruptedAction))
					return true;
			}
			return false;
		}

		#region Interrupt
		protected virtual void	CastInterruptCallBack(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			// Plays the buff against the interrupted action only when a Cast entry matches.
			if (IsInterrupt(InterruptKind.Cast, source, timing, interruptedAction))
				PlayBuff(interruptedAction);
		}

		protected virtual void	CountDownInterruptCallBack(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			if (IsInterrupt(InterruptKind.CountDown, source, timing, interruptedAction)) {
				// Each matching interrupt takes one off endCount; at 0 or below the buff deletes
				// itself with the message flag set.
				endCount--;
				if (endCount <= 0)
					Delete(true);
			}
		}

		protected virtual void	EndInterruptCallBack(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			// A matching End entry deletes the buff at once, whatever endCount is.
			if (IsInterrupt(InterruptKind.End, source, timing, interruptedAction))
				Delete(true);
		}
		#endregion Interrupt

		/// <summary>
		/// The base removes the buff's interrupts and raises Deleting. The message flag is left to overrides.
		/// </summary>
		public virtual void		Delete(bool message = false)
		{
			// Entries with a null handler share a hook that is removed through the first entry of
			// their kind and timing.
			foreach (InterruptEntry entry in _interrupts) {
				if (entry.handler != null)
					InterruptManager.RemoveEvent(entry.timing, entry.handler);
			}
			_interrupts.Clear();
			// The list is cleared before Deleting is raised, so handlers see a buff with no
			// interrupts left.
			if (Deleting != null)
				Deleting(this);
		}

		
		/// <summary>
		/// Called by a matching Cast interrupt; the base does nothing and returns false, so
		/// subclasses supply the effect.
		/// </summary>
		public virtual bool		PlayBuff(Action interruptedAction)
		{
			return false;
		}
		
		public string			GetName()
		{
			return GetName(buffID);
		}
		public static string	GetName(uint buffID)
		{
			switch (ConvertID.GetIDType(buffID)) {
			case MinoType.IDType.PartyBuffID:
				return PartyBuffTable.GetName(buffID);
			case MinoType.IDType.PartyDebuffID:
				return PartyDebuffTable.GetName(buffID);
			case MinoType.IDType.MonsterBuffID:
				return MonsterBuffTable.GetName(buffID);
			case MinoType.IDType.MonsterDebuffID:
				return MonsterDebuffTable.GetName(buffID);
			case MinoType.IDType.CharaAutoSkillID:
				return CharaAutoSkillTable.GetName(buffID);
			case MinoType.IDType.MonsterAutoSkillID:
				return MonsterAutoSkillTable.GetName(buffID);
			case MinoType.IDType.EquipmentForceID:
				return EquipmentForceTable.GetName(buffID);
			}
			// An ID of any other type gets an empty name.
			return string.Empty;
		}
		
		public MinoType.InterruptSource	GetInterruptSource()
		{
			switch (ConvertID.GetIDType(buffID)) {
			case MinoType.IDType.PartyBuffID:
				return MinoType.InterruptSource.PartyBuff;
			case MinoType.IDType.PartyDebuffID:
				return MinoType.InterruptSource.PartyDebuff;
			case MinoType.IDType.MonsterBuffID:
				return MinoType.InterruptSource.MonsterBuff;
			case MinoType.IDType.MonsterDebuffID:
				return MinoType.InterruptSource.MonsterDebuff;
			case MinoType.IDType.CharaAutoSkillID:
				return MinoType.InterruptSource.CharaAutoSKill;
			case MinoType.IDType.MonsterAutoSkillID:
				return MinoType.InterruptSource.MonsterAutoSkill;
			case MinoType.IDType.EquipmentForceID:
				return MinoType.InterruptSource.EquipmentEffect;
			}
			// IDs of any other type give None.
			return MinoType.InterruptSource.None;
		}

		/// <summary>
		/// Collects the source of each invoke-interrupt row that the ID's table lists, in table
		/// order; an ID of any other type gives an empty array.
		/// </summary>
		public MinoType.InterruptSource[]	GetInterruptingSources()
		{
			List<MinoType.InterruptSource>	sourceList = new List<MinoType.InterruptSource>();
			int	invokeInterruptsNum = 0;
			switch (ConvertID.GetIDType(buffID)) {
			case MinoType.IDType.PartyBuffID:
				invokeInterruptsNum = PartyBuffTable.GetInvokeInterruptNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					PartyBuffTable.InterruptInfo	info = PartyBuffTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			case MinoType.IDType.PartyDebuffID:
				invokeInterruptsNum = PartyDebuffTable.GetInvokeInterruptNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					PartyDebuffTable.InterruptInfo	info = PartyDebuffTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			case MinoType.IDType.MonsterBuffID:
				invokeInterruptsNum = MonsterBuffTable.GetInvokeInterruptNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					MonsterBuffTable.InterruptInfo	info = MonsterBuffTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			case MinoType.IDType.MonsterDebuffID:
				invokeInterruptsNum = MonsterDebuffTable.GetInvokeInterruptInfoNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					MonsterDebuffTable.InterruptInfo	info = MonsterDebuffTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			case MinoType.IDType.CharaAutoSkillID:
				invokeInterruptsNum = CharaAutoSkillTable.GetInvokeInterruptNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					CharaAutoSkillTable.InterruptInfo	info = CharaAutoSkillTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			case MinoType.IDType.MonsterAutoSkillID:
				invokeInterruptsNum = MonsterAutoSkillTable.GetInvokeInterruptNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					MonsterAutoSkillTable.InterruptInfo	info = MonsterAutoSkillTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			case MinoType.IDType.EquipmentForceID:
				invokeInterruptsNum = EquipmentForceTable.GetInvokeInterruptNum(buffID);
				for (int i1 = 0;  i1 < invokeInterruptsNum;  i1++) {
					EquipmentForceTable.InterruptInfo	info = EquipmentForceTable.GetInvokeInterruptInfo(buffID, i1);
					sourceList.Add(info._interruptSource);
				}
				break;
			}
			return	sourceList.ToArray();
		}
		
		/// <summary>
		/// Reduces all sources to one. Identical sources, or any mix of player and monster normal
		/// actions, keep the first. Any other mix gives All. With no sources, the result is None.
		/// </summary>
		public MinoType.InterruptSource	GetTotalInterruptingSource()
		{
			MinoType.InterruptSource[]	sources = GetInterruptingSources();
			if (sources.Length == 0)
				return MinoType.InterruptSource.None;

			// Each source is compared only with the first: [PlayerNormalAction,
			// MonsterNormalAction] gives PlayerNormalAction, while [PartyBuff, PartyBuff,
			// MonsterNormalAction] gives All.
			MinoType.InterruptSource	ret = sources[0];
			foreach (MinoType.InterruptSource source in sources) {
				if (ret != source) {
					if ((ret == MinoType.InterruptSource.PlayerNormalAction || ret == MinoType.InterruptSource.MonsterNormalAction) &&
						(source == MinoType.InterruptSource.PlayerNormalAction || source == MinoType.InterruptSource.MonsterNormalAction))
						continue;
					ret = MinoType.InterruptSource.All;
					break;
				}
			}
			
			return	ret;
		}
		
		public MinoType.BuffParameterType	GetParameterType()
		{
			switch (ConvertID.GetIDType(buffID)) {
			case MinoType.IDType.PartyBuffID:
				return PartyBuffTable.GetBuffParameterType(buffID);
			case MinoType.IDType.PartyDebuffID:
				return PartyDebuffTable.GetBuffParameterType(buffID);
			case MinoType.IDType.MonsterBuffID:
				return MonsterBuffTable.GetBuffParameterType(buffID);
			case MinoType.IDType.MonsterDebuffID:
				return MonsterDebuffTable.GetBuffParameterType(buffID);
			case MinoType.IDType.CharaAutoSkillID:
			case MinoType.IDType.MonsterAutoSkillID:
			case MinoType.IDType.EquipmentForceID:
				// Auto skills and equipment forces are not looked up and always count as
				// VaryPower; IDs of unknown type give Max.
				return MinoType.BuffParameterType.VaryPower;
			}
			return MinoType.BuffParameterType.Max;
		}

		/// <summary>
		/// All conditions must hold; an empty array passes.
		/// </summary>
		protected bool		CheckConditions(MinoType.InterruptCondition[] conditions, Action interruptedAction)
		{
			foreach (MinoType.InterruptCondition condition in conditions) {
				if (!CheckCondition(condition, interruptedAction))
					return false;
			}

			return true;
		}
		/// <summary>
		/// Conditions not listed below, and listed ones whose test fails, reach the final return
		/// false.
		/// </summary>
		protected virtual bool	CheckCondition(MinoType.InterruptCondition condition, Action interruptedAction)
		{
			DungeonCore	core = DungeonCore.Instance;
			
			switch (condition) {
			case MinoType.InterruptCondition.None:
				return true;
			case MinoType.InterruptCondition.MonsterExist:
				if (interruptedAction.targetPanel != null) {
					// Looks up whatever monster stands on the target panel's column and row; an
					// action with no target panel fails.
					Monster		targetMonster = core.monsterManager[interruptedAction.targetPanel.col, interruptedAction.targetPanel.row];
					if (targetMonster != null)
						return true;
				}
				break;
			case MinoType.InterruptCondition.PanelOpening:
				// Passes for any RemovePanel action; FirstPanel also needs the action to be on the
				// first panel.
				if (interruptedAction is RemovePanel) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.FirstPanel:
				RemovePanel		removePanelAction = interruptedAction as RemovePanel;
				if (removePanelAction != null) {
					if (removePanelAction.IsFirstPanel())
						return true;
				}
				break;
			case MinoType.InterruptCondition.SameSkill:
				// Compares the buff that owns the interrupted action with this buff; an action
				// owned by neither a party buff nor a monster buff fails SameSkill.
				if (interruptedAction.ownerPartyBuff != null) {
					return	(interruptedAction.ownerPartyBuff.buffID == buffID);
				} else if (interruptedAction.ownerMonsterBuff != null) {
					return	(interruptedAction.ownerMonsterBuff.buffID == buffID);
				}
				break;
			case MinoType.InterruptCondition.DiffSkill:
				if (interruptedAction.ownerPartyBuff != null) {
					return	(interruptedAction.ownerPartyBuff.buffID != buffID);
				} else if (interruptedAction.ownerMonsterBuff != null) {
					return	(interruptedAction.ownerMonsterBuff.buffID != buffID);
				}
				// Unlike SameSkill, an action with no owning buff passes DiffSkill.
				return true;
			case MinoType.InterruptCondition.SummonMonster:
				if (interruptedAction.targetMonster != null && interruptedAction.targetMonster.summoned) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.NonSummonMonster:
				if (interruptedAction.targetMonster != null && !interruptedAction.targetMonster.summoned) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetIsParty:
				// The party counts as the target when the action targets neither a character nor a
				// monster.
				if (interruptedAction.targetCharacter == null && interruptedAction.targetMonster == null) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetIsNotParty:
				if (interruptedAction.targetCharacter != null || interruptedAction.targetMonster != null) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetIsCharacter:
				if (interruptedAction.targetCharacter != null) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetIsNotCharacter:
				if (interruptedAction.targetCharacter == null) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetIsMonster:
				if (interruptedAction.targetMonster != null) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetIsNotMonster:
				if (interruptedAction.targetMonster == null) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetMonsterIsLiving:
				if (interruptedAction.targetMonster != null && interruptedAction.targetMonster.IsAlive()) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.TargetMonsterIsDying:
				if (interruptedAction.targetMonster != null && !interruptedAction.targetMonster.IsAlive()) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNone:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.None) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotNone:
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.None) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementFlame:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.Flame) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotFlame:
				// The negated element conditions also pass for a hit with no element: a
				// non-elemental hit passes DamageElementNotFlame.
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.Flame) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementThunder:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.Thunder) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotThunder:
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.Thunder) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementIce:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.Ice) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotIce:
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.Ice) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementWind:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.Wind) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotWind:
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.Wind) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementLight:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.Light) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotLight:
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.Light) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementDark:
				if (interruptedAction.damage.attackElementType == MinoType.ElementType.Dark) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.DamageElementNotDark:
				if (interruptedAction.damage.attackElementType != MinoType.ElementType.Dark) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.OneKill:
				// An action with no target monster does not pass, as with the other monster
				// conditions.
				if (interruptedAction.targetMonster != null && interruptedAction.targetMonster.IsInstantDeath()) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.PanelOpenState:
				// These two conditions read the dungeon's game state, not the interrupted action.
				if (core.GetGameState() == DungeonState.GameState.PanelOpen)
					return true;
				break;
			case MinoType.InterruptCondition.NoPanelOpenState:
				if (core.GetGameState() != DungeonState.GameState.PanelOpen)
					return true;
				break;
			case MinoType.InterruptCondition.BossMonster:
				if (interruptedAction.targetMonster != null) {
					if (interruptedAction.targetMonster.IsBoss()) {
						return true;
					}
				}
				break;
			case MinoType.InterruptCondition.NonBossMonster:
				if (interruptedAction.targetMonster != null) {
					if (!interruptedAction.targetMonster.IsBoss()) {
						return true;
					}
				}
				break;
			case MinoType.InterruptCondition.BeforePartyHPOver1:
				// Reads the HP stored on the action, while PartyHP0 reads the player's current HP.
				if (interruptedAction.beforeHP >= 1) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.PartyHP0:
				if (core.player.GetHP() == 0) {
					return true;
				}
				break;
			case MinoType.InterruptCondition.PartyBuffAirOver20:
				// Passes if any of the player's buffs with this ID has a parameter of 20 or more;
				// if the player has no such buff, it fails.
				List<BuffBase>	airBuff = core.player.buffList.FindAll(delegate(BuffBase buff) {
					return (buff.buffID == 600010);
				});
				foreach (BuffBase buff in airBuff) {
					if (buff.parameter >= 20) {
						return true;
					}
				}
				break;
			}
			return false;
		}
		
		
		
		/// <summary>
		/// Concatenates each ID's effect data in the given order; IDs of unknown type or with null
		/// data add nothing, and an empty input gives an empty array.
		/// </summary>
		public static Action.EffectResourceData[]	GetBuffEffectResources(uint[] buffIDs)
		{
			List<Action.EffectResourceData>	skillEffectResourceList = new List<Action.EffectResourceData>();
			foreach (uint buffID in buffIDs) {
				Action.EffectResourceData[]	effectResourceData = null;
				switch (ConvertID.GetIDType(buffID)) {
				case MinoType.IDType.PartyBuffID:
					effectResourceData = PartyBuff.GetSkillEffectResourceData(buffID);
					break;
				case MinoType.IDType.PartyDebuffID:
					effectResourceData = PartyDebuff.GetSkillEffectResourceData(buffID);
					break;
				case MinoType.IDType.MonsterBuffID:
					effectResourceData = MonsterBuff.GetSkillEffectResourceData(buffID);
					break;
				case MinoType.IDType.MonsterDebuffID:
					effectResourceData = MonsterDebuff.GetSkillEffectResourceData(buffID);
					break;
				case MinoType.IDType.CharaAutoSkillID:
					effectResourceData = CharaAutoSkill.GetSkillEffectResourceData(buffID);
					break;
				case MinoType.IDType.MonsterAutoSkillID:
					effectResourceData = MonsterAutoSkill.GetSkillEffectResourceData(buffID);
					break;
				case MinoType.IDType.EquipmentForceID:
					effectResourceData = EquipmentForce.GetSkillEffectResourceData(buffID);
					break;
				}
				if (effectResourceData != null) {
					skillEffectResourceList.AddRange(effectResourceData);
				}
			}

			return	skillEffectResourceList.ToArray();
		}
		

		/// <summary>
		/// Fits Comparison&lt;BuffBase&gt;, so it can be passed to List.Sort for ascending
		/// endCount: endCount 1 against 3 gives -2, which places the first buff earlier. Equal
		/// counts fall back to ascending buffID.
		/// </summary>
		public static int	CompareBuffByEndCount(BuffBase buff1, BuffBase buff2)
		{
			int		ret = buff1.endCount - buff2.endCount;
			if (ret == 0) {
				ret = (int)buff1.buffID - (int)buff2.buffID;
			}

			return ret;
		}
		
		/// <summary>
		/// Ascending showPriority, which is creation order from the counter, with buffID breaking
		/// ties.
		/// </summary>
		public static int	CompareBuffByShowPriority(BuffBase buff1, BuffBase buff2)
		{
			int	ret = buff1.showPriority - buff2.showPriority;
			if (ret == 0)
				ret = (int)buff1.buffID - (int)buff2.buffID;

			return ret;
		}

	}
}
