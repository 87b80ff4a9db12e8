/*
 * Tests rules of several shared helpers, each in its own class. Food grade codes past the last
 * quality grade fall back to Normal. The CSV reader keeps quoted commas, doubled quotes and line
 * breaks, and rejects a quote left open. IDs turn into text and back, and an unknown kind gives
 * InvalidID or an empty string. A backup whose length header is wrong is reported broken and its
 * mirror is read instead. The backup test changes process-wide state through an environment
 * variable and the static BackupData.
 */
using System;
using System.IO;
using System.Reflection;
using Backup;
using Evlalin;
using MinoType;
using Table;
using Xunit;

namespace Game.Tests
{
	public class MinoTypeRuleTests
	{
		[Fact]
		public void AFoodGradeCodeAboveTheLastGradeReadsAsNormal()
		{
			Assert.Equal(FoodGrade.Quality5, ConvertFoodGrade.Convert(5));
			Assert.Equal(FoodGrade.Normal, ConvertFoodGrade.Convert(6));
		}
	}

	public class CsvRuleTests
	{
		[Fact]
		public void QuotedCellsKeepCommasQuotesAndLineBreaksAndEmptyCellsStay()
		{
			// The '#' header line still counts as row 0, since three rows come back. Each trailing
			// comma adds a final empty cell. In row 101 the unquoted backslash-n comes back as a
			// real line break.
			string[][] rows = CSV.ReadCSVRawText("#id,name,note,\n100,\"a \"\"b\"\", c\",\"two\nlines\",\n101,,x\\ny,\n");

			Assert.Equal(3, rows.Length);
			Assert.Equal(new[] { "100", "a \"b\", c", "two\nlines", "" }, rows[1]);
			Assert.Equal(new[] { "101", "", "x\ny", "" }, rows[2]);
		}

		[Fact]
		public void AQuoteLeftOpenToTheEndIsRejected()
		{
			// The quote opened in row 100 never closes, so the reader reaches the end of the text
			// still inside quotes and throws.
			Assert.Throws<ApplicationException>(() => CSV.ReadCSVRawText("100,\"open\n101,x\n"));
		}
	}

	public class ConvertIDRuleTests
	{
		[Fact]
		public void AnIdTurnsIntoItsTextAndBackAndAnIdOfNoKindGivesNothing()
		{
			Assert.Equal("ARA60001", ConvertID.ToString(1660001u));
			Assert.Equal(1660001u, ConvertID.ToValue("ARA60001"));
			Assert.Equal(IDType.AreaID, ConvertID.GetIDType(ConvertID.ToValue("ARA60001")));

			Assert.Equal(Game.Defines.InvalidID, ConvertID.ToValue("XYZ00001"));
			Assert.Equal(string.Empty, ConvertID.ToString(9900001u));
		}
	}

	public class BackupRuleTests
	{
		/// <summary>
		/// Reads the first four bytes as an Int32 in the machine's byte order and writes back that
		/// value plus one. Only the header changes, so the stored length no longer matches while
		/// the payload stays as saved.
		/// </summary>
		static void BreakLengthHeader(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			BitConverter.GetBytes(BitConverter.ToInt32(bytes, 0) + 1).CopyTo(bytes, 0);
			File.WriteAllBytes(path, bytes);
		}

		[Fact]
		public void AFileWhoseLengthDoesNotMatchIsReportedBrokenAndTheMirrorIsReadElseNothing()
		{
			// A fresh temporary directory for each run keeps saves from earlier runs out of this
			// test.
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar);
			BackupData.Initialize();
			BackupData.userInfo.SetPlayerName("Saved");
			BackupData.userInfo.Save();
			// The save path is not public, so reflection reads the private dataController field
			// and then its private static _exportFilePath; "User.inf" is appended with no
			// separator.
			object controller = typeof(BackupData.UserInfo).GetField("dataController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BackupData.userInfo);
			string file = (string)controller.GetType().GetField("_exportFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + "User.inf";

			BreakLengthHeader(file);
			BackupData.Initialize();
			BackupData.userInfo.Load();
			Assert.True(BackupData.DataIsBroken());
			Assert.Equal("Saved", BackupData.userInfo.GetPlayerName());

			// Once the ".mrr" mirror is broken too, the data is still reported broken, but the
			// saved name is no longer recovered.
			BreakLengthHeader(file + ".mrr");
			BackupData.Initialize();
			BackupData.userInfo.Load();
			Assert.True(BackupData.DataIsBroken());
			Assert.NotEqual("Saved", BackupData.userInfo.GetPlayerName());
		}
	}
}
