/// <summary>
/// NetworkAPI ext.
/// </summary>
namespace Network
{
	using System.Collections.ObjectModel;

	/// <summary>
	/// Holds three parallel read-only tables of 106 rows each: a path under "/app/api/v1/", a
	/// request method and a timeout. Each extension method on NetworkAPI casts the value to int and
	/// uses it as a row number in one table. Position is the only link between a NetworkAPI value
	/// and its row, so each member's int value must equal its row. Adding, removing or reordering
	/// an endpoint means editing all three tables at the same position, in step with the enum.
	/// </summary>
	internal static class NetworkAPIExt
	{

		//--------------------------------------------------------------------------
		//	declarations
		//--------------------------------------------------------------------------
		public	enum	RequestType
		{
			/// <summary>
			/// Get is pinned to 0 and Post follows implicitly as 1. The method table stores these
			/// members directly, so it does not depend on the numbers, but any cast between
			/// RequestType and int relies on this numbering.
			/// </summary>
			Get					=0,
			/// <summary>
			/// Post has no explicit value, so a member inserted between Get and Post would take 1
			/// and push Post to 2.
			/// </summary>
			Post
		}


		//--------------------------------------------------------------------------
		//	const/readonly
		//--------------------------------------------------------------------------
		private const string	URL_APIVER			= "/app/api/v1/";	//!< APIバージョン


		//--------------------------------------------------------------------------
		#region パス定義
		/// <summary>
		/// path URL collection.
		/// </summary>
		private	static readonly ReadOnlyCollection<string>		URLArray =
		System.Array.AsReadOnly (new string[] {
			URL_APIVER + "service/info",
			URL_APIVER + "service/version",
			URL_APIVER + "service/maintenance",
			URL_APIVER + "asset/version",
			URL_APIVER + "session/create",
			URL_APIVER + "session/gateway",
			URL_APIVER + "session/update",
			URL_APIVER + "session/delete",
			URL_APIVER + "info/list",
			URL_APIVER + "info/detail",
			URL_APIVER + "coin/get",
			URL_APIVER + "coin/summary",
			URL_APIVER + "coin/cesalimit",
			URL_APIVER + "coin/create",
			URL_APIVER + "coin/update/ios",
			URL_APIVER + "coin/update/android",
			URL_APIVER + "user/system/exist",
			URL_APIVER + "user/system/create",
			URL_APIVER + "user/system/login",
			URL_APIVER + "user/system/get",
			URL_APIVER + "user/system/birth",
			URL_APIVER + "user/system/device",
			URL_APIVER + "user/system/device/delete",
			URL_APIVER + "table/gacha/list",
			URL_APIVER + "table/lucky/bonus",
			URL_APIVER + "user/info",
			URL_APIVER + "user/info/update",
			URL_APIVER + "user/info/bridgeregist/update",
			URL_APIVER + "user/account",
			URL_APIVER + "user/party/list",
			URL_APIVER + "user/party/list/update",
			URL_APIVER + "user/profile",
			URL_APIVER + "user/profile/chara/update",
			URL_APIVER + "user/profile/solche/update",
			URL_APIVER + "user/follow/add",
			URL_APIVER + "user/follow/delete",
			URL_APIVER + "user/follow/list",
			URL_APIVER + "user/follow/location/regist",
			URL_APIVER + "user/follow/location/search",
			URL_APIVER + "user/follower",
			URL_APIVER + "user/follower/list",
			URL_APIVER + "user/helper/list",
			URL_APIVER + "user/area/list",
			URL_APIVER + "user/area/prologue/update",
			URL_APIVER + "user/dungeon/list",
			URL_APIVER + "user/dungeon/start",
			URL_APIVER + "user/dungeon/exit",
			URL_APIVER + "user/dungeon/retry",
			URL_APIVER + "user/dungeon/hierarchy",
			URL_APIVER + "user/dungeon/play",
			URL_APIVER + "user/restaurant",					// info
			URL_APIVER + "user/restaurant/start",
			URL_APIVER + "user/restaurant/update",
			URL_APIVER + "user/restaurant/reward",
			URL_APIVER + "user/restaurant/food/eat",
			URL_APIVER + "user/restaurant/permitfood/eat",
			URL_APIVER + "user/restaurant/autoskill/update",
			URL_APIVER + "user/restaurant/myshare/food/update",
			URL_APIVER + "user/myshare/food/list",
			URL_APIVER + "user/myshare/food/reward",
			URL_APIVER + "user/share/food/list",
			URL_APIVER + "user/share/food/eat",
			URL_APIVER + "user/ingredient/harvest/update",
			URL_APIVER + "user/ingredient/harvest/reward",
			URL_APIVER + "user/player",
			URL_APIVER + "user/chara/list",
			URL_APIVER + "user/chara/list/detail",
			URL_APIVER + "user/chara/lock",
			URL_APIVER + "user/chara/sale",
			URL_APIVER + "user/chara/book",
			URL_APIVER + "user/equipment/list",
			URL_APIVER + "user/equipment/list/detail",
			URL_APIVER + "user/equipment/lock",
			URL_APIVER + "user/ingredient/list",
			URL_APIVER + "user/ingredient/sale",
			URL_APIVER + "user/cookware/list",
			URL_APIVER + "user/goods/list",
			URL_APIVER + "user/goods/exchange",
			URL_APIVER + "user/tutorial",
			URL_APIVER + "user/tutorial/progress/update",
			URL_APIVER + "user/tutorial/endflag/update",
			URL_APIVER + "user/gacha/list",
			URL_APIVER + "user/gacha/gem/try",
			URL_APIVER + "user/gacha/ticket/try",
			URL_APIVER + "user/presentbox/list",
			URL_APIVER + "user/presentbox/gold",
			URL_APIVER + "user/presentbox/gem",
			URL_APIVER + "user/presentbox/goods",
			URL_APIVER + "user/presentbox/chara",
			URL_APIVER + "user/presentbox/equipment",
			URL_APIVER + "user/presentbox/ingredient",
			URL_APIVER + "user/presentbox/cookware",
			URL_APIVER + "user/presentbox/food/eat",
			URL_APIVER + "user/premiumpoint/list",
			URL_APIVER + "user/premiumpoint/exchange",
			URL_APIVER + "user/bonus/login",
			URL_APIVER + "user/solcherequest/list",
			URL_APIVER + "user/solcherequest/reward",
			URL_APIVER + "user/solcherequest/cancel",
			URL_APIVER + "user/event/list",
			URL_APIVER + "user/ranking/list",
			URL_APIVER + "user/ranking/normal",
			URL_APIVER + "user/ranking/event",
			URL_APIVER + "user/ranking/normal/result",
			URL_APIVER + "user/ranking/event/result",
			URL_APIVER + "user/onceday/dungeon/unlock"
			});
		#endregion


		//--------------------------------------------------------------------------
		//	readonly
		//--------------------------------------------------------------------------
		private	static readonly ReadOnlyCollection<RequestType>		RequestTypeArray =
		System.Array.AsReadOnly (new RequestType[] {
			RequestType.Post,
			RequestType.Get,
			RequestType.Get,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			
			RequestType.Get,
			RequestType.Get,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Get,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Get,
			
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			
			RequestType.Get,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Get,
			RequestType.Get,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Post,
			RequestType.Get,
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Post,
			
			RequestType.Get,
			RequestType.Post,
			RequestType.Post,
			RequestType.Get,
			RequestType.Get,
			RequestType.Post
			});

		/// <summary>
		/// The method table above and this timeout table are laid out ten rows per block, separated
		/// by blank lines. Block k holds rows 10k to 10k+9, and the final block of six holds rows
		/// 100 to 105, matching the 106 paths. Every timeout is 30 except three rows set to 60.
		/// These are row 46 (seventh of the fifth block, path "user/dungeon/exit") and rows 63 and
		/// 68 (fourth and ninth of the seventh block). TimeOut returns the number as is, with no
		/// unit attached here.
		/// </summary>
		private	static readonly ReadOnlyCollection<float>			TimeOutArray =
		System.Array.AsReadOnly (new float[] {
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			60f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			60f,
			30f,
			30f,
			30f,
			30f,
			60f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			30f,
			
			30f,
			30f,
			30f,
			30f,
			30f,
			30f
			});


		//--------------------------------------------------------------------------
		//	
		//--------------------------------------------------------------------------
		/// <summary>
		/// url with host.
		/// </summary>
		/// <returns>The UR.</returns>
		/// <param name="api">Api.</param>
		/// <param name="host">Host.</param>
		/// <param name="secure">If set to <c>true</c> secure.</param>
		public static string URL( this NetworkAPI api, string host, bool secure )
		{
			return (secure?"https://":"http://") + host + URLArray[(int)api];
		}

		/// <summary>
		/// access type.
		/// </summary>
		/// <returns>The type.</returns>
		/// <param name="api">Api.</param>
		public static RequestType Type( this NetworkAPI api )
		{
			// Reads the same row of the method table that URL reads from the path table, so the
			// two results agree only while both tables keep the same order. For example, row 0
			// ("service/info") gives Post, while rows 1 to 3 (service version, service maintenance
			// and asset version) give Get.
			return RequestTypeArray[(int)api];
		}

		/// <summary>
		/// timeout.
		/// </summary>
		/// <returns>The out.</returns>
		/// <param name="api">Api.</param>
		public static float TimeOut( this NetworkAPI api )
		{
			// Returns the raw float from the timeout table for the api's row: 30 for most
			// endpoints and 60 for the three rows noted at the table. Like URL and Type, it throws
			// ArgumentOutOfRangeException for a value outside 0 to 105 and applies no clamping or
			// fallback.
			return TimeOutArray[(int)api];
		}
	}
}
