/*
 * Adds up max HP, attack and defence over an array of characters into one BattleParameter.
 * Characters that have equipment IDs use the equipment-aware overload, and the others use level
 * alone.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// GameEncounter内で参照される機能を集めたユーティリティクラス
	/// </summary>
	public static class Calculate 
	{
		// キャラレベル・装備からパーティ全体の強さを求める
		public static Table.CharaTable.BattleParameter GetPartyBattleParameter(Character[] characters)
		{
			Table.CharaTable.BattleParameter retParam = new Table.CharaTable.BattleParameter();

			// Only these three fields are reset and summed, and any other fields keep their
			// constructor values.
			retParam._maxHP.value = 0;
			retParam._attack.value = 0;
			retParam._deffence.value = 0;

			// The array and each of its elements must be non-null, because they are read without
			// checks.
			for(int i = 0; i < characters.Length; ++i)
			{
				var character = characters[i];
				var characterID = character.charaID;

				// Slots holding InvalidID are skipped, so an all-empty party yields zeros.
				if(characterID != Defines.InvalidID)
				{
					// パラメータを取得して加算する
					// 装備しているのであれば、装備情報を含めたパラメータを取得する
					Table.CharaTable.BattleParameter battleParam = null;
					if(character.managementEquipmentIDs == null)
					{
						battleParam = Character.GetBattleParameter(characterID, character.level);
					}
					else
					{
						battleParam = Character.GetBattleParameter(characterID, character.level, character.managementEquipmentIDs);
					}

					// For example, member HP values of 100 and 150 give a party HP of 250.
					retParam._maxHP.value += battleParam._maxHP.value;
					retParam._attack.value += battleParam._attack.value;
					retParam._deffence.value += battleParam._deffence.value;
				}
			}

			return retParam;
		}
	}
}
