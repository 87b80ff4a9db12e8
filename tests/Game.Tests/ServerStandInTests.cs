using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ServerStandInTests
	{
		[Fact]
		public void ServiceInfoGoesThroughTheClientToItsCallback()
		{
			string address = "127.0.0.1:8917";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseResult result = null;
				NetworkCommand.ResponseServiceInfo info = null;
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestServiceInfo(new NetworkCommand.RequestServiceInfo(), (r, m) => { result = r; info = m; });
				for (int i = 0; i < 600 && result == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.True(result.success);
				Assert.Equal("200", result.statusCode);
				Assert.Equal("127.0.0.1:8900", info.hostAppServer);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
