/*
 * Enumerates five tutorial text entries, numbered from zero.
 */
using UnityEngine;

namespace CommonProgramText
{
public enum RestaurantFoodSelectSceneTutorial
{
	Txt51020,
	Txt51022,

	Txt51024,

	Txt51026,

	Txt51028,

	/// <summary>
	/// Max equals 5, the number of entries above it.
	/// </summary>
	Max
};
}
