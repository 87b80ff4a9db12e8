/*
 * Receives animation events for the bell sequence and plays the matching particles and sound
 * effects. SetBellNum must be called before the animation runs, because BellFix plays one pair of
 * bell effects per event, in index order, until _bellNum pairs have played.
 */
using Game;
using Evlalin;
using UnityEngine;

namespace OrderConfirmChefScene
{
	public class AnimeEventBellAll : MonoBehaviour
	{
		public ParticleSystem	particleSolcheIn;
		public ParticleSystem	particleSolcheJump1;
		public ParticleSystem	particleSolcheJump2;
		public ParticleSystem	particleBell1One;
		public ParticleSystem	particleBell2One;
		public ParticleSystem[]	particleBell1Tens;
		public ParticleSystem[]	particleBell2Tens;

		private int				_bellNum				= 0;
		private int				_bellCount				= 0;


		public void SetBellNum(int num)
		{
			_bellNum = num;

			// With a single bell, the single-bell effects replace slot 0 of both arrays, so the
			// first BellFix plays them instead.
			if (_bellNum == 1) {
				particleBell1Tens[0] = particleBell1One;
				particleBell2Tens[0] = particleBell2One;
			}
		}

		public void HideAll()
		{
			particleSolcheIn.gameObject.SetActive(false);
			particleSolcheJump1.gameObject.SetActive(false);
			particleSolcheJump2.gameObject.SetActive(false);

			// Indexes particleBell2Tens with the first array's length, so both arrays are expected
			// to be the same size.
			for (int ii = 0; ii < particleBell1Tens.Length; ii++) {
				particleBell1Tens[ii].gameObject.SetActive(false);
				particleBell2Tens[ii].gameObject.SetActive(false);
			}
		}

		public void SkipPickup()
		{
		}

		private void AnimeEventParticleSolcheIn()
		{
			particleSolcheIn.Play();
			SoundManager.PlaySE("SE_DUNGEON_TUTORIAL_SOLCHE_ENTRY");
		}

		private void AnimeEventParticleSolcheJump()
		{
			particleSolcheJump1.Play();
			particleSolcheJump2.Play();
			SoundManager.PlaySE("SE_TOWN_GACHA_SOLCHE_RISE");
		}

		private void BellFix()
		{
			// Events after _bellNum bells are ignored; with _bellNum 3, indices 0, 1 and 2 play
			// and later calls return here.
			if (_bellCount >= _bellNum) {
				return;
			}
			particleBell1Tens[_bellCount].Play();
			particleBell2Tens[_bellCount].Play();
			SoundManager.PlaySE("SE_TOWN_GACHA_BELL_ENTRY");
			_bellCount ++;
		}
		private void BellPickup()
		{
			SoundManager.PlaySE("SE_TOWN_GACHA_BELL_RISE");
		}
	}
}
