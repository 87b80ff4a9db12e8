using DungeonResultScene;
using Xunit;

namespace Game.Tests
{
	public class DungeonResultTests
	{
		[Fact]
		public void ASavedGameOverIsShownAsAGameOverWhateverThePlayDataSays()
		{
			// Resumed from the title: the play data still holds its default, the save says game over.
			Assert.Equal(GameStatus.GameOver, Root.ReadGameStatus(true, DungeonResult.Clear));
			Assert.Equal(GameStatus.GameOver, Root.ReadGameStatus(false, DungeonResult.GiveUp));
			Assert.Equal(GameStatus.Escape, Root.ReadGameStatus(false, DungeonResult.Escape));
			Assert.Equal(GameStatus.Clear, Root.ReadGameStatus(false, DungeonResult.Clear));
		}
	}
}
