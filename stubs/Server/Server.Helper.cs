// Stand-in for the game's server: the helpers offered at the dungeon's helper select. They are the other players (the
// follow area's "follow/players", each lending the character of its profile), the players followed first, then the
// NPC helpers of "helper/npcs" (NewPlayer.Helper.json). The tutorial's list ("tutorialFlag") is the NPC helpers alone.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		[Command("user/helper/list")]
		JsonNode HelperList(JsonObject request)
		{
			JsonArray helpers = new JsonArray();
			if (!(request["tutorialFlag"] != null && (bool)request["tutorialFlag"]))
			{
				foreach (bool followed in new[] { true, false })
					foreach (JsonNode player in FollowPlayers())
						if ((FollowEntry((ulong)player["playerID"]) != null) == followed) helpers.Add(HelperOf((JsonObject)player));
			}
			foreach (JsonNode npc in (JsonArray)Body("helper/npcs")["helperDatas"]) helpers.Add(npc.DeepClone());
			return new JsonObject { ["helperDatas"] = helpers };
		}

		/// <summary>A player as a helper: the profile's character with its equipment, auto skills and cooking.</summary>
		static JsonObject HelperOf(JsonObject player)
		{
			JsonObject chara = (JsonObject)player["profileCharaData"];
			return new JsonObject
			{
				["helperPlayerID"] = (ulong)player["playerID"], ["name"] = (string)player["playerName"],
				["charaID"] = (uint)chara["charaID"], ["level"] = (int)chara["level"],
				["equipmentDatas"] = chara["equipmentDatas"].DeepClone(), ["autoSkillDatas"] = chara["autoSkillDatas"].DeepClone(),
				["meat"] = (int)chara["meat"], ["fish"] = (int)chara["fish"], ["vegetable"] = (int)chara["vegetable"],
				["cookParameters"] = chara["cookParameters"].DeepClone(), ["cookingCount"] = (int)chara["cookingCount"],
				["NPCFlag"] = false, ["groupFlag"] = (bool)player["groupFlag"], ["restaurantRank"] = (uint)player["restaurantRank"],
				["lastLoginTime"] = (string)player["lastLoginTime"], ["solcheType"] = (int)player["solcheType"],
			};
		}
	}
}
