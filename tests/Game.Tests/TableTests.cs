/*
 * Checks that the game's table readers return what the source CSVs hold once the tables are loaded
 * the way the login scene loads them. LoadTables starts the asset bundle manager, loads the table
 * bundle, runs LoadAllTable and unloads the bundle. FirstRow supplies the expected values from the
 * first data row of a CSV under Application.dataPath.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class TableTests
	{
		[Fact]
		public void RowsOfTheTableCsvsComeBackFromTheBundleThatTheLoginSceneLoads()
		{
			LoadTables();

			// A table its reader parses as CSV, and one it reads as binary that the build made from a CSV.
			string[] lucky = FirstRow("LuckyBonusTable");
			// Column 0 is the row ID and column 1 the text. For CharaTable, column 1 is the name
			// and column 7 the maximum level.
			Assert.Equal(lucky[1], Table.LuckyBonusTable.GetText(uint.Parse(lucky[0])));
			string[] chara = FirstRow("CharaTable");
			Assert.Equal(chara[1], Table.CharaTable.GetName(uint.Parse(chara[0])));
			Assert.Equal(int.Parse(chara[7]), Table.CharaTable.GetMaxLevel(uint.Parse(chara[0])));
		}

		[Fact]
		public void DateCellsReadTheSameUnderADeviceCultureWithAnotherCalendar()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// The default calendar of th-TH is the Thai Buddhist one, whose years run 543 ahead of
			// Gregorian. The culture is set only while loading and is restored in finally even if
			// loading throws.
			CultureInfo.CurrentCulture = new CultureInfo("th-TH");
			try
			{
				LoadTables();
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
			// The challenge reward event's row: 2026/12/14 00:00:00 to 2027/12/31 00:00:00.
			Assert.Equal(new DateTime(2026, 12, 14), Table.EventTable.GetStartTime(3480002));
			Assert.Equal(new DateTime(2027, 12, 31), Table.EventTable.GetEndTime(3480002));
		}

		[Fact]
		public void FloorRowsGiveTheirCountsOfStairsReturnCirclesMonstersItemsIngredientsAndGold()
		{
			LoadTables();
			// Column 2 is the stair count, 4 the monster minimum, 51 the item maximum, 53 the
			// first item's ID, 61 the ingredient minimum and 72 the gold maximum.
			string[] row = FirstRow("FloorTable");
			uint floorID = uint.Parse(row[0]);
			Assert.Equal(int.Parse(row[2]), Table.FloorTable.GetStairNum(floorID));
			Assert.Equal(int.Parse(row[4]), Table.FloorTable.GetAppearMonsterMin(floorID));
			Assert.Equal(int.Parse(row[51]), Table.FloorTable.GetAppearItemMax(floorID));
			Assert.Equal(int.Parse(row[61]), Table.FloorTable.GetAppearIngredientMin(floorID));
			Assert.Equal(int.Parse(row[72]), Table.FloorTable.GetAppearGoldMax(floorID));
			Assert.Equal(uint.Parse(row[53]), Table.FloorTable.GetAppearItemInfo(floorID, 0)._itemID.value);
		}

		// As LoginScene.Root.LoadTable: the manager, then the table bundle, then every table.
		static void LoadTables()
		{
			Evlalin.AssetBundleManager.Initialize();
			for (int i = 0; i < 600 && !Evlalin.AssetBundleManager.IsInitialized(); i++) Host.RunFrame();
			Evlalin.AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
			string error = null;
			for (int i = 0; i < 600 && Evlalin.AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out error) == null; i++) Host.RunFrame();
			// Once the wait ends, the bundle must have loaded with no error.
			Assert.Null(error);
			Game.Utility.TableLoad.LoadAllTable(true);
			Evlalin.AssetBundleManager.UnloadAssetBundle("assets/resources/_crypt/table");
		}

		static string[] FirstRow(string table)
		{
			return File.ReadAllLines(Path.Combine(UnityEngine.Application.dataPath, "Tables", table + ".csv"))[1].Split(',');
		}
	}
}
