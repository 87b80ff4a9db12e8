/*
 * Turns raw integers from data into the enum types of this namespace, one static Convert per enum.
 * Each one compares the value against a single upper bound and casts it directly when it is below.
 * At or above the bound it writes a red rich-text log line naming the converter and value, then
 * returns a fixed fallback member. Only the upper bound is tested, so negative inputs are cast
 * without a log. Callers cannot tell a fallback from a real value of the same member, so the log
 * line is the only trace of bad data.
 */
namespace MinoType
{
	/// <summary>
	/// エリアタイプ型の定義変換クラス
	/// </summary>
	public   class ConvertAreaType
	{
		public   static AreaType Convert(int num)
		{
			// Bound 5: values up to 4 are cast, and 5 or more log and become AreaType.Normal.
			if( num >= 5 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertAreaType.Convert() [エリアタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return AreaType.Normal;
			}
			return (AreaType)num;
		}
	}

	/// <summary>
	/// バフのカテゴリ型の定義変換クラス
	/// </summary>
	public   class ConvertBuffCategory
	{
		public   static BuffCategory Convert(int num)
		{
			// Bound 3: a value of 3 logs and becomes BuffCategory.Damage.
			if( num >= 3 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertBuffCategory.Convert() [バフのカテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return BuffCategory.Damage;
			}
			return (BuffCategory)num;
		}
	}

	/// <summary>
	/// バフの効果値タイプ型の定義変換クラス
	/// </summary>
	public   class ConvertBuffParameterType
	{
		/// <summary>
		/// Values of 3 or more fall back to BuffParameterType.Count, so callers receive Count for
		/// bad data.
		/// </summary>
		public   static BuffParameterType Convert(int num)
		{
			if( num >= 3 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertBuffParameterType.Convert() [バフの効果値タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return BuffParameterType.Count;
			}
			return (BuffParameterType)num;
		}
	}

	/// <summary>
	/// バフの種別型の定義変換クラス
	/// </summary>
	public   class ConvertBuffType
	{
		public   static BuffType Convert(int num)
		{
			// Bound 2: only values below 2 are cast, and anything else becomes BuffType.Always.
			if( num >= 2 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertBuffType.Convert() [バフの種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return BuffType.Always;
			}
			return (BuffType)num;
		}
	}

	/// <summary>
	/// キャラの成長タイプ型の定義変換クラス
	/// </summary>
	public   class ConvertCharaGrowthType
	{
		public   static CharaGrowthType Convert(int num)
		{
			// Bound 13: values up to 12 are cast, and 13 or more become CharaGrowthType.Fast.
			if( num >= 13 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCharaGrowthType.Convert() [キャラの成長タイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return CharaGrowthType.Fast;
			}
			return (CharaGrowthType)num;
		}
	}

	/// <summary>
	/// キャラパラメータ型の定義変換クラス
	/// </summary>
	public   class ConvertCharaParameter
	{
		public   static CharaParameter Convert(int num)
		{
			// Bound 11: values up to 10 are cast, and 11 or more become CharaParameter.Attack.
			if( num >= 11 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCharaParameter.Convert() [キャラパラメータ]の定義の変換に失敗しました。-> {0}</color>", num);
				return CharaParameter.Attack;
			}
			return (CharaParameter)num;
		}
	}

	/// <summary>
	/// キャラのレア度型の定義変換クラス
	/// </summary>
	public   class ConvertCharaRarity
	{
		public   static CharaRarity Convert(int num)
		{
			// Bound 6: values up to 5 are cast, and 6 or more become CharaRarity.Rare1.
			if( num >= 6 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCharaRarity.Convert() [キャラのレア度]の定義の変換に失敗しました。-> {0}</color>", num);
				return CharaRarity.Rare1;
			}
			return (CharaRarity)num;
		}
	}

	/// <summary>
	/// 調理カテゴリ型の定義変換クラス
	/// </summary>
	public   class ConvertCookCategory
	{
		public   static CookCategory Convert(int num)
		{
			// Bound 6: values up to 5 are cast, and 6 or more become CookCategory.Bake.
			if( num >= 6 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCookCategory.Convert() [調理カテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return CookCategory.Bake;
			}
			return (CookCategory)num;
		}
	}

	/// <summary>
	/// 調理器具のレア度型の定義変換クラス
	/// </summary>
	public   class ConvertCookwareRarity
	{
		public   static CookwareRarity Convert(int num)
		{
			// Bound 3: values up to 2 are cast, and 3 or more become CookwareRarity.Rare1.
			if( num >= 3 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCookwareRarity.Convert() [調理器具のレア度]の定義の変換に失敗しました。-> {0}</color>", num);
				return CookwareRarity.Rare1;
			}
			return (CookwareRarity)num;
		}
	}

	/// <summary>
	/// カウンターカテゴリ型の定義変換クラス
	/// </summary>
	public   class ConvertCounterCategory
	{
		public   static CounterCategory Convert(int num)
		{
			// Bound 2: values below 2 are cast, and anything else becomes CounterCategory.Dungeon.
			if( num >= 2 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCounterCategory.Convert() [カウンターカテゴリ]の定義の変換に失敗しました。-> {0}</color>", num);
				return CounterCategory.Dungeon;
			}
			return (CounterCategory)num;
		}
	}

	/// <summary>
	/// カウンタータイプ型の定義変換クラス
	/// </summary>
	public   class ConvertCounterType
	{
		public   static CounterType Convert(int num)
		{
			// Bound 49, the largest here: values up to 48 are cast, and 49 or more become
			// CounterType.PlayerNoun.
			if( num >= 49 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertCounterType.Convert() [カウンタータイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return CounterType.PlayerNoun;
			}
			return (CounterType)num;
		}
	}

	/// <summary>
	/// デバイスタイプ型の定義変換クラス
	/// </summary>
	public   class ConvertDeviceType
	{
		public   static DeviceType Convert(int num)
		{
			// Bound 3: values up to 2 are cast, and 3 or more become DeviceType.Mobile.
			if( num >= 3 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertDeviceType.Convert() [デバイスタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return DeviceType.Mobile;
			}
			return (DeviceType)num;
		}
	}

	/// <summary>
	/// ダンジョンタイプ型の定義変換クラス
	/// </summary>
	public   class ConvertDungeonType
	{
		public   static DungeonType Convert(int num)
		{
			// Bound 3: values up to 2 are cast, and 3 or more become DungeonType.Standard.
			if( num >= 3 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertDungeonType.Convert() [ダンジョンタイプ]の定義の変換に失敗しました。-> {0}</color>", num);
				return DungeonType.Standard;
			}
			return (DungeonType)num;
		}
	}

	/// <summary>
	/// 属性型の定義変換クラス
	/// </summary>
	public   class ConvertElementType
	{
		public   static ElementType Convert(int num)
		{
			// Bound 7: values up to 6 are cast, and 7 or more become ElementType.None.
			if( num >= 7 )
			{
				Evlalin.Debug.LogFormat("<color=red>MinoType.ConvertElementType.Convert() [属性]の定義の変換に失敗しました。-> {0}</color>", num);
				return ElementType.None;
			}
			return (ElementType)num;
		}
	}
}
