namespace MinoType {
	//! モンスターの種類
	public enum MonsterMimicryType{
		/// <summary>
		/// None is 0; the mimic forms start at Stair = 1.
		/// </summary>
		None=0,
		Stair = 1,			//!< 階段.
		Indication,			//!< 看板.
		/// <summary>
		/// The numbered WhippedCream, FevaChicken, Squid and ConsaCarrot runs each hold four
		/// consecutive values; WhippedCream is 3 to 6.
		/// </summary>
		WhippedCream1,		//!< ホイップクリーム１.
		WhippedCream2,		//!< ホイップクリーム２.
		WhippedCream3,		//!< ホイップクリーム３.
		WhippedCream4,		//!< ホイップクリーム４.
		ItemLifeOrb,				//!< アイテム生命の宝珠.
		ItemMagicHourglass,			//!< アイテム魔導の砂時計.
		ItemEarthLens,		//!< アイテム真理のルーペ.
		ItemEmptySpacePrism,		//!< アイテム虚無の砂塵「此処から２０」.
		FevaChicken1,		//!< フェバチキン１.
		FevaChicken2,		//!< フェバチキン２.
		FevaChicken3,		//!< フェバチキン３.
		FevaChicken4,		//!< フェバチキン４.
		/// <summary>
		/// Squid1 to Squid4 are 15 to 18.
		/// </summary>
		Squid1,			//!< イカ１.
		Squid2,			//!< イカ２.
		Squid3,			//!< イカ３.
		Squid4,			//!< イカ４.
		ConsaCarrot1,		//!< コンサーニンジン１.
		ConsaCarrot2,		//!< コンサーニンジン２.
		ConsaCarrot3,		//!< コンサーニンジン３.
		ConsaCarrot4,		//!< コンサーニンジン４.

		/// <summary>
		/// Max is 23, one past ConsaCarrot4 = 22.
		/// </summary>
		Max,					//!< MAX.
	}
}
