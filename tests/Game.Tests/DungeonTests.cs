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
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-1", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserAreaList((r4, a) =>
							{
								areas = a;
								NetworkManager.RequestUserDungeonList(new NetworkCommand.RequestUserDungeonList { areaID = a.areaDatas[0].areaID }, (r5, d) =>
								{
									dungeons = d;
									NetworkCommand.RequestUserDungeonStart start = new NetworkCommand.RequestUserDungeonStart { areaID = a.areaDatas[0].areaID, dungeonID = d.dungeonDatas[0].dungeonID };
									NetworkManager.RequestUserDungeonStart(start, r6 =>
									{
										started = r6;
										NetworkCommand.RequestUserDungeonHierarchy hierarchy = new NetworkCommand.RequestUserDungeonHierarchy { areaID = start.areaID, dungeonID = start.dungeonID };
										NetworkManager.RequestUserDungeonHierarchy(hierarchy, (r7, h) => floors = h);
									});
								});
							}))));
				for (int i = 0; i < 2000 && floors == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.Equal(1600001u, areas.areaDatas[0].areaID);
				// Only the first dungeon of an area is reached until it is cleared.
				Assert.Single(dungeons.dungeonDatas);
				Assert.Equal("202", started.statusCode);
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
	}
}
