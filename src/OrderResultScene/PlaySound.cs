/*
 * Private methods that can only be called by name, such as through SendMessage or animation
 * events; each plays one fixed sound effect.
 */
using UnityEngine;

namespace OrderResultScene
{
	public class PlaySound : MonoBehaviour
	{
		private void PlaySEIconIn()
		{
			Evlalin.SoundManager.PlaySE( "SE_TOWN_GACHA_RESULT_CHAR" );
		}
		private void PlaySEIconOverRarity5In()
		{
			Evlalin.SoundManager.PlaySE( "SE_TOWN_GACHA_RESULT_CHAR_STAR5" );
		}
	}
}
