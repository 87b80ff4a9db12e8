using DebugDungeonPlayEffectScene;
using DungeonPlayScene;
using Evlalin;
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
			// Destroy takes effect at the end of the frame, so a frame is run before checking.
			Host.RunFrame();

			// Unity's overloaded == reports a destroyed object as null even though the reference
			// is still held. Instance has to see that and build a new object.
			Assert.True(first == null);
			InterruptManager second = InterruptManager.Instance;
			Assert.True(second != null);
			Assert.NotSame(first, second);
		}

		/// <summary>
		/// Counts how many times its object is switched on, which is once per showing of the
		/// effect.
		/// </summary>
		class Shown : MonoBehaviour
		{
			public int times;
			void OnEnable() { times++; }
		}

		[Fact]
		public void ATapIsATouchOfInputThatPlaysTheEffectChosenInTheEffectViewer()
		{
			Host.LoadScene("DebugDungeonPlayEffectScene");
			// A few frames let the scene set itself up before its objects are looked up.
			for (int i = 0; i < 5; i++) Host.RunFrame();
			Shown slash = GameObject.Find("SkillEffect_Slash").transform.GetChild(0).gameObject.AddComponent<Shown>();

			Host.Touch(TouchPhase.Began);
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Host.RunFrame();
			// A tap made before any effect is chosen shows nothing.
			Assert.Equal(0, slash.times);

			foreach (EffectListItem row in Object.FindObjectsOfType(typeof(EffectListItem)))
				if (row._label.text == "SkillEffect_Slash") row.OnClick();
			Host.Touch(TouchPhase.Began);
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Assert.Equal(1, slash.times);
			// A further frame does not show it again: one tap gives one showing.
			Host.RunFrame();
			Assert.Equal(1, slash.times);
		}

		[Fact]
		public void ReleasingTheForcedFrameRateWithSwitchingOffGoesBackToTheNormalRate()
		{
			FrameRateController.Initialize();
			// Both overrides are switched off first, so the rate read next is the plain one.
			FrameRateController.EnableForceFrameRate(false, 0);
			FrameRateController.EnableVariableFrameRate(false);
			int normal = FrameRateController.GetApplicationFrameRate();

			FrameRateController.EnableForceFrameRate(true, 45);
			Assert.Equal(45, FrameRateController.GetApplicationFrameRate());
			FrameRateController.EnableForceFrameRate(false, 0);
			// Switching the force off brings back that plain rate, not 45.
			Assert.Equal(normal, FrameRateController.GetApplicationFrameRate());
		}
	}
}
