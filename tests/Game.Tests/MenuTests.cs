/*
 * Checks menu behaviour: a name changed through the server comes back with the user info, a frame
 * rate chosen on the settings screen is still set after the save data is read again, and the name
 * change button's collider follows the input. The server test starts and stops its own GameServer.
 * The save-data tests first point the persistent data path at a new temp directory.
 */
using System;
using System.IO;
using Backup;
using Network;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		[Fact]
		public void ANameChangedOnTheServerComesBackWithTheUserInfo()
		{
			string address = "127.0.0.1:8928";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				NetworkCommand.ResponseResult updated = null;
				NetworkCommand.ResponseUserInfo info = null;
				NetworkManager.SetHostServer(address);
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-menu", r2 =>
						NetworkManager.RequestSessionUpdate(r3 =>
							NetworkManager.RequestUserInfoUpdate(new NetworkCommand.RequestUserInfoUpdate { playerName = "Renamed" }, r4 =>
							{
								updated = r4;
								NetworkManager.RequestUserInfo((r5, i) => info = i);
							}))));
				// The same bounded wait as in the other server tests; on timeout, info stays null
				// and the asserts fail.
				for (int i = 0; i < 2000 && info == null; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.Equal("202", updated.statusCode);
				Assert.Equal("Renamed", info.playerName);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void AFrameRateChosenInTheSettingsIsStillSetOnceTheSaveDataIsReadAgain()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar);
			BackupData.Initialize();
			BackupData.Save();

			Host.LoadScene("MenuConfigScene");
			Host.RunFrame();
			Assert.Equal(60, BackupData.userInfo.framerate);
			GameObject.Find("Fps30").SendMessage("OnClick");
			// Leaving the scene saves the user info.
			Host.LoadScene("DebugPluginSaveClient");
			Host.RunFrame();

			// Initialize comes before Load, so the 30 read back has to come from the saved file,
			// not from what the scene left in memory.
			BackupData.Initialize();
			BackupData.Load();
			Assert.Equal(30, BackupData.userInfo.framerate);
		}

		[Fact]
		public void TheNameChangeButtonIsOffWhileTheNameIsEmptyOrUnchanged()
		{
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar);
			BackupData.Initialize();
			// Set in memory before the scene loads, so the input starts with this name and the
			// button stays off while the text is unchanged.
			BackupData.userInfo.SetPlayerName("Alice");

			Host.LoadScene("MenuPlayerNameChangeScene");
			Host.RunFrame();
			UIInput input = GameObject.Find("Input").GetComponent<UIInput>();
			BoxCollider button = GameObject.Find("ButtonReactionChange").GetComponent<BoxCollider>();
			Assert.Equal("Alice", input.value);
			Assert.False(button.enabled);

			input.value = "";
			// A frame runs after each change before the collider is checked.
			Host.RunFrame();
			Assert.False(button.enabled);

			input.value = "Bob";
			Host.RunFrame();
			Assert.True(button.enabled);
		}
	}
}
