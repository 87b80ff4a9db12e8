// Stand-in for the game's server: the start's answers that are worked out from the request and the state (the
// new player's birth month and name, the tutorial's first dungeon).
using System;
using System.Globalization;
using System.Text.Json.Nodes;
using Game;
using MinoType;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The name refused: blank, or longer than a name may be.</summary>
		const string NameRefused = "U0001";
		const int NameLengthMax = 8;

		/// <summary>The birth month sent ("yyyy-MM") gives the age, in whole years on today's month, that user/system/get answers.</summary>
		[Command("user/system/birth")]
		JsonNode Birth(JsonObject request)
		{
			DateTime birth = DateTime.ParseExact((string)request["birthYearMonth"], "yyyy-MM", CultureInfo.InvariantCulture);
			DateTime now = DateTime.Now;
			Body("user/system/get")["cesaLimitAge"] = now.Year - birth.Year - (now.Month < birth.Month ? 1 : 0);
			return null;
		}

		/// <summary>A blank or too long name is refused (and not stored); any other is stored as the player's name.</summary>
		[Command("user/info/update")]
		JsonNode UpdateName(JsonObject request)
		{
			string name = (string)request["playerName"];
			if (name != null && (string.IsNullOrWhiteSpace(name) || name.Length > NameLengthMax))
				return new JsonObject { ["errorCode"] = NameRefused };
			return null;
		}

		/// <summary>The tutorial's first dungeon heads the start area's dungeon list once the name is registered (the
		/// progress the client sends; the start loads the list then); listed, it is reached and can be started.</summary>
		JsonArray TutorialDungeons(uint areaID)
		{
			JsonArray found = new JsonArray();
			int progress = (int)Body("user/tutorial")["tutorialProgress"];
			JsonObject reached = DungeonRecord(Defines.DungeonIDFirstTutorial, false);
			if (areaID == Defines.AreaIDNormalAreaStart && (reached != null || progress >= (int)TutorialProgress.NameRegistaration))
				found.Add(DungeonRecord(Defines.DungeonIDFirstTutorial, true).DeepClone());
			return found;
		}
	}
}
