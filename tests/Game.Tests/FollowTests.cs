using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class FollowTests
	{
		const string Address = "127.0.0.1:8927";

		static GameServer.Server Start()
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", Address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(Address);
			NetworkManager.SetHostServer(Address);
			return server;
		}

		static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 2000 && !done(); i++)
			{
				Host.RunFrame();
				System.Threading.Thread.Sleep(5);
			}
		}

		static void Session(Action then)
		{
			NetworkManager.RequestSessionCreate(r1 => NetworkManager.RequestSessionGateway("uuid-1", r2 => NetworkManager.RequestSessionUpdate(r3 => then())));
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
						NetworkManager.RequestUserBonusLogin((r2, b2) =>
						{
							second = b2;
							NetworkManager.RequestUserPresentBoxList((r3, l) =>
							{
								box = l;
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
				Session(() =>
					NetworkManager.RequestUserFollowAdd(new NetworkCommand.RequestUserFollowAdd { playerID = 10000004 }, (r1, a) =>
						NetworkManager.RequestUserRankingList((r2, l) =>
						{
							list = l;
							NetworkManager.RequestUserRankingNormal(new NetworkCommand.RequestUserRankingNormal { MGroupID = l.normalRankingData.MGroupID }, (r3, n) => ranking = n);
						})));
				RunUntil(() => ranking != null);
				Assert.NotEqual(0u, list.normalRankingData.MGroupID);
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
	}
}
