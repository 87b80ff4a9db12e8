namespace MinoType {
	/// <summary>
	/// モンスターボディー、スキルの対象種類
	/// </summary>
	public enum MonsterTarget {
		/// <summary>
		/// VisibleAll is 0, the default target.
		/// </summary>
		VisibleAll = 0,					// 視認アイテム
		RandomVisibleOne,				// ランダムな視認アイテム1体
		SkillPlayer,					// スキルが使われた冒険者
		TimingTarget,					// モンスター死亡時の攻撃してきた冒険者
		ExceptPlayer,					// スキルを使った冒険者以外の冒険者
		RandomExceptPlayerOne,			// ランダムなスキルを使った冒険者以外の冒険者
		/// <summary>
		/// Refers to the targets of the skill part that ran just before, so it depends on the order
		/// of skill parts.
		/// </summary>
		TargetMonsterAllOfBeforeSkillParts,	// 直前のスキルパーツでターゲットになったモンスター全員
		/// <summary>
		/// Max is 7, the count of target kinds.
		/// </summary>
		Max,
	}
}
