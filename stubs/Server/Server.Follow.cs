// Stand-in for the game's server: the follow area. Other players are the entries of "players" (NewPlayer.Follow.json);
// the player's own follow list is the state of "user/follow/list", changed by follow add and delete; a player whose
// "followsMe" is set is a follower. A player looked up by an ID that nobody holds is refused with the code that the
// error code list reads as "search ID none".
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const string SearchIDNone = "E0601";

		static string Now() { return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"); }

		JsonArray Players() { return (JsonArray)Body("players")["playerDatas"]; }

		JsonArray FollowList() { return (JsonArray)Body("user/follow/list")["userDatas"]; }

		JsonObject Player(ulong playerID)
		{
			foreach (JsonNode player in Players())
				if ((ulong)player["playerID"] == playerID) return (JsonObject)player;
			return null;
		}

		JsonObject Followed(ulong playerID)
		{
			foreach (JsonNode entry in FollowList())
				if ((ulong)entry["playerID"] == playerID) return (JsonObject)entry;
			return null;
		}

		int FollowerNum(JsonObject player)
		{
			return (int)player["followerNum"] + (Followed((ulong)player["playerID"]) != null ? 1 : 0);
		}

		[Command("user/player")]
		JsonNode UserPlayer(JsonObject request)
		{
			ulong playerID = (ulong)request["playerID"];
			if (playerID == (ulong)Body("user/info")["playerID"]) return MyPlayer();
			JsonObject player = Player(playerID);
			if (player == null) throw new Refusal(404, SearchIDNone);
			JsonObject followed = Followed(playerID);
			JsonObject body = (JsonObject)player.DeepClone();
			body.Remove("followsMe");
			body.Remove("followedMeDate");
			body["followFlag"] = followed != null;
			body["realFriendFlag"] = followed != null && (bool)followed["realFriendFlag"];
			body["followerFlag"] = (bool)player["followsMe"];
			body["followerNum"] = FollowerNum(player);
			return body;
		}

		static JsonObject NoEquipment() { return new JsonObject { ["equipmentID"] = 0, ["correctionValue"] = 0 }; }

		/// <summary>The player's own profile, from the state of the start's commands.</summary>
		JsonNode MyPlayer()
		{
			JsonObject info = Body("user/info"), profile = Body("user/profile");
			JsonObject chara = new JsonObject { ["charaID"] = 0, ["level"] = 1, ["equipmentDatas"] = new JsonArray(NoEquipment(), NoEquipment()), ["autoSkillDatas"] = new JsonArray(), ["cookParameters"] = new JsonArray() };
			foreach (JsonNode c in (JsonArray)Body("user/chara/list/detail")["charaDatas"])
				if ((uint)c["MCharaID"] == (uint)profile["MCharaID"])
				{
					chara["charaID"] = (uint)c["charaID"];
					chara["level"] = (int)c["level"];
				}
			int followers = 0;
			foreach (JsonNode player in Players()) if ((bool)player["followsMe"]) followers++;
			return new JsonObject
			{
				["playerID"] = (ulong)info["playerID"], ["playerName"] = (string)info["playerName"], ["solcheType"] = (int)profile["solcheType"],
				["profileCharaData"] = chara, ["partyCharaDatas"] = new JsonArray(), ["lastLoginTime"] = Now(),
				["restaurantRank"] = (uint)Body("user/restaurant")["rank"], ["followerNum"] = followers,
			};
		}

		[Command("user/follow/add")]
		JsonNode FollowAdd(JsonObject request)
		{
			ulong playerID = (ulong)request["playerID"];
			JsonObject player = Player(playerID);
			if (player == null) throw new Refusal(404, SearchIDNone);
			if (Followed(playerID) == null)
			{
				JsonObject chara = (JsonObject)player["profileCharaData"];
				FollowList().Add(new JsonObject
				{
					["playerID"] = playerID, ["playerName"] = (string)player["playerName"], ["realFriendFlag"] = (bool)request["realFriendFlag"],
					["solcheType"] = (int)player["solcheType"], ["registDate"] = Now(), ["lastLoginTime"] = (string)player["lastLoginTime"],
					["charaID"] = (uint)chara["charaID"], ["charaLevel"] = (int)chara["level"],
				});
			}
			// Real-friend rewards are not offered by this stand-in's data: no goods, no limits.
			return new JsonObject { ["rewardGoodsID"] = 0, ["rewardNum"] = 0, ["registered"] = false, ["rewardLimitReaching"] = false, ["rewardLimitMax"] = false };
		}

		[Command("user/follow/delete")]
		JsonNode FollowDelete(JsonObject request)
		{
			JsonObject followed = Followed((ulong)request["playerID"]);
			if (followed != null) FollowList().Remove(followed);
			return null;
		}

		[Command("user/follower")]
		JsonNode Follower(JsonObject request)
		{
			int num = 0;
			foreach (JsonNode player in Players()) if ((bool)player["followsMe"]) num++;
			return new JsonObject { ["followerNum"] = num };
		}

		[Command("user/follower/list")]
		JsonNode FollowerList(JsonObject request)
		{
			int start = request["startIndex"] != null ? (int)request["startIndex"] : 0;
			int count = request["count"] != null ? (int)request["count"] : int.MaxValue;
			JsonArray list = new JsonArray();
			int index = 0;
			foreach (JsonNode player in Players())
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
	}
}
