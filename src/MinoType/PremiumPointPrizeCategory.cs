/*
 * Prize categories, Ticket 0 through Ingredient 5, so Max is 6.
 */
namespace MinoType
{
	public enum PremiumPointPrizeCategory
	{
		Ticket,
		Weapon,
		Armor,
		AutoSkill,
		CookWare,
		Ingredient,
		Max
	}
}
