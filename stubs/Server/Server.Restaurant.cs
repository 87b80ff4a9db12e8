// Server stand-in, the restaurant's commands: cooking and eating (a restaurant event's points with it), a limit
// break's dish, sharing a dish and eating other players' shared dishes, the ingredient harvest, the ingredient sale
// and the restaurant's earnings. The answers are worked out
// from the request, the player's state (the bodies of user/restaurant, user/ingredient/list, user/account and
// user/chara/list/detail, and the restaurant's own entries restaurant/*) and the server's master data of the
// restaurant (restaurant/master in NewPlayer.Restaurant.json: dishes, ingredients, rank thresholds, the harvest,
// the other players whose shared dishes are on offer, the limit breaks, the events' points and goals), the same rows
// as the client's tables.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const string RestaurantTimeFormat = "yyyy/MM/dd HH:mm:ss";
		const int HarvestSlotNum = 6;

		JsonObject RestaurantMaster { get { return (JsonObject)m_State["restaurant/master"]; } }

		/// <summary>The restaurant's own state entry of that name, made empty the first time.</summary>
		JsonObject RestaurantState(string name)
		{
			string key = "restaurant/" + name;
			if (m_State[key] == null) m_State[key] = new JsonObject();
			return (JsonObject)m_State[key];
		}

		static string Now() { return DateTime.Now.ToString(RestaurantTimeFormat, CultureInfo.InvariantCulture); }

		static DateTime ParseTime(JsonNode node)
		{
			DateTime time;
			return node != null && DateTime.TryParseExact((string)node, RestaurantTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time : DateTime.MinValue;
		}

		JsonObject Food(uint foodID) { return (JsonObject)RestaurantMaster["foods"][foodID.ToString()]; }

		JsonObject Chara(uint managementCharaID)
		{
			JsonArray charas = (JsonArray)Body("user/chara/list/detail")["charaDatas"];
			return charas.OfType<JsonObject>().FirstOrDefault(c => (uint)c["MCharaID"] == managementCharaID);
		}

		JsonObject Ingredient(uint ingredientID, bool create)
		{
			JsonArray list = (JsonArray)Body("user/ingredient/list")["ingredientDatas"];
			JsonObject entry = list.OfType<JsonObject>().FirstOrDefault(i => (uint)i["ingredientID"] == ingredientID);
			if (entry == null && create)
			{
				entry = new JsonObject { ["ingredientID"] = ingredientID, ["normalCount"] = 0, ["specialCount"] = 0 };
				list.Add(entry);
			}
			return entry;
		}

		void AddGold(int gold)
		{
			JsonObject account = Body("user/account");
			account["gold"] = (int)account["gold"] + gold;
		}

		/// <summary>The rank of a total restaurant EXP: the thresholds are the total EXP each rank needs to go on to
		/// the next (RestaurantRankTable's NextRankNeedEXP), the last rank has none.</summary>
		int RestaurantRank(int totalExp)
		{
			JsonArray thresholds = (JsonArray)RestaurantMaster["rankNextEXP"];
			int rank = 1;
			while (rank <= thresholds.Count && totalExp >= (int)thresholds[rank - 1]) rank++;
			return rank;
		}

		/// <summary>A character's level from its three nutrient totals: each must reach the level's total
		/// (CharaGrowthTypeExpTable's rows).</summary>
		int CharaLevel(JsonObject chara)
		{
			JsonArray totals = (JsonArray)RestaurantMaster["levelTotalEXP"];
			int level = 1;
			while (level < totals.Count)
			{
				int next = (int)totals[level];
				if ((int)chara["meat"] < next || (int)chara["fish"] < next || (int)chara["vegetable"] < next) break;
				level++;
			}
			return level;
		}

		/// <summary>Adds a dish's nutrients to the eater: a balanced dish gives its value to all three, another
		/// its value to its own nutrient and the side value to the two others. Returns the eater's data.</summary>
		JsonObject Feed(JsonObject chara, string nutrient, int main, int side)
		{
			foreach (string name in new[] { "meat", "fish", "vegetable" })
			{
				int add = nutrient == "balance" || nutrient == name ? main : side;
				chara[name] = (int)chara[name] + add;
			}
			// A limit break keeps the level and empties the nutrients: a meal never lowers the level.
			chara["level"] = Math.Max((int)chara["level"], CharaLevel(chara));
			return new JsonObject { ["level"] = chara["level"].DeepClone(), ["meat"] = chara["meat"].DeepClone(), ["fish"] = chara["fish"].DeepClone(), ["vegetable"] = chara["vegetable"].DeepClone() };
		}

		/// <summary>The auto skill a dish teaches: a level up of the same skill, else the first free slot, else
		/// slot -1 (the player picks the slot to replace, user/restaurant/autoskill/update). Null: none.</summary>
		JsonObject LearnAutoSkill(JsonObject chara, JsonObject food)
		{
			uint skillID = food["autoSkillID"] == null ? 0 : (uint)food["autoSkillID"];
			if (skillID == 0) return null;
			if (chara["autoSkillDatas"] == null) chara["autoSkillDatas"] = new JsonArray();
			JsonArray slots = (JsonArray)chara["autoSkillDatas"];
			int slotNum = (int)RestaurantMaster["autoSkillSlotNum"];
			while (slots.Count < slotNum) slots.Add(new JsonObject { ["autoSkillID"] = 0u, ["level"] = 0 });
			for (int i = 0; i < slots.Count; i++)
			{
				if ((uint)slots[i]["autoSkillID"] != skillID) continue;
				int level = Math.Min((int)slots[i]["level"] + 1, (int)RestaurantMaster["autoSkillLevelMax"]);
				slots[i]["level"] = level;
				return new JsonObject { ["getAutoSkillID"] = skillID, ["getAutoSkillSlotNumber"] = i, ["getAutoSkillLevel"] = level };
			}
			for (int i = 0; i < slots.Count; i++)
			{
				if ((uint)slots[i]["autoSkillID"] != 0) continue;
				slots[i]["autoSkillID"] = skillID;
				slots[i]["level"] = 1;
				return new JsonObject { ["getAutoSkillID"] = skillID, ["getAutoSkillSlotNumber"] = i, ["getAutoSkillLevel"] = 1 };
			}
			RestaurantState("pendingAutoSkill")["MCharaID"] = chara["MCharaID"].DeepClone();
			RestaurantState("pendingAutoSkill")["autoSkillID"] = skillID;
			return new JsonObject { ["getAutoSkillID"] = skillID, ["getAutoSkillSlotNumber"] = -1, ["getAutoSkillLevel"] = 1 };
		}

		/// <summary>Cooks cookingNum dishes: takes the ingredients (special ones first as asked), the cookware
		/// and the spice, works out each dish's quality as the client's RestaurantCalculate does, feeds the eater,
		/// adds the restaurant EXP and keeps the dish that may be shared.</summary>
		[Command("user/restaurant/food/eat")]
		JsonNode CookAndEat(JsonObject request)
		{
			uint foodID = (uint)request["foodID"];
			int cookingNum = (int)request["cookingNum"];
			JsonObject food = Food(foodID);
			JsonObject cook = Chara((uint)request["cookMCharaID"]);
			JsonObject eater = Chara((uint)request["eatMCharaID"]);
			if (food == null || cook == null || eater == null || cookingNum < 1) throw new InvalidOperationException("no such dish or character");

			// The ingredients: each recipe row needs num a dish; the special ones asked for are used first.
			int needTotal = 0;
			int specialTotal = 0;
			foreach (JsonArray row in ((JsonArray)food["recipe"]).OfType<JsonArray>())
			{
				uint ingredientID = (uint)row[0];
				int need = (int)row[1] * cookingNum;
				needTotal += (int)row[1];
				JsonObject asked = ((JsonArray)request["ingredientDatas"]).OfType<JsonObject>().FirstOrDefault(i => (uint)i["ingredientID"] == ingredientID);
				int special = asked == null ? 0 : Math.Min((int)asked["useSpecialIngredientNum"], need);
				JsonObject stock = Ingredient(ingredientID, false);
				if (stock == null || (int)stock["specialCount"] < special || (int)stock["normalCount"] < need - special) throw new InvalidOperationException("too few ingredients");
				specialTotal += special;
			}
			foreach (JsonArray row in ((JsonArray)food["recipe"]).OfType<JsonArray>())
			{
				uint ingredientID = (uint)row[0];
				int need = (int)row[1] * cookingNum;
				JsonObject asked = ((JsonArray)request["ingredientDatas"]).OfType<JsonObject>().FirstOrDefault(i => (uint)i["ingredientID"] == ingredientID);
				int special = asked == null ? 0 : Math.Min((int)asked["useSpecialIngredientNum"], need);
				JsonObject stock = Ingredient(ingredientID, false);
				stock["specialCount"] = (int)stock["specialCount"] - special;
				stock["normalCount"] = (int)stock["normalCount"] - (need - special);
			}
			int cookwareNum = (uint)request["useCookwareID"] == 0 ? 0 : (int)request["useCookwareNum"];
			int cookwarePower = 0;
			if (cookwareNum > 0)
			{
				JsonObject ware = ((JsonArray)Body("user/cookware/list")["cookwareDatas"]).OfType<JsonObject>().FirstOrDefault(w => (uint)w["cookwareID"] == (uint)request["useCookwareID"]);
				if (ware == null || (int)ware["count"] < cookwareNum) throw new InvalidOperationException("too few cookware");
				ware["count"] = (int)ware["count"] - cookwareNum;
				cookwarePower = (int)RestaurantMaster["cookwarePower"][(string)RestaurantMaster["cookwares"][request["useCookwareID"].ToString()]];
			}
			int spiceNum = (uint)request["useTasteSpiceID"] == 0 ? 0 : (int)request["useTasteSpiceNum"];

			// Each dish: the base with the cook's bonuses, then special ingredients, cookware and spice in turn.
			string nutrient = (string)food["nutrient"];
			int baseExp = (int)food["exp"];
			int baseSub = nutrient == "balance" ? 0 : baseExp / 5;
			JsonArray arts = (JsonArray)cook["cookParameters"];
			int technique = arts == null ? 0 : arts.Sum(a => (int)a);
			Func<int, int> artsBonus = b => (int)Math.Floor(b * Math.Min(1, technique / 3000.0));
			int main = baseExp + artsBonus(baseExp);
			int sub = baseSub + artsBonus(baseSub);
			JsonArray foodDatas = new JsonArray();
			int totalMain = 0, totalSub = 0, totalQuality = 0;
			for (int i = 0; i < cookingNum; i++)
			{
				int hq = Math.Min(specialTotal, needTotal);
				specialTotal -= hq;
				int hqBonus = (int)Math.Floor(Math.Min(1, 0.05 * hq) * baseExp);
				int resultMain = main + hqBonus;
				int resultSub = sub + (int)Math.Floor(Math.Min(1, 0.05 * hq) * baseSub);
				int wareBonus = 0;
				if (i < cookwareNum)
				{
					wareBonus = (int)Math.Floor(baseExp * 0.01 * cookwarePower);
					resultMain += wareBonus;
					resultSub += (int)Math.Floor(baseSub * 0.01 * cookwarePower);
				}
				int spiceBonus = 0;
				if (i < spiceNum)
				{
					int before = resultMain;
					resultMain = (int)(resultMain * 1.2f);
					spiceBonus = resultMain - before;
					resultSub = (int)(resultSub * 1.2f);
				}
				int quality = resultMain + resultSub * 2;
				totalMain += resultMain;
				totalSub += resultSub;
				totalQuality += quality;
				foodDatas.Add(new JsonObject
				{
					["shareFlag"] = i == 0 && (bool)food["share"], ["chefBonus"] = 0, ["quality"] = quality,
					["specialIngredientBonus"] = new JsonArray(hqBonus), ["spiceBonus"] = spiceBonus, ["cookwareBonus"] = wareBonus, ["originalityBonus"] = 0,
				});
			}
			if (spiceNum > 0) DungeonAddGoods((uint)request["useTasteSpiceID"], -Math.Min(spiceNum, cookingNum));

			// The cook gets better at the dish's ways of cooking, the eater eats, the restaurant earns EXP.
			cook["cookingCount"] = (int)(cook["cookingCount"] ?? 0) + cookingNum;
			if (arts != null)
				foreach (JsonNode category in (JsonArray)food["cookCategories"])
					arts[(int)category] = (int)arts[(int)category] + cookingNum;
			JsonObject eatCharaData = Feed(eater, nutrient, totalMain, totalSub);
			JsonObject skill = LearnAutoSkill(eater, food);
			eatCharaData["autoSkillDatas"] = skill == null ? new JsonArray() : new JsonArray(skill);

			JsonObject restaurant = Body("user/restaurant");
			int exp = (int)restaurant["EXP"] + (int)food["restaurantEXP"] * cookingNum;
			restaurant["EXP"] = exp;
			restaurant["rank"] = RestaurantRank(exp);

			// The restaurant events: points for each dish cooked (the event's CookFood counter, EventCounterTable); a
			// goal reached puts its reward in the present box (EventReachScoreTable's goals, RewardTable's presents).
			if (RestaurantMaster["eventCookPoints"] is JsonObject events)
				foreach (var e in events)
				{
					int before = EventAddPoint(uint.Parse(e.Key), 0);
					int after = EventAddPoint(uint.Parse(e.Key), (int)e.Value * cookingNum);
					foreach (JsonArray goal in ((JsonArray)RestaurantMaster["eventReach"][e.Key]).OfType<JsonArray>())
						if (before < (int)goal[0] && (int)goal[0] <= after)
							FollowPresent((uint)goal[1], (int)goal[2], (int)MinoType.PresentBoxCategory.Event, (string)goal[3]);
				}

			// The restaurant's first dish opens it (the tutorial sends user/restaurant/start just before it; a player
			// whose tutorials were marked done on the device alone has sent none).
			if (RestaurantState("earnings")["since"] == null) RestaurantState("earnings")["since"] = Now();

			JsonObject lastCooked = RestaurantState("lastCooked");
			lastCooked["foodID"] = foodID;
			lastCooked["quality"] = (int)foodDatas[0]["quality"];
			lastCooked["shareFlag"] = foodDatas[0]["shareFlag"].DeepClone();

			return new JsonObject
			{
				["nutrient"] = totalQuality, ["foodDatas"] = foodDatas,
				["cookCharaData"] = new JsonObject { ["cookNum"] = cook["cookingCount"].DeepClone(), ["cookParameters"] = arts == null ? new JsonArray() : arts.DeepClone() },
				["eatCharaData"] = eatCharaData, ["restaurantEXP"] = exp, ["restaurantRank"] = restaurant["rank"].DeepClone(),
			};
		}

		/// <summary>The auto skill that found no free slot goes to the slot the player chose.</summary>
		[Command("user/restaurant/autoskill/update")]
		JsonNode ChangeAutoSkill(JsonObject request)
		{
			JsonObject pending = RestaurantState("pendingAutoSkill");
			if (pending["autoSkillID"] == null) throw new InvalidOperationException("no auto skill to set");
			JsonObject chara = Chara((uint)pending["MCharaID"]);
			int slot = (int)request["setAutoSkillSlot"];
			chara["autoSkillDatas"][slot] = new JsonObject { ["autoSkillID"] = pending["autoSkillID"].DeepClone(), ["level"] = 1 };
			JsonObject answer = new JsonObject { ["autoSkillSlotNumber"] = slot, ["autoSkillID"] = pending["autoSkillID"].DeepClone() };
			m_State.Remove("restaurant/pendingAutoSkill");
			return answer;
		}

		/// <summary>Eating a dish that unlocks a character's awakening: the recipe's ingredients are used, the
		/// character becomes its awakened form and the player gets its reward of gems.</summary>
		[Command("user/restaurant/permitfood/eat")]
		JsonNode EatPermitFood(JsonObject request)
		{
			JsonObject food = Food((uint)request["foodID"]);
			JsonObject chara = Chara((uint)request["eatMCharaID"]);
			JsonNode next = RestaurantMaster["awakening"][chara["charaID"].ToString()];
			if (food == null || next == null) throw new InvalidOperationException("no awakening");
			foreach (JsonArray row in ((JsonArray)food["recipe"]).OfType<JsonArray>())
			{
				// As the client counts them (ItemRelease): normal and special ones alike, the normal ones used first.
				JsonObject stock = Ingredient((uint)row[0], false);
				if (stock == null || (int)stock["normalCount"] + (int)stock["specialCount"] < (int)row[1]) throw new InvalidOperationException("too few ingredients");
				int normal = Math.Min((int)stock["normalCount"], (int)row[1]);
				stock["normalCount"] = (int)stock["normalCount"] - normal;
				stock["specialCount"] = (int)stock["specialCount"] - ((int)row[1] - normal);
			}
			// The limit break's reward: gems by the new form's rarity (the client adds the same, WindowCharaReleaseReward).
			int gem = (int)RestaurantMaster["awakeningGem"][chara["charaID"].ToString()];
			JsonObject coins = Body("coin/summary");
			coins["hasFreeCoins"] = (long)coins["hasFreeCoins"] + gem;
			coins["hasCoins"] = (long)coins["hasCoins"] + gem;
			chara["charaID"] = next.DeepClone();
			// As the client does: the new form keeps the level, its nutrients start again from 0.
			foreach (string nutrient in new[] { "meat", "fish", "vegetable" }) chara[nutrient] = 0;
			return new JsonObject { ["releaseCharaID"] = next.DeepClone() };
		}

		/// <summary>The restaurant opens (the tutorial's first dish): its earnings count from now.</summary>
		[Command("user/restaurant/start")]
		JsonNode StartRestaurant(JsonObject request)
		{
			RestaurantState("earnings")["since"] = Now();
			return null;
		}

		/// <summary>The earnings since the last collection: a rate a minute up to the rank's maximum.</summary>
		int Earnings()
		{
			JsonObject earnings = RestaurantState("earnings");
			if (earnings["since"] == null) return 0;
			int minutes = (int)Math.Max(0, (DateTime.Now - ParseTime(earnings["since"])).TotalMinutes);
			int rank = (int)Body("user/restaurant")["rank"];
			JsonArray max = (JsonArray)RestaurantMaster["earnGoldMax"];
			return Math.Min(minutes * (int)RestaurantMaster["earnGoldPerMinute"], (int)max[Math.Min(rank, max.Count) - 1]);
		}

		[Command("user/restaurant/update")]
		JsonNode RestaurantEarnings(JsonObject request)
		{
			return new JsonObject { ["earningsGold"] = Earnings() };
		}

		[Command("user/restaurant/reward")]
		JsonNode CollectEarnings(JsonObject request)
		{
			int gold = Earnings();
			AddGold(gold);
			RestaurantState("earnings")["since"] = Now();
			// The player's gold after the collection, as the client sets it (MenuData's UpdateGoldFormRestaurantEarnings).
			return new JsonObject { ["magnification"] = 1.0, ["gold"] = Body("user/account")["gold"].DeepClone() };
		}

		/// <summary>The last dish cooked, if it may be shared, becomes the player's shared dish (there is one; a
		/// new one takes the old one's place).</summary>
		[Command("user/restaurant/myshare/food/update")]
		JsonNode ShareFood(JsonObject request)
		{
			JsonObject last = RestaurantState("lastCooked");
			if (last["foodID"] == null || !(bool)last["shareFlag"]) throw new InvalidOperationException("nothing to share");
			JsonObject share = RestaurantState("myshare");
			int next = (int)(share["nextID"] ?? 1);
			share["nextID"] = next + 1;
			share["food"] = new JsonObject
			{
				["MShareFoodID"] = (uint)next, ["foodID"] = last["foodID"].DeepClone(), ["publicationTime"] = Now(), ["quality"] = last["quality"].DeepClone(), ["thanked"] = new JsonArray(),
			};
			m_State.Remove("restaurant/lastCooked");
			return null;
		}

		/// <summary>The player's shared dish with the other players who have eaten it: the master's guests come by
		/// one a guest's minutes after it was shared.</summary>
		[Command("user/myshare/food/list")]
		JsonNode MyShareFood(JsonObject request)
		{
			JsonObject food = (JsonObject)RestaurantState("myshare")["food"];
			JsonArray list = new JsonArray();
			if (food != null)
			{
				DateTime published = ParseTime(food["publicationTime"]);
				JsonArray eaters = new JsonArray();
				foreach (JsonObject guest in ((JsonArray)RestaurantMaster["guests"]).OfType<JsonObject>())
				{
					DateTime eatTime = published.AddMinutes((int)guest["minutes"]);
					if (eatTime > DateTime.Now) continue;
					bool thanked = ((JsonArray)food["thanked"]).Any(p => (ulong)p == (ulong)guest["playerID"]);
					eaters.Add(new JsonObject
					{
						["eatTime"] = eatTime.ToString(RestaurantTimeFormat, CultureInfo.InvariantCulture), ["playerID"] = guest["playerID"].DeepClone(), ["playerName"] = guest["playerName"].DeepClone(),
						["groupFlag"] = false, ["charaData"] = new JsonObject { ["charaID"] = guest["charaID"].DeepClone() }, ["acceptanceFlag"] = thanked,
					});
				}
				list.Add(new JsonObject
				{
					["MShareFoodID"] = food["MShareFoodID"].DeepClone(), ["foodID"] = food["foodID"].DeepClone(), ["publicationTime"] = food["publicationTime"].DeepClone(),
					["quality"] = food["quality"].DeepClone(), ["eatNum"] = eaters.Count, ["eatUserDatas"] = request["eatUserGetFlag"] != null && (bool)request["eatUserGetFlag"] ? eaters : new JsonArray(),
				});
			}
			return new JsonObject { ["myShareFoodDatas"] = list };
		}

		/// <summary>The thanks of the guests who ate the shared dish: gold for each one not yet thanked.</summary>
		[Command("user/myshare/food/reward")]
		JsonNode ThankGuests(JsonObject request)
		{
			JsonObject food = (JsonObject)RestaurantState("myshare")["food"];
			int gold = 0;
			foreach (JsonObject user in ((JsonArray)request["userDatas"]).OfType<JsonObject>())
			{
				if (food == null || (uint)user["MShareFoodID"] != (uint)food["MShareFoodID"]) continue;
				JsonArray thanked = (JsonArray)food["thanked"];
				if (thanked.Any(p => (ulong)p == (ulong)user["playerID"])) continue;
				thanked.Add((ulong)user["playerID"]);
				gold += (int)Food((uint)food["foodID"])["thanksGold"];
			}
			AddGold(gold);
			// The thanks received: the client adds them to the gold it holds (MenuData's UpdateGoldFromRewardShareFoodGold).
			return new JsonObject { ["gold"] = gold };
		}

		/// <summary>The other players' shared dishes; one the player has eaten comes without its share ID.</summary>
		[Command("user/share/food/list")]
		JsonNode OthersShareFood(JsonObject request)
		{
			JsonArray list = new JsonArray();
			JsonObject eaten = RestaurantState("eaten");
			foreach (JsonObject guest in ((JsonArray)RestaurantMaster["guests"]).OfType<JsonObject>())
			{
				bool ate = eaten[guest["MShareFoodID"].ToString()] != null;
				list.Add(new JsonObject
				{
					["playerID"] = guest["playerID"].DeepClone(), ["playerName"] = guest["playerName"].DeepClone(), ["groupFlag"] = false,
					["MShareFoodID"] = ate ? 0 : (uint)guest["MShareFoodID"], ["foodID"] = guest["foodID"].DeepClone(),
					["eatNum"] = (int)guest["eatNum"] + (ate ? 1 : 0), ["quality"] = guest["quality"].DeepClone(), ["publicTime"] = DateTime.Now.AddMinutes(-(int)guest["minutes"]).ToString(RestaurantTimeFormat, CultureInfo.InvariantCulture),
				});
			}
			return new JsonObject { ["shareFoodDatas"] = list, ["currentTime"] = Now() };
		}

		/// <summary>Eats another player's shared dish: its price in gold, its nutrients to the eater.</summary>
		[Command("user/share/food/eat")]
		JsonNode EatShareFood(JsonObject request)
		{
			JsonObject guest = ((JsonArray)RestaurantMaster["guests"]).OfType<JsonObject>().FirstOrDefault(g => (uint)g["MShareFoodID"] == (uint)request["MShareFoodID"] && (ulong)g["playerID"] == (ulong)request["playerID"]);
			JsonObject eaten = RestaurantState("eaten");
			JsonObject eater = Chara((uint)request["eatMCharaID"]);
			if (guest == null || eater == null || eaten[guest["MShareFoodID"].ToString()] != null) throw new InvalidOperationException("no such shared dish");
			JsonObject food = Food((uint)guest["foodID"]);
			int price = (int)food["price"];
			JsonObject account = Body("user/account");
			if ((int)account["gold"] < price) throw new InvalidOperationException("too little gold");
			AddGold(-price);
			eaten[guest["MShareFoodID"].ToString()] = Now();
			int exp = (int)guest["minutes"] < 60 ? (int)guest["quality"] : (int)((int)guest["quality"] * 0.8f);
			JsonObject eatCharaData = Feed(eater, (string)food["nutrient"], exp, exp / 5);
			JsonObject skill = LearnAutoSkill(eater, food);
			eatCharaData["getAutoSkillID"] = skill == null ? 0 : (uint)skill["getAutoSkillID"];
			eatCharaData["getAutoSkillSlotNumber"] = skill == null ? 0 : (int)skill["getAutoSkillSlotNumber"];
			eatCharaData["getAutoSkillLevel"] = skill == null ? 0 : (int)skill["getAutoSkillLevel"];
			return new JsonObject { ["price"] = price, ["eatCharaData"] = eatCharaData };
		}

		/// <summary>The harvest's six slots: a slot is ready when its time has come, the next one of the master's
		/// harvest list then grows in it; a slot received grows again after the master's hours.</summary>
		JsonArray HarvestSlots()
		{
			JsonObject harvest = RestaurantState("harvest");
			if (harvest["slots"] == null)
			{
				JsonArray slots = new JsonArray();
				for (int i = 0; i < HarvestSlotNum; i++) slots.Add(new JsonObject { ["readyTime"] = "2000/01/01 00:00:00", ["crop"] = i });
				harvest["slots"] = slots;
			}
			return (JsonArray)harvest["slots"];
		}

		[Command("user/ingredient/harvest/update")]
		JsonNode Harvest(JsonObject request)
		{
			JsonArray crops = (JsonArray)RestaurantMaster["harvest"];
			JsonArray list = new JsonArray();
			DateTime next = DateTime.MaxValue;
			JsonArray slots = HarvestSlots();
			for (int i = 0; i < slots.Count; i++)
			{
				DateTime ready = ParseTime(slots[i]["readyTime"]);
				JsonArray crop = (JsonArray)crops[(int)slots[i]["crop"] % crops.Count];
				bool grown = ready <= DateTime.Now;
				if (!grown && ready < next) next = ready;
				list.Add(new JsonObject
				{
					["slotNumber"] = i, ["harvestTime"] = slots[i]["readyTime"].DeepClone(), ["ingredientID"] = grown ? (uint)crop[0] : 0, ["quantity"] = grown ? (int)crop[1] : 0,
				});
			}
			if (next == DateTime.MaxValue) next = DateTime.Now.AddHours((int)RestaurantMaster["harvestHours"]);
			return new JsonObject { ["ingredientDatas"] = list, ["nextHarvestTime"] = next.ToString(RestaurantTimeFormat, CultureInfo.InvariantCulture) };
		}

		[Command("user/ingredient/harvest/reward")]
		JsonNode ReceiveHarvest(JsonObject request)
		{
			JsonArray crops = (JsonArray)RestaurantMaster["harvest"];
			JsonArray slots = HarvestSlots();
			JsonArray received = new JsonArray();
			foreach (JsonNode number in (JsonArray)request["slotNumbers"])
			{
				JsonObject slot = (JsonObject)slots[(int)number];
				if (ParseTime(slot["readyTime"]) > DateTime.Now) continue;
				JsonArray crop = (JsonArray)crops[(int)slot["crop"] % crops.Count];
				JsonObject stock = Ingredient((uint)crop[0], true);
				stock["normalCount"] = (int)stock["normalCount"] + (int)crop[1];
				received.Add(new JsonObject { ["ingredientID"] = crop[0].DeepClone(), ["quantity"] = crop[1].DeepClone() });
				slot["crop"] = (int)slot["crop"] + HarvestSlotNum;
				slot["readyTime"] = DateTime.Now.AddHours((int)RestaurantMaster["harvestHours"]).ToString(RestaurantTimeFormat, CultureInfo.InvariantCulture);
			}
			return new JsonObject { ["harvestDatas"] = received };
		}

		/// <summary>Sells ingredients, normal or special, for the master's price each (IngredientTable's buy price).</summary>
		[Command("user/ingredient/sale")]
		JsonNode SellIngredient(JsonObject request)
		{
			uint ingredientID = (uint)request["ingredientID"];
			bool special = (bool)request["specialFlag"];
			int num = (int)request["saleNum"];
			JsonObject stock = Ingredient(ingredientID, false);
			string field = special ? "specialCount" : "normalCount";
			if (stock == null || num < 1 || (int)stock[field] < num) throw new InvalidOperationException("too few ingredients");
			stock[field] = (int)stock[field] - num;
			int gold = (int)RestaurantMaster["ingredientPrice"][ingredientID.ToString()] * num;
			AddGold(gold);
			// The player's gold after the sale (the client shows the difference from the gold it held).
			return new JsonObject { ["gold"] = Body("user/account")["gold"].DeepClone() };
		}
	}
}
