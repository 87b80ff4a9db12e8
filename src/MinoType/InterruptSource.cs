namespace MinoType {
	/// <summary>
	/// 割り込み発動ソース
	/// </summary>
	public enum InterruptSource {
		/// <summary>
		/// None is 0, so an unset source matches nothing.
		/// </summary>
		None = 0,					// なし.
		PlayerNormalAction,			// プレイヤーの通常行動.
		MonsterNormalAction,		// モンスターの通常行動.
		Item,						// アイテム.
		CharaSkill,					// キャラスキル.
		CharaAutoSKill,				// キャラ自動スキル（進化盤）.
		PartyBuff,					// パーティバフ.
		PartyDebuff,				// パーティーデバフ.
		MonsterSkill,				// モンスタースキル.
		MonsterAutoSkill,			// モンスター自動スキル.
		MonsterBuff,				// モンスターバフ.
		MonsterDebuff,				// モンスターデバフ.
		EquipmentEffect,			// 装備効果.
		/// <summary>
		/// All is a catch-all member with value 13, not a specific source.
		/// </summary>
		All,						// 全て.
		/// <summary>
		/// Max is 14, one past All.
		/// </summary>
		Max							// 最大.
	}
}
