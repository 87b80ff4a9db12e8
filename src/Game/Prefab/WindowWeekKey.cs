/*
 * Confirmation window for using a once-a-day dungeon key. It shows the current key count and the
 * count after using one, and closes with the pressed button's ButtonKind value as its result.
 */
using UnityEngine;

namespace Game.Prefab
{
	public class WindowWeekKey : Evlalin.Window
	{
		public enum ButtonKind
		{
			Yes,
			No,
			Close,
			Max,
		}

		[SerializeField]
		private UILabel _labelNumHaveKey;
		[SerializeField]
		private UILabel _labelNumAfterKey;

		public WindowWeekKey()
		{
		}

		public void PushButtonCloseCallback()
		{
			_manager.CloseWindow( (int)ButtonKind.Close );
		}

		public void PushButtonYesCallback()
		{
			_manager.CloseWindow( (int)ButtonKind.Yes );
		}

		public void PushButtonNoCallback()
		{
			_manager.CloseWindow( (int)ButtonKind.No );
		}

		protected override void Start()
		{
			base.Start();

			int beforKeyNum = PlayData.MenuData.userPropertyInfo.GetOnceDayDungeonKey();
			_labelNumHaveKey.text = beforKeyNum.ToString();
			// Shows the count minus one, so holding 3 keys displays 3 and 2.
			_labelNumAfterKey.text = (beforKeyNum - 1).ToString();
		}

		protected override void Update()
		{
			base.Update();
		}
	}
}
