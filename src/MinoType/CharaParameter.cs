// アレPython実装済
namespace MinoType {
	/// <summary>
	/// キャラクターパラメーター
	/// </summary>
	public enum CharaParameter {
		/// <summary>
		/// Attack is 0; the members count up to PowerUpCount = 10.
		/// </summary>
		Attack = 0,		// 攻撃力
		Defence,		// 防御力
		SkillStock,		// スキルストック
		SkillCharge,	// スキルチャージ
		/// <summary>
		/// The four Equipment and AutoSkill members are values 4 to 7.
		/// </summary>
		EquipmentAnyOne,// 装備１個（装備防止系）
		EquipmentAll,	// 装備全個（装備防止系）
		AutoSkillAnyOne,// 自動スキル１個（自動スキル防止系）
		AutoSkillAll,	// 自動スキル全個（自動スキル防止系）
		/// <summary>
		/// CharaID is 8 and UniqueCharaID is 9.
		/// </summary>
		CharaID,		// キャラクターID（対象チェック系）
		UniqueCharaID,	// ユニークキャラクターID（対象チェック系）
		PowerUpCount,	// パワーアップ回数
		/// <summary>
		/// Max is 11, the count of parameters.
		/// </summary>
		Max,			// MAX
	}
}
