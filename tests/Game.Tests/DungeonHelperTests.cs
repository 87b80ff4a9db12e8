/*
 * Checks the server's helper list through the real network client against an in-process GameServer
 * with a new state file. Session create, gateway and update run first. Then the helper list is
 * fetched, its last player is followed, and the list is fetched again along with the tutorial
 * list. Each request is sent from the previous callback, and frames are pumped until the last
 * callback sets tutorial.
 */
using System;
using System.Linq;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DungeonHelperTests
	{
		[Fact]
		public void TheHelperListPutsThePlayersFollowedFirstThenTheOthersThenTheNPCsAndTheTutorialsIsTheNPCsAlone()
		{
			const string address = "127.0.0.1:9141";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			// A new state file per run gives a fresh player with no follows from earlier runs.
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			NetworkManager.SetHostServer(address);
			try
			{
				NetworkCommand.ResponseUserHelperList before = null, after = null, tutorial = null;
				ulong followed = 0;
				NetworkManager.RequestSessionCreate(r1 => NetworkManager.RequestSessionGateway("uuid-1", r2 => NetworkManager.RequestSessionUpdate(r3 =>
					NetworkManager.RequestUserHelperList(new NetworkCommand.RequestUserHelperList { tutorialFlag = false }, (r4, l1) =>
					{
						before = l1;
						// The last non-NPC helper is picked so that following it must move it from
						// the end of the players to the front.
						followed = l1.helperDatas.Last(h => !h.NPCFlag).helperPlayerID;
						NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = followed }, (r5, a) =>
							NetworkManager.RequestUserHelperList(new NetworkCommand.RequestUserHelperList { tutorialFlag = false }, (r6, l2) =>
							{
								after = l2;
								NetworkManager.RequestUserHelperList(new NetworkCommand.RequestUserHelperList { tutorialFlag = true }, (r7, l3) => tutorial = l3);
							}));
					}))));
				for (int i = 0; i < 2000 && tutorial == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				int players = before.helperDatas.Count(h => !h.NPCFlag);
				Assert.True(players >= 2);
				// All players come before any NPC.
				Assert.True(before.helperDatas.Take(players).All(h => !h.NPCFlag) && before.helperDatas.Skip(players).All(h => h.NPCFlag));
				Assert.Equal(followed, after.helperDatas[0].helperPlayerID);
				// Following reorders the list without adding or dropping entries.
				Assert.Equal(before.helperDatas.Length, after.helperDatas.Length);
				Assert.NotEmpty(tutorial.helperDatas);
				Assert.All(tutorial.helperDatas, h => Assert.True(h.NPCFlag));
			}
			finally
			{
				// The server is stopped even when an assert fails.
				server.Stop();
			}
		}
	}
}
