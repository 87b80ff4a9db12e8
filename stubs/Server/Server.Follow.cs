// Stand-in for the game's server: the follow area. Other players are the entries of "follow/players" (NewPlayer.Follow.json);
// the player's own follow list is the state of "user/follow/list", changed by follow add and delete; a player whose
// "followsMe" is set is a follower. A player looked up by an ID that nobody holds is refused with the code that the
// error code list reads as "search ID none". The home screen's login bonus and present box are answered here too:
// the day's login bonus ("follow/loginbonus") is granted once a day, its reward going to the present box; a present
// received leaves the box and is added to what the player holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const string FollowSearchIDNone = "E0601";

		/// <summary>The answer that refuses a request with that error code.</summary>
		static JsonObject FollowRefuse(string errorCode) { return new JsonObject { ["errorCode"] = errorCode }; }

		static string FollowNow() { return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"); }

		JsonArray FollowPlayers() { return (JsonArray)Body("follow/players")["playerDatas"]; }

		JsonArray FollowEntries() { return (JsonArray)Body("user/follow/list")["userDatas"]; }

		JsonObject FollowPlayer(ulong playerID)
		{
			foreach (JsonNode player in FollowPlayers())
				if ((ulong)player["playerID"] == playerID) return (JsonObject)player;
			return null;
		}

		JsonObject FollowEntry(ulong playerID)
		{
			foreach (JsonNode entry in FollowEntries())
				if ((ulong)entry["playerID"] == playerID) return (JsonObject)entry;
			return null;
		}

		int FollowerNumOf(JsonObject player)
		{
			return (int)player["followerNum"] + (FollowEntry((ulong)player["playerID"]) != null ? 1 : 0);
		}

		[Command("user/player")]
		JsonNode FollowUserPlayer(JsonObject request)
		{
			ulong playerID = (ulong)request["playerID"];
			if (playerID == (ulong)Body("user/info")["playerID"]) return FollowMyPlayer();
			JsonObject player = FollowPlayer(playerID);
			if (player == null) return FollowRefuse(FollowSearchIDNone);
			JsonObject followed = FollowEntry(playerID);
			JsonObject body = (JsonObject)player.DeepClone();
			body.Remove("followsMe");
			body.Remove("followedMeDate");
			body.Remove("location");
			body["followFlag"] = followed != null;
			body["realFriendFlag"] = followed != null && (bool)followed["realFriendFlag"];
			body["followerFlag"] = (bool)player["followsMe"];
			body["followerNum"] = FollowerNumOf(player);
			return body;
		}

		static JsonObject FollowNoAutoSkill() { return new JsonObject { ["autoSkillID"] = 0, ["level"] = 0 }; }

		static JsonObject FollowNoEquipment() { return new JsonObject { ["equipmentID"] = 0, ["correctionValue"] = 0 }; }

		/// <summary>The player's own profile, from the state of the start's commands.</summary>
		JsonNode FollowMyPlayer()
		{
			JsonObject info = Body("user/info"), profile = Body("user/profile");
			JsonObject chara = new JsonObject { ["charaID"] = 0, ["level"] = 1, ["equipmentDatas"] = new JsonArray(FollowNoEquipment(), FollowNoEquipment()), ["autoSkillDatas"] = new JsonArray(FollowNoAutoSkill(), FollowNoAutoSkill(), FollowNoAutoSkill()), ["cookParameters"] = new JsonArray() };
			foreach (JsonNode c in (JsonArray)Body("user/chara/list/detail")["charaDatas"])
				if ((uint)c["MCharaID"] == (uint)profile["MCharaID"])
				{
					chara["charaID"] = (uint)c["charaID"];
					chara["level"] = (int)c["level"];
				}
			int followers = 0;
			foreach (JsonNode player in FollowPlayers()) if ((bool)player["followsMe"]) followers++;
			return new JsonObject
			{
				["playerID"] = (ulong)info["playerID"], ["playerName"] = (string)info["playerName"], ["solcheType"] = (int)profile["solcheType"],
				["profileCharaData"] = chara, ["partyCharaDatas"] = new JsonArray(), ["lastLoginTime"] = FollowNow(),
				["restaurantRank"] = (int)Body("user/restaurant")["rank"], ["followerNum"] = followers,
				["challengeDungeonReachingFloor"] = (int)profile["challengeDungeonReachingFloor"], ["challengeDungeon2ReachingFloor"] = (int)profile["challengeDungeon2ReachingFloor"],
			};
		}

		[Command("user/follow/add")]
		JsonNode FollowAdd(JsonObject request)
		{
			ulong playerID = (ulong)request["playerID"];
			JsonObject player = FollowPlayer(playerID);
			if (player == null) return FollowRefuse(FollowSearchIDNone);
			JsonObject followed = FollowEntry(playerID);
			bool realFriend = (bool)request["realFriendFlag"];
			if (followed == null)
			{
				JsonObject chara = (JsonObject)player["profileCharaData"];
				FollowEntries().Add(new JsonObject
				{
					["playerID"] = playerID, ["playerName"] = (string)player["playerName"], ["realFriendFlag"] = realFriend,
					["solcheType"] = (int)player["solcheType"], ["registDate"] = FollowNow(), ["lastLoginTime"] = (string)player["lastLoginTime"],
					["charaID"] = (uint)chara["charaID"], ["charaLevel"] = (int)chara["level"],
				});
			}
			else if (realFriend) followed["realFriendFlag"] = true;
			JsonObject answer = new JsonObject { ["rewardGoodsID"] = 0, ["rewardNum"] = 0, ["registered"] = false, ["rewardLimitReaching"] = false, ["rewardLimitMax"] = false };
			if (!realFriend) return answer;
			// A real friend's registration gives the gems of "follow/realfriend" once a player, up to its limit of players.
			JsonObject reward = Body("follow/realfriend");
			JsonArray rewarded = (JsonArray)reward["rewardedIDs"];
			int limit = (int)reward["rewardLimit"];
			answer["rewardLimitMax"] = rewarded.Count >= limit;
			answer["registered"] = rewarded.Any(id => (ulong)id == playerID);
			if ((bool)answer["rewardLimitMax"] || (bool)answer["registered"]) return answer;
			rewarded.Add(playerID);
			int gem = (int)reward["rewardNum"];
			JsonObject coins = Body("coin/summary");
			coins["hasFreeCoins"] = (long)coins["hasFreeCoins"] + gem;
			coins["hasCoins"] = (long)coins["hasCoins"] + gem;
			answer["rewardGoodsID"] = (uint)reward["rewardGoodsID"];
			answer["rewardNum"] = gem;
			answer["rewardLimitReaching"] = rewarded.Count == limit;
			return answer;
		}

		/// <summary>Distance in km between two positions (degrees), near enough for a few km.</summary>
		static double FollowDistance(double latitude1, double longitude1, double latitude2, double longitude2)
		{
			double x = (longitude2 - longitude1) * Math.Cos((latitude1 + latitude2) / 2 * Math.PI / 180), y = latitude2 - latitude1;
			return Math.Sqrt(x * x + y * y) * Math.PI / 180 * 6371;
		}

		/// <summary>The player's position is registered in "follow/location"; the other players' are their "location".</summary>
		[Command("user/follow/location/regist")]
		JsonNode FollowLocationRegist(JsonObject request)
		{
			JsonObject location = Body("follow/location");
			location["latitude"] = (double)request["latitude"];
			location["longitude"] = (double)request["longitude"];
			location["registDate"] = FollowNow();
			return null;
		}

		/// <summary>The players registered within "follow/location"'s radius (km) of the position searched.</summary>
		[Command("user/follow/location/search")]
		JsonNode FollowLocationSearch(JsonObject request)
		{
			double latitude = (double)request["latitude"], longitude = (double)request["longitude"], radius = (double)Body("follow/location")["radius"];
			JsonArray list = new JsonArray();
			foreach (JsonNode player in FollowPlayers())
			{
				JsonObject at = player["location"] as JsonObject;
				if (at == null || FollowDistance(latitude, longitude, (double)at["latitude"], (double)at["longitude"]) > radius) continue;
				JsonObject chara = (JsonObject)player["profileCharaData"];
				list.Add(new JsonObject
				{
					["playerID"] = (ulong)player["playerID"], ["name"] = (string)player["playerName"], ["solcheType"] = (int)player["solcheType"],
					["charaID"] = (uint)chara["charaID"], ["level"] = (int)chara["level"],
				});
			}
			return new JsonObject { ["userDatas"] = list };
		}

		[Command("user/follow/delete")]
		JsonNode FollowDelete(JsonObject request)
		{
			JsonObject followed = FollowEntry((ulong)request["playerID"]);
			if (followed != null) FollowEntries().Remove(followed);
			return null;
		}

		[Command("user/follower")]
		JsonNode FollowFollowerNum(JsonObject request)
		{
			int num = 0;
			foreach (JsonNode player in FollowPlayers()) if ((bool)player["followsMe"]) num++;
			return new JsonObject { ["followerNum"] = num };
		}

		[Command("user/follower/list")]
		JsonNode FollowFollowerList(JsonObject request)
		{
			int start = request["startIndex"] != null ? (int)request["startIndex"] : 0;
			int count = request["count"] != null ? (int)request["count"] : int.MaxValue;
			JsonArray list = new JsonArray();
			int index = 0;
			foreach (JsonNode player in FollowPlayers())
			{
				if (!(bool)player["followsMe"]) continue;
				if (index++ < start || list.Count >= count) continue;
				JsonObject chara = (JsonObject)player["profileCharaData"];
				list.Add(new JsonObject
				{
					["playerID"] = (ulong)player["playerID"], ["playerName"] = (string)player["playerName"], ["solcheType"] = (int)player["solcheType"],
					["registDate"] = (string)player["followedMeDate"], ["lastLoginTime"] = (string)player["lastLoginTime"],
					["charaID"] = (uint)chara["charaID"], ["charaLevel"] = (int)chara["level"],
				});
			}
			return new JsonObject { ["userDatas"] = list };
		}
			/// <summary>The ranking's lists: the player is in the group of "follow/ranking"; the event ranking is the first
		/// event of "follow/events" that is running.</summary>
		[Command("user/ranking/list")]
		JsonNode FollowRankingList(JsonObject request)
		{
			JsonObject ranking = FollowRankingGroup();
			JsonObject body = (JsonObject)Body("user/ranking/list").DeepClone();
			body["normalRankingData"] = new JsonObject { ["MGroupID"] = (uint)ranking["MGroupID"], ["targetDungeonID"] = (uint)ranking["targetDungeonID"] };
			JsonObject running = FollowEvents().FirstOrDefault(e => FollowTime(e["beginDateTime"]) <= DateTime.Now && DateTime.Now < FollowTime(e["endDateTime"]));
			if (running != null) body["eventRankingData"] = FollowEventMine(running);
			return body;
		}

		static DateTime FollowTime(JsonNode time) { return DateTime.ParseExact((string)time, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture); }

		/// <summary>The events ranked ("follow/events": each one's period and the other players' points).</summary>
		IEnumerable<JsonObject> FollowEvents() { return ((JsonArray)Body("follow/events")["events"]).OfType<JsonObject>(); }

		/// <summary>An event's ranking: the other players' points and the player's own (the event points of the state),
		/// highest first; players of equal points share a rank.</summary>
		JsonArray FollowEventRanking(JsonObject ev)
		{
			JsonObject info = Body("user/info"), mine = Body("state/event/points");
			List<JsonObject> entries = new List<JsonObject>();
			foreach (var point in (JsonObject)ev["points"])
			{
				JsonObject player = FollowPlayer(ulong.Parse(point.Key));
				entries.Add(new JsonObject
				{
					["playerID"] = (ulong)player["playerID"], ["playerName"] = (string)player["playerName"], ["solcheType"] = (int)player["solcheType"],
					["charaData"] = new JsonObject { ["charaID"] = (uint)player["profileCharaData"]["charaID"], ["level"] = (int)player["profileCharaData"]["level"] }, ["point"] = (int)point.Value,
				});
			}
			JsonObject me = (JsonObject)FollowMyPlayer();
			entries.Add(new JsonObject
			{
				["playerID"] = (ulong)info["playerID"], ["playerName"] = (string)info["playerName"], ["solcheType"] = (int)me["solcheType"],
				["charaData"] = new JsonObject { ["charaID"] = (uint)me["profileCharaData"]["charaID"], ["level"] = (int)me["profileCharaData"]["level"] },
				["point"] = mine[ev["eventID"].ToString()] != null ? (int)mine[ev["eventID"].ToString()] : 0,
			});
			entries = entries.OrderByDescending(e => (int)e["point"]).ToList();
			JsonArray ranking = new JsonArray();
			for (int i = 0; i < entries.Count; i++)
			{
				entries[i]["rank"] = i > 0 && (int)entries[i]["point"] == (int)entries[i - 1]["point"] ? (int)entries[i - 1]["rank"] : i + 1;
				ranking.Add(entries[i]);
			}
			return ranking;
		}

		/// <summary>The player's line of an event's ranking, as the ranking list and the event's result give it.</summary>
		JsonObject FollowEventMine(JsonObject ev)
		{
			JsonArray ranking = FollowEventRanking(ev);
			ulong playerID = (ulong)Body("user/info")["playerID"];
			int index = ranking.ToList().FindIndex(e => (ulong)e["playerID"] == playerID);
			return new JsonObject { ["eventID"] = (uint)ev["eventID"], ["entryNum"] = ranking.Count, ["rank"] = (int)ranking[index]["rank"], ["rankIndex"] = index, ["point"] = (int)ranking[index]["point"] };
		}

		/// <summary>A slice of an event's ranking, by index.</summary>
		[Command("user/ranking/event")]
		JsonNode FollowRankingEvent(JsonObject request)
		{
			JsonObject ev = FollowEvents().FirstOrDefault(e => (uint)e["eventID"] == (uint)request["eventID"]);
			if (ev == null) return FollowRefuse("L0004");
			JsonArray ranking = FollowEventRanking(ev), slice = new JsonArray();
			for (int i = Math.Max(0, (int)request["minRankIndex"]); i <= (int)request["maxRankIndex"] && i < ranking.Count; i++) slice.Add(ranking[i].DeepClone());
			return new JsonObject { ["playerDatas"] = slice, ["updateDateTime"] = FollowNow() };
		}

		/// <summary>The last event that has ended in which the player has points: the player's place in it.</summary>
		[Command("user/ranking/event/result")]
		JsonNode FollowRankingEventResult(JsonObject request)
		{
			JsonObject mine = Body("state/event/points");
			JsonObject ended = FollowEvents().Where(e => FollowTime(e["endDateTime"]) <= DateTime.Now && mine[e["eventID"].ToString()] != null && (int)mine[e["eventID"].ToString()] > 0)
				.OrderBy(e => FollowTime(e["endDateTime"])).LastOrDefault();
			return ended == null ? null : FollowEventMine(ended);
		}

		/// <summary>A group's ranking: its members (players of "follow/players"), the players the player follows outside the group, and the player's
		/// own scores from the state: the challenge dungeon's floor and the ingredients held.</summary>
		[Command("user/ranking/normal")]
		JsonNode FollowRankingNormal(JsonObject request)
		{
			JsonObject ranking = FollowRankingGroup(), last = ranking["last"] as JsonObject;
			if (last != null && (uint)request["MGroupID"] == (uint)last["MGroupID"]) return last["final"].DeepClone();
			if ((uint)request["MGroupID"] != (uint)ranking["MGroupID"]) return FollowRefuse("L0004");
			return FollowRankingScores(ranking);
		}

		/// <summary>The group's ranking as it stands: its members, the players followed outside it, the player's own scores.</summary>
		JsonObject FollowRankingScores(JsonObject ranking)
		{
			JsonArray players = new JsonArray();
			foreach (JsonNode id in (JsonArray)ranking["memberIDs"]) players.Add(FollowRankingEntry(FollowPlayer((ulong)id), true));
			foreach (JsonNode followed in FollowEntries())
			{
				JsonObject player = FollowPlayer((ulong)followed["playerID"]);
				if (player != null && !((JsonArray)ranking["memberIDs"]).Any(id => (ulong)id == (ulong)player["playerID"])) players.Add(FollowRankingEntry(player, false));
			}
			int ingredients = 0;
			foreach (JsonNode node in (JsonArray)Body("user/ingredient/list")["ingredientDatas"])
				ingredients += (int)node["normalCount"] + (int)node["specialCount"];
			return new JsonObject
			{
				["areaRate"] = (int)ranking["areaRate"],
				["myData"] = new JsonObject
				{
					["shareFoodPopularity"] = FollowShareFoodPopularity(),
					["challengeDungeonClearFloor"] = (int)Body("user/profile")["challengeDungeonReachingFloor"],
					["getIngredientNum"] = ingredients,
				},
				["playerDatas"] = players, ["beginDateTime"] = (string)ranking["beginDateTime"], ["endDateTime"] = (string)ranking["endDateTime"],
			};
		}

		/// <summary>The last group that ended: its ID and the place of its lucky bonus (none before the first ends).</summary>
		[Command("user/ranking/normal/result")]
		JsonNode FollowRankingNormalResult(JsonObject request)
		{
			JsonObject last = FollowRankingGroup()["last"] as JsonObject;
			return last == null ? null : new JsonObject { ["MGroupID"] = (uint)last["MGroupID"], ["luckyOrder"] = (int)last["luckyOrder"] };
		}

		/// <summary>The player's group of "follow/ranking". Once its period is over the group ends: its ranking as it
		/// stood is kept ("last"), the player's reward of each category (by the player's place in the group, as the
		/// reward rows of "follow/rankingreward" give it; the lucky bonus goes to the group's last place) goes to the
		/// present box, and the same members start the next group, for the week (from Monday) that holds today.</summary>
		JsonObject FollowRankingGroup()
		{
			JsonObject ranking = Body("follow/ranking");
			if (DateTime.Now < FollowTime(ranking["endDateTime"])) return ranking;
			JsonObject final = FollowRankingScores(ranking);
			JsonArray members = new JsonArray();
			foreach (JsonNode player in (JsonArray)final["playerDatas"]) if ((bool)player["groupFlag"]) members.Add(player.DeepClone());
			final["playerDatas"] = members;
			int luckyOrder = members.Count + 1;
			string[] names = { "shareFoodPopularity", "challengeDungeonClearFloor", "getIngredientNum" }, titles = { "Shared dishes", "Dungeon", "Ingredients" };
			for (int type = 0; type < 3; type++)
			{
				int mine = (int)final["myData"][names[type]], total = mine, rank = 0;
				foreach (JsonNode player in members)
				{
					total += (int)player[names[type]];
					if ((int)player[names[type]] > mine) rank++;
				}
				JsonObject row = ((JsonArray)Body("follow/rankingreward")["rows"]).OfType<JsonObject>().FirstOrDefault(r => (int)r["type"] == type && (int)r["areaProgressNo"] == (int)ranking["areaRate"])
					?? ((JsonArray)Body("follow/rankingreward")["rows"]).OfType<JsonObject>().First(r => (int)r["type"] == type);
				int gold = (int)row["baseGold"] + (int)((double)row["addGoldRate"] * Math.Min(total, (int)row["reachRewardScoreMax"]));
				JsonArray rates = (JsonArray)row["orderRates"];
				int slot = rank < 5 ? rank : rank + 1 == luckyOrder ? 5 : -1;
				if (mine == 0 || slot < 0) continue;
				int reward = (int)Math.Floor((double)rates[slot] * gold);
				if (reward > 0) FollowPresent(4400001, reward, (int)MinoType.PresentBoxCategory.Ranking, titles[type] + " ranking: place " + (rank + 1));
			}
			ranking["last"] = new JsonObject { ["MGroupID"] = (uint)ranking["MGroupID"], ["luckyOrder"] = luckyOrder, ["final"] = final };
			DateTime monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
			ranking["MGroupID"] = (uint)ranking["MGroupID"] + 1;
			ranking["beginDateTime"] = monday.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			ranking["endDateTime"] = monday.AddDays(7).ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			return ranking;
		}

		/// <summary>The popularity of the player's shared dish: the other players who have eaten it (the restaurant's
		/// guests whose time has come since it was shared, as the restaurant's own list counts them).</summary>
		int FollowShareFoodPopularity()
		{
			JsonObject food = m_State["restaurant/myshare"]?["food"] as JsonObject;
			if (food == null) return 0;
			DateTime published = ParseTime(food["publicationTime"]);
			return ((JsonArray)RestaurantMaster["guests"]).Count(guest => published.AddMinutes((int)guest["minutes"]) <= DateTime.Now);
		}

		/// <summary>The notices of "follow/notices", newest first, a page as the request asks; an entry without its body.</summary>
		[Command("info/list")]
		JsonNode FollowInfoList(JsonObject request)
		{
			JsonArray notices = (JsonArray)Body("follow/notices")["entry"];
			int start = request["startIndex"] != null ? (int)request["startIndex"] : 0;
			int count = request["count"] != null ? (int)request["count"] : notices.Count;
			JsonArray page = new JsonArray();
			for (int i = notices.Count - 1 - start; i >= 0 && page.Count < count; i--)
			{
				JsonObject entry = (JsonObject)notices[i].DeepClone();
				entry.Remove("infoBody");
				page.Add(entry);
			}
			return new JsonObject { ["entry"] = page, ["startIndex"] = start, ["itemsPerPage"] = page.Count, ["totalResults"] = notices.Count.ToString() };
		}

		/// <summary>A notice with its body; one that is not there is refused.</summary>
		[Command("info/detail")]
		JsonNode FollowInfoDetail(JsonObject request)
		{
			foreach (JsonNode notice in (JsonArray)Body("follow/notices")["entry"])
				if ((int)notice["infoId"] == (int)request["infoId"]) return notice.DeepClone();
			return FollowRefuse("L0004");
		}

		/// <summary>A player's line of a group ranking: the player's profile character and three scores.</summary>
		static JsonObject FollowRankingEntry(JsonObject player, bool member)
		{
			return new JsonObject
			{
				["playerID"] = (ulong)player["playerID"], ["playerName"] = (string)player["playerName"], ["solcheType"] = (int)player["solcheType"], ["groupFlag"] = member,
				["charaData"] = new JsonObject { ["charaID"] = (uint)player["profileCharaData"]["charaID"], ["level"] = (int)player["profileCharaData"]["level"] },
				["shareFoodPopularity"] = (int)player["shareFoodPopularity"], ["challengeDungeonClearFloor"] = (int)player["challengeDungeonClearFloor"], ["getIngredientNum"] = (int)player["getIngredientNum"],
			};
		}

		/// <summary>The day's login bonus: the first request of a day advances the bonus's day count (looping after its
		/// last day) and puts that day's reward in the present box; later requests of the same day answer no bonus.</summary>
		[Command("user/bonus/login")]
		JsonNode FollowBonusLogin(JsonObject request)
		{
			JsonObject bonus = Body("follow/loginbonus");
			string today = DateTime.Now.ToString("yyyy/MM/dd");
			if ((string)bonus["lastDate"] == today) return new JsonObject { ["loginBonusDatas"] = new JsonArray() };
			JsonArray rewards = (JsonArray)bonus["rewards"];
			int day = (int)bonus["totalLoginDay"] % rewards.Count + 1;
			bonus["totalLoginDay"] = day;
			bonus["lastDate"] = today;
			JsonObject reward = (JsonObject)rewards[day - 1];
			FollowPresent((uint)reward["presentID"], (int)reward["count"], (int)MinoType.PresentBoxCategory.LoginBonus, (string)reward["message"]);
			return new JsonObject { ["loginBonusDatas"] = new JsonArray(new JsonObject { ["loginBonusID"] = (uint)bonus["loginBonusID"], ["totalLoginDay"] = day }) };
		}

		JsonArray FollowPresents() { return (JsonArray)Body("user/presentbox/list")["presentDatas"]; }

		void FollowPresent(uint presentID, int count, int category, string message)
		{
			uint id = 1;
			foreach (JsonNode node in FollowPresents()) id = Math.Max(id, (uint)node["MPresentID"] + 1);
			FollowPresents().Add(new JsonObject
			{
				["MPresentID"] = id, ["presentID"] = presentID, ["count"] = count, ["stateValues"] = new JsonArray(0, 0, 0, 0, 0, 0),
				["presentCategory"] = category, ["presentMessage"] = message, ["presentTime"] = FollowNow(),
			});
		}

		/// <summary>Takes a present out of the box; null where it is not there.</summary>
		JsonObject FollowTakePresent(JsonNode mPresentID)
		{
			foreach (JsonNode node in FollowPresents())
				if ((uint)node["MPresentID"] == (uint)mPresentID)
				{
					FollowPresents().Remove(node);
					return (JsonObject)node;
				}
			return null;
		}

		[Command("user/presentbox/gold")]
		JsonNode FollowPresentGold(JsonObject request)
		{
			JsonObject present = FollowTakePresent(request["MPresentID"]);
			if (present == null) return FollowRefuse("L0004");
			JsonObject account = Body("user/account");
			account["gold"] = (int)account["gold"] + (int)present["count"];
			return new JsonObject { ["gold"] = (int)account["gold"] };
		}

		[Command("user/presentbox/gem")]
		JsonNode FollowPresentGem(JsonObject request)
		{
			int gem = 0;
			foreach (JsonNode id in (JsonArray)request["MPresentIDs"])
			{
				JsonObject present = FollowTakePresent(id);
				if (present == null) return FollowRefuse("L0004");
				gem += (int)present["count"];
			}
			JsonObject coins = Body("coin/summary");
			coins["hasFreeCoins"] = (long)coins["hasFreeCoins"] + gem;
			coins["hasCoins"] = (long)coins["hasCoins"] + gem;
			return new JsonObject { ["gem"] = gem };
		}

		[Command("user/presentbox/goods")]
		JsonNode FollowPresentGoods(JsonObject request)
		{
			JsonObject present = FollowTakePresent(request["MPresentID"]);
			if (present == null) return FollowRefuse("L0004");
			uint goodsID = (uint)present["presentID"];
			JsonArray goods = (JsonArray)Body("user/goods/list")["goodsDatas"];
			JsonObject held = null;
			foreach (JsonNode node in goods) if ((uint)node["goodsID"] == goodsID) held = (JsonObject)node;
			if (held == null) goods.Add(held = new JsonObject { ["goodsID"] = goodsID, ["count"] = 0 });
			held["count"] = (int)held["count"] + (int)present["count"];
			return new JsonObject { ["goodsID"] = goodsID, ["count"] = (int)present["count"] };
		}
	}
}
