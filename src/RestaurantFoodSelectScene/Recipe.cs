/*
 * Fills one recipe entry with its name, icon and badge count, then uses the network clock and
 * event table times to show the time left until the event's cook end, or to hide that display.
 */
using UnityEngine;

namespace RestaurantFoodSelectScene
{
	public class Recipe : MonoBehaviour
	{
		[SerializeField]
		private UILabel _labelName;
		[SerializeField]
		private UISprite _spriteIcon;
		[SerializeField]
		private Game.Utility.Badge _badge;
		[SerializeField]
		private UILabel _labelTerm;

		public void Set(
			string name,
			string spriteName,
			int badgeNum,
			uint eventID,
			Evlalin.ProgramText programText
		)
		{
			_labelName.text = name;
			_spriteIcon.spriteName = spriteName;
			_badge.Set(badgeNum);

			if (eventID != Game.Defines.InvalidID)
			{
				System.DateTime now = Game.GameNetworkManager.GetNowTime();
				System.DateTime end = Table.EventTable.GetEndTime(eventID);
				System.DateTime cookEnd = Table.EventTable.GetCookEndTime(eventID);

				// After the event's end time, the label shows hours and minutes until cook end;
				// the day part is discarded.
				if (end <= now)
				{
					string day;
					string hour;
					string minute;
					Game.Utility.DateTimeToString.GetFutureRelativeString(now, cookEnd, programText, out day, out hour, out minute);
					_labelTerm.text = hour + minute;
				}
				else if (now <= cookEnd)
				{
					// While the event is still running, the label's parent object is hidden.
					_labelTerm.transform.parent.gameObject.SetActive(false);
				}
			}
			else
			{
				// 期間がなければ表示しない
				_labelTerm.transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
