/*
 * Checks the shop flows against an in-process GameServer: gem draws, selling characters and
 * equipment for premium points, a prize exchange and goods bought with gems. Two more tests run
 * OrderTopScene pieces without a server. StartServer sets the address and a GUID-named state file,
 * starts the server and opens a session before returning, so each server test begins with a new
 * player. Run pumps frames until a condition holds and fails the test if it never does.
 */
using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class OrderTests
	{
		/// <summary>
		/// Differs from the addresses the other test classes use, so their servers do not share a
		/// port.
		/// </summary>
		const string Address = "127.0.0.1:8945";

		static GameServer.Server StartServer()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", Address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(Address);
			NetworkManager.SetHostServer(Address);
			bool open = false;
			// Session create, gateway and update run in order from each other's callbacks; the
			// server is handed back only once the last has answered.
			NetworkManager.RequestSessionCreate(r1 => NetworkManager.RequestSessionGateway("uuid-1", r2 => NetworkManager.RequestSessionUpdate(r3 => open = true)));
			Run(() => open);
			return server;
		}

		static void Run(Func<bool> done)
		{
			// Up to 2000 frames with a 5 ms sleep after each. Unlike the loops in the other test
			// files, a timeout fails here at the final assert rather than later as a null
			// reference.
			for (int i = 0; i < 2000 && !done(); i++)
			{
				Host.RunFrame();
				System.Threading.Thread.Sleep(5);
			}
			Assert.True(done());
		}

		[Fact]
		public void AnOrderPaidInGemsAnswersCharactersOfTheDrawKeptInThePlayersListAndTakesItsPrice()
		{
			GameServer.Server server = StartServer();
			try
			{
				NetworkCommand.ResponseUserGachaList list = null;
				NetworkManager.RequestUserGachaList((r, m) => list = m);
				Run(() => list != null);
				// The first listed gacha; the prices and bonus points asserted below are read from
				// it, so they hold for whatever the server's table says.
				NetworkCommand.ResponseUserGachaListGachaData gacha = list.gachaDatas[0];

				NetworkCommand.ResponseUserGachaGemTry draw = null;
				NetworkCommand.ResponseResult drawn = null;
				NetworkCommand.RequestUserGachaGemTry one = new NetworkCommand.RequestUserGachaGemTry { gachaID = gacha.gachaID, price = gacha.singleNormalPrice };
				NetworkManager.RequestUserGachaGemTry(one, (r, m) => { drawn = r; draw = m; });
				Run(() => draw != null);
				// GameNetworkManager takes a draw as done on 202 Accepted only.
				Assert.Equal("202", drawn.statusCode);
				Assert.Single(draw.charaDatas);
				Assert.Contains(draw.charaDatas[0].charaID, new uint[] { 100501, 100502, 100503 });
				// A new player holds 100 gems, so one single draw leaves 100 minus its price; a
				// price of 30, for example, would leave 70.
				Assert.Equal(100 - gacha.singleNormalPrice, draw.gem);
				// The player starts with no premium points, so after one draw they equal that
				// draw's bonus.
				Assert.Equal(gacha.singleBonusPremiumPoint, draw.premiumPoint);

				NetworkCommand.ResponseUserCharaList charas = null;
				NetworkManager.RequestUserCharaList((r, m) => charas = m);
				Run(() => charas != null);
				// The drawn character's MCharaID is in the player's list, so the draw is kept.
				Assert.Contains(draw.charaDatas[0].MCharaID, charas.MCharaIDs);

				// Ten cost more than the gems left: the server refuses, and nothing is taken.
				NetworkCommand.ResponseResult refused = null;
				NetworkCommand.RequestUserGachaGemTry ten = new NetworkCommand.RequestUserGachaGemTry { gachaID = gacha.gachaID, multiFlag = true, price = gacha.multiNormalPrice };
				NetworkManager.RequestUserGachaGemTry(ten, (r, m) => refused = r);
				Run(() => refused != null);
				Assert.False(refused.success);
				NetworkCommand.ResponseCoinSummary coins = null;
				NetworkManager.RequestCoinSummary((r, m) => coins = m);
				Run(() => coins != null);
				// Coins still equal the gems left after the single draw, so the refused ten took
				// nothing.
				Assert.Equal(draw.gem, coins.hasCoins);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void ADrawnCharacterSellsForItsPriceAndThePointsBuyAPrize()
		{
			GameServer.Server server = StartServer();
			try
			{
				NetworkCommand.ResponseUserGachaGemTry draw = null;
				// A single draw from gacha 3300001 at a price of 50; its premiumPoint is the count
				// the sale adds to.
				NetworkManager.RequestUserGachaGemTry(new NetworkCommand.RequestUserGachaGemTry { gachaID = 3300001, price = 50 }, (r, m) => draw = m);
				Run(() => draw != null);
				NetworkCommand.ResponseUserGachaGemTryCharaData chara = draw.charaDatas[0];

				NetworkCommand.ResponseUserCharaSale sale = null;
				NetworkManager.RequestUserCharaSale(new NetworkCommand.RequestUserCharaSale { MCharaIDs = new[] { chara.MCharaID } }, (r, m) => sale = m);
				Run(() => sale != null);
				// The sale price of each character in this draw: with P points after the draw,
				// selling 100502 gives P + 80 and selling the third character gives P + 10.
				int price = chara.charaID == 100501 ? 30 : chara.charaID == 100502 ? 80 : 10;
				Assert.Equal(draw.premiumPoint + price, sale.premiumPoint);

				NetworkCommand.ResponseUserPremiumPointExchange exchange = null;
				NetworkManager.RequestUserPremiumPointExchange(new NetworkCommand.RequestUserPremiumPointExchange { premiumPointPrizeID = 6500001 }, (r, m) => exchange = m);
				Run(() => exchange != null);
				// The answer is the points paid, which the client takes from its own count.
				Assert.Equal(10, exchange.premiumPoint);
				NetworkCommand.ResponseUserPremiumPointList prizes = null;
				NetworkManager.RequestUserPremiumPointList((r, m) => prizes = m);
				Run(() => prizes != null);
				Assert.Equal(2, prizes.prizeDatas[0].exchangeNum);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AnEquipmentSoldFetchesItsBuyPriceAndLeavesThePlayersList()
		{
			GameServer.Server server = StartServer();
			try
			{
				NetworkCommand.ResponseUserEquipmentList owned = null;
				NetworkManager.RequestUserEquipmentList((r, m) => owned = m);
				Run(() => owned != null);
				NetworkCommand.ResponseUserEquipmentListDetail before = null;
				// Details are fetched for all owned IDs, and the first one is sold.
				NetworkManager.RequestUserEquipmentListDetail(new NetworkCommand.RequestUserEquipmentListDetail { MEquipmentIDs = owned.MEquipmentIDs }, (r, m) => before = m);
				Run(() => before != null);
				NetworkCommand.ResponseUserEquipmentListDetailEquipmentData sold = before.equipmentDatas[0];

				NetworkCommand.ResponseUserCharaSale sale = null;
				// Equipment goes through the same sale request as characters, with MEquipmentIDs
				// filled instead of MCharaIDs.
				NetworkManager.RequestUserCharaSale(new NetworkCommand.RequestUserCharaSale { MEquipmentIDs = new[] { sold.MEquipmentID } }, (r, m) => sale = m);
				Run(() => sale != null);
				// The points are the equipment's buy price (EquipmentTable), as the sale screen adds them up.
				Assert.Equal(100, sale.premiumPoint);

				NetworkCommand.ResponseUserEquipmentList after = null;
				NetworkManager.RequestUserEquipmentList((r, m) => after = m);
				Run(() => after != null);
				Assert.DoesNotContain(sold.MEquipmentID, after.MEquipmentIDs);
				// Exactly one ID fewer, so only the sold equipment left the list.
				Assert.Equal(owned.MEquipmentIDs.Length - 1, after.MEquipmentIDs.Length);

				// What is no longer owned cannot be sold again.
				NetworkCommand.ResponseResult refused = null;
				NetworkManager.RequestUserCharaSale(new NetworkCommand.RequestUserCharaSale { MEquipmentIDs = new[] { sold.MEquipmentID } }, (r, m) => refused = r);
				Run(() => refused != null);
				Assert.False(refused.success);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AGoodsBoughtInTheShopTakesItsPriceInGemsAndIsHeld()
		{
			GameServer.Server server = StartServer();
			try
			{
				// A price other than the goods' is refused, and nothing is taken.
				NetworkCommand.ResponseResult refused = null;
				// Goods 5000001 costs 30, so a price of 1 does not match it.
				NetworkManager.RequestUserGoodsExchange(new NetworkCommand.RequestUserGoodsExchange { gemExchangeGoodsID = 5000001, price = 1 }, (r, m) => refused = r);
				Run(() => refused != null);
				Assert.False(refused.success);

				NetworkCommand.ResponseResult bought = null;
				NetworkCommand.ResponseUserGoodsExchange goods = null;
				NetworkManager.RequestUserGoodsExchange(new NetworkCommand.RequestUserGoodsExchange { gemExchangeGoodsID = 5000001, price = 30 }, (r, m) => { bought = r; goods = m; });
				Run(() => goods != null);
				// GameNetworkManager takes an exchange as done on 202 Accepted only; the client adds the count to what it holds.
				Assert.Equal("202", bought.statusCode);
				Assert.Equal(4400002u, goods.goodsID);
				Assert.Equal(1, goods.count);

				NetworkCommand.ResponseCoinSummary coins = null;
				NetworkManager.RequestCoinSummary((r, m) => coins = m);
				Run(() => coins != null);
				// The 100 starting gems less the 30 paid.
				Assert.Equal(100 - 30, coins.hasCoins);
				NetworkCommand.ResponseUserGoodsList held = null;
				NetworkManager.RequestUserGoodsList((r, m) => held = m);
				Run(() => held != null);
				Assert.Contains(held.goodsDatas, g => g.goodsID == 4400002 && g.count == 1);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AnOrderPageListedWithANegativePriorityLetsTheOrderListFinish()
		{
			// The gacha list as the server answers it, one page with a priority below 0.
			NetworkCommand.ResponseUserGachaList list = new NetworkCommand.ResponseUserGachaList { gachaDatas = new[] {
				new NetworkCommand.ResponseUserGachaListGachaData { gachaID = 3300001, displayPriority = 1, bannerCharaIDs = new uint[0] },
				new NetworkCommand.ResponseUserGachaListGachaData { gachaID = 3300002, displayPriority = -1, bannerCharaIDs = new uint[0] } } };
			UnityEngine.GameObject scene = new UnityEngine.GameObject("OrderTopScene");
			// The object is inactive when Root is added, so Unity runs none of its Awake, OnEnable
			// or Start, and only the callback below runs.
			scene.SetActive(false);
			OrderTopScene.Root root = scene.AddComponent<OrderTopScene.Root>();
			// The callback runs on a worker thread with a ten-second wait; if handling the list
			// never ends, Wait returns false and the test fails instead of hanging.
			System.Threading.Tasks.Task answered = System.Threading.Tasks.Task.Run(() => root.ResponseGetGachaListCallback(new Game.GameNetworkCommand.ResponseUserGachaList(list)));
			Assert.True(answered.Wait(10000));
			UnityEngine.Object.Destroy(scene);
		}

		[Fact]
		public void ACharacterBannerWhoseLabelRootIsLeftEmptyFindsItByNameAndShowsTheName()
		{
			Evlalin.AssetBundleManager.Initialize();
			// The bundle manager and then the table bundle each get up to 600 frames to be ready,
			// and only after that are the tables loaded.
			for (int i = 0; i < 600 && !Evlalin.AssetBundleManager.IsInitialized(); i++) Host.RunFrame();
			Evlalin.AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
			string error;
			for (int i = 0; i < 600 && Evlalin.AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out error) == null; i++) Host.RunFrame();
			Game.Utility.TableLoad.LoadAllTable(true);
			// A banner as its prefab holds it: the label root a child named "Label", the field left empty.
			UnityEngine.GameObject banner = new UnityEngine.GameObject("Banner");
			OrderTopScene.GachaBannerCharacter chara = banner.AddComponent<OrderTopScene.GachaBannerCharacter>();
			UnityEngine.GameObject label = new UnityEngine.GameObject("Label"), name = new UnityEngine.GameObject("Label_Name");
			label.transform.SetParent(banner.transform);
			name.transform.SetParent(label.transform);
			UILabel text = name.AddComponent<UILabel>();
			Host.RunFrame();
			// No label root was assigned, yet the name of character 100001 is expected on the
			// Label_Name text.
			chara.Initialize(100001, new OrderTopScene.GachaBannerBase.Option());
			Assert.Equal("Alma", text.text);
			UnityEngine.Object.Destroy(banner);
		}
	}
}
