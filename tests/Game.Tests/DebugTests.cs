using System;
using System.IO;
using Backup;
using DebugPluginSaveClient;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class DebugTests
	{
		/// <summary>
		/// The environment variable is process-wide, so each call replaces the folder set by
		/// whichever test ran before.
		/// </summary>
		static void NewSaveFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "debug-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", folder);
		}

		[Fact]
		public void APluginSaveIsReadBackAndGoneOnceDeleted()
		{
			NewSaveFolder();
			PluginClientSave save = new PluginClientSave();
			save.SetString("saved text");
			Assert.True(save.Save());

			PluginClientSave load = new PluginClientSave();
			Assert.True(load.Load());
			Assert.Equal("saved text", load.GetString());

			Assert.True(load.Delete());
			// Load's result is not asserted because no file remains, and only the string it leaves
			// is checked.
			load.Load();
			Assert.Equal("dataNone", load.GetString());
		}

		[Fact]
		public void TheTopMenusClearBackupDeletesTheSaveDataAndAsksForARestart()
		{
			NewSaveFolder();
			BackupData.Initialize();
			BackupData.userInfo.SetPlayerName("Player");
			BackupData.Save();
			Assert.True(BackupData.IsExistFileAll());

			Host.LoadScene("DebugTopMenuScene");
			DebugTopMenuScene.Root root = GameObject.Find("DebugTopMenuScene").GetComponent<DebugTopMenuScene.Root>();
			root.ButtonReactionPageChange();
			root.ButtonReactionShowSceneChangeTime();
			// Each press flips the label, here OFF to ON and then back to OFF.
			Assert.Equal("ON", GameObject.Find("Label_TimeShow").GetComponent<UILabel>().text);
			root.ButtonReactionShowSceneChangeTime();
			Assert.Equal("OFF", GameObject.Find("Label_TimeShow").GetComponent<UILabel>().text);

			// After clearing, the backup files written above must all be gone and a Label_Reboot
			// object must exist.
			root.ButtonReactionClearBackup();
			Assert.False(BackupData.IsExistFileAll());
			Assert.NotNull(GameObject.Find("Label_Reboot"));
		}
	}
}
