using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PartyTests
	{
		/// <summary>Runs one command chain through the client's network layer against a server stand-in of a new player.</summary>
		static void WithSession(string address, Action<Action> start)
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				bool done = false;
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-1", r2 =>
						NetworkManager.RequestSessionUpdate(r3 => start(() => done = true))));
				for (int i = 0; i < 1000 && !done; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.True(done);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void APartySentIsTheOneReadBackWithOnlyOwnedCharactersAndEquipment()
		{
			NetworkCommand.RequestUserPartyListUpdate update = new NetworkCommand.RequestUserPartyListUpdate();
			update.partySetDatas = new[] { new NetworkCommand.RequestUserPartyListUpdatePartySetData() };
			update.partySetDatas[0].partyCharaDatas = new[]
			{
				new NetworkCommand.RequestUserPartyListUpdatePartyCharaData { MCharaID = 1002, MEquipmentIDs = new uint[] { 2001, 0 } },
				new NetworkCommand.RequestUserPartyListUpdatePartyCharaData { MCharaID = 9999, MEquipmentIDs = new uint[] { 9999, 2002 } },
			};
			NetworkCommand.ResponseResult updated = null;
			NetworkCommand.ResponseUserPartyList party = null;
			WithSession("127.0.0.1:8926", done =>
				NetworkManager.RequestUserPartyListUpdate(update, r =>
				{
					updated = r;
					NetworkManager.RequestUserPartyList((r2, list) => { party = list; done(); });
				}));

			Assert.Equal("202", updated.statusCode);
			Assert.Equal(Defines.PartyCharacterSetNum, party.partySetDatas.Length);
			Assert.Equal(Defines.PartyMyCharaNum, party.partySetDatas[0].partyCharaDatas.Length);
			Assert.Equal(1002u, party.partySetDatas[0].partyCharaDatas[0].MCharaID);
			Assert.Equal(new uint[] { 2001, 0 }, party.partySetDatas[0].partyCharaDatas[0].MEquipmentIDs);
			Assert.Equal(0u, party.partySetDatas[0].partyCharaDatas[1].MCharaID);
			Assert.Equal(new uint[] { 0, 2002 }, party.partySetDatas[0].partyCharaDatas[1].MEquipmentIDs);
			Assert.Equal(0u, party.partySetDatas[9].partyCharaDatas[4].MCharaID);
		}

		[Fact]
		public void TheOpeningSolcheChoiceAndTheFirstChangeCostNothingAndAreMarked()
		{
			NetworkCommand.ResponseUserProfile afterOpening = null, afterChange = null;
			WithSession("127.0.0.1:8927", done =>
				NetworkManager.RequestUserProfileSolcheUpdate(new NetworkCommand.RequestUserProfileSolcheUpdate { solcheType = 1 }, r1 =>
					NetworkManager.RequestUserProfile((r2, p1) =>
					{
						afterOpening = p1;
						NetworkManager.RequestUserProfileSolcheUpdate(new NetworkCommand.RequestUserProfileSolcheUpdate { solcheType = 2 }, r3 =>
							NetworkManager.RequestUserProfile((r4, p2) => { afterChange = p2; done(); }));
					})));

			Assert.Equal(1, afterOpening.solcheType);
			Assert.True(afterOpening.solcheTutorialChangedFlag);
			Assert.False(afterOpening.solcheFirstChangedFlag);
			Assert.Equal(2, afterChange.solcheType);
			Assert.True(afterChange.solcheFirstChangedFlag);
		}
	}
}
