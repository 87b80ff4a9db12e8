/*
 * Plain data record for one scoring direction, holding its score type, ID, count and bonus value.
 */
using UnityEngine;
using Game;
using Evlalin;
using Backup;
using Table;
using PlayData;
using MinoType;

namespace RestaurantCookScene
{
#pragma warning disable 0168		// 変数宣言の警告非表示
#pragma warning disable 0219		// 変数代入の警告非表示
#pragma warning disable 0414		// 変数使用の警告非表示

public class Direction
{
	public Root.ScoreType	_type;
	public ValueUInt 		_ID;
	public int				_count;
	public int				_bonusValue;
	
	/// <summary>
	/// Score type Max and InvalidID mark an empty entry.
	/// </summary>
	public Direction()
	{
		_type = Root.ScoreType.Max;
		_ID.value = Game.Defines.InvalidID; 
		_count = 0; 
		_bonusValue = 0;
	}

	/// <summary>
	/// The third argument goes to _bonusValue and the fourth to _count.
	/// </summary>
	public Direction( Root.ScoreType type, ValueUInt id, int value, int count )
	{
		_type = type;
		_ID = id;
		_count = count;
		_bonusValue = value;
	}
};

}
