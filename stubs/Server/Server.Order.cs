// Stand-in for the game's server, the order (gacha), shop, premium point and sale commands: answers worked out from
// the request and the state. A draw takes its price in gems (free ones first, as the client counts them), adds the
// characters it picks from the draw's pool ("pool" of the entry user/gacha/gem/try, by gacha ID) to the player's
// lists and the draw's bonus premium points to the account; a shop's goods is bought with gems the same way; an
// exchange takes premium points and sends the prize to the present box; a sale removes the characters and equipment
// and credits their premium points ("premiumPoint" of the entry user/chara/sale, by table ID). A request the state
// cannot meet is refused (the client's error path).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const string TimeFormat = "yyyy/MM/dd HH:mm:ss";

		[Command("user/gacha/gem/try")]
		JsonNode TryGachaGem(JsonObject request)
		{
			JsonObject gacha = Gacha((uint)request["gachaID"]);
			bool multi = (bool)request["multiFlag"];
			int price = GachaPrice(gacha, multi, (bool?)request["paidLimitedFlag"] == true);
			if ((int)request["price"] != price)
				throw new InvalidOperationException("price " + request["price"] + " is not the draw's " + price);
			long gems = TakeGems(price, (bool?)request["paidLimitedFlag"] == true);

			JsonArray charas = DrawCharas(gacha, multi ? 10 : 1);
			JsonObject account = Body("user/account");
			int premiumPoint = (int)account["premiumPoint"] + (int)gacha[multi ? "multiBonusPremiumPoint" : "singleBonusPremiumPoint"];
			account["premiumPoint"] = premiumPoint;
			return new JsonObject { ["gem"] = gems, ["stopperCount"] = (int)gacha["stopperCount"], ["premiumPoint"] = premiumPoint, ["charaDatas"] = charas };
		}

		[Command("user/goods/exchange")]
		JsonNode ExchangeGoods(JsonObject request)
		{
			// The shop's goods ("goods" of the entry, by gem exchange goods ID, as GemExchangeGoodsTable and its reward
			// rows hold them): the price in gems, free ones first, buys the reward's goods.
			uint exchangeID = (uint)request["gemExchangeGoodsID"];
			JsonObject goods = m_State["user/goods/exchange"]["goods"][exchangeID.ToString()] as JsonObject;
			if (goods == null) throw new InvalidOperationException("no goods " + exchangeID);
			if ((int)request["price"] != (int)goods["price"])
				throw new InvalidOperationException("price " + request["price"] + " is not the goods' " + goods["price"]);
			TakeGems((int)goods["price"], false);
			DungeonAddGoods((uint)goods["goodsID"], (int)goods["num"]);
			// The client adds the count bought to what it holds.
			return new JsonObject { ["goodsID"] = goods["goodsID"].DeepClone(), ["count"] = goods["num"].DeepClone() };
		}

		[Command("user/gacha/ticket/try")]
		JsonNode TryGachaTicket(JsonObject request)
		{
			JsonObject gacha = Gacha((uint)request["gachaID"]);
			int playNum = (int)request["playNum"];
			uint goodsID = (uint)gacha["goodsID"];
			JsonObject goods = Goods(goodsID);
			if (playNum < 1 || goods == null || (int)goods["count"] < playNum)
				throw new InvalidOperationException("not enough tickets");
			goods["count"] = (int)goods["count"] - playNum;
			JsonArray charas = DrawCharas(gacha, playNum);
			return new JsonObject { ["goodsID"] = goodsID, ["goodsNum"] = (int)goods["count"], ["stopperCount"] = (int)gacha["stopperCount"], ["charaDatas"] = charas };
		}

		[Command("user/premiumpoint/exchange")]
		JsonNode ExchangePremiumPoint(JsonObject request)
		{
			uint prizeID = (uint)request["premiumPointPrizeID"];
			JsonObject prize = null;
			foreach (JsonNode node in (JsonArray)Body("user/premiumpoint/list")["prizeDatas"])
				if ((uint)node["premiumPointPrizeID"] == prizeID) prize = (JsonObject)node;
			JsonObject standing = m_State["user/premiumpoint/exchange"]["standing"] as JsonObject;
			JsonNode standingPrize = standing == null ? null : standing[prizeID.ToString()];
			if (prize == null && standingPrize == null) throw new InvalidOperationException("no prize " + prizeID);
			int cost = prize != null ? (int)prize["exchangePoint"] : (int)standingPrize["exchangePoint"];
			uint rewardID = prize != null ? (uint)prize["rewardID"] : (uint)standingPrize["rewardID"];
			if (prize != null && (int)prize["exchangeNum"] == 0) throw new InvalidOperationException("prize " + prizeID + " sold out");
			JsonObject account = Body("user/account");
			if ((int)account["premiumPoint"] < cost) throw new InvalidOperationException("not enough premium points");
			account["premiumPoint"] = (int)account["premiumPoint"] - cost;
			if (prize != null && (int)prize["exchangeNum"] > 0) prize["exchangeNum"] = (int)prize["exchangeNum"] - 1;

			// The prize goes to the present box as a reward, its item and count as the reward says; its six state values
			// (the present box reads the first) are zero, as the client's own present data starts.
			JsonObject reward = (JsonObject)m_State["user/premiumpoint/exchange"]["rewards"][rewardID.ToString()];
			JsonArray presents = (JsonArray)Body("user/presentbox/list")["presentDatas"];
			uint presentID = 1;
			foreach (JsonNode node in presents) presentID = Math.Max(presentID, (uint)node["MPresentID"] + 1);
			presents.Add(new JsonObject
			{
				["MPresentID"] = presentID, ["presentID"] = (uint)reward["targetID"], ["count"] = (int)reward["num"],
				["stateValues"] = new JsonArray(0, 0, 0, 0, 0, 0), ["presentCategory"] = (int)MinoType.PresentBoxCategory.Reward,
				["presentMessage"] = "", ["presentTime"] = DateTime.Now.ToString(TimeFormat),
			});
			// The client takes the points paid from its own count.
			return new JsonObject { ["premiumPointPrizeID"] = prizeID, ["premiumPoint"] = cost };
		}

		[Command("user/chara/sale")]
		JsonNode SaleCharaEquipment(JsonObject request)
		{
			JsonObject prices = (JsonObject)m_State["user/chara/sale"]["premiumPoint"];
			int gain = 0;
			gain += RemoveOwned(request["MCharaIDs"] as JsonArray, "user/chara/list", "MCharaIDs", "user/chara/list/detail", "charaDatas", "MCharaID", "charaID", prices);
			gain += RemoveOwned(request["MEquipmentIDs"] as JsonArray, "user/equipment/list", "MEquipmentIDs", "user/equipment/list/detail", "equipmentDatas", "MEquipmentID", "equipmentID", prices);
			JsonObject account = Body("user/account");
			int premiumPoint = Math.Min((int)account["premiumPoint"] + gain, Game.Defines.PremiumpointMax);
			account["premiumPoint"] = premiumPoint;
			return new JsonObject { ["premiumPoint"] = premiumPoint };
		}

		[Command("coin/create")]
		JsonNode CreateCoinPurchase(JsonObject request)
		{
			// A purchase is opened and waits for the store's receipt (coin/update/android); nothing is credited here.
			JsonObject entry = (JsonObject)m_State["coin/create"];
			int id = ((int?)entry["lastBridgeTransId"] ?? 0) + 1;
			entry["lastBridgeTransId"] = id;
			return new JsonObject { ["bridgeTransId"] = id };
		}

		/// <summary>Takes a price in gems (paid ones only, or free ones first); the gems left.</summary>
		long TakeGems(int price, bool paidOnly)
		{
			JsonObject coins = Body("coin/summary");
			long free = (long)coins["hasFreeCoins"], paid = (long)coins["hasPaidCoins"];
			if (paidOnly)
			{
				if (paid < price) throw new InvalidOperationException("not enough paid gems");
				paid -= price;
			}
			else
			{
				if (free + paid < price) throw new InvalidOperationException("not enough gems");
				long fromFree = Math.Min(free, price);
				free -= fromFree;
				paid -= price - fromFree;
			}
			coins["hasFreeCoins"] = free;
			coins["hasPaidCoins"] = paid;
			coins["hasCoins"] = free + paid;
			return free + paid;
		}

		JsonObject Gacha(uint gachaID)
		{
			foreach (JsonNode node in (JsonArray)Body("user/gacha/list")["gachaDatas"])
				if ((uint)node["gachaID"] == gachaID) return (JsonObject)node;
			throw new InvalidOperationException("no draw " + gachaID);
		}

		/// <summary>The draw's price now: the sale price while its sale lasts, else the normal one.</summary>
		static int GachaPrice(JsonObject gacha, bool multi, bool paidLimited)
		{
			string kind = paidLimited ? "paidLimited" : multi ? "multi" : "single";
			int sale = (int)gacha[kind + "SalePrice"];
			string end = (string)gacha["discountEndTime"];
			bool onSale = sale > 0 && !string.IsNullOrEmpty(end) && DateTime.Parse(end) > DateTime.Now;
			return onSale ? sale : (int)gacha[kind + "NormalPrice"];
		}

		JsonObject Goods(uint goodsID)
		{
			foreach (JsonNode node in (JsonArray)Body("user/goods/list")["goodsDatas"])
				if ((uint)node["goodsID"] == goodsID) return (JsonObject)node;
			return null;
		}

		/// <summary>Picks count characters from the draw's pool, each a new one of the player's, and counts the draw
		/// toward its stopper.</summary>
		JsonArray DrawCharas(JsonObject gacha, int count)
		{
			JsonArray pool = (JsonArray)m_State["user/gacha/gem/try"]["pool"][((uint)gacha["gachaID"]).ToString()];
			JsonArray ids = (JsonArray)Body("user/chara/list")["MCharaIDs"];
			JsonArray details = (JsonArray)Body("user/chara/list/detail")["charaDatas"];
			JsonArray book = (JsonArray)Body("user/chara/book")["charaIDs"];
			uint next = 1;
			foreach (JsonNode id in ids) next = Math.Max(next, (uint)id + 1);
			foreach (JsonNode d in details) next = Math.Max(next, (uint)d["MCharaID"] + 1);
			JsonArray charas = new JsonArray();
			for (int i = 0; i < count; i++)
			{
				JsonNode pick = pool[Random.Shared.Next(pool.Count)];
				uint charaID = (uint)pick["charaID"];
				JsonObject chara = new JsonObject
				{
					["charaID"] = charaID, ["MCharaID"] = next, ["level"] = (int)pick["level"], ["rarity"] = (int)pick["rarity"],
					["lockFlag"] = false, ["meat"] = 0, ["fish"] = 0, ["vegetable"] = 0, ["autoSkillDatas"] = new JsonArray(), ["cookingCount"] = 0,
				};
				charas.Add(chara);
				ids.Add(next);
				JsonObject detail = (JsonObject)chara.DeepClone();
				detail["cookParameters"] = new JsonArray(0, 0, 0, 0, 0, 0);
				details.Add(detail);
				bool known = false;
				foreach (JsonNode id in book) known |= (uint)id == charaID;
				if (!known) book.Add(charaID);
				next++;
			}
			gacha["stopperCount"] = Math.Min((int)gacha["stopperCount"] + count, (int)gacha["stopperValue"]);
			return charas;
		}

		/// <summary>Removes the owned things of these management IDs from a list and its detail list; the premium
		/// points they fetch.</summary>
		int RemoveOwned(JsonArray managementIDs, string listPath, string listField, string detailPath, string detailField, string idField, string tableField, JsonObject prices)
		{
			if (managementIDs == null) return 0;
			JsonArray ids = (JsonArray)Body(listPath)[listField];
			JsonArray details = (JsonArray)Body(detailPath)[detailField];
			int gain = 0;
			foreach (JsonNode node in managementIDs)
			{
				uint managementID = (uint)node;
				JsonNode detail = null;
				foreach (JsonNode d in details)
					if ((uint)d[idField] == managementID) detail = d;
				if (detail == null) throw new InvalidOperationException("not owned: " + managementID);
				if ((bool?)detail["lockFlag"] == true) throw new InvalidOperationException("locked: " + managementID);
				JsonNode price = prices[((uint)detail[tableField]).ToString()];
				gain += price == null ? 0 : (int)price;
				details.Remove(detail);
				for (int i = ids.Count - 1; i >= 0; i--)
					if ((uint)ids[i] == managementID) ids.RemoveAt(i);
			}
			return gain;
		}
	}
}
