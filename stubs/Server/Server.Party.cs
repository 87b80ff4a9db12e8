// Stand-in for the game's server: the party, the profile character, the owned characters and equipment, the
// character book and the solche, answered from the state and the run's own changes. The owned characters and
// equipment are kept in the detail answers (user/chara/list/detail, user/equipment/list/detail); the lists, the
// book and the checks of a party are worked out from them.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		const int PartySetNum = 10;
		const int PartyCharaNum = 5;
		const int EquipmentSlotNum = 2;
		const int SolcheChangePrice = 3000;

		JsonArray OwnedCharas() { return (JsonArray)Body("user/chara/list/detail")["charaDatas"]; }
		JsonArray OwnedEquipments() { return (JsonArray)Body("user/equipment/list/detail")["equipmentDatas"]; }

		static JsonObject FindByID(JsonArray items, string idField, uint id)
		{
			foreach (JsonNode item in items)
				if ((uint)item[idField] == id) return (JsonObject)item;
			return null;
		}

		/// <summary>The management IDs of the owned characters.</summary>
		[Command("user/chara/list")]
		JsonNode CharaList(JsonObject request)
		{
			JsonArray ids = new JsonArray();
			foreach (JsonNode chara in OwnedCharas()) ids.Add((uint)chara["MCharaID"]);
			return new JsonObject { ["MCharaIDs"] = ids };
		}

		/// <summary>The owned characters the request names, in its order.</summary>
		[Command("user/chara/list/detail")]
		JsonNode CharaListDetail(JsonObject request)
		{
			JsonArray found = new JsonArray();
			if (request["MCharaIDs"] is JsonArray ids)
				foreach (JsonNode id in ids)
				{
					JsonObject chara = FindByID(OwnedCharas(), "MCharaID", (uint)id);
					if (chara != null) found.Add(chara.DeepClone());
				}
			return new JsonObject { ["charaDatas"] = found };
		}

		[Command("user/equipment/list")]
		JsonNode EquipmentList(JsonObject request)
		{
			JsonArray ids = new JsonArray();
			foreach (JsonNode equipment in OwnedEquipments()) ids.Add((uint)equipment["MEquipmentID"]);
			return new JsonObject { ["MEquipmentIDs"] = ids };
		}

		[Command("user/equipment/list/detail")]
		JsonNode EquipmentListDetail(JsonObject request)
		{
			JsonArray found = new JsonArray();
			if (request["MEquipmentIDs"] is JsonArray ids)
				foreach (JsonNode id in ids)
				{
					JsonObject equipment = FindByID(OwnedEquipments(), "MEquipmentID", (uint)id);
					if (equipment != null) found.Add(equipment.DeepClone());
				}
			return new JsonObject { ["equipmentDatas"] = found };
		}

		/// <summary>The lock flags the request sets on owned characters.</summary>
		[Command("user/chara/lock")]
		JsonNode CharaLock(JsonObject request)
		{
			SetLockFlags(OwnedCharas(), "MCharaID", request["MCharaDatas"] as JsonArray);
			return null;
		}

		[Command("user/equipment/lock")]
		JsonNode EquipmentLock(JsonObject request)
		{
			SetLockFlags(OwnedEquipments(), "MEquipmentID", request["MEquipmentDatas"] as JsonArray);
			return null;
		}

		static void SetLockFlags(JsonArray owned, string idField, JsonArray changes)
		{
			if (changes == null) return;
			foreach (JsonNode change in changes)
			{
				JsonObject item = FindByID(owned, idField, (uint)change[idField]);
				if (item != null) item["lockFlag"] = (bool)change["lockFlag"];
			}
		}

		/// <summary>The party sets, each with its characters and their equipment: what was stored, and empty places
		/// up to the ten sets of five that the client reads.</summary>
		[Command("user/party/list")]
		JsonNode PartyList(JsonObject request)
		{
			JsonArray stored = Body("user/party/list")["partySetDatas"] as JsonArray ?? new JsonArray();
			JsonArray sets = new JsonArray();
			for (int i = 0; i < PartySetNum; i++)
			{
				JsonArray storedCharas = i < stored.Count ? stored[i]["partyCharaDatas"] as JsonArray : null;
				JsonArray charas = new JsonArray();
				for (int j = 0; j < PartyCharaNum; j++)
					charas.Add(storedCharas != null && j < storedCharas.Count ? storedCharas[j].DeepClone() : PartyChara(0, new uint[EquipmentSlotNum]));
				sets.Add(new JsonObject { ["partyCharaDatas"] = charas });
			}
			return new JsonObject { ["partySetDatas"] = sets };
		}

		/// <summary>Stores the party sets the request sends; a character or equipment the player does not own
		/// leaves its place empty.</summary>
		[Command("user/party/list/update")]
		JsonNode PartyListUpdate(JsonObject request)
		{
			JsonArray sets = new JsonArray();
			if (request["partySetDatas"] is JsonArray requested)
				foreach (JsonNode set in requested)
				{
					JsonArray charas = new JsonArray();
					if (set != null && set["partyCharaDatas"] is JsonArray requestedCharas)
						foreach (JsonNode chara in requestedCharas)
							charas.Add(PartyChara(OwnedCharaID(chara["MCharaID"]), OwnedEquipmentIDs(chara["MEquipmentIDs"] as JsonArray)));
					sets.Add(new JsonObject { ["partyCharaDatas"] = charas });
				}
			Body("user/party/list")["partySetDatas"] = sets;
			return null;
		}

		/// <summary>The profile character and its equipment.</summary>
		[Command("user/profile/chara/update")]
		JsonNode ProfileCharaUpdate(JsonObject request)
		{
			JsonObject profile = Body("user/profile");
			profile["MCharaID"] = OwnedCharaID(request["MCharaID"]);
			JsonArray equipments = new JsonArray();
			foreach (uint id in OwnedEquipmentIDs(request["MEquipmentIDs"] as JsonArray)) equipments.Add(id);
			profile["equipmentIDs"] = equipments;
			return null;
		}

		/// <summary>The characters met: the book's own entries and every character owned.</summary>
		[Command("user/chara/book")]
		JsonNode CharaBook(JsonObject request)
		{
			JsonObject book = Body("user/chara/book");
			JsonArray ids = book["charaIDs"] as JsonArray ?? new JsonArray();
			List<uint> known = new List<uint>();
			foreach (JsonNode id in ids) known.Add((uint)id);
			foreach (JsonNode chara in OwnedCharas())
				if (!known.Contains((uint)chara["charaID"]))
				{
					known.Add((uint)chara["charaID"]);
					ids.Add((uint)chara["charaID"]);
				}
			book["charaIDs"] = ids;
			return book.DeepClone();
		}

		/// <summary>The solche chosen: the opening choice marks the tutorial's change, the next change is the free
		/// first one, and each later one costs its price in coins.</summary>
		[Command("user/profile/solche/update")]
		JsonNode SolcheUpdate(JsonObject request)
		{
			JsonObject profile = Body("user/profile");
			if (!(bool)profile["solcheTutorialChangedFlag"])
				profile["solcheTutorialChangedFlag"] = true;
			else if (!(bool)profile["solcheFirstChangedFlag"])
				profile["solcheFirstChangedFlag"] = true;
			else
				PayCoins(SolcheChangePrice);
			return null;
		}

		/// <summary>Takes the price from the free coins first, then from the paid ones.</summary>
		void PayCoins(int price)
		{
			JsonObject coins = Body("coin/summary");
			int free = (int)coins["hasFreeCoins"], paid = (int)coins["hasPaidCoins"];
			if (free + paid < price) throw new InvalidOperationException("not enough coins");
			int fromFree = Math.Min(free, price);
			coins["hasFreeCoins"] = free - fromFree;
			coins["hasPaidCoins"] = paid - (price - fromFree);
			coins["hasCoins"] = free + paid - price;
		}

		uint OwnedCharaID(JsonNode id)
		{
			return id != null && FindByID(OwnedCharas(), "MCharaID", (uint)id) != null ? (uint)id : 0;
		}

		uint[] OwnedEquipmentIDs(JsonArray ids)
		{
			uint[] owned = new uint[EquipmentSlotNum];
			for (int i = 0; ids != null && i < ids.Count && i < EquipmentSlotNum; i++)
				if (ids[i] != null && FindByID(OwnedEquipments(), "MEquipmentID", (uint)ids[i]) != null) owned[i] = (uint)ids[i];
			return owned;
		}

		static JsonObject PartyChara(uint charaID, uint[] equipmentIDs)
		{
			JsonArray equipments = new JsonArray();
			foreach (uint id in equipmentIDs) equipments.Add(id);
			return new JsonObject { ["MCharaID"] = charaID, ["MEquipmentIDs"] = equipments };
		}
	}
}
