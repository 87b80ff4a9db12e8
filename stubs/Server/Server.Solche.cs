// Stand-in for the game's server: the companion's wishes (user/solcherequest/*), worked out from the wish master
// ("master/solcherequest": the wishes in the order the companion makes them, each with its goal count and reward, and
// each reward's present, as SolcheRequestTable, SolcheRequestRewardTable and RewardTable lay them out) and the
// player's wishes, kept in the body of user/solcherequest/list; the counts come with the client's reports.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Game;

namespace GameServer
{
	public partial class Server
	{
		const string SolcheRefused = "L0004";

		JsonObject SolcheMaster { get { return (JsonObject)m_State["master/solcherequest"]; } }
		JsonArray SolcheWishes { get { return (JsonArray)Body("user/solcherequest/list")["solcheRequestDatas"]; } }

		JsonObject SolcheWish(int slotNumber)
		{
			return SolcheWishes.OfType<JsonObject>().FirstOrDefault(w => (int)w["slotNumber"] == slotNumber);
		}

		JsonObject SolcheWishOfMaster(uint solcheRequestID)
		{
			return ((JsonArray)SolcheMaster["wishes"]).OfType<JsonObject>().First(w => (uint)w["solcheRequestID"] == solcheRequestID);
		}

		/// <summary>Each empty slot takes the companion's next wish (the master's, in turn); the slots in order.</summary>
		[Command("user/solcherequest/list")]
		JsonNode SolcheRequestList(JsonObject request)
		{
			JsonArray master = (JsonArray)SolcheMaster["wishes"];
			for (int slot = 0; slot < Defines.SolcheRequestNum; slot++)
			{
				if (SolcheWish(slot) != null) continue;
				int next = (int)SolcheMaster["next"];
				JsonObject wish = (JsonObject)master[next % master.Count];
				SolcheMaster["next"] = next + 1;
				SolcheWishes.Add(new JsonObject { ["slotNumber"] = slot, ["solcheRequestID"] = wish["solcheRequestID"].DeepClone(), ["rewardID"] = wish["rewardID"].DeepClone(), ["count"] = 0L });
			}
			JsonArray sorted = new JsonArray(SolcheWishes.OfType<JsonObject>().OrderBy(w => (int)w["slotNumber"]).Select(w => (JsonNode)w.DeepClone()).ToArray());
			return new JsonObject { ["solcheRequestDatas"] = sorted };
		}

		/// <summary>A wish met (its count at its goal) is received: its reward goes to the present box and the slot is
		/// free for the next wish.</summary>
		[Command("user/solcherequest/reward")]
		JsonNode SolcheRequestReward(JsonObject request)
		{
			JsonObject wish = SolcheWish((int)request["slotNumber"]);
			if (wish == null || (long)wish["count"] < (long)SolcheWishOfMaster((uint)wish["solcheRequestID"])["goalCount"])
				return new JsonObject { ["errorCode"] = SolcheRefused };
			JsonObject reward = (JsonObject)SolcheMaster["rewards"][((uint)wish["rewardID"]).ToString()];
			FollowPresent((uint)reward["presentID"], (int)reward["count"], (int)MinoType.PresentBoxCategory.Reward, (string)reward["message"]);
			SolcheWishes.Remove(wish);
			return null;
		}

		/// <summary>A wish given up: the slot is free for the next wish.</summary>
		[Command("user/solcherequest/cancel")]
		JsonNode SolcheRequestCancel(JsonObject request)
		{
			JsonObject wish = SolcheWish((int)request["slotNumber"]);
			if (wish == null) return new JsonObject { ["errorCode"] = SolcheRefused };
			SolcheWishes.Remove(wish);
			return null;
		}

		/// <summary>The wishes' counts that a report of the client carries (slot, wish and the count it has reached).</summary>
		void SolcheRequestCounts(JsonNode reported)
		{
			if (!(reported is JsonArray counts)) return;
			foreach (JsonObject count in counts.OfType<JsonObject>())
			{
				JsonObject wish = SolcheWish((int)count["slotNumber"]);
				if (wish != null && (uint)wish["solcheRequestID"] == (uint)count["solcheRequestID"])
					wish["count"] = Math.Max((long)wish["count"], (long)count["count"]);
			}
		}
	}
}
