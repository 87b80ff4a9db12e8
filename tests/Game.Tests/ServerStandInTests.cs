/*
 * Starts a local game server on a fixed loopback port, with its state in a fresh temporary JSON
 * file. The client then goes through session create, gateway and update, then a user system
 * request. Each request is nested in the previous callback, so they run in that order. Callbacks
 * only fire while Host.RunFrame is pumped.
 */
using System;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class ServerStandInTests
	{
		[Fact]
		public void ASessionAndAnEncryptedCommandGoThroughTheClientToTheirCallbacks()
		{
			string address = "127.0.0.1:8917";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseUserSystemGet system = null;
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-1", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserSystemGet(new NetworkCommand.RequestUserSystemGet(), (r4, m) => system = m))));
				// Polls for up to 1000 frames with a 5 ms sleep each, stopping as soon as the last
				// callback has stored its response.
				for (int i = 0; i < 1000 && system == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.NotNull(system);
				Assert.Equal(0u, system.userID);
			}
			finally
			{
				// Stopping in finally frees the port even when an assertion fails.
				server.Stop();
			}
		}
	}
}
