/*
 * Drives the bell-opening effects by rarity. SetRarity stores the rarity and enables only the
 * particle object for that rarity. The private methods, called as animation events, play the
 * rarity's sound effects and show the root effect object. SetRarity therefore has to run before
 * the animation, because each event reads _rarity. The flash event is passed on to _gameObjectRoot
 * by message name.
 */
using Evlalin;
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class AnimeEventBellEffect : MonoBehaviour
	{
		public GameObject _gameObjectRoot;
		public GameObject _gameObjectParticleBellOpenAfterRoot;
		public GameObject _gameObjectParticleBellOpenAfter2;
		public GameObject _gameObjectParticleBellOpenAfter3;
		public GameObject _gameObjectParticleBellOpenAfter4;
		public GameObject _gameObjectParticleBellOpenAfter5;
		private MinoType.CharaRarity _rarity;

		public void SetRarity(MinoType.CharaRarity rarity)
		{
			_rarity											= rarity;
			_gameObjectParticleBellOpenAfterRoot.SetActive(false);
			_gameObjectParticleBellOpenAfter2.SetActive(false);
			_gameObjectParticleBellOpenAfter3.SetActive(false);
			_gameObjectParticleBellOpenAfter4.SetActive(false);
			_gameObjectParticleBellOpenAfter5.SetActive(false);
			// Rarities without a case here leave all four rarity objects switched off.
			switch (_rarity) {
				case MinoType.CharaRarity.Rare5:
						_gameObjectParticleBellOpenAfter5.SetActive(true);
					break;
				case MinoType.CharaRarity.Rare4:
						_gameObjectParticleBellOpenAfter4.SetActive(true);
					break;
				case MinoType.CharaRarity.Rare3:
						_gameObjectParticleBellOpenAfter3.SetActive(true);
					break;
				case MinoType.CharaRarity.Rare2:
						_gameObjectParticleBellOpenAfter2.SetActive(true);
					break;
			}
		}

		private void HogeEvent()
		{
		}

		private void AnimeEventParticleBellOpenAfter()
		{
			switch (_rarity) {
				case MinoType.CharaRarity.Rare5:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RARITY_5");
					break;
				case MinoType.CharaRarity.Rare4:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RARITY_4");
					break;
				case MinoType.CharaRarity.Rare3:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RARITY_3");
					break;
				case MinoType.CharaRarity.Rare2:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RARITY_2");
					break;
				default:
					break;
			}
			// The root object is enabled here for every rarity, including those that play no
			// sound.
			_gameObjectParticleBellOpenAfterRoot.SetActive(true);
		}

		private void AnimeEventBellRing()
		{
			switch (_rarity) {
				case MinoType.CharaRarity.Rare5:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RING_5");
					break;
				case MinoType.CharaRarity.Rare4:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RING_4");
					break;
				case MinoType.CharaRarity.Rare3:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RING_3");
					break;
				case MinoType.CharaRarity.Rare2:
					SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RING_2");
					break;
				default:
					break;
			}
		}

		private void AnimeEventBellFlash()
		{
			// SendMessage calls every method named AnimeEventBellFlash on the root object's
			// components.
			_gameObjectRoot.SendMessage("AnimeEventBellFlash");
		}
	}
}
