/*
 * Checks engine-level rules: a destroyed singleton is made anew, taps reach the effect viewer only
 * once an effect is chosen, switching off the forced frame rate restores the normal one, and a
 * two-frame drag counts as one swipe. Touches and frames go through Host, so each assert placed
 * between RunFrame calls checks what the frames so far have done.
 */
using DebugDungeonPlayEffectScene;
using DungeonPlayScene;
using Evlalin;
using Game.Prefab.WindowUtility;
using System.Reflection;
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
			// Object.Destroy takes effect at the end of the frame, so the frame has to run before
			// the old reference compares equal to null.
			Host.RunFrame();

			Assert.True(first == null);
			InterruptManager second = InterruptManager.Instance;
			Assert.True(second != null);
			Assert.NotSame(first, second);
		}

		/// <summary>
		/// Counts OnEnable calls, so each time the effect's first child is switched on, the count
		/// rises by one.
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
			for (int i = 0; i < 5; i++) Host.RunFrame();
			Shown slash = GameObject.Find("SkillEffect_Slash").transform.GetChild(0).gameObject.AddComponent<Shown>();

			Host.Touch(TouchPhase.Began);
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Host.RunFrame();
			Assert.Equal(0, slash.times);

			// Clicking the row labelled with the effect's name chooses that effect for the next
			// tap.
			foreach (EffectListItem row in Object.FindObjectsOfType(typeof(EffectListItem)))
				if (row._label.text == "SkillEffect_Slash") row.OnClick();
			Host.Touch(TouchPhase.Began);
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Assert.Equal(1, slash.times);
			Host.RunFrame();
			Assert.Equal(1, slash.times);
		}

		[Fact]
		public void ReleasingTheForcedFrameRateWithSwitchingOffGoesBackToTheNormalRate()
		{
			FrameRateController.Initialize();
			FrameRateController.EnableForceFrameRate(false, 0);
			FrameRateController.EnableVariableFrameRate(false);
			int normal = FrameRateController.GetApplicationFrameRate();

			FrameRateController.EnableForceFrameRate(true, 45);
			Assert.Equal(45, FrameRateController.GetApplicationFrameRate());
			FrameRateController.EnableForceFrameRate(false, 0);
			Assert.Equal(normal, FrameRateController.GetApplicationFrameRate());
		}

		[Fact]
		public void AFingerDraggedLeftOverTwoFramesIsOneSwipeForwardMeasuredFromWhereItWentDown()
		{
			SwipeChanger changer = new SwipeChanger();
			// Every non-public GameObject or Component field gets a fresh object, so Initialize,
			// SetEnable and Update have something to use without a scene.
			foreach (FieldInfo f in typeof(SwipeChanger).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
				if (f.FieldType == typeof(GameObject)) f.SetValue(changer, new GameObject(f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(changer, new GameObject(f.Name).AddComponent(f.FieldType));
			int forward = 0, reverse = 0;
			changer.Initialize(() => forward++, () => reverse++);
			changer.SetEnable(true);

			// 40 units a frame, twice: each move alone is under the swipe's length, the two together are over it.
			Host.Touch(TouchPhase.Began);
			changer.Update();
			for (int i = 0; i < 2; i++)
			{
				Host.RunFrame();
				Host.Touch(TouchPhase.Moved, new Vector2(-40f, 0f));
				Assert.Equal(SwipeChanger.Result.None, changer.Update());
			}
			Host.RunFrame();
			Host.Touch(TouchPhase.Ended);
			// Measured from the down point the move is 80 units, which is over the swipe's length,
			// so the release reads as Foward.
			Assert.Equal(SwipeChanger.Result.Foward, changer.Update());
			Host.RunFrame();
			Assert.Equal(new[] { 1, 0 }, new[] { forward, reverse });
		}
	}
}
