using System.Collections.Generic;
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター側のバフの基底（モンスターバフ、モンスターデバフ、モンスター自動スキル）
	/// The subclass reads its table row and registers each interrupt with AddInterrupt; BuffBase
	/// listens to InterruptManager, counts down and ends, and this class plays the row's parts
	/// through MonsterBuffPartsGenerator.
	/// </summary>
	public abstract class MonsterBuffBase : BuffBase
	{
		/// <summary>
		/// 付いているモンスター
		/// </summary>
		public Monster		hostMonster		{ get; set; }

		public MonsterBuffBase(uint buffID, float parameter, int endCount)
			: base(buffID, parameter, endCount)
		{
		}

		/// <summary>
		/// 終了メッセージを出してから、割り込みを外して削除する
		/// </summary>
		public override void	Delete(bool message = false)
		{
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
