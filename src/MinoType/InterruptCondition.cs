namespace MinoType {
	/// <summary>
	/// 割り込み発動条件
	/// </summary>
	public enum InterruptCondition {

		/* 条件 */
		None = 0,			// なし
		/// <summary>
		/// None is 0; the four actor conditions are 1 to 4.
		/// </summary>
		TargetCharacter,	// 対象が冒険者.
		OwnerCharacter,		// 発動者が冒険者.
		TargetMonster,		// 対象がモンスター.
		OwnerMonster,		// 発動者がモンスター.

		/* 冒険者のHP条件 */
		HpMax,				// HPが最大.
		/// <summary>
		/// The Hp threshold pairs run from HpOver90 (6) to HpUnder10 (23).
		/// </summary>
		HpOver90,			// HPが90%以上.
		HpUnder90,			// HPが90%以下.
		HpOver80,			// HPが80%以上.
		HpUnder80,			// HPが80%以下.
		HpOver70,			// HPが70%以上.
		HpUnder70,			// HPが70%以下.
		HpOver60,			// HPが60%以上.
		HpUnder60,			// HPが60%以下.
		HpOver50,			// HPが50%以上.
		HpUnder50,			// HPが50%以下.
		HpOver40,			// HPが40%以上.
		HpUnder40,			// HPが40%以下.
		HpOver30,			// HPが30%以上.
		HpUnder30,			// HPが30%以下.
		HpOver20,			// HPが20%以上.
		HpUnder20,			// HPが20%以下.
		HpOver10,			// HPが10%以上.
		HpUnder10,			// HPが10%以下.

		/// <summary>
		/// MonsterExist is 24, continuing after HpUnder10.
		/// </summary>
		MonsterExist,		// モンスターが場にいる.
		OneKill,			// ワンキル.
		NonMonsterPanelExist,	// モンスター出現以外のパネルが残っている.
		ItemExist,			// アイテムが場にいる.
		OwnerMonsterNotExist,// 対象となるモンスターがいない.
		DiedInNormalAttack, // 通常攻撃で死亡.
		DiedInSkill,		// スキルで死亡.
		DiedInBuff,			// バフで死亡.
		DiedInItem,			// アイテムで死亡.

		OwnerMonsterActive,		// 発動者モンスターが活動している.
		OwnerMonsterActed,		// 発動者モンスターが行動済み.
		PanelOpening,			// パネルおめくり中.
		FirstPanel,		        // 1枚目のパネル.
		OnStairs,				// 階段使用待ちのキャラがいる.
		NotOnStairs,			// 階段使用待ちは無し.
		OnClearGate,			// クリアゲート使用待ち.
		NotOnClearGate,			// クリアゲートは使用待ちなし.
		SameSkill,				// 発動対象キャラと同じスキルを持つキャラがいる.
		DiffSkill,				// 発動対象キャラと違うスキルを持つキャラがいる.

		SummonMonster,			// 召喚したモンスターいる.
		NonSummonMonster,		// 召喚したモンスターいない.

		/// <summary>
		/// The Damage Over/Under pairs run from 100 down to 10 in steps of 10, each as an adjacent
		/// pair.
		/// </summary>
		DamageOver100,			// 与えたダメージが100パーセント越え.
		DamageUnder100,			// 与えたダメージが100パーセント未満.

		DamageOver90,			// 与えたダメージが90パーセント越え.
		DamageUnder90,			// 与えたダメージが90パーセント未満.

		DamageOver80,			// 与えたダメージが80パーセント越え.
		DamageUnder80,			// 与えたダメージが80パーセント未満.

		DamageOver70,			// 与えたダメージが70パーセント越え.
		DamageUnder70,			// 与えたダメージが70パーセント未満.

		DamageOver60,			// 与えたダメージが60パーセント越え.
		DamageUnder60,			// 与えたダメージが60パーセント未満.

		DamageOver50,			// 与えたダメージが50パーセント越え.
		DamageUnder50,			// 与えたダメージが50パーセント未満.

		DamageOver40,			// 与えたダメージが40パーセント越え.
		DamageUnder40,			// 与えたダメージが40パーセント未満.

		DamageOver30,			// 与えたダメージが30パーセント越え.
		DamageUnder30,			// 与えたダメージが30パーセント未満.

		DamageOver20,			// 与えたダメージが20パーセント越え.
		DamageUnder20,			// 与えたダメージが20パーセント未満.

		DamageOver10,			// 与えたダメージが10パーセント越え.
		DamageUnder10,			// 与えたダメージが10パーセント未満.

		/// <summary>
		/// The buff and debuff condition groups each hold six members: Host, Target and Party, each
		/// with and without.
		/// </summary>
		HostAttachedBuffAir,	// ホストが、浮遊状態.
		HostNotAttachedBuffAir, // ホストが、浮遊無し.
		TargetAttachedBuffAir,	// ターゲットが、浮遊状態.
		TargetNotAttachedBuffAir,// ターゲットが、浮遊無し.
		PartyAttachedBuffAir,	// パーティー上に、浮遊状態.
		PartyNotAttachedBuffAir,// パーティー上に、浮遊無し.

		HostAttachedDebuffSleep,            // ホストに、睡眠状態.
		HostNotAttachedDebuffSleep,         // ホストに、睡眠無し.
		TargetAttachedDebuffSleep,          // ターゲットに、睡眠状態.
		TargetNotAttachedDebuffSleep,       // ターゲットに、睡眠無し.
		PartyAttachedDebuffSleep,           // パーティ上に、睡眠状態.
		PartyNotAttachedDebuffSleep,        // パーティ上に、睡眠無し.

		HostAttachedDebuffArmorbreak,       // ホストに、魔防破壊状態.
		HostNotAttachedDebuffArmorbreak,    // ホストに、魔防破壊状態無し.
		TargetAttachedDebuffArmorbreak,     // ターゲットに、魔防破壊状態.
		TargetNotAttachedDebuffArmorbreak,  // ターゲットに、魔防破壊無し.
		PartyAttachedDebuffArmorbreak,      // パーティ上に、魔防破壊状態.
		PartyNotAttachedDebuffArmorbreak,   // パーティ上に、魔防破壊状態無し.

		Over1Damage,							// 回復じゃないダメージを受けた.
		NoDamage,								// ダメージを受けていない.

		HostAttachedDebuffTaming,				// ホストに、チャーム状態.
		HostNotAttachedDebuffTaming,			// ホストに、チャーム状態無し.
		TargetAttachedDebuffTaming,				// ターゲットに、チャーム状態.
		/// <summary>
		/// The comment matches the line above it, but by position this member is the "not attached"
		/// case.
		/// </summary>
		TargetNotAttachedDebuffTaming,			// ターゲットに、チャーム状態.
		PartyAttachedDebuffTaming,				// パーティ上に、チャーム状態.
		PartyNotAttachedDebuffTaming,			// パーティ上に、チャーム状態.

		TargetIsParty,							// 対象がパーティ.
		TargetIsNotParty,						// 対象がパーティいではない.
		TargetIsCharacter,						// 対象が冒険者.
		TargetIsNotCharacter,					// 対象が冒険者いではない.
		TargetIsMonster,						// 対象がモンスター.
		TargetIsNotMonster,						// 対象がモンスターではない.
		TargetIsOtherMonster,					// 対象がほかのモンスター.
		OwnerIsOtherMonster,					// 発動者がほかのモンスター.
		TargetMonsterIsMimicing,				// 対象モンスターが擬態状態.
		TargetMonsterIsNotMimicing,				// 対象モンスターが擬態状態ではない.
		OwnerMonsterIsMimicing,					// 発動者モンスターが擬態状態.
		OwnerMonsterIsNotMimicing,				// 発動者モンスターが擬態状態ではない.

		/// <summary>
		/// AttackDamage mirrors the Damage series above, but is a separate set of values.
		/// </summary>
		AttackDamageOver100,					// 与えたダメージが100パーセント越え.
		AttackDamageUnder100,					// 与えたダメージが100パーセント未満.

		AttackDamageOver90,						// 与えたダメージが90パーセント越え.
		AttackDamageUnder90,					// 与えたダメージが90パーセント未満.

		AttackDamageOver80,						// 与えたダメージが80パーセント越え.
		AttackDamageUnder80,					// 与えたダメージが80パーセント未満.

		AttackDamageOver70,						// 与えたダメージが70パーセント越え.
		AttackDamageUnder70,					// 与えたダメージが70パーセント未満.

		AttackDamageOver60,						// 与えたダメージが60パーセント越え.
		AttackDamageUnder60,					// 与えたダメージが60パーセント未満.

		AttackDamageOver50,						// 与えたダメージが50パーセント越え.
		AttackDamageUnder50,					// 与えたダメージが50パーセント未満.

		AttackDamageOver40,						// 与えたダメージが40パーセント越え.
		AttackDamageUnder40,					// 与えたダメージが40パーセント未満.

		AttackDamageOver30,						// 与えたダメージが30パーセント越え.
		AttackDamageUnder30,					// 与えたダメージが30パーセント未満.

		AttackDamageOver20,						// 与えたダメージが20パーセント越え.
		AttackDamageUnder20,					// 与えたダメージが20パーセント未満.

		AttackDamageOver10,						// 与えたダメージが10パーセント越え.
		AttackDamageUnder10,					// 与えたダメージが10パーセント未満.

		TargetMonsterIsLiving,					// 対象モンスターが生存中.
		TargetMonsterIsDying,					// 対象モンスターが瀕死.

		OwnerMonsterIsLiving,					// 発動者モンスターが、生存中.
		OwnerMonsterIsDying,					// 発動者モンスターが、瀕死.

		DamageElementNone,					// 攻撃属性がない.
		DamageElementNotNone,				// 攻撃属性がある.

		/// <summary>
		/// Each element has an adjacent pair, with the Not form right after the plain form.
		/// </summary>
		DamageElementFlame,					// 攻撃属性が炎・・　以下はすべての属性の条件
		DamageElementNotFlame,		//! 攻撃属性が炎ではない
		DamageElementThunder,		//! 攻撃属性が雷 
		DamageElementNotThunder,	//! 攻撃属性が雷ではない
		DamageElementIce,			//! 攻撃属性が氷  
		DamageElementNotIce,		//! 攻撃属性が氷ではない
		DamageElementWind,			//! 攻撃属性が風   
		DamageElementNotWind,		//! 攻撃属性が風ではない
		DamageElementLight,			//! 攻撃属性が光   
		DamageElementNotLight,		//! 攻撃属性が光ではない
		DamageElementDark,			//! 攻撃属性が闇   
		DamageElementNotDark,		//! 攻撃属性が闇ではない

		PartyHaveIngredient,		//! パーティが食材を持っている
		PartyDontHaveIngredient,	//! パーティが食材を持っていない

		PanelOpenState,				//! パネルオープン状態
		NoPanelOpenState,			//! パネルオープンしていない状態

		BossMonster,				//! モンスターの種別がマイン（もしかして、フロアボスって全てマインのこと調べる必要ありか？、
		NonBossMonster,				//! モンスターの種別がマイン以外

		BeforePartyHPOver1,			//! パーティーの体力合計が１以下
		PartyHP0,					//! パーティ全員の体力が0
		PartyBuffAirOver20,			//! パーティ上の強化：浮遊効果が２０%超 21%以上

		/// <summary>
		/// The Fever group follows the same Host/Target/Party pattern as the other debuff groups.
		/// </summary>
		HostAttachedDebuffFever,					// パーティ上に​異常：フィーバー​１個でもあるか
		HostNotAttachedDebuffFever,					//	パーティ上に異常：フィーバーが１個も無いか
		TargetAttachedDebuffFever,					// 対象に異常：フィーバー１個でもあるか
		TargetNotAttachedDebuffFever,				// 対象に異常：フィーバー１個もないか
		PartyAttachedDebuffFever,					// パーティ上に​異常：フィーバー​１個でもあるか
		PartyNotAttachedDebuffFever,				// パーティ上に異常：フィーバー１個もないか
		NonMonsterPanelNoExist,						// モンスター出現以外のパネルが残っていない.

	/// <summary>
	/// Max is one past the last condition; every member above is implicit, so inserting one
	/// anywhere renumbers all later values.
	/// </summary>
	Max,
	}
}
