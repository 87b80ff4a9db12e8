using Xunit;

namespace Game.Tests
{
	public class TableTests
	{
		[Fact]
		public void TipsAreReadFromTheTableCsvAndLookedUpById()
		{
			Table.TipsTable.Load(Evlalin.CSV.ReadCSVRawText("1.0,,,\n6000001,1,First,One\n6000002,2,\"Second, more\",Two\n"));

			uint tipsID = Table.TipsTable.GetID(1);
			Assert.Equal(2, Table.TipsTable.GetSize());
			Assert.Equal("TIP00002", Table.ConvertID.ToString(tipsID));
			Assert.Equal("Second, more", Table.TipsTable.GetTitle(tipsID));
			Assert.Equal(2, Table.TipsTable.GetNoValue(tipsID));
		}
	}
}
