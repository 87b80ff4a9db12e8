namespace MinoType
{
	public enum EquipmentType
	{
		Weapon,    // 武器
		Armor,     // 防具
		
		/// <summary>
		/// Max is 2; Weapon is 0 and Armor is 1.
		/// </summary>
		Max,
	}
}
