/*
 * Plays a new player's first tutorial run against a local server with fresh state. The run sets up
 * a session, sets tutorial progress to name registration, and loads the area list and the starting
 * area's dungeon list. It then starts the first tutorial dungeon, reads its floors, exits with a
 * clear and lists the dungeons again. Each request sits inside the previous one's callback, so the
 * server sees them in that order. The final list sets `after`, which ends the polling loop before
 * the captured responses are checked.
 */
using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void ANamedNewPlayerFindsTheTutorialsFirstDungeonFirstItsFloorsEndAtAReturnCircleAndItsClearOpensTheAreasFirst()
		{
			string address = "127.0.0.1:9121";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserDungeonList before = null, after = null;
				NetworkCommand.ResponseUserDungeonHierarchy floors = null;
				NetworkCommand.ResponseUserDungeonExit exit = null;
				NetworkCommand.RequestUserDungeonList list = new NetworkCommand.RequestUserDungeonList { areaID = Defines.AreaIDNormalAreaStart };
				NetworkCommand.RequestUserDungeonStart start = new NetworkCommand.RequestUserDungeonStart { areaID = Defines.AreaIDNormalAreaStart, dungeonID = Defines.DungeonIDFirstTutorial };
				// The exit reports a clear on floor 2, matching the two floors asserted below,
				// with one kill, 30 gold and an empty ingredient array.
				NetworkCommand.RequestUserDungeonExit cleared = new NetworkCommand.RequestUserDungeonExit
				{
					dungeonClear = true, floorNum = 2,
					rewardData = new NetworkCommand.RequestUserDungeonExitRewardData { killMonsterNum = 1, gold = 30, ingredientDatas = new NetworkCommand.RequestUserDungeonExitIngredientData[0] },
				};
				NetworkManager.SetHostServer(address);
				// The name's step sends its progress (WindowTitleCommonS); the start then loads the lists.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-tutorial", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserTutorialProgressUpdate(new NetworkCommand.RequestUserTutorialProgressUpdate { tutorialProgress = (int)MinoType.TutorialProgress.NameRegistaration }, r4 =>
								NetworkManager.RequestUserAreaList((r5, a) =>
									NetworkManager.RequestUserDungeonList(list, (r6, d) =>
									{
										before = d;
										NetworkManager.RequestUserDungeonStart(start, r7 =>
											NetworkManager.RequestUserDungeonHierarchy(new NetworkCommand.RequestUserDungeonHierarchy { areaID = start.areaID, dungeonID = start.dungeonID }, (r8, h) =>
											{
												floors = h;
												NetworkManager.RequestUserDungeonExit(cleared, (r9, e) =>
												{
													exit = e;
													NetworkManager.RequestUserDungeonList(list, (r10, l) => after = l);
												});
											}));
									}))))));
				// Allows up to 3000 frames of 5 ms each, since this chain holds ten requests
				// rather than four.
				for (int i = 0; i < 3000 && after == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				// The tutorial's stage choice shows the list's first entry only (DungeonStageSelectScene.Root).
				Assert.Equal(Defines.DungeonIDFirstTutorial, before.dungeonDatas[0].dungeonID);
				// The tutorial dungeon comes with three missions.
				Assert.Equal(3, before.dungeonDatas[0].missionDatas.Length);
				// Floor 1's tutorial goes down the stairs, floor 2's leaves by the return circle.
				Assert.Equal(2, floors.floorDatas.Length);
				Assert.Equal((int)MinoType.MoveFloorObjectType.Stair, floors.floorDatas[0].floorMoveObjects[0].floorMoveObjectType);
				Assert.Equal((int)MinoType.MoveFloorObjectType.ReternCircle, floors.floorDatas[1].floorMoveObjects[0].floorMoveObjectType);
				// The first clear is flagged as a first clear. The list fetched afterwards marks
				// the tutorial cleared and includes a second dungeon entry, 1700001.
				Assert.True(exit.firstClearFlag);
				Assert.True(after.dungeonDatas[0].clearFlag);
				Assert.Equal(1700001u, after.dungeonDatas[1].dungeonID);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
