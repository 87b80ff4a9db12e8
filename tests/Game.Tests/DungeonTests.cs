/*
 * Drives the game's network client against a GameServer started in-process, checking dungeon runs
 * end to end. It covers the floors a run gets, first-clear rewards and the next dungeon opening,
 * event points and mission gems, a challenge event's high score, an event goal's present, and the
 * daily dungeon reopening after a day. Each server test sets GAME_SERVER_ADDRESS and a new
 * GAME_SERVER_STATE file before Server.Start. It chains requests through callbacks so each is sent
 * only after the previous reply, pumps Host.RunFrame until the last result is set, asserts, and
 * stops the server in finally. The last test checks a monster state effect's tweens with no
 * server.
 */
using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DungeonTests
	{
		[Fact]
		public void ARunStartedInTheFirstAreaGetsItsFloorsWithTheReturnCircleOnTheLast()
		{
			// Every test in this document uses a different port and a new state file, so no test
			// sees another's player data.
			string address = "127.0.0.1:8918";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserAreaList areas = null;
				NetworkCommand.ResponseUserDungeonList dungeons = null;
				NetworkCommand.ResponseResult started = null;
				NetworkCommand.ResponseUserDungeonHierarchy floors = null;
				NetworkManager.SetHostServer(address);
				// Session create, gateway and update come first, and each request is sent from the
				// previous one's callback, so they reach the server in this order.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-1", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
							{
								areas = a;
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = a.areaDatas[0].areaID }, (r5, d) =>
								{
									dungeons = d;
									// The run starts in the first dungeon of the first area, both
									// taken from the lists just returned.
									NetworkCommand.RequestUserDungeonStart start = new NetworkCommand.RequestUserDungeonStart { areaID = a.areaDatas[0].areaID, dungeonID = d.dungeonDatas[0].dungeonID };
									NetworkManager.RequestUserDungeonStart(start, r6 =>
									{
										started = r6;
										NetworkCommand.RequestUserDungeonHierarchy hierarchy = new NetworkCommand.RequestUserDungeonHierarchy { areaID = start.areaID, dungeonID = start.dungeonID };
										NetworkManager.RequestUserDungeonHierarchy(hierarchy, (r7, h) => floors = h);
									});
								});
							}))));
				// Callbacks only run as frames are pumped, so the loop runs up to 2000 frames with
				// 5 ms sleeps until the last callback sets floors.
				for (int i = 0; i < 2000 && floors == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.Equal(1600001u, areas.areaDatas[0].areaID);
				// Only the first dungeon of an area is reached until it is cleared.
				Assert.Single(dungeons.dungeonDatas);
				// The start request is expected to answer with status code "202".
				Assert.Equal("202", started.statusCode);
				// The two floors expected are a first floor left by a stair and a last floor left
				// by the return circle, where the boss is.
				Assert.Equal(2, floors.floorDatas.Length);
				Assert.Equal((int)MinoType.MoveFloorObjectType.Stair, floors.floorDatas[0].floorMoveObjects[0].floorMoveObjectType);
				Assert.Equal((int)MinoType.MoveFloorObjectType.ReternCircle, floors.floorDatas[1].floorMoveObjects[0].floorMoveObjectType);
				Assert.Equal(900002u, floors.floorDatas[1].bossMonster.monsterID);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AFirstClearPaysTheGoldFoundKilledAndOfTheDungeonOpensTheNextAndItsGoodsPayARetry()
		{
			string address = "127.0.0.1:8919";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserDungeonExit exit = null;
				NetworkCommand.ResponseUserDungeonList next = null;
				NetworkCommand.ResponseUserDungeonRetry retry = null;
				// The area and dungeon IDs are fixed here rather than read from the lists, since
				// the lists are fetched only to follow the client's order.
				NetworkCommand.RequestUserDungeonStart first = new NetworkCommand.RequestUserDungeonStart { areaID = 1600001, dungeonID = 1700001 };
				// The cleared run reports 2 floors, 4 kills and 80 gold found, with no
				// ingredients.
				NetworkCommand.RequestUserDungeonExit cleared = new NetworkCommand.RequestUserDungeonExit
				{
					dungeonClear = true, floorNum = 2,
					rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { killMonsterNum = 4, gold = 80, ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
				};
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-2", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1600001 }, (r5, d) =>
									NetworkManager.RequestUserDungeonStart(first, r6 =>
										NetworkManager.RequestUserDungeonExit(cleared, (r7, e) =>
										{
											exit = e;
											NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1600001 }, (r8, l) =>
											{
												next = l;
												// The second dungeon is started only after the list
												// shows it, and the retry is asked for in that run.
												NetworkManager.RequestUserDungeonStart(new NetworkCommand.RequestUserDungeonStart { areaID = 1600001, dungeonID = 1700002 }, r9 =>
													NetworkManager.RequestUserDungeonRetry((r10, t) => retry = t));
											});
										})))))));
				// This chain is longer than the first test's, so up to 3000 frames are allowed.
				for (int i = 0; i < 3000 && retry == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				// 80 found, 4 kills at the dungeon's 5 gold each, and the dungeon's own 100 gold.
				Assert.True(exit.firstClearFlag);
				Assert.Equal(200, exit.gold);
				Assert.Equal(20, exit.killMonsterNumConvertGold);
				// Before the clear the first test sees one dungeon in this area, and after it
				// there are two.
				Assert.Equal(2, next.dungeonDatas.Length);
				// The first clear's goods is the player's one resurrection, which the retry uses.
				Assert.Equal(0, retry.revivalDragNum);
				Assert.Equal(1, retry.retryNum);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AnEventAreaRunGivesTheEventsPointsByItsCountersAndAMissionMetTheFirstTimeGivesItsGems()
		{
			string address = "127.0.0.1:9131";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserDungeonExit exit = null;
				NetworkCommand.ResponseUserEventList points = null;
				NetworkCommand.ResponseCoinSummary coins = null;
				// The same met-mission object fills two slots, and the default object between them
				// is a mission not met.
				NetworkCommand.RequestUserDungeonExitMissionData met = new NetworkCommand.RequestUserDungeonExitMissionData { clearFlag = true };
				NetworkCommand.RequestUserDungeonExit eventRun = new NetworkCommand.RequestUserDungeonExit
				{
					dungeonClear = true, floorNum = 2,
					rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { killMonsterNum = 4, gold = 0, ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
					eventCounterData = new NetworkCommand.RequestUserDungeonExitEventCounterData
					{
						killMonsters = new[] { new NetworkCommand.RequestUserDungeonExitKillMonster { monsterID = 900001, killMonsterCount = 3 }, new NetworkCommand.RequestUserDungeonExitKillMonster { monsterID = 900002, killMonsterCount = 1 } },
						panelOpenCount = 20,
					},
				};
				// missionRun is sent for two clears of the same dungeon, so its first and third
				// missions are met twice.
				NetworkCommand.RequestUserDungeonExit missionRun = new NetworkCommand.RequestUserDungeonExit
				{
					dungeonClear = true, floorNum = 2,
					rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { killMonsterNum = 0, gold = 0, ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
					missionDatas = new[] { met, new NetworkCommand.RequestUserDungeonExitMissionData(), met },
				};
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-3", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1620001 }, (r5, d) =>
									NetworkManager.RequestUserDungeonStart(new NetworkCommand.RequestUserDungeonStart { areaID = 1620001, dungeonID = 1720001 }, r6 =>
										NetworkManager.RequestUserDungeonExit(eventRun, (r7, e) =>
										{
											exit = e;
											// The events are asked for in the order 3400002,
											// 3400001, and the points come back in that order: 0
											// for 3400002 and 60 for 3400001.
											NetworkManager.RequestUserEventList(new NetworkCommand.RequestUserEventList { eventID = new uint[] { 3400002, 3400001 } }, (r8, l) =>
											{
												points = l;
												// The mission runs go to a different area's first
												// dungeon, after the event run is checked.
												NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1600001 }, (r9, d1) =>
													NetworkManager.RequestUserDungeonStart(new NetworkCommand.RequestUserDungeonStart { areaID = 1600001, dungeonID = 1700001 }, r10 =>
														NetworkManager.RequestUserDungeonExit(missionRun, (r11, e1) =>
															NetworkManager.RequestUserDungeonStart(new NetworkCommand.RequestUserDungeonStart { areaID = 1600001, dungeonID = 1700001 }, r12 =>
																NetworkManager.RequestUserDungeonExit(missionRun, (r13, e2) =>
																	NetworkManager.RequestCoinSummary((r14, c) => coins = c))))));
											});
										})))))));
				// The loop ends when the coin summary arrives, after both mission runs.
				for (int i = 0; i < 3000 && coins == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				// 4 monsters beaten at 10 points and 20 panels at 1 point (EventCounterTable 4900001).
				Assert.Equal(3400001u, exit.eventDatas[0].eventID);
				Assert.Equal(60, exit.eventDatas[0].getPoint);
				Assert.Equal(new[] { 0, 60 }, Array.ConvertAll(points.eventDatas, p => p.point));
				// The first and third missions' gems (5 and 10, RewardTable 3501701/3501703) come once, though met twice.
				Assert.Equal(115, coins.hasFreeCoins);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void TheChallengeRewardEventKeepsTheDeepestFloorReachedAsItsPoints()
		{
			string address = "127.0.0.1:8960";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserDungeonExit deeper = null, shallower = null;
				NetworkCommand.RequestUserDungeonStart start = new NetworkCommand.RequestUserDungeonStart { areaID = 1699999, dungeonID = 1799999 };
				// run builds a return (dungeonReturn, not dungeonClear) reporting the given floor,
				// with empty event counters.
				Func<int, NetworkCommand.RequestUserDungeonExit> run = floor => new NetworkCommand.RequestUserDungeonExit
				{
					dungeonReturn = true, floorNum = floor,
					rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
					eventCounterData = new NetworkCommand.RequestUserDungeonExitEventCounterData(),
				};
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-5", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1699999 }, (r5, d) =>
									NetworkManager.RequestUserDungeonStart(start, r6 =>
										NetworkManager.RequestUserDungeonExit(run(2), (r7, e) =>
										{
											deeper = e;
											NetworkManager.RequestUserDungeonStart(start, r8 =>
												NetworkManager.RequestUserDungeonExit(run(1), (r9, e1) => shallower = e1));
										})))))));
				for (int i = 0; i < 2000 && shallower == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				// EventCounterTable 4900003: the deepest floor reached, kept as a high score (OverWrite).
				Assert.Equal(3480002u, deeper.eventDatas[0].eventID);
				Assert.Equal(2, deeper.eventDatas[0].totalPoint);
				// The shallower run gains 0 and the total stays 2. Summing would give 3 and
				// replacing would give 1.
				Assert.Equal(0, shallower.eventDatas[0].getPoint);
				Assert.Equal(2, shallower.eventDatas[0].totalPoint);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AnEventGoalReachedPutsItsPresentInTheBoxOnce()
		{
			string address = "127.0.0.1:8980";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserPresentBoxList first = null, second = null;
				NetworkCommand.RequestUserDungeonStart start = new NetworkCommand.RequestUserDungeonStart { areaID = 1699999, dungeonID = 1799999 };
				// The same floor-1 return is sent twice, so the goal is reached twice.
				NetworkCommand.RequestUserDungeonExit run = new NetworkCommand.RequestUserDungeonExit
				{
					dungeonReturn = true, floorNum = 1,
					rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
					eventCounterData = new NetworkCommand.RequestUserDungeonExitEventCounterData(),
				};
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-6", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1699999 }, (r5, d) =>
									NetworkManager.RequestUserDungeonStart(start, r6 =>
										NetworkManager.RequestUserDungeonExit(run, (r7, e) =>
											NetworkManager.RequestUserPresentBoxList((r8, l) =>
											{
												first = l;
												NetworkManager.RequestUserDungeonStart(start, r9 =>
													NetworkManager.RequestUserDungeonExit(run, (r10, e1) =>
														NetworkManager.RequestUserPresentBoxList((r11, l1) => second = l1)));
											}))))))));
				for (int i = 0; i < 2000 && second == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				// EventReachScoreTable 5600003: floor 1's goal, RewardTable 3504801's 10 gems.
				Assert.Single(first.presentDatas);
				Assert.Equal(4400000u, first.presentDatas[0].presentID);
				Assert.Equal(10, first.presentDatas[0].count);
				Assert.Equal((int)MinoType.PresentBoxCategory.Event, first.presentDatas[0].presentCategory);
				// The second run reaches the same goal, but the box still holds one present.
				Assert.Single(second.presentDatas);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void TheDailyDungeonPlayedIsClosedForTheDayAndOpenAgainAtTheFirstLoginOfALaterDay()
		{
			// The state path is kept because the file is edited and reused by a second server
			// after the first stops.
			string address = "127.0.0.1:9181", state = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json");
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", state);
			// The responses are declared outside both try blocks because they are asserted after
			// the second server answers.
			NetworkCommand.ResponseUserProfile sameDay = null, nextDay = null;
			NetworkCommand.RequestUserDungeonExit run = new NetworkCommand.RequestUserDungeonExit
			{
				dungeonClear = true, floorNum = 2,
				rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
			};
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-4", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = 1660001 }, (r5, d) =>
									NetworkManager.RequestUserDungeonStart(new NetworkCommand.RequestUserDungeonStart { areaID = 1660001, dungeonID = 1760001 }, r6 =>
										NetworkManager.RequestUserDungeonExit(run, (r7, e) =>
											NetworkManager.RequestUserProfile((r8, p) => sameDay = p))))))));
				for (int i = 0; i < 2000 && sameDay == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
			}
			finally
			{
				// The first server is stopped before its state file is edited and a second server
				// is started on the same address and file.
				server.Stop();
			}
			// The next day: the state as the day of the run left it, the run dated a day earlier.
			System.IO.File.WriteAllText(state, System.IO.File.ReadAllText(state).Replace(DateTime.Now.ToString("yyyy/MM/dd"), DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd")));
			server = GameServer.Server.Start(address);
			try
			{
				// SetHostServer is not called again since the address is unchanged, and the same
				// "uuid-4" is sent as before.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-4", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserProfile((r4, p) => nextDay = p))));
				for (int i = 0; i < 2000 && nextDay == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				// Both profiles are checked only now: the played flag was set on the day of the
				// run and is cleared at the later login.
				Assert.True(sameDay.onceDayDungeonPlayFlag);
				Assert.False(nextDay.onceDayDungeonPlayFlag);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AMonsterStateMarkIsHiddenOnceItsOutTweensHaveEnded()
		{
			// The effect sits on its own object, and its wait and out tweens are on two other
			// objects so their activity can be checked apart.
			DungeonPlayScene.MonsterStateEffect effect = new UnityEngine.GameObject("TamingEffect").AddComponent<DungeonPlayScene.MonsterStateEffect>();
			UnityEngine.GameObject wait = new UnityEngine.GameObject("TamingWait"), fade = new UnityEngine.GameObject("TamingOut");
			effect._waitTweenAlpha = wait.AddComponent<TweenAlpha>();
			effect._waitTweenScale = wait.AddComponent<TweenScale>();
			effect._outTweenAlpha = fade.AddComponent<TweenAlpha>();
			effect._outTweenScale = fade.AddComponent<TweenScale>();
			effect.Play();
			effect.Out();
			// After Play, Out and a single frame, the object holding the wait tweens must be
			// inactive.
			Host.RunFrame();
			Assert.False(wait.activeSelf);
			UnityEngine.Object.Destroy(effect.gameObject);
			UnityEngine.Object.Destroy(wait);
			UnityEngine.Object.Destroy(fade);
		}
	}
}
