/*
 * Keeps one boost record per party slot. Initialize copies each slot's character from the
 * DungeonCore singleton, then zeroes every record. For each occupied slot it also stores that
 * character's attack, defence, max HP and skill charge time as the record's default values. A slot
 * whose character ID equals Defines.InvalidID keeps all-zero defaults.
 */
using Game;

namespace DungeonPlayScene
{
	public struct SoulBoostState
	{
		public int count;
		public Evlalin.ValueInt defAttack;
		public Evlalin.ValueInt defDefence;
		public Evlalin.ValueInt defHp;
		public int defChargeTime;

		public void Initialize()
		{
			count = 0;
			defAttack.value = 0;
			defDefence.value = 0;
			defHp.value = 0;
			defChargeTime = 0;
		}

		public void SetDefParam(int attack, int defence, int hp, int charageTime)
		{
			defAttack.value = attack;
			defDefence.value = defence;
			defHp.value = hp;
			defChargeTime = charageTime;
		}

		/// <summary>
		/// Clears only the counter, so the defaults stored by SetDefParam stay in place.
		/// Initialize, by contrast, zeroes everything.
		/// </summary>
		public void Reset()
		{
			count = 0;
		}
	}

	public class SoulBoostCore
	{
		public SoulBoostState[] _soulBoostState = new SoulBoostState[Defines.PartyCharaNum];

		public Game.Character[] _characters = new Game.Character[Defines.PartyCharaNum];

		public void Initialize()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			for (int i = 0; i < _characters.Length; i++)
			{
				_characters[i] = dungeonCore.characters[i].GetCharacter();
			}

			for (int i = 0; i < _soulBoostState.Length; i++)
			{
				// Zeroing comes before the empty-slot check, so a vacant slot also drops any
				// defaults left from an earlier Initialize.
				_soulBoostState[i].Initialize();

				if (_characters[i].charaID == Defines.InvalidID)
				{
					continue;
				}

				int defAttack = _characters[i].attack;
				int defDefence = _characters[i].defence;
				int defMaxHP = _characters[i].maxHP;
				int defSkillChageTime = _characters[i].skillChargeTime;

				_soulBoostState[i].SetDefParam(defAttack, defDefence, defMaxHP, defSkillChageTime);
			}
		}
	}
}
