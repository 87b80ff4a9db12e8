using MinoType;
using Xunit;

namespace Game.Tests
{
	public class DungeonDamageTests
	{
		[Fact]
		public void ACriticalHitDoublesAGuardCutsToAFifthAndTheDamageStaysBetweenOneAndTheCap()
		{
			var damage = new DungeonPlayScene.Action.DamageParameter();
			// Worked: a base of 100 gives 100, and a critical hit doubles it to 200. A cap of 150
			// clips the critical to 150.
			damage.SetDamage(100, ElementType.None);
			Assert.Equal(100, damage.GetDamage());
			Assert.Equal(200, damage.GetDamage(true));
			Assert.Equal(150, damage.GetDamage(true, 150));

			// A guard multiplier of 0 leaves a fifth, so 100 becomes 20.
			damage.damageTotalMultiGuard = 0.0f;
			Assert.Equal(20, damage.GetDamage());

			damage.SetDamage(0, ElementType.Flame);
			// Zero damage still lands as 1, the bottom of the range.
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
				// The first change, to Start, raises no interval event. Every later change raises
				// exactly one, counted from 0 again each pass.
				Assert.Equal(next == DungeonPlayScene.DungeonState.GameState.Start ? 0 : 1, intervals);
			}
		}
	}
}
