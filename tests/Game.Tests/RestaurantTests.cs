/*
 * Drives the restaurant features against a locally started GameServer. Each network test builds a
 * player state file with PlayerState and sometimes edits it. It points GAME_SERVER_STATE and
 * GAME_SERVER_ADDRESS at that file and address, starts the server, opens a session, and chains its
 * requests, each issued from the previous callback. RunUntil pumps frames until the last callback
 * has stored its result, the asserts then read the captured responses, and the server is stopped
 * in finally. The last test makes no request and checks EatCharaViewHelper against the tables and
 * BackupData that PartyTests.LoadTablesForANewPlayer loads.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class RestaurantTests
	{
		/// <summary>A new player's state (the server's data files) with one character and a few ingredients.</summary>
		static string PlayerState()
		{
			// Every NewPlayer*.json next to the test assembly is merged key by key into one
			// object, and a key present in several files keeps the value read last. DeepClone is
			// needed because a JsonNode can have only one parent, and assigning a node still
			// attached to the parsed document throws.
			JsonObject state = new JsonObject();
			foreach (string file in Directory.GetFiles(AppContext.BaseDirectory, "NewPlayer*.json"))
				foreach (var entry in JsonNode.Parse(File.ReadAllText(file)).AsObject()) state[entry.Key] = entry.Value.DeepClone();
			// Both keys must already exist with a body object; otherwise the indexer returns null
			// and the chained indexing throws. After this the player owns one level-1 character,
			// 1001, and two ingredients: four of 2700001 and three of 2700003.
			state["user/chara/list/detail"]["body"]["charaDatas"] = JsonNode.Parse("[{\"charaID\": 101, \"MCharaID\": 1001, \"level\": 1, \"rarity\": 1, \"lockFlag\": false, \"meat\": 0, \"fish\": 0, \"vegetable\": 0, \"autoSkillDatas\": [], \"cookingCount\": 0, \"cookParameters\": [0, 0, 0, 0, 0, 0]}]");
			state["user/ingredient/list"]["body"]["ingredientDatas"] = JsonNode.Parse("[{\"ingredientID\": 2700001, \"normalCount\": 4, \"specialCount\": 0}, {\"ingredientID\": 2700003, \"normalCount\": 3, \"specialCount\": 0}]");
			// Written to a new Guid-named file under the temp directory, so each test gets its own
			// copy. The returned path is what GAME_SERVER_STATE is set to.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
			File.WriteAllText(path, state.ToJsonString());
			return path;
		}

		static void RunUntil(Func<bool> done)
		{
			// Pumps up to 1000 frames with a 5 ms sleep each. Reaching the limit returns without
			// failing, so a result that is still null shows up in the caller's asserts instead of
			// here.
			for (int i = 0; i < 1000 && !done(); i++)
			{
				Host.RunFrame();
				System.Threading.Thread.Sleep(5);
			}
		}

		[Fact]
		public void SellingAnIngredientPaysItsPriceAndCookingTwoDishesFeedsTheEaterAndRaisesTheRankAndTooFewIngredientsAreRefused()
		{
			string address = "127.0.0.1:8918";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", PlayerState());
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				// Two dishes of food 2600001, cooked and eaten by character 1001, listing
				// ingredients 2700001 and 2700003 and no solche requests. The same request object
				// is sent twice.
				NetworkCommand.RequestUserRestaurantFoodEat request = new NetworkCommand.RequestUserRestaurantFoodEat
				{
					foodID = 2600001, cookingNum = 2, cookMCharaID = 1001, eatMCharaID = 1001,
					ingredientDatas = new[] { new NetworkCommand.RequestUserRestaurantFoodEatIngredientData { ingredientID = 2700001 }, new NetworkCommand.RequestUserRestaurantFoodEatIngredientData { ingredientID = 2700003 } },
					solcheRequestDatas = new NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[0],
				};
				NetworkCommand.ResponseResult first = null, second = null;
				NetworkCommand.ResponseUserRestaurantFoodEat eaten = null;
				NetworkCommand.ResponseUserIngredientSale sold = null;
				NetworkManager.SetHostServer(address);
				// The sale of one 2700003 comes first, leaving two of it and four of 2700001
				// before the first cooking request. The second cooking request is sent only from
				// the first one's callback.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-restaurant", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserIngredientSale(new NetworkCommand.RequestUserIngredientSale { ingredientID = 2700003, saleNum = 1 }, (rs, ms) =>
							{
								sold = ms;
								NetworkManager.RequestUserRestaurantFoodEat(request, (r4, m) =>
								{
									first = r4;
									eaten = m;
									// The same two dishes again: the stock is used up now.
									NetworkManager.RequestUserRestaurantFoodEat(request, (r5, m5) => second = r5);
								});
							}))));
				// second is the last value the chain sets, so waiting for it also covers every
				// earlier response.
				RunUntil(() => second != null);

				// A sale answers the player's gold after it: 1000 and one cabbage's price, 8.
				Assert.Equal(1008, sold.gold);
				// The first cooking succeeds with status 202 and returns one food entry per dish,
				// so cookingNum 2 gives two foodDatas.
				Assert.True(first.success);
				Assert.Equal("202", first.statusCode);
				Assert.Equal(2, eaten.foodDatas.Length);
				Assert.Equal(20 + 2 * 4, eaten.foodDatas[0].quality);
				Assert.Equal(40, eaten.eatCharaData.meat);
				Assert.Equal(8, eaten.eatCharaData.fish);
				// 40, 8 and 8 reach no level total of the growth table (level 2 wants 100 of each).
				Assert.Equal(1, eaten.eatCharaData.level);
				// The restaurant's experience and rank after the first cooking. The repeat of the
				// identical request must then be refused.
				Assert.Equal(100, eaten.restaurantEXP);
				Assert.Equal(2, eaten.restaurantRank);
				Assert.False(second.success);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void CollectingTheEarningsAnswersThePlayersGoldAfterIt()
		{
			string address = "127.0.0.1:9151";
			string state = PlayerState();
			// The state file is reread, given a restaurant/earnings entry, and written back, all
			// before the server is started.
			JsonObject saved = JsonNode.Parse(File.ReadAllText(state)).AsObject();
			// The restaurant opened long ago: its earnings are the rank's maximum, 500.
			saved["restaurant/earnings"] = JsonNode.Parse("{\"since\": \"2000/01/01 00:00:00\"}");
			File.WriteAllText(state, saved.ToJsonString());
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", state);
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserRestaurantReward reward = null;
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-restaurant-earnings", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserRestaurantReward((r, m) => reward = m))));
				// Only reward is awaited, since it is the chain's last step.
				RunUntil(() => reward != null);

				// MenuData sets the player's gold to the answer: the 1000 held and the 500 collected.
				Assert.Equal(1500, reward.gold);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void ASpiceBoughtInTheShopSeasonsADishAndIsUsedUp()
		{
			string address = "127.0.0.1:9201";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", PlayerState());
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				// One dish from the same two ingredients, seasoned with one of spice 4400005,
				// which is the goods ID the exchange below must yield.
				NetworkCommand.RequestUserRestaurantFoodEat request = new NetworkCommand.RequestUserRestaurantFoodEat
				{
					foodID = 2600001, cookingNum = 1, cookMCharaID = 1001, eatMCharaID = 1001, useTasteSpiceID = 4400005, useTasteSpiceNum = 1,
					ingredientDatas = new[] { new NetworkCommand.RequestUserRestaurantFoodEatIngredientData { ingredientID = 2700001 }, new NetworkCommand.RequestUserRestaurantFoodEatIngredientData { ingredientID = 2700003 } },
					solcheRequestDatas = new NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[0],
				};
				NetworkCommand.ResponseUserGoodsExchange bought = null;
				NetworkCommand.ResponseUserRestaurantFoodEat eaten = null;
				NetworkCommand.ResponseUserGoodsList left = null;
				NetworkManager.SetHostServer(address);
				// The spice is bought first and the dish cooked next. The goods list is read last,
				// so it shows the stock after cooking.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-restaurant-spice", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserGoodsExchange(new NetworkCommand.RequestUserGoodsExchange { gemExchangeGoodsID = 5003001, price = 10 }, (r4, m4) =>
							{
								bought = m4;
								NetworkManager.RequestUserRestaurantFoodEat(request, (r5, m5) =>
								{
									eaten = m5;
									NetworkManager.RequestUserGoodsList((r6, m6) => left = m6);
								});
							}))));
				RunUntil(() => left != null);

				// The exchange must answer with the same goods ID that the cooking request names
				// as its spice.
				Assert.Equal(4400005u, bought.goodsID);
				// The spice makes the dish's 20 a fifth more: 24, and 4 of the quality (24 and twice 4) is the spice's.
				Assert.Equal(4, eaten.foodDatas[0].spiceBonus);
				Assert.Equal(24 + 2 * 4, eaten.foodDatas[0].quality);
				// After one dish with useTasteSpiceNum 1, the bought spice's listed count must be
				// back to 0.
				Assert.Equal(0, Array.Find(left.goodsDatas, g => g.goodsID == 4400005).count);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void TheThanksForASharedDishAnswerTheGoldReceivedAndAreAddedToThePlayersGold()
		{
			string address = "127.0.0.1:8970";
			string state = PlayerState();
			// Reread so that the saved restaurant/master entry, which must hold a guests array,
			// can be edited before the server starts.
			JsonObject saved = JsonNode.Parse(File.ReadAllText(state)).AsObject();
			// Mirelle eats a shared dish as soon as it is shared.
			saved["restaurant/master"]["guests"][0]["minutes"] = 0;
			File.WriteAllText(state, saved.ToJsonString());
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", state);
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.RequestUserRestaurantFoodEat request = new NetworkCommand.RequestUserRestaurantFoodEat
				{
					foodID = 2600001, cookingNum = 1, cookMCharaID = 1001, eatMCharaID = 1001,
					ingredientDatas = new[] { new NetworkCommand.RequestUserRestaurantFoodEatIngredientData { ingredientID = 2700001 }, new NetworkCommand.RequestUserRestaurantFoodEatIngredientData { ingredientID = 2700003 } },
					solcheRequestDatas = new NetworkCommand.RequestUserRestaurantFoodEatSolcheRequestData[0],
				};
				// Asks for the thanks for shared food 1 from player 10000002, with no solche
				// requests.
				NetworkCommand.RequestUserMyshareFoodReward thanks = new NetworkCommand.RequestUserMyshareFoodReward
				{
					userDatas = new[] { new NetworkCommand.RequestUserMyshareFoodRewardUserData { MShareFoodID = 1, playerID = 10000002 } },
					solcheRequestDatas = new NetworkCommand.RequestUserMyshareFoodRewardSolcheRequestData[0],
				};
				NetworkCommand.ResponseUserMyshareFoodReward reward = null;
				NetworkCommand.ResponseUserAccount account = null;
				NetworkManager.SetHostServer(address);
				// Cooking comes first, then the shared-food update, then the thanks request. The
				// account is read last so its gold reflects the thanks.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-restaurant-thanks", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserRestaurantFoodEat(request, (r4, m4) =>
								NetworkManager.RequestUserRestaurantMyshareFoodUpdate(r5 =>
									NetworkManager.RequestUserMyshareFoodReward(thanks, (r6, m6) =>
									{
										reward = m6;
										NetworkManager.RequestUserAccount((r7, m7) => account = m7);
									}))))));
				RunUntil(() => account != null);

				// The answer is the thanks received, Grilled Meat's 10, which MenuData adds to the 1000 held, as the server does.
				Assert.Equal(10, reward.gold);
				// The account's gold checks the server's own stored total, not just the reward's
				// answer.
				Assert.Equal(1010, account.gold);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void TheEaterShownFromThePartyAnswersItsNutrientMaxFlag()
		{
			// Resets BackupData, so the only owned character is the one added below.
			PartyTests.LoadTablesForANewPlayer();
			// Alma at level 30, her maximum: every nutrient counts as full.
			Backup.BackupData.MyCharaInfo.MyChara alma = new Backup.BackupData.MyCharaInfo.MyChara();
			alma.Initialize(new GameNetworkCommand.ResponseUserCharaListDetailCharaData(new NetworkCommand.ResponseUserCharaListDetailCharaData
				{ MCharaID = 1001, charaID = 100001, level = 30, autoSkillDatas = new NetworkCommand.ResponseUserCharaListDetailAutoSkillData[0], cookParameters = new int[6] }));
			Backup.BackupData.myCharaInfo.AddMyChara(1001, alma);
			UnityEngine.GameObject view = new UnityEngine.GameObject("EatChara");
			RestaurantFoodSelectScene.EatCharaViewHelper helper = view.AddComponent<RestaurantFoodSelectScene.EatCharaViewHelper>();
			// The helper gets the eater's ID and a party set holding only character 1001, whose
			// two equipment slots are 0.
			helper.Set(1001, new GameNetworkCommand.ResponseUserPartyListPartySetData(new NetworkCommand.ResponseUserPartyListPartySetData { partyCharaDatas = new[] {
				new NetworkCommand.ResponseUserPartyListPartyCharaData { MCharaID = 1001, MEquipmentIDs = new uint[2] } } }));
			// The helper answers the flag as an int, so the enum value is cast for the comparison.
			Assert.Equal((int)Game.Utility.RestaurantCalculate.FlagNutrientMaxCheck.AllMax, helper.GetFlagNutrientMax());
			UnityEngine.Object.Destroy(view);
		}
	}
}
