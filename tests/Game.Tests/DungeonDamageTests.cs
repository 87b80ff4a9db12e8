using MinoType;
using UnityEngine.StandIn;
using Xunit;
using Play = DungeonPlayScene;

namespace Game.Tests
{
	public class DungeonDamageTests
	{
		[Fact]
		public void ACriticalHitDoublesAGuardCutsToAFifthAndTheDamageStaysBetweenOneAndTheCap()
		{
			// Base 100 gives 100, a critical hit gives 200, and a cap of 150 cuts the critical to
			// 150.
			var damage = new DungeonPlayScene.Action.DamageParameter();
			damage.SetDamage(100, ElementType.None);
			Assert.Equal(100, damage.GetDamage());
			Assert.Equal(200, damage.GetDamage(true));
			Assert.Equal(150, damage.GetDamage(true, 150));

			// A guard multiplier of 0.0 brings 100 down to 20, a fifth.
			damage.damageTotalMultiGuard = 0.0f;
			Assert.Equal(20, damage.GetDamage());

			// With the guard still at 0.0, a base of 0 comes out as 1, the lower bound.
			damage.SetDamage(0, ElementType.Flame);
			Assert.Equal(1, damage.GetDamage());
		}

		[Fact]
		public void EveryStateChangeRaisesTheIntervalEventOnce()
		{
			var state = new DungeonPlayScene.DungeonState();
			int intervals = 0;
			state.ChangingStateInterval += (before, after) => intervals++;
			foreach (var next in new[] { DungeonPlayScene.DungeonState.GameState.Start, DungeonPlayScene.DungeonState.GameState.Wait, DungeonPlayScene.DungeonState.GameState.PanelOpen, DungeonPlayScene.DungeonState.GameState.Wait })
			{
				intervals = 0;
				state.Change(next);
				state.Update();
				Assert.Equal(next, state.GetState());
				// A new state changed to Start raises no interval event, and every later change,
				// including PanelOpen back to Wait, raises exactly one.
				Assert.Equal(next == DungeonPlayScene.DungeonState.GameState.Start ? 0 : 1, intervals);
			}
		}

		// A floor with no monster on it and the party given, as DungeonPlayScene's root hands it over.
		static Play.DungeonCore Floor(UnityEngine.GameObject floor, params Play.Character[] party)
		{
			// _windowManager and _balloonManager are two separate WindowManager components on the
			// same floor object.
			return Play.DungeonCore.CreateInstance(new Play.DungeonCore.InitializeData
			{
				_player = floor.AddComponent<Play.Player>(), _monsterManager = floor.AddComponent<Play.MonsterManager>(), _characters = party,
				_fade = floor.AddComponent<Play.TweenFade>(), _windowManager = floor.AddComponent<Evlalin.WindowManager>(), _balloonManager = floor.AddComponent<Evlalin.WindowManager>(),
			});
		}

		[Fact]
		public void ADamageWithNoLiveMonsterOrAPanelWithNoSquareFailsTheSkillThatQueuedIt()
		{
			Backup.BackupData.Initialize();
			UnityEngine.GameObject floor = new UnityEngine.GameObject("Floor");
			Play.DungeonCore core = Floor(floor);
			try
			{
				Play.Action skill = new Play.UtilityActionBase(), seal = new Play.UtilityActionBase();
				// The floor has no monster, so the damage action ends on its first Update and
				// marks the skill that queued it as failed.
				Play.DamageMonsterPercentage damage = new Play.DamageMonsterPercentage(skill, MonsterTarget.VisibleAll, 10, ElementType.None, 1, 9999, -1, null);
				damage.Update();
				Assert.True(damage.IsEnd());
				Assert.False(skill.success);
				// SquareTarget.Monster finds no square on an empty floor, so the seal skill fails
				// as well.
				new Play.LocatPanels(seal, 1, SquareTarget.Monster, default, true).Update();
				Assert.False(seal.success);
			}
			finally
			{
				// These run even if an assert fails, so later tests in the shared world do not
				// find this floor.
				UnityEngine.Object.DestroyImmediate(core.gameObject);
				UnityEngine.Object.DestroyImmediate(floor);
			}
		}

		[Fact]
		public void AMonsterDefenceDownTakesItsRateOfEachCharactersDefence()
		{
			// The tables as LoginScene loads them.
			Evlalin.AssetBundleManager.Initialize();
			// Each wait is bounded at 600 frames, and the steps below run even if the bundle never
			// loaded.
			for (int i = 0; i < 600 && !Evlalin.AssetBundleManager.IsInitialized(); i++) Host.RunFrame();
			Evlalin.AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
			string error = null;
			for (int i = 0; i < 600 && Evlalin.AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out error) == null; i++) Host.RunFrame();
			Game.Utility.TableLoad.LoadAllTable(true);
			Evlalin.AssetBundleManager.UnloadAssetBundle("assets/resources/_crypt/table");

			Backup.BackupData.Initialize();
			Backup.BackupData.MyCharaInfo.MyChara alma = new Backup.BackupData.MyCharaInfo.MyChara();
			alma.Initialize();
			alma.charaID.value = 100001;
			alma.level.value = 1;
			UnityEngine.GameObject floor = new UnityEngine.GameObject("Floor");
			// A copy, as the scene's is, with its labels.
			Play.Character chara = UnityEngine.Object.Instantiate(floor.AddComponent<Play.Character>());
			// The character is set from the backup record built above, in slot 0.
			chara.SetCharacter(Game.Character.CreateFromMyChara(alma), 0);
			Play.DungeonCore core = Floor(floor, chara);
			try
			{
				// 30 % of her defence 20, not of her attack 30.
				Play.MonsterBuffParts_1500044 defenceDown = new Play.MonsterBuffParts_1500044(1500044, new float[] { 30, (int)PartyTarget.All }, null, null);
				// After three Updates, 30 % of defence 20 gives 6.
				for (int i = 0; i < 3; i++) defenceDown.Update();
				Assert.Equal(6, defenceDown.addDefense);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(core.gameObject);
				UnityEngine.Object.DestroyImmediate(floor);
				// The instantiated copy has its own GameObject, so it is destroyed separately from
				// the floor.
				UnityEngine.Object.DestroyImmediate(chara.gameObject);
			}
		}
	}
}
