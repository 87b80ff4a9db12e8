/*
 * Plain data holder for one food list: name, badge count, icon sprite names, event ID and food
 * IDs.
 */
using System.Collections.Generic;

namespace RestaurantFoodSelectScene
{
	public class FoodList
	{
		public string _name;
		public int _badgeNum;
		public string _spriteTitleIconName;
		public string _spriteListIconName;
		public uint _eventID;
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		public List<uint> _foodIdList = new List<uint>();
		public Evlalin.ProgramText _programTextDateTime;
	}
}
