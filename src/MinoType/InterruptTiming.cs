namespace MinoType {
	/// <summary>
	/// 割り込みタイミング
	/// </summary>
	public enum InterruptTiming {

		/* ゲームステート割り込みポイント */
		None=0,
		/// <summary>
		/// StartStateBefore through GameOverStateAfter take the values 1 to 30 in pairs, with
		/// Before odd and After even.
		/// </summary>
		StartStateBefore,						// スタートステート前.
		StartStateAfter,						// スタートステート後.
		WaitStateBefore,						// 待機ステート前.
		WaitStateAfter,							// 待機ステート後.
		AttackStateBefore,						// 攻撃ステート前.
		AttackStateAfter,						// 攻撃ステート後.
		PanelOpenStateBefore,					// パネルおめくりステート前.
		PanelOpenStateAfter,					// パネルおめくりステート後.
		MoveFloorStateBefore,					// 移動ステート前.
		MoveFloorStateAfter,					// 移動ステート後.
		UseSkillStateBefore,					// スキル使用ステート前.
		UseSkillStateAfter,						// スキル使用ステート後.
		UseItemStateBefore,						// アイテム使用ステート前.
		UseItemStateAfter,						// アイテム使用ステート後.
		GetItemStateBefore,						// アイテム取得ステート前.
		GetItemStateAfter,						// アイテム取得ステート後.
		GetIngredientStateBefore,				// 食材取得ステート前.
		GetIngredientStateAfter,				// 食材取得ステート後.
		GetCookwareStateBefore,					// 調理器具取得ステート前.
		GetCookwareStateAfter,					// 調理器具取得ステート後.
		GetGoldStateBefore,						// 金取得ステート前.
		GetGoldStateAfter,						// 金取得ステート後.
		GetEquipmentStateBefore,				// 装備取得ステート前.
		GetEquipmentStateAfter,					// 装備取得ステート後.
		MonsterActionStateBefore,				// モンスター行動ステート前.
		MonsterActionStateAfter,				// モンスター行動ステート後.
		ClearStateBefore,						// クリアステート前.
		ClearStateAfter,						// クリアステート後.
		GameOverStateBefore,					// ゲームオーバーステート前.
		GameOverStateAfter,						// ゲームオーバーステート後.

		/// <summary>
		/// TurnStart is 31 and TurnEnd is 32.
		/// </summary>
		TurnStart,								// ターン開始、初回wait送りの直後.
		TurnEnd,								// ターン終了、全員のターンが終わった時.

		/// <summary>
		/// The Cast pairs run from 33 to 42.
		/// </summary>
		CastSkillBefore,								// スキル利用前.
		CastSkillAfter,									// スキル利用後.
		CastItemBefore,									// アイテム利用前.
		CastItemAfter,									// アイテム利用後.
		CastBuffBefore,									// バフ利用前.
		CastBuffAfter,									// バフ利用後.
		CastDebuffBefore,								// デバフ利用前.
		CastDebuffAfter,								// デバフ利用後.
		CastAutoSkillBefore,							// 自動スキル利用前.
		CastAutoSkillAfter,								// 自動スキル利用後.
		/// <summary>
		/// AttackBefore is 43 by position.
		/// </summary>
		AttackBefore,									// 攻撃直前.
		/// <summary>
		/// Set explicitly to 101, so it is not adjacent to AttackBefore; the member below resets
		/// the count.
		/// </summary>
		AttackAfter = 101,								// 攻撃直後.
		/// <summary>
		/// Reset to 44 to continue from AttackBefore = 43; without the reset it would follow 101.
		/// </summary>
		HitCheckBefore = 44,							// ヒット判定直前.
		HitCheckAfter,									// ヒット判定直後.
		/// <summary>
		/// DamageBefore is 46 and DamageAfter is 47.
		/// </summary>
		DamageBefore,									// ダメージ直前（元の0含めて複数回）.
		DamageAfter,									// ダメージ直後（一番上のダメージのみ、モンスターからの反撃などが処理される）.
		HealBefore,										// 回復直前.
		HealAfter,										// 回復直後.
		DeadEffectBefore,								// 死亡判定からの死亡演出直前（真逆の追加探索が入るかも）.
		DeadEffectAfter,								// 死亡演出後（真逆の追加反映が入るかも）.
		/// <summary>
		/// MonsterAIBefore is 52 and MonsterAIAfter is 53.
		/// </summary>
		MonsterAIBefore,								// モンスターの行動AI前.
		MonsterAIAfter,									// モンスターの行動AI後.
		/// <summary>
		/// Placed at 111 and 112, numbers that nothing else uses.
		/// </summary>
		MonsterAIStart = 111,							// モンスターが行動を開始する時.
		MonsterAIEnd = 112,								// モンスターが行動を終了する時.

		/// <summary>
		/// Reset to 54 to continue from MonsterAIAfter = 53 after the explicit 111 and 112.
		/// </summary>
		TacticalBonusBefore = 54,						// 戦術ボーナス前（ただ数値表示は気になる方に配慮した方がいいと思います.
		TacticalBonusAfter,								// 戦術ボーナス後（各種増加のアップ系はここだと面倒、ここでその場に居る敵の能力値を下げたりはやめて、見た目と実態がそれるとやばい）.
		/// <summary>
		/// The implicit pairs continue from here: FloorComplete is 56/57 and GetGold is 58/59.
		/// </summary>
		FloorCompleteBonusBefore,						// 全パネルオープン達成後の更新前.
		FloorCompleteBonusAfter,						// 全パネルオープン達成後の更新直後.
		GetGoldBefore,									// 金を取る前（追加）.
		GetGoldAfter,									// 金を取った後（減少系はここでしか無理）.
		GetIngredientBefore,							// 食材を取る前（追加）.
		GetIngredientAfter,								// 食材を取った後（変更系はここでしか無理）.
		GetEquipmentBefore,								// 装備を取る前（追加）.
		GetEquipmentAfter,								// 装備を取った後（変更系はここでしか無理）.
		GetCookwareBefore,								// 調理器具を取る前（追加）.
		GetCookwareAfter,								// 調理器具を取った後（変更系はここでしか無理）.
		/// <summary>
		/// PanelOpenBefore is 66 and PanelOpenAfter is 67.
		/// </summary>
		PanelOpenBefore,								// パネルを開く前（変更系はここでしか無理かも、生成前追加なら直前効果で良いかも）.
		PanelOpenAfter,									// パネルを開いた後（生成後変更系はここでしか無理）.
		/// <summary>
		/// AppearMonsterBefore is 68 and AppearMonsterAfter is 69.
		/// </summary>
		AppearMonsterBefore,							// モンスターの出現後 ⇒ モンスターの出現前 に差し替え.
		AppearMonsterAfter,								// モンスターを倒した後（変更系はここでしか無理.
		GetSoulBefore,									// ソウル取得前.
		GetSoulAfter,									// ソウル取得後.
		SoulBoostBefore,								// ソウルブースト前.
		SoulBoostAfter,									// ソウルブースト後.
		UseCharaSkillBefore,							// キャラスキル使用前.
		UseCharaSkillAfter,								// キャラスキル使用後.
		UseStairsBefore,								// 階段使用前.
		UseStairsAfter,									// 階段使用後.
		UseReturnCircleBefore,							// 帰還魔方陣使用前.
		UseReturnCircleAfter,							// 帰還魔方陣使用後.
		/// <summary>
		/// MoveFloorBefore is 80 and MoveFloorAfter is 81; the MoveFloorState pair at 9/10 is a
		/// different member.
		/// </summary>
		MoveFloorBefore,								// フロア移動前.
		MoveFloorAfter,									// フロア移動後.
		/// <summary>
		/// GameOverBefore is 82 and GameOverAfter is 83.
		/// </summary>
		GameOverBefore,									// ゲームオーバー前.
		GameOverAfter,									// ゲームオーバー後.
		/// <summary>
		/// ClearBefore is 84 and ClearAfter is 85.
		/// </summary>
		ClearBefore,									// クリア前.
		ClearAfter,										// クリア後.
		/// <summary>
		/// StartDungeonBefore is 86 and StartDungeonAfter is 87.
		/// </summary>
		StartDungeonBefore,								// ゲーム開始時 最初のさいころ振り前.
		StartDungeonAfter,								// ゲーム開始時 最初のさいころ前.
		GiveUpBefore,									// ゲームギブアップ時 実行前.
		GiveUpAfter,									// ゲームギブアップ時 実行後.
		/// <summary>
		/// The Add buff and debuff pairs run from 90 to 97.
		/// </summary>
		AddPartyBuffBefore,								// パーティーバフ追加前.
		AddPartyBuffAfter,								// パーティーバフ追加後.
		AddPartyDebuffBefore,							// パーティーデバフ追加前.
		AddPartyDebuffAfter,							// パーティーデバフ追加後.
		AddMonsterBuffBefore,							// モンスターバフ追加前.
		AddMonsterBuffAfter,							// モンスターバフ追加後.
		AddMonsterDebuffBefore,							// モンスターデバフ追加前.
		AddMonsterDebuffAfter,							// モンスターデバフ追加後.
		/// <summary>
		/// AppearMonsterSkill is 98 and has no Before/After pair.
		/// </summary>
		AppearMonsterSkill,								// モンスターが使った行動終了.
		/// <summary>
		/// ReleaseMimicryBefore is 99 and ReleaseMimicryAfter is 100, the last implicit run before
		/// the explicit 101.
		/// </summary>
		ReleaseMimicryBefore,							// 擬態解除前.
		ReleaseMimicryAfter,							// 擬態解除後.
		/// <summary>
		/// Set to 102 to skip AttackAfter = 101; MaxHPAdditionAfter is 103 and PowerUp is 104.
		/// </summary>
		MaxHPAdditionBefore = 102,						// 最大HP加算前.
		MaxHPAdditionAfter,								// 最大HP加算後.
		PowerUp,										// パワーアップ.
		/// <summary>
		/// Values from 105 on are set explicitly so they stay fixed.
		/// </summary>
		LoseComboBonusBefore = 105,						// コンボボーナス喪失前.
		LoseComboBonusAfter = 106,						// コンボボーナス喪失後.
		AddPartyBuffParameterBefore = 107,				// パーティーバフパラメータ加算前
		AddPartyBuffParameterAfter = 108,				// パーティーバフパラメータ加算後
		AddMonsterBuffParameterBefore = 109,			// モンスターバフパラメータ加算前
		AddMonsterBuffParameterAfter = 110,				// モンスターバフパラメータ加算後
		RelievePartyBuffParameterBefore = 113,			// パーティーバフパラメータ減算前
		RelievePartyBuffParameterAfter = 114,			// パーティーバフパラメータ減算後
		RelievePartyDebuffParameterBefore = 115,		// パーティーデバフパラメータ減算前
		RelievePartyDebuffParameterAfter = 116,			// パーティーデバフパラメータ減算後
		RelieveMonsterBuffParameterBefore = 117,		// モンスターバフパラメータ減算前
		RelieveMonsterBuffParameterAfter = 118,			// モンスターバフパラメータ減算後
		RelieveMonsterDebuffParameterBefore = 119,		// モンスターデバフパラメータ減算前
		RelieveMonsterDebuffParameterAfter = 120,		// モンスターデバフパラメータ減算後
		

		/// <summary>
		/// Max is set by hand to 121, one past RelieveMonsterDebuffParameterAfter = 120. Together
		/// the members cover 0 to 120 with no gaps and no duplicates, so a new member needs a free
		/// value and Max raised to match.
		/// </summary>
		Max = 121,
	}
}
