/*
 * Runs the follow, login bonus, ranking, location search and account takeover flows against a
 * GameServer that each test starts in-process, with a GUID-named state file under the temp path.
 * Each test opens a session and chains its NetworkManager requests inside the callbacks, keeping
 * every response in a local. It pumps frames until the last expected response has arrived and only
 * then asserts. The server is stopped in finally, so a failed assert does not leave it running.
 */
using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class FollowTests
	{
		/// <summary>
		/// The default address; three tests pass another one, which Start sets alike for the
		/// environment, the server and NetworkManager.
		/// </summary>
		const string Address = "127.0.0.1:8927";

		static GameServer.Server Start(string address = Address)
		{
			// Set before Server.Start so they are in place whenever the server reads them; the
			// GUID file name gives each run a state file of its own.
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			NetworkManager.SetHostServer(address);
			return server;
		}

		static void RunUntil(Func<bool> done)
		{
			// Up to 2000 frames with a 5 ms sleep after each, ten seconds or more in all. On
			// timeout it returns without failing, so a missing response shows up as a null
			// reference in the asserts.
			for (int i = 0; i < 2000 && !done(); i++)
			{
				Host.RunFrame();
				System.Threading.Thread.Sleep(5);
			}
		}

		static void Session(Action then, string uuid = "uuid-1")
		{
			// The session is opened in three steps (create, gateway with the uuid, then update),
			// each started from the previous callback; then runs only after the last, and passing
			// another uuid acts as a second device.
			NetworkManager.RequestSessionCreate(r1 => NetworkManager.RequestSessionGateway(uuid, r2 => NetworkManager.RequestSessionUpdate(r3 => then())));
		}

		[Fact]
		public void APlayerFoundByIDIsFollowedAndListedWhileAnIDNobodyHoldsIsRefusedAsSearchIDNone()
		{
			GameServer.Server server = Start();
			try
			{
				NetworkCommand.ResponseUserPlayer found = null;
				NetworkCommand.ResponseResult missing = null, added = null;
				NetworkCommand.ResponseUserFollowList list = null;
				NetworkCommand.ResponseUserPlayer again = null;
				// Each request starts inside the previous callback, so once again is set, every
				// earlier local has been filled.
				Session(() =>
					NetworkManager.RequestUserPlayer(new NetworkCommand.RequestUserPlayer { playerID = 10000003 }, (r1, p) =>
					{
						found = p;
						NetworkManager.RequestUserPlayer(new NetworkCommand.RequestUserPlayer { playerID = 999 }, (r2, none) =>
						{
							missing = r2;
							NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = 10000003 }, (r3, a) =>
							{
								added = r3;
								NetworkManager.RequestUserFollowList((r4, l) =>
								{
									list = l;
									NetworkManager.RequestUserPlayer(new NetworkCommand.RequestUserPlayer { playerID = 10000003 }, (r5, p2) => again = p2);
								});
							});
						});
					}));
				RunUntil(() => again != null);
				Assert.Equal("Tobin", found.playerName);
				Assert.False(found.followFlag);
				Assert.Equal("400", missing.statusCode);
				Assert.Equal("E0601", missing.errorCode);
				Assert.Equal("202", added.statusCode);
				Assert.Single(list.userDatas);
				Assert.Equal(10000003ul, list.userDatas[0].playerID);
				Assert.True(again.followFlag);
				// The second lookup counts this player as a new follower, one more than the first
				// lookup saw.
				Assert.Equal(found.followerNum + 1, again.followerNum);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void TheDaysLoginBonusIsGivenOnceAndItsGoldPresentIsReceivedIntoTheAccount()
		{
			GameServer.Server server = Start();
			try
			{
				NetworkCommand.ResponseUserBonusLogin first = null, second = null;
				NetworkCommand.ResponseUserPresentBoxList box = null;
				NetworkCommand.ResponseUserPresentBoxGold gold = null;
				NetworkCommand.ResponseUserPresentBoxList after = null;
				Session(() =>
					NetworkManager.RequestUserBonusLogin((r1, b1) =>
					{
						first = b1;
						// The bonus is asked for twice on the same day; only the first call gets
						// one, for day 1.
						NetworkManager.RequestUserBonusLogin((r2, b2) =>
						{
							second = b2;
							NetworkManager.RequestUserPresentBoxList((r3, l) =>
							{
								box = l;
								// The bonus present is the only one in the box, so index 0 is the
								// one whose gold is received.
								NetworkManager.RequestUserPresentBoxGold(new NetworkCommand.RequestUserPresentBoxGold { MPresentID = l.presentDatas[0].MPresentID }, (r4, g) =>
								{
									gold = g;
									NetworkManager.RequestUserPresentBoxList((r5, l2) => after = l2);
								});
							});
						});
					}));
				RunUntil(() => after != null);
				Assert.Single(first.loginBonusDatas);
				Assert.Equal(1, first.loginBonusDatas[0].totalLoginDay);
				Assert.Empty(second.loginBonusDatas);
				Assert.Single(box.presentDatas);
				Assert.Equal(4400001u, box.presentDatas[0].presentID);
				Assert.Equal((int)MinoType.PresentBoxCategory.LoginBonus, box.presentDatas[0].presentCategory);
				// The new player's 1000 gold and the first day's 500.
				Assert.Equal(1500, gold.gold);
				Assert.Empty(after.presentDatas);
			}
			finally
			{
				server.Stop();
			}
		}
			[Fact]
		public void TheGroupRankingListsTheGroupAndThePlayersFollowed()
		{
			GameServer.Server server = Start();
			try
			{
				NetworkCommand.ResponseUserRankingList list = null;
				NetworkCommand.ResponseUserRankingNormal ranking = null;
				// The follow is added before the ranking list is fetched, and the normal ranking
				// is then asked for by the MGroupID the list names.
				Session(() =>
					NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = 10000004 }, (r1, a) =>
						NetworkManager.RequestUserRankingList((r2, l) =>
						{
							list = l;
							NetworkManager.RequestUserRankingNormal(new NetworkCommand.RequestUserRankingNormal { MGroupID = l.normalRankingData.MGroupID }, (r3, n) => ranking = n);
						})));
				RunUntil(() => ranking != null);
				Assert.NotEqual(0u, list.normalRankingData.MGroupID);
				// Three entries carry groupFlag as members of the group; the one without it is the
				// player followed above.
				Assert.Equal(3, Array.FindAll(ranking.playerDatas, p => p.groupFlag).Length);
				NetworkCommand.ResponseUserRankingNormalPlayerData followed = Array.Find(ranking.playerDatas, p => !p.groupFlag);
				Assert.Equal(10000004ul, followed.playerID);
				Assert.Equal(610, followed.getIngredientNum);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void ThePositionSearchListsThePlayersRegisteredNearAndTheirFollowsGiveGemsUpToTheLimit()
		{
			GameServer.Server server = Start("127.0.0.1:9171");
			try
			{
				NetworkCommand.ResponseUserFollowLocationSearch near = null, far = null;
				NetworkCommand.ResponseUserFollowAdd[] added = new NetworkCommand.ResponseUserFollowAdd[3];
				Session(() =>
					NetworkManager.RequestUserFollowLocationSearch(new NetworkCommand.RequestUserFollowLocationSearch { latitude = 35f, longitude = 135f }, (r1, n) =>
					{
						near = n;
						// The three players found near the first position are followed one after
						// another with realFriendFlag set, so the answers show the gem reward
						// before, near and at its limit.
						NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = n.userDatas[0].playerID, realFriendFlag = true }, (r2, a0) =>
						{
							added[0] = a0;
							NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = n.userDatas[1].playerID, realFriendFlag = true }, (r3, a1) =>
							{
								added[1] = a1;
								NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = n.userDatas[2].playerID, realFriendFlag = true }, (r4, a2) =>
								{
									added[2] = a2;
									// The second search is at another position after the follows;
									// nobody is registered there, so it finds no one.
									NetworkManager.RequestUserFollowLocationSearch(new NetworkCommand.RequestUserFollowLocationSearch { latitude = 0f, longitude = 0f }, (r5, f) => far = f);
								});
							});
						});
					}));
				RunUntil(() => far != null);
				Assert.Equal(3, near.userDatas.Length);
				Assert.Empty(far.userDatas);
				Assert.Equal(4400000u, added[0].rewardGoodsID);
				Assert.True(added[0].rewardNum > 0 && !added[0].rewardLimitReaching && !added[0].rewardLimitMax);
				Assert.True(added[1].rewardLimitReaching);
				Assert.True(added[2].rewardLimitMax);
				Assert.Equal(0, added[2].rewardNum);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AGroupWhoseWeekIsOverEndsItsResultNamesItAndTheListNamesTheNext()
		{
			GameServer.Server server = Start("127.0.0.1:9171");
			try
			{
				NetworkCommand.ResponseUserRankingList list = null;
				NetworkCommand.ResponseUserRankingNormalResult result = null;
				Session(() =>
					NetworkManager.RequestUserRankingList((r1, l) =>
					{
						list = l;
						NetworkManager.RequestUserRankingNormalResult((r2, n) => result = n);
					}));
				RunUntil(() => result != null);
				// The new player's group of the data ended on 2026/12/14.
				Assert.Equal(1u, result.MGroupID);
				Assert.Equal(2u, list.normalRankingData.MGroupID);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void ATakeoverRegisteredOnTheRegistrationPageLetsAnotherDeviceJoinTheAccountOnTheUpdatePage()
		{
			GameServer.Server server = Start("127.0.0.1:9171");
			try
			{
				NetworkCommand.ResponseResult fresh = null, created = null, other = null, joined = null;
				NetworkCommand.ResponseUserSystemGet before = null;
				Session(() =>
					NetworkManager.RequestUserSystemExist(r1 =>
					{
						// Before any create, the exist check answers 204; after
						// RequestUserSystemCreate it answers 200, while userID stays 0 until a
						// takeover is registered.
						fresh = r1;
						NetworkManager.RequestUserSystemCreate(r2 =>
							NetworkManager.RequestUserSystemExist(r3 =>
							{
								created = r3;
								NetworkManager.RequestUserSystemGet(new NetworkCommand.RequestUserSystemGet { getUserIDFlag = true }, (r4, g) => before = g);
							}));
					}));
				RunUntil(() => before != null);
				WebViewObject page = new UnityEngine.GameObject("WebView").AddComponent<WebViewObject>();
				page.LoadURL("http://127.0.0.1:9171/bridge/backup/registration?uuid=uuid-1");
				// The load is checked with no frame run, so the registration page has finished
				// loading inside LoadURL.
				Assert.True(page.IsLoadComplate());
				NetworkCommand.ResponseUserSystemGet after = null;
				// The same session now gets a nonzero userID, the one registered for the takeover.
				NetworkManager.RequestUserSystemGet(new NetworkCommand.RequestUserSystemGet { getUserIDFlag = true }, (r, g) => after = g);
				RunUntil(() => after != null);
				// A second session under another uuid has no account yet, so its exist check
				// answers 204.
				Session(() => NetworkManager.RequestUserSystemExist(r => other = r), "uuid-2");
				RunUntil(() => other != null);
				// Loading the update page for the second uuid joins it to the account, after which
				// its exist check answers 200.
				page.LoadURL("http://127.0.0.1:9171/bridge/backup/update?uuid=uuid-2");
				NetworkManager.RequestUserSystemExist(r => joined = r);
				RunUntil(() => joined != null);
				Assert.Equal("204", fresh.statusCode);
				Assert.Equal("200", created.statusCode);
				Assert.Equal(0u, before.userID);
				Assert.NotEqual(0u, after.userID);
				Assert.Equal("204", other.statusCode);
				Assert.Equal("200", joined.statusCode);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
