namespace MinoType {
	/// <summary>  Python対応済
	/// カウンタータイプ
	/// </summary>
	public enum CounterType {
		/// <summary>
		/// The counter types are numbered from 1; 0 is PlayerNoun, a counter that counts nothing.
		/// </summary>
		PlayerNoun = 0,
		KillMonster	= 1,			//! 倒したモンスター数：　上記の直後にフロアーの階数指定（９は９階もしくは９F）
		KillTargetMonster,			//! 倒した指定モンスター数：　ここから現行はなし、すぐ下にキルカウントの超スピードカウント代用、直後にモンスターワーク指定
		KillFloorAllMonster,		//! 最後に倒したモンスター全滅：　階数（仕様・カウント上限はない方向で、戻った際に突破した数だけいう）
		KillAllMonster,				//! ダンジョン内で倒したモンスター全滅
		OneAttackKillMonster,		//! 一撃で倒したモンスター
		OpenPanel,					//! パネルをめくる数：　上記の直後にフロアーの階数指定（９は９階もしくは９Fより）
		UseSkill,					//! スキルを使用する（使用回数持ってない）
		UseItem,					//! アイテムを使用する（使用回数持ってない）
		NotUseItemClear,			//! アイテムを使用せず クリア（権利当たったらで良さそう）
		GetFloorCompeteBonus,		//! 特定階でコンプリート報酬獲得：　上記の直後にフロアーの階数指定（９は９階もしくは９F）
		/// <summary>
		/// GetTacticalBonus is 11.
		/// </summary>
		GetTacticalBonus,			//! 戦術ボーナス獲得

		/// <summary>
		/// ReachFloor is 12, continuing from GetTacticalBonus.
		/// </summary>
		ReachFloor,					//! 特定階に到達：謎だが上記の直後にフロアーの階数指定（９は９階もしくは９F）
		ReachTargetDungeonFloor,	//! 特定のダンジョンの特定の階に到達：上記の直後にフロアーIDの指定
		GetIngredient,				//! 食材の獲得数
		GetTargetIngredient,		//! 指定の食材を指定料獲得：上記の直後に食材マスターIDの指定
		GetHQIngredient,			//! 上級食材を指定個数獲得：内容はよくわからなかったので、上のコードで入る食材マスター以下に追加した
		AttackDamage,				//! 与えたダメージは高くなるように変更する　エデンだと・・
		GetSoul,					//! ソウルを指定量獲得する
		GetGold,					//! 金の獲得量
		GetGoldInDungeon,			//! ダンジョン中金獲得量
		UnderPeople,				//! ダンジョンのパーティ人数が特定の数以下である場合にカウントUPにしてほしいと思「一人以下の数」
		UnderPeopleAndSameWepon,	//! ダンジョンのパーティ人数が特定の数以下である場合で、同種の武器を持つ場合して良いかも「一人以下で同武器」

		OverRarity,					//! ダンジョン途中に指定したレアリティ以上の人が増えた　このパネルじゃないとけど・・「キャラレア指定」
		NotUseResurrectionNostrum,	//! 不死の妙薬使わない
		/// <summary>
		/// CookFood is 25, CookTargetFood is 26 and CookOverNutrientFood is 27.
		/// </summary>
		CookFood,					//! 料理を申請回数指定
		CookTargetFood,				//! 指定しているメニューを申請回数指定
		CookOverNutrientFood,		//! 料理(肉、魚、野菜)栄養素をX以上をY回カウント(栄養素の数値だけ指定可能。選択栄養素は使わないん)
		/// <summary>
		/// Set to 29, so 28 is not used.
		/// </summary>
		CookWithTargetIngrediet = 29,	//! 指定食材使って料理申請回数指定
		CookWithHQIngredient,		//! 調理上級食材(マスター指定なし全て
		CookSameChefGoodNutrient,	//! 同じシェフでいいとこどり栄養素数を成功させるたびにカウント
		/// <summary>
		/// CookWithCookWare is 32.
		/// </summary>
		CookWithCookWare,			//! 鍋など調理器具指定して料理を作る

		/// <summary>
		/// EatFood is 33 to EatTargetNutrientFood at 35.
		/// </summary>
		EatFood,					//! 食べるメニュー回数指定
		EatTargetFood,				//! 指定料理食べる回数メニュー指定
		EatTargetNutrientFood,		//! 指定栄養素料理食べる回数カウント
		/// <summary>
		/// Set to 39, so 36 to 38 are not used.
		/// </summary>
		EatWithTargetIngredient = 39,	//! 指定料理食べる回数カウント

		/// <summary>
		/// LevelUpAutoSkill is 40 by position.
		/// </summary>
		LevelUpAutoSkill,				//! 進化盤（旧自動スキル）レベル上げた		

		/// <summary>
		/// Set to 43, so 41 and 42 are not used.
		/// </summary>
		ReceiveHonorarium = 43,				//! 共有メニュー受注回数「謝礼を受け取る」
		/// <summary>
		/// Set to 45, so 44 is not used; the members from here on carry explicit values.
		/// </summary>
		DungeonClear = 45,				//! ダンジョンクリア回数
		DungeonMaxReachFloorNo = 46,	//! ダンジョン毎の最高到達階
		ReceiveHonorariumTargetFood = 47,		//! 指定共有メニュー受注回数
		DungeonPlay = 48,                    //! 冒険を開始した回数

		/// <summary>
		/// Max is 49, one past DungeonPlay; it is not a count, because of the unused values.
		/// </summary>
		Max,
	}
}
