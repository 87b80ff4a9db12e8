// Stand-in for the game's server: the dungeon, from the area list through a run to its exit, answered from the
// dungeon master ("master/dungeon": the areas in order, their dungeons, each dungeon's hierarchies and floors with
// what stands on them, as the tables lay them out; the points that an event's counters give and how its score is
// kept, as EventCounterTable has them; its goals and their presents, as EventReachScoreTable and RewardTable have
// them) and the player's own progress. The run in play is kept in "state/dungeon/run", the day the daily dungeon was
// played in "state/dungeon/onceDay"; the areas and dungeons met and cleared in the bodies of user/area/list and
// user/dungeon/list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const uint DungeonResurrectionGoodsID = 4400002;	// GDS00002, MenuData's resurrection goods
		const uint DungeonDailyKeyGoodsID = 4400008;	// GDS00008, MenuData's daily dungeon key

		JsonObject DungeonMaster { get { return (JsonObject)m_State["master/dungeon"]; } }
		JsonObject DungeonRun { get { return Body("state/dungeon/run"); } }

		JsonObject DungeonAreaMaster(uint areaID)
		{
			return ((JsonArray)DungeonMaster["areas"]).OfType<JsonObject>().FirstOrDefault(a => (uint)a["areaID"] == areaID);
		}

		JsonObject DungeonOfMaster(uint dungeonID)
		{
			return DungeonMaster["dungeons"][dungeonID.ToString()] as JsonObject;
		}

		/// <summary>The player's record of an area (null: not open yet); opening makes it with the new mark.</summary>
		JsonObject DungeonAreaRecord(uint areaID, bool open)
		{
			JsonArray areas = (JsonArray)Body("user/area/list")["areaDatas"];
			JsonObject area = areas.OfType<JsonObject>().FirstOrDefault(a => (uint)a["areaID"] == areaID);
			if (area == null && open)
			{
				area = new JsonObject { ["areaID"] = areaID, ["newMark"] = true, ["clearFlag"] = false, ["masterFlag"] = false, ["prologueFlag"] = false, ["epilogueFlag"] = false };
				areas.Add(area);
			}
			return area;
		}

		/// <summary>The player's record of a dungeon (null: never reached).</summary>
		JsonObject DungeonRecord(uint dungeonID, bool open)
		{
			JsonObject list = Body("user/dungeon/list");
			JsonArray dungeons = list["dungeonDatas"] as JsonArray;
			if (dungeons == null) list["dungeonDatas"] = dungeons = new JsonArray();
			JsonObject dungeon = dungeons.OfType<JsonObject>().FirstOrDefault(d => (uint)d["dungeonID"] == dungeonID);
			if (dungeon == null && open)
			{
				JsonArray missions = new JsonArray();
				for (int i = 0; i < (int)DungeonOfMaster(dungeonID)["missionNum"]; i++) missions.Add(new JsonObject { ["clearFlag"] = false });
				dungeon = new JsonObject { ["dungeonID"] = dungeonID, ["newMark"] = true, ["clearFlag"] = false, ["missionDatas"] = missions };
				dungeons.Add(dungeon);
			}
			return dungeon;
		}

		/// <summary>The open areas: a new player has those of the master open from the start (the first area, and the
		/// challenge area, which the area select always looks up).</summary>
		[Command("user/area/list")]
		JsonNode DungeonAreaList(JsonObject request)
		{
			foreach (JsonObject area in ((JsonArray)DungeonMaster["areas"]).OfType<JsonObject>())
				if (area["openFromStart"] is JsonNode open && (bool)open) DungeonAreaRecord((uint)area["areaID"], true);
			return Body("user/area/list").DeepClone();
		}

		/// <summary>The prologue of an area seen.</summary>
		[Command("user/area/prologue/update")]
		JsonNode DungeonAreaPrologue(JsonObject request)
		{
			JsonObject area = DungeonAreaRecord((uint)request["areaID"], false);
			if (area == null) throw new InvalidOperationException("area not open");
			area["prologueFlag"] = (bool)request["prologueFlag"];
			return null;
		}

		/// <summary>The dungeons of an open area that the player has reached: the first, and each one after a
		/// cleared one.</summary>
		[Command("user/dungeon/list")]
		JsonNode DungeonList(JsonObject request)
		{
			JsonArray found = TutorialDungeons((uint)request["areaID"]);
			JsonObject area = DungeonAreaMaster((uint)request["areaID"]);
			if (area != null && DungeonAreaRecord((uint)area["areaID"], false) != null)
				foreach (JsonNode id in (JsonArray)area["dungeons"])
				{
					JsonObject dungeon = DungeonRecord((uint)id, true);
					found.Add(dungeon.DeepClone());
					if (!(bool)dungeon["clearFlag"]) break;
				}
			return new JsonObject { ["dungeonDatas"] = found };
		}

		/// <summary>A run begins: the dungeon must have been reached; the goods taken in are used up.</summary>
		[Command("user/dungeon/start")]
		JsonNode DungeonStart(JsonObject request)
		{
			uint dungeonID = (uint)request["dungeonID"];
			JsonObject dungeon = DungeonRecord(dungeonID, false);
			if (dungeon == null || DungeonOfMaster(dungeonID) == null) throw new InvalidOperationException("dungeon not reached");
			dungeon["newMark"] = false;
			JsonObject area = DungeonAreaRecord((uint)request["areaID"], false);
			if (area != null) area["newMark"] = false;
			if (request["useGoodsIDs"] is JsonArray goods)
				foreach (JsonNode id in goods)
					if (id != null && (uint)id != 0) DungeonAddGoods((uint)id, -1);
			JsonObject run = DungeonRun;
			run.Clear();
			run["areaID"] = (uint)request["areaID"];
			run["dungeonID"] = dungeonID;
			run["partySetNumber"] = request["selectPartySetNumber"]?.DeepClone();
			run["helper"] = request["selectHelperData"]?.DeepClone();
			run["retryNum"] = 0;
			return null;
		}

		/// <summary>The floors of a hierarchy of the run's dungeon (0: its first), laid out from the master.</summary>
		[Command("user/dungeon/hierarchy")]
		JsonNode DungeonHierarchy(JsonObject request)
		{
			JsonObject dungeon = DungeonOfMaster((uint)request["dungeonID"]);
			if (dungeon == null || DungeonRun["dungeonID"] == null || (uint)DungeonRun["dungeonID"] != (uint)request["dungeonID"])
				throw new InvalidOperationException("no run in this dungeon");
			uint hierarchyID = (uint)request["hierarchyID"];
			JsonArray hierarchies = (JsonArray)dungeon["hierarchies"];
			JsonObject hierarchy = hierarchies.OfType<JsonObject>().FirstOrDefault(h => hierarchyID == 0 || (uint)h["hierarchyID"] == hierarchyID);
			if (hierarchy == null) throw new InvalidOperationException("no hierarchy " + hierarchyID);
			JsonArray floors = new JsonArray();
			foreach (JsonObject floor in ((JsonArray)hierarchy["floors"]).OfType<JsonObject>())
			{
				JsonArray monsters = new JsonArray();
				foreach (JsonObject monster in ((JsonArray)floor["monsters"]).OfType<JsonObject>()) monsters.Add(DungeonMonster(monster));
				JsonArray golds = new JsonArray(), items = new JsonArray(), ingredients = new JsonArray();
				foreach (JsonNode price in (JsonArray)floor["golds"]) golds.Add(new JsonObject { ["price"] = (int)price });
				foreach (JsonNode item in (JsonArray)floor["items"]) items.Add(new JsonObject { ["itemID"] = (uint)item });
				foreach (JsonNode ingredient in (JsonArray)floor["ingredients"]) ingredients.Add(new JsonObject { ["ingredientID"] = (uint)ingredient, ["specialIngredientFlag"] = false });
				floors.Add(new JsonObject
				{
					["floorID"] = floor["floorID"].DeepClone(), ["floorType"] = floor["floorType"].DeepClone(), ["fixedBlockPlaceID"] = floor["fixedBlockPlaceID"].DeepClone(),
					["monsters"] = monsters, ["bossMonster"] = DungeonMonster(floor["boss"] as JsonObject ?? new JsonObject { ["monsterID"] = 0, ["level"] = 0, ["dropIngredientID"] = 0 }),
					["items"] = items, ["ingredients"] = ingredients, ["cookwares"] = new JsonArray(), ["golds"] = golds, ["equipments"] = new JsonArray(),
					["floorMoveObjects"] = new JsonArray(new JsonObject { ["floorMoveObjectType"] = (int)floor["exit"] }),
				});
			}
			DungeonRun["hierarchyID"] = hierarchy["hierarchyID"].DeepClone();
			return new JsonObject { ["floorDatas"] = floors };
		}

		static JsonObject DungeonMonster(JsonObject monster)
		{
			return new JsonObject
			{
				["monsterID"] = monster["monsterID"].DeepClone(), ["level"] = monster["level"].DeepClone(),
				["dropIngredientID"] = monster["dropIngredientID"].DeepClone(), ["specialIngredientFlag"] = false, ["dropRewardID"] = 0,
			};
		}

		/// <summary>The play log of a run, kept with the run.</summary>
		[Command("user/dungeon/play")]
		JsonNode DungeonPlayLog(JsonObject request)
		{
			DungeonRun["playLog"] = request.DeepClone();
			return null;
		}

		/// <summary>A game over taken back: one resurrection goods is used and the run's retries count up.</summary>
		[Command("user/dungeon/retry")]
		JsonNode DungeonRetry(JsonObject request)
		{
			if (DungeonRun["dungeonID"] == null) throw new InvalidOperationException("no run");
			int left = DungeonAddGoods(DungeonResurrectionGoodsID, -1);
			int retry = (int)DungeonRun["retryNum"] + 1;
			DungeonRun["retryNum"] = retry;
			return new JsonObject { ["revivalDragNum"] = left, ["retryNum"] = retry };
		}

		/// <summary>The run ends. On a clear or an escape the gold and the ingredients found are the player's, with
		/// the gold for the monsters beaten, and the points of the area's event; a clear adds the dungeon's gold, marks the
		/// dungeon and the missions met (a mission met the first time gives its gems),
		/// opens the next dungeon or area, and the first clear gives the dungeon's first clear goods.</summary>
		[Command("user/dungeon/exit")]
		JsonNode DungeonExit(JsonObject request)
		{
			JsonObject run = DungeonRun;
			if (run["dungeonID"] == null) throw new InvalidOperationException("no run");
			SolcheRequestCounts(request["solcheRequestDatas"]);
			uint dungeonID = (uint)run["dungeonID"], areaID = (uint)run["areaID"];
			JsonObject master = DungeonOfMaster(dungeonID);
			bool clear = (bool)request["dungeonClear"], escape = (bool)request["dungeonReturn"];
			JsonObject reward = request["rewardData"] as JsonObject;
			int killGold = 0, gold = 0;
			JsonArray ingredients = new JsonArray();
			if ((clear || escape) && reward != null)
			{
				killGold = (int)reward["killMonsterNum"] * (int)master["monsterKillGold"];
				gold = (int)reward["gold"] + killGold + (clear ? (int)master["gold"] : 0);
				if (reward["ingredientDatas"] is JsonArray found)
					foreach (JsonObject ingredient in found.OfType<JsonObject>())
						ingredients.Add(DungeonAddIngredient((uint)ingredient["ingredientID"], (int)ingredient["normalNum"], (int)ingredient["specialNum"]));
				JsonObject account = Body("user/account");
				account["gold"] = (int)account["gold"] + gold;
			}
			bool firstClear = false, areaEpilogue = false, firstMaster = false;
			JsonArray missions = new JsonArray();
			JsonObject dungeon = DungeonRecord(dungeonID, true);
			JsonArray requestMissions = request["missionDatas"] as JsonArray;
			for (int i = 0; i < ((JsonArray)dungeon["missionDatas"]).Count; i++)
			{
				JsonObject mission = (JsonObject)dungeon["missionDatas"][i];
				if (clear && requestMissions != null && i < requestMissions.Count && (bool)requestMissions[i]["clearFlag"] && !(bool)mission["clearFlag"])
				{
					mission["clearFlag"] = true;
					if (master["missionGems"] is JsonArray gems) DungeonAddGems((int)gems[i]);
				}
				missions.Add(new JsonObject { ["clearFlag"] = mission["clearFlag"].DeepClone() });
			}
			if (clear)
			{
				firstClear = !(bool)dungeon["clearFlag"];
				dungeon["clearFlag"] = true;
				if (firstClear && (uint)master["firstClearGoodsID"] != 0) DungeonAddGoods((uint)master["firstClearGoodsID"], 1);
				JsonObject area = DungeonAreaMaster(areaID);
				JsonArray ids = (JsonArray)area["dungeons"];
				int index = ids.Select(id => (uint)id).ToList().IndexOf(dungeonID);
				if (index + 1 < ids.Count) DungeonRecord((uint)ids[index + 1], true);
				else
				{
					JsonObject areaRecord = DungeonAreaRecord(areaID, true);
					// Only an area whose epilogue the client has (its master's "epilogue") reads it on its first clear.
					areaEpilogue = area["epilogue"] is JsonNode epilogue && (bool)epilogue && !(bool)areaRecord["clearFlag"];
					areaRecord["clearFlag"] = true;
					if ((uint)area["nextAreaID"] != 0) DungeonAreaRecord((uint)area["nextAreaID"], true);
				}
				JsonObject record = DungeonAreaRecord(areaID, true);
				bool mastered = ids.All(id => DungeonRecord((uint)id, false) is JsonObject d && ((JsonArray)d["missionDatas"]).All(m => (bool)m["clearFlag"]));
				firstMaster = mastered && !(bool)record["masterFlag"];
				if (mastered) record["masterFlag"] = true;
			}
			JsonArray events = new JsonArray();
			if ((clear || escape) && DungeonAreaMaster(areaID)?["eventID"] is JsonNode ev && request["eventCounterData"] is JsonObject counted)
			{
				uint eventID = (uint)ev;
				int point = 0;
				foreach (JsonObject counter in ((JsonArray)DungeonMaster["eventCounters"][eventID.ToString()]).OfType<JsonObject>())
				{
					int count = 0;
					switch ((int)counter["counterType"])
					{
					case 1: if (counted["killMonsters"] is JsonArray kills) count = kills.OfType<JsonObject>().Sum(k => (int)k["killMonsterCount"]); break;	// KillMonster
					case 6: count = (int)counted["panelOpenCount"]; break;	// OpenPanel
					case 46: count = (int)request["floorNum"]; break;	// DungeonMaxReachFloorNo
					}
					point += count * (int)counter["point"];
				}
				// A high-score event (EventCounterTable's OverWrite) keeps its best: a run adds only what it goes above it.
				int before = EventAddPoint(eventID, 0);
				if (DungeonMaster["eventScoreUpdateTypes"]?[eventID.ToString()] is JsonNode type && (int)type == (int)MinoType.EventScoreUpdateType.OverWrite)
					point = Math.Max(point - before, 0);
				int after = EventAddPoint(eventID, point);
				// A goal reached puts its reward in the present box (EventReachScoreTable's goals, RewardTable's presents).
				foreach (JsonArray goal in ((JsonArray)DungeonMaster["eventReach"][eventID.ToString()]).OfType<JsonArray>())
					if (before < (int)goal[0] && (int)goal[0] <= after)
						FollowPresent((uint)goal[1], (int)goal[2], (int)MinoType.PresentBoxCategory.Event, (string)goal[3]);
				events.Add(new JsonObject { ["eventID"] = eventID, ["getPoint"] = point, ["totalPoint"] = after });
			}
			// The challenge dungeon keeps the deepest floor reached in the profile field that its master names.
			if (master["reachingFloor"] is JsonNode field)
			{
				JsonObject profile = Body("user/profile");
				profile[(string)field] = Math.Max((int)profile[(string)field], (int)request["floorNum"]);
			}
			// A daily dungeon is played once a day; the key window opens it again.
			if (master["onceDay"] is JsonNode onceDay && (bool)onceDay)
			{
				Body("user/profile")["onceDayDungeonPlayFlag"] = true;
				DungeonOnceDay["playDate"] = DungeonToday();
			}
			run.Clear();
			return new JsonObject
			{
				["areaEpilogueFlag"] = areaEpilogue, ["firstClearFlag"] = firstClear, ["firstAreaMasterFlag"] = firstMaster,
				["gold"] = gold, ["killMonsterNumConvertGold"] = killGold, ["lastUseTimeEscapeRing"] = "",
				["missionDatas"] = missions, ["ingredientDatas"] = ingredients, ["equipmentDatas"] = new JsonArray(),
				["cookwareDatas"] = new JsonArray(), ["eventDatas"] = events,
			};
		}

		static string DungeonToday() { return DateTime.Now.ToString("yyyy/MM/dd"); }

		/// <summary>The day the daily dungeon was last played ("state/dungeon/onceDay"), made on first use.</summary>
		JsonObject DungeonOnceDay { get { return (JsonObject)(m_State["state/dungeon/onceDay"] ??= new JsonObject { ["status"] = 404, ["body"] = new JsonObject() })["body"]; } }

		/// <summary>The profile, read at login: a daily dungeon played on an earlier day is open again.</summary>
		[Command("user/profile")]
		JsonNode DungeonProfile(JsonObject request)
		{
			JsonObject profile = Body("user/profile");
			if ((bool)profile["onceDayDungeonPlayFlag"] && (string)DungeonOnceDay["playDate"] != DungeonToday())
				profile["onceDayDungeonPlayFlag"] = false;
			return profile.DeepClone();
		}

		/// <summary>The daily dungeon's key used: one key (GDS00008) opens the day's dungeon again.</summary>
		[Command("user/onceday/dungeon/unlock")]
		JsonNode DungeonOncedayUnlock(JsonObject request)
		{
			DungeonAddGoods(DungeonDailyKeyGoodsID, -1);
			Body("user/profile")["onceDayDungeonPlayFlag"] = false;
			return null;
		}

		/// <summary>The player's points of each event asked for, in the order asked (the client reads them so).</summary>
		[Command("user/event/list")]
		JsonNode EventList(JsonObject request)
		{
			JsonArray datas = new JsonArray();
			if (request["eventID"] is JsonArray ids)
				foreach (JsonNode id in ids) datas.Add(new JsonObject { ["point"] = EventAddPoint((uint)id, 0) });
			return new JsonObject { ["eventDatas"] = datas };
		}

		/// <summary>Adds to an event's points (kept in "state/event/points"); the total.</summary>
		int EventAddPoint(uint eventID, int add)
		{
			JsonObject points = Body("state/event/points");
			int total = (points[eventID.ToString()] is JsonNode point ? (int)point : 0) + add;
			points[eventID.ToString()] = total;
			return total;
		}

		/// <summary>Adds to (or takes from) a goods' count; the count left.</summary>
		int DungeonAddGoods(uint goodsID, int add)
		{
			JsonArray goods = (JsonArray)Body("user/goods/list")["goodsDatas"];
			JsonObject entry = goods.OfType<JsonObject>().FirstOrDefault(g => (uint)g["goodsID"] == goodsID);
			int count = entry == null ? 0 : (int)entry["count"];
			if (count + add < 0) throw new InvalidOperationException("too few goods " + goodsID);
			if (entry == null) goods.Add(entry = new JsonObject { ["goodsID"] = goodsID });
			entry["count"] = count + add;
			return count + add;
		}

		/// <summary>Gems given (a mission's reward): free gems, as coin/summary counts them.</summary>
		void DungeonAddGems(int gem)
		{
			JsonObject coins = Body("coin/summary");
			coins["hasFreeCoins"] = (long)coins["hasFreeCoins"] + gem;
			coins["hasCoins"] = (long)coins["hasCoins"] + gem;
		}

		/// <summary>Adds ingredients found; the totals held, as the exit answers them.</summary>
		JsonObject DungeonAddIngredient(uint ingredientID, int normal, int special)
		{
			JsonArray list = (JsonArray)Body("user/ingredient/list")["ingredientDatas"];
			JsonObject entry = list.OfType<JsonObject>().FirstOrDefault(i => (uint)i["ingredientID"] == ingredientID);
			if (entry == null) list.Add(entry = new JsonObject { ["ingredientID"] = ingredientID, ["normalCount"] = 0, ["specialCount"] = 0 });
			entry["normalCount"] = (int)entry["normalCount"] + normal;
			entry["specialCount"] = (int)entry["specialCount"] + special;
			return new JsonObject { ["ingredientID"] = ingredientID, ["normalNum"] = entry["normalCount"].DeepClone(), ["specialNum"] = entry["specialCount"].DeepClone() };
		}
	}
}
