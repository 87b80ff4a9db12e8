/*
 * Saves the player's backup to disk and loads it back, checking that each value survives the round
 * trip. The test points GAME_PERSISTENT_DATA_PATH at a new temporary folder and fills user and
 * character data before saving. It then reinitializes and checks that all files exist before
 * loading and comparing. The character ID given through AddMyChara is also expected to be recorded
 * in recordInfo.
 */
using System;
using System.IO;
using Backup;
using Xunit;

namespace Game.Tests
{
	public class BackupDataTests
	{
		[Fact]
		public void SavedUserDataLoadsBackAsSaved()
		{
			// A new GUID folder per run means no earlier save is found, and the trailing separator
			// makes it read as a folder path.
			string folder = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", folder);

			BackupData.Initialize();
			BackupData.userInfo.SetPlayerID(123456789012UL);
			BackupData.userInfo.SetPlayerName("Player");
			BackupData.userInfo.SetTutorialEnd(MinoType.TutorialType.RestaurantBasic, true);
			BackupData.userInfo.volumeSE = 0.5f;
			var chara = new BackupData.MyCharaInfo.MyChara();
			chara.Initialize();
			chara.charaID.value = 7;
			chara.level.value = 3;
			BackupData.myCharaInfo.AddMyChara(11, chara);
			BackupData.Save();

			// Initialize runs again before the files are checked and loaded, so the values
			// asserted below are the ones Load reads back.
			BackupData.Initialize();
			Assert.True(BackupData.IsExistFileAll());
			BackupData.Load();

			Assert.False(BackupData.DataIsBroken());
			Assert.Equal(123456789012UL, BackupData.userInfo.GetPlayerID());
			Assert.Equal("Player", BackupData.userInfo.GetPlayerName());
			Assert.True(BackupData.userInfo.IsTutorialEnd(MinoType.TutorialType.RestaurantBasic));
			Assert.Equal(0.5f, BackupData.userInfo.volumeSE);
			BackupData.MyCharaInfo.MyChara loaded;
			Assert.True(BackupData.myCharaInfo.GetMyChara(11, out loaded));
			Assert.Equal(7u, loaded.charaID.value);
			Assert.Equal(3, loaded.level.value);
			// recordInfo is never set here, yet ID 7 must be recorded because it was added through
			// AddMyChara.
			Assert.True(BackupData.recordInfo.IsGetCharacterID(7));
		}
	}
}
