/*
 * Plays the character-reveal sound effects from animation events; SetRarity must be called first,
 * because CharacterFix picks its sound from the stored rarity.
 */
using Evlalin;
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class AnimeEventCharacterOpen : MonoBehaviour
	{
		private MinoType.CharaRarity _rarity;

		public void SetRarity(MinoType.CharaRarity rarity)
		{
			_rarity	= rarity;
		}

		public void SkipCharacterFix()
		{
		}

		private void CharacterFix()
		{
			// Rarities without a case play no sound here, while StarFix plays the same sound for
			// every rarity.
			switch (_rarity) {
				case MinoType.CharaRarity.Rare5:
					SoundManager.PlaySE("SE_TOWN_GACHA_CHAR_FIT_5");
					break;
				case MinoType.CharaRarity.Rare4:
					SoundManager.PlaySE("SE_TOWN_GACHA_CHAR_FIT_4");
					break;
				case MinoType.CharaRarity.Rare3:
					SoundManager.PlaySE("SE_TOWN_GACHA_CHAR_FIT_3");
					break;
				case MinoType.CharaRarity.Rare2:
					SoundManager.PlaySE("SE_TOWN_GACHA_CHAR_FIT_2");
					break;
				default:
					break;
			}
		}

		private void StarFix()
		{
			SoundManager.PlaySE("SE_TOWN_GACHA_STAR_FIT");
		}
	}
}
