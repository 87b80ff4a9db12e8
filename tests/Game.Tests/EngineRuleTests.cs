using DungeonPlayScene;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class EngineRuleTests
	{
		[Fact]
		public void ASingletonWhoseObjectWasDestroyedIsMadeAnew()
		{
			InterruptManager first = InterruptManager.Instance;
			Object.Destroy(first.gameObject);
			Host.RunFrame();

			Assert.True(first == null);
			InterruptManager second = InterruptManager.Instance;
			Assert.True(second != null);
			Assert.NotSame(first, second);
		}
	}
}
