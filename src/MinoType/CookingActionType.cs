namespace MinoType
{
	/// <summary>
	/// 調理技術の種類(キャラの器用さの並び)
	/// Index into CharaTable.CookParameter._deftnesss / _maxDeftnesss, in the order of CookCategory.
	/// </summary>
	public enum CookingActionType
	{
		Bake = 0,		// 焼く
		Simmer,			// 煮る
		Setout,			// 盛り付け
		Fly,			// 炒める
		Boil,			// 茹でる
		Mix,			// 掻き混ぜる
		Max,			// MAX
	}
}
