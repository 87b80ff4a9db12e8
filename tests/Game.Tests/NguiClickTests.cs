/*
 * Drives NGUI widgets through UICamera's tap, press, drag and release calls, together with Host
 * touches and frames. The widgets are SwipeChanger's arrow buttons, a SwipeField sending drag
 * messages, and a vertical wrapped list whose rows are release buttons. Each test makes a UI Root
 * with a UICamera before the widgets, then checks frame by frame when the callbacks and messages
 * arrive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.Prefab.WindowUtility;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class NguiClickTests
	{
		/// <summary>
		/// Sets a private SwipeChanger field by name and returns the value, so a widget can be
		/// wired and kept in one line; an unknown name makes GetField return null and SetValue
		/// throw.
		/// </summary>
		static T Wire<T>(SwipeChanger changer, string field, T value)
		{
			typeof(SwipeChanger).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(changer, value);
			return value;
		}

		/// <summary>
		/// A full touch on go followed by two frames, the time the arrow test below needs for a tap
		/// to reach its callback.
		/// </summary>
		static void Tap(GameObject go)
		{
			UICamera.Tap(go);
			Host.Touch(TouchPhase.Began);
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Host.RunFrame();
		}

		[Fact]
		public void ATapOnAnArrowRunsTheCallbackThatSwipeChangerWiredOnceTheArrowsAreShown()
		{
			new GameObject("UI Root").AddComponent<UICamera>();
			SwipeChanger changer = new SwipeChanger();
			GameObject arrows = Wire(changer, "_rootButtonArrows", new GameObject("Arrows"));
			UIButton right = Wire(changer, "_buttonArrowRight", new GameObject("Right").AddComponent<UIButton>());
			UIButton left = Wire(changer, "_buttonArrowLeft", new GameObject("Left").AddComponent<UIButton>());
			right.transform.parent = arrows.transform;
			left.transform.parent = arrows.transform;
			Wire(changer, "_tweenArrowRight", new GameObject("TweenRight").AddComponent<UIPlayTween>());
			Wire(changer, "_tweenArrowLeft", new GameObject("TweenLeft").AddComponent<UIPlayTween>());
			int forward = 0, reverse = 0;
			changer.Initialize(() => forward++, () => reverse++);

			Tap(right.gameObject);
			Assert.Equal(0, forward);

			changer.SetEnable(true);
			Assert.True(UICamera.Tap(right.gameObject));
			Host.Touch(TouchPhase.Began);
			Host.Touch(TouchPhase.Ended);
			// The callback has not run after the first frame but has after the second.
			Host.RunFrame();
			Assert.Equal(0, forward);
			Host.RunFrame();
			Assert.Equal(1, forward);
			Assert.Equal(0, reverse);
		}

		class Page : MonoBehaviour
		{
			public string turned = "";
			void SwipeLeftReaction() { turned += "left"; }
			void SwipeRightReaction() { turned += "right"; }
		}

		[Fact]
		public void ATouchMovedSidewaysOverASwipeFieldTurnsThePageThatWay()
		{
			new GameObject("UI Root").AddComponent<UICamera>();
			Page page = new GameObject("Page").AddComponent<Page>();
			Evlalin.SwipeField field = new GameObject("SwipeField").AddComponent<Evlalin.SwipeField>();
			field._messageSendObject = page.gameObject;
			field._methodNameDragLeftReaction = "SwipeLeftReaction";
			field._methodNameDragRightReaction = "SwipeRightReaction";
			field._methodNameDragUpReaction = field._methodNameDragDownReaction = "";
			Host.RunFrame();

			UICamera.Press(field.gameObject);
			Host.Touch(TouchPhase.Began);
			Host.RunFrame();
			UICamera.Drag(field.gameObject);
			// A move of -40 on x is leftward, so only the left reaction is sent.
			Host.Touch(TouchPhase.Moved, new Vector2(-40f, 0f));
			UICamera.Release();
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Assert.Equal("left", page.turned);
			Host.RunFrame();
			Assert.Equal("left", page.turned);
		}

		class Chooser : MonoBehaviour
		{
			public string chosen = "";
			/// <summary>
			/// Appends each index it is sent, so an empty string means no row was chosen.
			/// </summary>
			void ReleaseSelectButton(int index) { chosen += index; }
		}

		[Fact]
		public void ATouchMovedUpOverARowOfAWrappedListBringsItsNextRowIntoViewAndChoosesNone()
		{
			new GameObject("UI Root").AddComponent<UICamera>();
			Chooser scene = new GameObject("Scene").AddComponent<Chooser>();
			GameObject view = new GameObject("ScrollView");
			view.AddComponent<UIPanel>();
			view.AddComponent<DungeonHelperSelectScene.ScrollViewCustom>().movement = UIScrollView.Movement.Vertical;
			UIWrapContent wrap = new GameObject("WrapContent").AddComponent<UIWrapContent>();
			wrap.transform.parent = view.transform;
			// onInitializeItem stores the negated real index, so rows reached through indexes down
			// to minIndex -7 read as 0, 1, 2 and on.
			wrap.minIndex = -7;
			Dictionary<GameObject, int> shown = new Dictionary<GameObject, int>();
			wrap.onInitializeItem = (go, wrapIndex, realIndex) => shown[go] = -realIndex;
			for (int i = 0; i < 5; i++)
			{
				GameObject row = new GameObject("Row");
				row.transform.parent = wrap.transform;
				Evlalin.ReleaseButton button = row.AddComponent<Evlalin.ReleaseButton>();
				button._messageSendObject = scene.gameObject;
				button._methodNameRelease = "ReleaseSelectButton";
				row.AddComponent<UIDragScrollView>();
			}
			Host.RunFrame();
			// A row counts as in view while it is active; the values are sorted so the string does
			// not depend on row order.
			System.Func<string> inView = () => string.Join(",", shown.Where(e => e.Key.activeSelf).Select(e => e.Value).OrderBy(v => v));
			Assert.Equal("0,1", inView());

			GameObject pressed = shown.First(e => e.Value == 1).Key;
			UICamera.Press(pressed);
			Host.Touch(TouchPhase.Began);
			Host.RunFrame();
			UICamera.Drag(pressed);
			// Moving 100 units up scrolls the list far enough that the row for 2 is initialized
			// and active as well.
			Host.Touch(TouchPhase.Moved, new Vector2(0f, 100f));
			UICamera.Release();
			Host.Touch(TouchPhase.Ended);
			Host.RunFrame();
			Host.RunFrame();
			Assert.Equal("0,1,2", inView());
			// A release that ends a drag sends no ReleaseSelectButton.
			Assert.Equal("", scene.chosen);
		}
	}
}
