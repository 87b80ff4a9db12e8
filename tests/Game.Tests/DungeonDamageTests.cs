using MinoType;
using Xunit;
using Play = DungeonPlayScene;

namespace Game.Tests
{
	public class DungeonDamageTests
	{
		[Fact]
		public void ACriticalHitDoublesAGuardCutsToAFifthAndTheDamageStaysBetweenOneAndTheCap()
		{
			var damage = new DungeonPlayScene.Action.DamageParameter();
			damage.SetDamage(100, ElementType.None);
			Assert.Equal(100, damage.GetDamage());
			Assert.Equal(200, damage.GetDamage(true));
			Assert.Equal(150, damage.GetDamage(true, 150));

			damage.damageTotalMultiGuard = 0.0f;
			Assert.Equal(20, damage.GetDamage());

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
				Assert.Equal(next == DungeonPlayScene.DungeonState.GameState.Start ? 0 : 1, intervals);
			}
		}

		// A floor with no monster on it and the party given, as DungeonPlayScene's root hands it over.
		static Play.DungeonCore Floor(UnityEngine.GameObject floor, params Play.Character[] party)
		{
			return Play.DungeonCore.CreateInstance(new Play.DungeonCore.InitializeData
			{
				_player = floor.AddComponent<Play.Player>(), _monsterManager = floor.AddComponent<Play.MonsterManager>(), _characters = party,
				_fade = floor.AddComponent<Play.TweenFade>(), _windowManager = floor.AddComponent<Evlalin.WindowManager>(), _balloonManager = floor.AddComponent<Evlalin.WindowManager>(),
			});
		}

		[Fact]
		public void ADamageWithNoLiveMonsterFailsTheSkillThatQueuedIt()
		{
			Backup.BackupData.Initialize();
			UnityEngine.GameObject floor = new UnityEngine.GameObject("Floor");
			Play.DungeonCore core = Floor(floor);
			try
			{
				Play.Action skill = new Play.UtilityActionBase();
				Play.DamageMonsterPercentage damage = new Play.DamageMonsterPercentage(skill, MonsterTarget.VisibleAll, 10, ElementType.None, 1, 9999, -1, null);
				damage.Update();
				Assert.True(damage.IsEnd());
				Assert.False(skill.success);
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(core.gameObject);
				UnityEngine.Object.DestroyImmediate(floor);
			}
		}
	}
}
