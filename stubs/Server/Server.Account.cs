// Stand-in for the game's server: the account. The devices (UUIDs) of the player's account are "account"'s "uuids":
// the session's UUID is the one its gateway named; user/system/create adds it, and user/system/exist answers 200
// for a device of the account, 204 for any other. The takeover pages (Setting's bridge/backup/*) are the account
// service's, a plain stand-in without its form: opening the registration page registers the account's takeover
// (user/system/get's userID is then the account's ID, 0 before), and opening the update page (the takeover on
// another device) joins the session's device to the account once its takeover is registered. A page's answer is
// what it shows: its title and the account's ID.
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		string m_SessionUUID;

		JsonArray AccountUUIDs() { return (JsonArray)Body("account")["uuids"]; }

		bool AccountHasDevice() { return AccountUUIDs().Any(uuid => (string)uuid == m_SessionUUID); }

		[Command("session/gateway")]
		JsonNode AccountGateway(JsonObject request)
		{
			m_SessionUUID = (string)request["UUID"];
			return null;
		}

		[Command("user/system/create")]
		JsonNode AccountCreate(JsonObject request)
		{
			if (!AccountHasDevice()) AccountUUIDs().Add(m_SessionUUID);
			return null;
		}

		[Command("user/system/exist")]
		JsonNode AccountExist(JsonObject request)
		{
			((JsonObject)m_State["user/system/exist"])["status"] = AccountHasDevice() ? 200 : 204;
			return null;
		}

		[Command("bridge/backup/registration")]
		JsonNode AccountBridgeRegistration(JsonObject request)
		{
			if (!AccountHasDevice()) return new JsonObject { ["errorCode"] = "L0004" };
			JsonObject system = Body("user/system/get");
			if ((uint)system["userID"] == 0) system["userID"] = (uint)Body("account")["userID"];
			return new JsonObject { ["title"] = "Takeover registration", ["userID"] = (uint)system["userID"] };
		}

		[Command("bridge/backup/update")]
		JsonNode AccountBridgeUpdate(JsonObject request)
		{
			uint userID = (uint)Body("user/system/get")["userID"];
			if (userID == 0) return new JsonObject { ["errorCode"] = "L0004" };
			if (!AccountHasDevice()) AccountUUIDs().Add(m_SessionUUID);
			return new JsonObject { ["title"] = "Takeover", ["userID"] = userID };
		}
	}
}
