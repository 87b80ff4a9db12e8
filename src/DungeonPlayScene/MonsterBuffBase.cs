using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター側のバフの基底（モンスターバフ、モンスターデバフ、モンスター自動スキル）
	/// The subclass reads its table row and registers each interrupt with AddInterrupt; the base
	/// listens to InterruptManager, plays the row's parts through MonsterBuffPartsGenerator, counts
	/// down and ends.
	/// </summary>
	public abstract class MonsterBuffBase : BuffBase
	{
		/// <summary>
		/// One interrupt of the table row: cast, count-down or end.
		/// </summary>
		protected enum InterruptKind { Cast, CountDown, End }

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
		/// 付いているモンスター
		/// </summary>
		public Monster		hostMonster		{ get; set; }

		public MonsterBuffBase(uint buffID, float parameter, int endCount)
			: base(buffID, parameter, endCount)
		{
		}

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
			if (_interrupts.Find((e) => e.kind == kind && e.timing == timing) == null) {
				switch (kind) {
				case InterruptKind.Cast:		entry.handler = CastInterruptCallBack;		break;
				case InterruptKind.CountDown:	entry.handler = CountDownInterruptCallBack;	break;
				default:						entry.handler = EndInterruptCallBack;		break;
				}
				InterruptManager.AddEvent(timing, entry.handler);
			}
			_interrupts.Add(entry);
		}

		/// <summary>
		/// 割り込みに該当するか（発生源が一致するかAll、かつ条件を全て満たす）
		/// </summary>
		protected bool	IsInterrupt(InterruptKind kind, MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			foreach (InterruptEntry entry in _interrupts) {
				if (entry.kind == kind && entry.timing == timing &&
					(entry.source == MinoType.InterruptSource.All || entry.source == source) &&
					CheckConditions(entry.conditions, interruptedAction))
					return true;
			}
			return false;
		}

		#region Interrupt
		protected override void	CastInterruptCallBack(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			if (IsInterrupt(InterruptKind.Cast, source, timing, interruptedAction))
				PlayBuff(interruptedAction);
		}

		protected override void	CountDownInterruptCallBack(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			if (IsInterrupt(InterruptKind.CountDown, source, timing, interruptedAction)) {
				endCount--;
				if (endCount <= 0)
					Delete(true);
			}
		}

		protected override void	EndInterruptCallBack(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			if (IsInterrupt(InterruptKind.End, source, timing, interruptedAction))
				Delete(true);
		}
		#endregion Interrupt

		/// <summary>
		/// 割り込みを全て外し、messageなら終了メッセージを出して削除する
		/// </summary>
		public override void	Delete(bool message = false)
		{
			foreach (InterruptEntry entry in _interrupts) {
				if (entry.handler != null)
					InterruptManager.RemoveEvent(entry.timing, entry.handler);
			}
			_interrupts.Clear();
			if (message)
				ActionManager.Add(new MessageDeleteBuff(this));
			base.Delete(message);
		}

		/// <summary>
		/// 前処理、パーツ、後処理をひとまとめにして再生する. Parts the generator does not know come
		/// back as null and are skipped.
		/// </summary>
		protected bool	PlayParts(Action before, uint[] partsIDs, float[][] parameters, Action after, Action interruptedAction)
		{
			ActionManager.BuffActionSet	set = new ActionManager.BuffActionSet(Action.ActionType.MonsterBuff);
			set.Add(before);
			for (int i = 0; i < partsIDs.Length; i++) {
				BuffPartsBase	parts = MonsterBuffPartsGenerator.Generate(partsIDs[i], parameters[i], interruptedAction, this);
				if (parts != null)
					set.Add(parts);
			}
			set.Add(after);
			set.Add(new CommonAfterAction(this));
			ActionManager.Add(set);
			return true;
		}

		/// <summary>
		/// パーツ群のエフェクトリソース
		/// </summary>
		protected static Action.EffectResourceData[]	GetPartsEffectResourceData(uint[] partsIDs)
		{
			List<Action.EffectResourceData>	list = new List<Action.EffectResourceData>();
			foreach (uint partsID in partsIDs) {
				Action.EffectResourceData[]	data = MonsterBuffPartsGenerator.GetBuffEffectResourceData(partsID);
				if (data != null)
					list.AddRange(data);
			}
			return list.ToArray();
		}

		/// <summary>
		/// パーツ群が使うバフID
		/// </summary>
		protected static uint[]	GetPartsUseBuffData(uint[] partsIDs)
		{
			List<uint>	list = new List<uint>();
			foreach (uint partsID in partsIDs) {
				uint[]	data = MonsterBuffPartsGenerator.GetBuffUseBuffData(partsID);
				if (data != null)
					list.AddRange(data);
			}
			return list.ToArray();
		}
	}
}
