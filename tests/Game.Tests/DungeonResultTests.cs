using DungeonResultScene;
using UnityEngine.StandIn;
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

		[Fact]
		public void TheResultsMissionsPayGemsAndTheFirstClearRewardIsTheResurrectionDrugTheGameOverCounts()
		{
			// The tables as LoginScene loads them.
			Evlalin.AssetBundleManager.Initialize();
			for (int i = 0; i < 600 && !Evlalin.AssetBundleManager.IsInitialized(); i++) Host.RunFrame();
			Evlalin.AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
			string error = null;
			for (int i = 0; i < 600 && Evlalin.AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out error) == null; i++) Host.RunFrame();
			Game.Utility.TableLoad.LoadAllTable(true);
			Evlalin.AssetBundleManager.UnloadAssetBundle("assets/resources/_crypt/table");

			// A mission first met adds its reward's gems to the result (Root.SetupMission).
			uint missionReward = Table.MissionTable.GetRewardID(2000002);
			Assert.Equal(Defines.GoodsIDGem, Table.RewardTable.GetTargetID(missionReward));
			Assert.Equal(5, Table.RewardTable.GetNum(missionReward));
			// The first clear window's present is the goods the resurrection window counts (MenuData's GDS00002).
			Assert.Equal(Table.ConvertID.ToValue("GDS00002"), Table.RewardTable.GetTargetID(3501704));
			Assert.Equal("Resurrection Drug", Table.GoodsTable.GetName(Table.RewardTable.GetTargetID(3501704)));
		}
	}
}
